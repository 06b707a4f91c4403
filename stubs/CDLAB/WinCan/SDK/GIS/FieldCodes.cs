// Stand-in for the maker's SDK (CDLAB): field codes of the host's section table.
namespace CDLAB.WinCan.SDK.GIS
{
    public static class FieldCodes
    {
        public const string SectionsTableName = "Section";

        public static class Section
        {
            public const string OBJ_Key = "OBJ_Key";
            public const string OBJ_Type = "OBJ_Type";
            public const string OBJ_Group = "OBJ_Group";
            public const string OBJ_AssetNumber = "OBJ_AssetNumber";
            public const string OBJ_Length = "OBJ_Length";
            public const string FIELD_CODE_TYPE_SEC = "SEC";
            public const string FIELD_CODE_TYPE_LAT = "LAT";
            public const string FIELD_CODE_TYPE_SUR = "SUR";
        }
    }
}
