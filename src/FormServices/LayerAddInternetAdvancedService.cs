/*
 * Loads capabilities from OGC web map services (WMS, WFS, WMTS) and turns a chosen capabilities
 * entry into a TatukGIS layer. Each Load method builds a new reader and keeps it in a property:
 * WmsFile, WfsFile, or WmtsLayer together with WmtsLayersInfo. Later calls read that stored state,
 * so CreateSubLayer needs the matching Load to run first, and GetParentOrDefaultLayer's WMTS
 * branch uses the last WMTS load. WMS and WFS layers are addressed by a request URL built through
 * the reader's MakeUrl. WMTS layers are described by a "[TatukGIS Layer]" configuration text. Load
 * failures are logged and reported as false.
 */
using CDLAB.Core.Logs;
using System;
using System.Linq;
using System.Text;
using TatukGIS.NDK;
using TatukGIS.RTL;

namespace PeldeVex.FormServices
{
    internal partial class LayerAddInternetAdvancedService
    {
        /// <summary>
        /// Shared by the three Load methods to log failed loads.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Replaced on every LoadWmsService call before loading, so after a failed call it holds
        /// the failed reader. CreateSubLayer calls its MakeUrl for WMS entries.
        /// </summary>
        public TGIS_FileWMS WmsFile { get; private set; }

        public TGIS_FileWFS WfsFile { get; private set; }

        public TGIS_LayerWMTS WmtsLayer { get; private set; }

        /// <summary>
        /// Only assigned when GetAvailableLayers returns. A blank URL or a thrown error leaves the
        /// earlier value in place, while WmtsLayer has already been replaced.
        /// </summary>
        public TList<TGIS_LayerInfo> WmtsLayersInfo { get; private set; }

        public LayerAddInternetAdvancedService()
        {
            _logger = Logger.Get("LayerAddInternetAdvancedService", CDLAB.Core.Logs.VXComponent.GIS);
        }

        #region Public

        /// <summary>
        /// Name, title, CRS and the WGS84 box are always written. Info and Style are written only
        /// when not blank, and each scale denominator only when it is not zero. The box uses two
        /// decimals in XMin, YMin, XMax, YMax order with the current culture's number format, e.g.
        /// [5.96, 45.82, 10.49, 47.81].
        /// </summary>
        public static string BuildWMSLayerInfo(TGIS_WMSLayer wmsLayer)
        {
            var infoBuilder = new StringBuilder();
            
            infoBuilder.AppendLine($"Name: {wmsLayer.Name}");
            infoBuilder.AppendLine($"Title: {wmsLayer.Title}");
            
            if (!string.IsNullOrWhiteSpace(wmsLayer.Info))
            {
                infoBuilder.AppendLine($"Info: {wmsLayer.Info}");
            }
            
            infoBuilder.AppendLine($"CRS: {wmsLayer.CRS}");
            infoBuilder.AppendLine($"WGS84 Bounding Box: [{wmsLayer.LatLonBBox.XMin:f2}, {wmsLayer.LatLonBBox.YMin:f2}, {wmsLayer.LatLonBBox.XMax:f2}, {wmsLayer.LatLonBBox.YMax:f2}]");
            
            if (!string.IsNullOrWhiteSpace(wmsLayer.Style))
            {
                infoBuilder.AppendLine($"Style: {wmsLayer.Style}");
            }
            
            if (wmsLayer.MaxScaleDenominator != 0)
            {
                // Printed as a ratio, e.g. a denominator of 25000 gives "MaxScaleDenominator:
                // 1:25000".
                infoBuilder.AppendLine($"MaxScaleDenominator: 1:{wmsLayer.MaxScaleDenominator}");
            }
            
            if (wmsLayer.MinScaleDenominator != 0)
            {
                infoBuilder.AppendLine($"MinScaleDenominator: 1:{wmsLayer.MinScaleDenominator}");
            }

            return infoBuilder.ToString();
        }

