/*
 * Holds the three parts packed into a WMTS layer info's Name, split at ';' in the order path,
 * image format, tile matrix set. For example, "topo;image/png;grid" gives Path "topo", ImageFormat
 * "image/png" and TileMatrixSet "grid". CreateWMTS_SublayerPath uses the Path part.
 */
using TatukGIS.NDK;
using TatukGIS.RTL;

namespace PeldeVex.FormServices
{
    internal class TGIS_LayerWMTSAdditionalInfo
    {
        public string Path { get; set; }
        public string ImageFormat { get; set; }
        public string TileMatrixSet { get; set; }


        public static TGIS_LayerWMTSAdditionalInfo GetWMTSLayerAddInfoFromLayerName(TGIS_LayerInfo layerInfo)
        {
            var layerInfoSplitChars = new char[] { ';' };
            
            TGIS_Tokenizer tg = new TGIS_Tokenizer();
            tg.Execute(layerInfo.Name, layerInfoSplitChars);
            TStrings tsl = tg.Result;
             
            return new TGIS_LayerWMTSAdditionalInfo
            {
                Path = tsl.Strings[0],
                ImageFormat = tsl.Strings[1],
                TileMatrixSet = tsl.Strings[2]
            };
            
        }
    }

}
