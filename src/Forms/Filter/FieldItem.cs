/*
 * Holds one field's code, translated label, TatukGIS field type and optional key/value lookup
 * pairs; ToString joins code and type.
 */
using System.Collections.Generic;
using TatukGIS.NDK;

namespace PeldeVex.Forms.Filter
{
    internal class FieldItem
    {
        public string Code { get; set; }

        public string Translation { get; set; }

        public TGIS_FieldType DataType { get; set; }

        public List<KeyValuePair<string, string>> Lookup { get; set; }

        public override string ToString()
        {
            return $"{Code} {DataType}";
        }
    }
}
