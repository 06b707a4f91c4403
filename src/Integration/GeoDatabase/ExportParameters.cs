/*
 * Holds the export extent and the clip flag handed to the geodatabase exporter.
 */
using TatukGIS.NDK;

namespace PeldeVex.Integration.GeoDatabase
{
    public class ExportParameters
    {
        public bool ClipExtent { get; set; }
        public TGIS_Extent Extent { get; set; }
    }
}
