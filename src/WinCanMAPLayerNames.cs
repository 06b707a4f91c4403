namespace PeldeVex
{
    /// <summary>
    /// Names of the layers that hold the VX objects.
    /// </summary>
    public static class WinCanMAPLayerNames
    {
        public const string Sections = "WinCan_Sections";
        public const string Inspections = "WinCan_Inspections";
        public const string Manholes = "WinCan_Manholes";
    }
}