        /// <summary>
        /// Description and Keywords appear only when not blank. Default SRS and the two-decimal
        /// WGS84 box are always written.
        /// </summary>
        public static string BuildWFSLayerInfo(TGIS_WFSFeature wfsFeature)
        {
            var infoBuilder = new StringBuilder();

            infoBuilder.AppendLine($"Name: {wfsFeature.Name}");
            infoBuilder.AppendLine($"Title: {wfsFeature.Title}");
            
            if (!string.IsNullOrWhiteSpace(wfsFeature.Description))
            {
                infoBuilder.AppendLine($"Description: {wfsFeature.Description}");
            }
            
            if (!string.IsNullOrWhiteSpace(wfsFeature.Keywords))
            {
                infoBuilder.AppendLine($"Keywords: {wfsFeature.Keywords}");
            }

            infoBuilder.AppendLine($"Default SRS: {wfsFeature.DefaultSRS}");
            infoBuilder.AppendLine($"WGS84 Bounding Box: [{wfsFeature.WGS84BBox.XMin:f2}, {wfsFeature.WGS84BBox.YMin:f2}, {wfsFeature.WGS84BBox.XMax:f2}, {wfsFeature.WGS84BBox.YMax:f2}]");

            return infoBuilder.ToString();
        }

        /// <summary>
        /// Image format and tile matrix set come from layerAddInfo, the pieces split out of the
        /// layer's semicolon-separated name. No box or CRS is shown for WMTS.
        /// </summary>
        public static string BuildWMTSLayerInfo(TGIS_LayerInfo layerInfo, TGIS_LayerWMTSAdditionalInfo layerAddInfo)
        {
            var infoBuilder = new StringBuilder();

            infoBuilder.AppendLine($"Name: {layerInfo.Caption}");
            infoBuilder.AppendLine($"Title: {layerInfo.Caption}");
            infoBuilder.AppendLine($"Image Format: {layerAddInfo.ImageFormat}");
            infoBuilder.AppendLine($"Tile matrix set: {layerAddInfo.TileMatrixSet}");

            return infoBuilder.ToString();
        }

        /// <summary>
        /// A level of null or 0 always counts as the parent. A deeper level counts as the default
        /// only when its tag is null, e.g. level 2 with a TGIS_WMSLayer tag gives false, and level
        /// 2 with a null tag gives true.
        /// </summary>
        public static bool IsParentOrDefaultLayerSelected(int? level, object tag)
        {
            if (level is null || level == 0)
            {
                return true;
            }
            return tag is null;
        }

        /// <summary>
        /// Returns null when the configuration text is empty, which happens when either the parent
        /// or the entry is null. Otherwise the text becomes the Path of a new WMTS layer.
        /// </summary>
        public TGIS_LayerAbstract CreateWMTS_Sublayer(TGIS_LayerWMTS parentLayer, TGIS_LayerInfo sublayerInfo, string coordSystem, string outputFormat, bool invertAxis)
        {
            var sublayerPath = CreateWMTS_SublayerPath(parentLayer, sublayerInfo, coordSystem, outputFormat, invertAxis);
            return string.IsNullOrEmpty(sublayerPath) ? null : new TGIS_LayerWMTS { Path = sublayerPath };
        }

