/*
 * Classifies TatukGIS vector layers as DDMS or GDMS from caption words and field names; DDMS needs
 * SUPP_SCH without INSTRUMENT and GDMS needs INSTRUMENT, so no layer is both.
 */
using System.Linq;
using TatukGIS.NDK;

namespace PeldeVex.Extensions
{
    public static class DdmsTatukExtensions
    {
        public static bool IsDdmsOrGdmsLayer(this TGIS_LayerVector layer)
		{
			return IsDdmsLayer(layer) || IsGdmsLayer(layer);
		}

        public static bool IsDdmsLayer(this TGIS_LayerVector layer)
        {
            // Caption matching ignores case here, and a null Caption passes.
            if (new[] { "Point", "Continuous", "Region" }.Select(x => x.ToLower()).Any(x => layer.Caption?.ToLower().Contains(x) ?? true))
            {
                if (layer.Fields.Any(x => x.Name == "SUPP_SCH"))
                {
                    return !layer.Fields.Any(x => x.Name == "INSTRUMENT");
                }
            }

            return false;
        }

        public static bool IsGdmsLayer(this TGIS_LayerVector layer)
        {
            // This caption match is case-sensitive, and a null Caption passes.
            if (new[] { "Point", "Continuous", "Region" }.Any(x => layer.Caption?.Contains(x) ?? true))
            {
                return layer.Fields.Any(x => x.Name == "INSTRUMENT");
            }

            return false;
        }
    }
}
