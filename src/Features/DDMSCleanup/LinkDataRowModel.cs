/*
 * One LINKDATA row, with one string property per column that LinkDataProvider reads or writes;
 * absent values are null.
 */
namespace PeldeVex.Features.DDMSCleanup
{
    internal class LinkDataRowModel
    {
        public string ASSET_REF { get; set; }
        public string SUPP_REF { get; set; }
        public string ASSET_TYPE { get; set; }
        public string ITEM_TY_CO { get; set; }
        public string PRIREGSTAT { get; set; }
        public string NUM_DOCS { get; set; }
    }
}