        /// <summary>
        /// Example: entry path "topo", coordSystem "GoogleMapsCompatible", outputFormat "image/png"
        /// and invertAxis true give the lines "[TatukGIS Layer]", "Storage=WMTS", "Layer=topo",
        /// "Url=" plus the parent path, "TileMatrixSet=GoogleMapsCompatible",
        /// "ImageFormat=image%2Fpng" and "InvertAxis=True". Each line ends with a newline.
        /// </summary>
        public string CreateWMTS_SublayerPath(TGIS_LayerWMTS parentLayer, TGIS_LayerInfo sublayerInfo, string coordSystem, string outputFormat, bool invertAxis)
        {
            if (parentLayer is null || sublayerInfo is null)
            {
                return null;
            }

            // Only the first piece of the split name (Path) is used here. Tile matrix set and
            // format come from the arguments instead.
            var layerAddInfo = TGIS_LayerWMTSAdditionalInfo.GetWMTSLayerAddInfoFromLayerName(sublayerInfo);

            var path = new StringBuilder();
            path.AppendLine("[TatukGIS Layer]");
            path.AppendLine("Storage=WMTS");
            path.AppendLine("Layer=" + layerAddInfo.Path);
            // The parent's Path is the GetCapabilities URL that LoadWmtsService assigned.
            path.AppendLine("Url=" + parentLayer.Path);

            if (!string.IsNullOrWhiteSpace(coordSystem))
            {
                path.AppendLine("TileMatrixSet=" + coordSystem);
            }

            if (!string.IsNullOrWhiteSpace(outputFormat))
            {
                // Escaping turns the slash of a MIME type into %2F, as in image%2Fpng.
                path.AppendLine("ImageFormat=" + Uri.EscapeDataString(outputFormat));
            }

            // When false, no InvertAxis line is written, so the key is absent rather than "False".
            if (invertAxis)
            {
                path.AppendLine("InvertAxis=" + Uri.EscapeDataString(invertAxis.ToString()));
            }

            return path.ToString();
        }

