namespace PeldeVex
{
    /// <summary>
    /// Ribbon tool keys of the commands whose visibility and enabled state follow the selection.
    /// </summary>
    public static class CommandNames
    {
        public const string AddPart = "SHAPE_ADD_PART";
        public const string DeletePart = "SHAPE_DELETE_PART";
        public const string Union = "SHAPE_UNION";
        public const string Buffer = "SHAPE_BUFFER";
        public const string RevertLayer = "REVERT_LAYER";
        public const string RevertSelection = "SELECT_REVERTSELECTION";
        public const string Delete = "SHAPE_DELETE";
        public const string RotateAllSimple = "WINCAN_ROTATE_SIMPLE";
        public const string RotateAllAndScaleHeight = "WINCAN_ROTATE_AND_SCALE";
        public const string RotateAllSimpleNoScale = "WINCAN_ROTATE";
        public const string RotateBend = "WINCAN_ROTATE_BEND";
    }
}
