/*
 * Supplies a fixed set of built-in field names grouped by data type and flattens them into
 * FieldItem entries whose code and display text are both the name. The dictionary is static and
 * shared across callers, and GetFields returns a deferred query sorted by name.
 */
using System.Collections.Generic;
using System.Linq;

using TatukGIS.NDK;

namespace PeldeVex.Forms.Filter
{
    internal class TatukCustomFields
    {
        private static Dictionary<TGIS_FieldType, HashSet<string>> _fieldsNamesByType = new Dictionary<TGIS_FieldType, HashSet<string>>
        {
            { TGIS_FieldType.Float, new HashSet<string> { "GIS_MIN_X", "GIS_MIN_Y", "GIS_MIN_Z", "GIS_MIN_M", "GIS_MAX_X", "GIS_MAX_Y", "GIS_MAX_Z", "GIS_MAX_M", "GIS_CENTER_X", "GIS_CENTER_Y", "GIS_CENTER_Z", "GIS_CENTER_M", "GIS_CENTROID_X", "GIS_CENTROID_Y" } },
            { TGIS_FieldType.Number, new HashSet<string>(){ "GIS_NUM_POINTS", "GIS_NUM_PARTS" } },
        };

        internal static IEnumerable<FieldItem> GetFields()
        {
            // Yields 16 items (14 Float, 2 Number) and builds new FieldItem objects on each
            // enumeration.
            return _fieldsNamesByType.SelectMany(i =>
                i.Value.Select(k => new FieldItem
                {
                    Code = k,
                    DataType = i.Key,
                    Translation = k
                })).OrderBy(i => i.Translation);
        }
    }
}