        public bool LoadWmsService(string url, string proxyUrl)
        {
            WmsFile = new TGIS_FileWMS() { TimeOut = 5000 };

            // Without a non-blank proxy the reader keeps its own default proxy setting.
            if (!string.IsNullOrWhiteSpace(proxyUrl))
            {
                WmsFile.ProxyUrl = proxyUrl;
            }

            try
            {
                WmsFile.Load(url);
            }
            catch (Exception exception)
            {
                _logger.Exception(exception, $"Error while loading WMS layer: {url}.");
                return false;
            }

            // Load can return without throwing yet leave Error text. That case also counts as a
            // failure.
            if (!string.IsNullOrWhiteSpace(WmsFile.Error))
            {
                _logger.Error($"Error while loading WMS layer: {url}.\n Message: {WmsFile.Error}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a fresh WFS reader on every call. The result is decided by an exception or by the
        /// Error text after the load.
        /// </summary>
        public bool LoadWfsService(string url, string proxyUrl)
        {
            WfsFile = new TGIS_FileWFS() { TimeOut = 5000 };

            if (!string.IsNullOrWhiteSpace(proxyUrl))
            {
                WfsFile.ProxyUrl = proxyUrl;
            }

            try
            {
                WfsFile.Load(url);
            }
            catch (Exception exception)
            {
                _logger.Exception(exception, $"Error while loading WFS layer: {url}.");
                return false;
            }

            if (!string.IsNullOrWhiteSpace(WfsFile.Error))
            {
                _logger.Error($"Error while loading WFS layer: {url}. Message {WfsFile.Error}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// WmtsLayer is replaced before the URL check, even when the URL is blank. The method
        /// returns true whenever both calls finish without throwing, whatever the returned list
        /// holds.
        /// </summary>
        public bool LoadWmtsService(string url)
        {
            WmtsLayer = new TGIS_LayerWMTS();
            if (string.IsNullOrWhiteSpace(url))
            {
                return false;
            }

            try
            {
                WmtsLayer.Path = GetWMTSGetCapabilitiesRequest(url);
                WmtsLayersInfo = WmtsLayer.GetAvailableLayers();
            }
            catch (Exception exception)
            {
                _logger.Exception(exception, $"Error while loading WMTS layer: {WmtsLayer.Path}.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each option adds one "&amp;KEY=value" pair, and the reader's MakeUrl merges the pairs
        /// with baseUrl. Example: coordSystem "EPSG:4326", outputFormat "GML3", version "Default",
        /// no credentials and a WFS feature "roads" give
        /// "&amp;SRSNAME=EPSG:4326&amp;OUTPUTFORMAT=GML3&amp;SERVICE=WFS&amp;TYPENAME=roads".
        /// </summary>
        public TGIS_LayerAbstract CreateSubLayer(object nodeTag, string coordSystem, string outputFormat, string version, string username, string password, string baseUrl)
        {
            var parameters = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(coordSystem))
            {
                parameters.Append($"&SRSNAME={coordSystem}");
            }

            if (!string.IsNullOrWhiteSpace(outputFormat))
            {
                parameters.Append($"&OUTPUTFORMAT={Uri.EscapeDataString(outputFormat)}");
            }

            // The "Default" entry means no VERSION pair is added, and the service's own version is
            // used.
            if (version != ServiceVersionDefault)
            {
                parameters.Append($"&VERSION={Uri.EscapeDataString(version)}");
            }

            if (!string.IsNullOrWhiteSpace(username))
            {
                parameters.Append($"&USER={Uri.EscapeDataString(username)}");
            }

            if (!string.IsNullOrWhiteSpace(password))
            {
                parameters.Append($"&PASS={Uri.EscapeDataString(password)}");
            }

            string layerName = string.Empty;
            Func<string, string, string> makeUrlFunc = null;

            // The tag's type picks the service keys and the reader. A WFS feature needs WfsFile
            // from LoadWfsService, and a WMS layer needs WmsFile from LoadWmsService.
            if (nodeTag is TGIS_WFSFeature wfsFeature)
            {
                parameters.Append("&SERVICE=WFS");
                parameters.Append($"&TYPENAME={wfsFeature.Name}");
                layerName = wfsFeature.Name;
                makeUrlFunc = WfsFile.MakeUrl;
            }
            else if (nodeTag is TGIS_WMSLayer wmsLayer)
            {
                parameters.Append("&SERVICE=WMS");
                parameters.Append($"&LAYERS={wmsLayer.Name}");
                layerName = wmsLayer.Name;
                makeUrlFunc = WmsFile.MakeUrl;
            }

            var newLayerUrl = makeUrlFunc.Invoke(parameters.ToString(), baseUrl);
            return TGIS_Utils.GisCreateLayer($"{new Uri(baseUrl).Host} - {layerName}", newLayerUrl);
        }

        /// <summary>
        /// WFS and WMS point a new layer straight at url. WMTS uses the first layer listed by the
        /// last load together with the given options. An unknown service type, or no loaded WMTS
        /// layers, returns null.
        /// </summary>
        public TGIS_LayerAbstract GetParentOrDefaultLayer(string serviceType, string url, string coordSystem, string outputFormat, bool invertAxis)
        {
            switch (serviceType)
            {
                case ServiceTypeWFS:
                    return new TGIS_LayerWFS { Path = url };
                case ServiceTypeWMS:
                    return new TGIS_LayerWMS { Path = url };
                case ServiceTypeWMTS:
                    return CreateWMTS_Sublayer(WmtsLayer, WmtsLayersInfo?.FirstOrDefault(), coordSystem, outputFormat, invertAxis);
            }
            return null;
        }

        #endregion Public

        #region "Private"

        /// <summary>
        /// Service types are matched by the switch with exact, case-sensitive comparison, so "wms"
        /// falls through to null.
        /// </summary>
        private const string ServiceTypeWFS = "WFS";

        private const string ServiceTypeWMS = "WMS";

        private const string ServiceTypeWMTS = "WMTS";

        /// <summary>
        /// Version value that CreateSubLayer treats as "send no VERSION pair".
        /// </summary>
        private const string ServiceVersionDefault = "Default";

        /// <summary>
        /// An address that already names a request is used as it is; otherwise the WMTS
        /// GetCapabilities query is appended, e.g. "https://host/wmts" gives
        /// "https://host/wmts?SERVICE=WMTS&amp;REQUEST=GetCapabilities".
        /// </summary>
        private static string GetWMTSGetCapabilitiesRequest(string url)
        {
            // The search ignores case, so "request=GetTile" also counts as a ready request.
            if (url.IndexOf("REQUEST=", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return url;
            }

            return url + (url.Contains("?") ? "&" : "?") + "SERVICE=WMTS&REQUEST=GetCapabilities";
        }

        #endregion "Private"
    }
}
