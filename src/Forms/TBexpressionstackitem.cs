namespace PeldeVex.Forms
{
    /// <summary>
    /// One piece of a bulk-update expression: asfield tells how itemstring is used, "asfield"
    /// for a field name, "asvalue" for a literal and "asquery" for a query.
    /// </summary>
    internal class TBexpressionstackitem
    {
        public TBexpressionstackitem(string p_asfield, string p_itemstring)
        {
            asfield = p_asfield;
            itemstring = p_itemstring;
        }

        public string asfield;
        public string itemstring;
    }
}
