/*
 * Runs a local HTTP tile server for the map control. An HttpListener receives tile requests whose
 * path encodes the tile with L, C and R markers. Each request is served from a per-layer disk
 * cache when the file is younger than 29 days. Otherwise the tile is fetched from the provider
 * that owns the current ViewLayer, streamed to the caller and written back to the cache. In
 * offline mode, or when a fetch yields no usable image, Empty.png is returned instead. Each cache
 * or online serve is reported to the monitoring service under the provider name with a _cache or
 * _online suffix.
 */
using CDLAB.Core;
using CDLAB.Core.LOGIC;
using CDLAB.Net.Licensing.Utils;
using CDLAB.WinCan.Monitoring;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using CDLAB.Core.UI;
using TileCacheBuilder;
using PeldeVex.Classes;
using PeldeVex.Forms;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace PeldeVex
{
    public class HttpProxy
    {
        #region Constants

        /// <summary>
        /// Identity passed to clsLogging for this class's log and translation entries.
        /// </summary>
        private const string CLASS_NAME = "WinCanMapVX.HttpProxy";
        private const clsCore.enmClassTypes CLASS_TYPE = clsCore.enmClassTypes.HttpProxy;
        private const clsLogging.enmMsgTypes MSG_DINFO = clsLogging.enmMsgTypes.Dbg_Info;

        #endregion

        #region Variables

        #region Private

        /// <summary>
        /// Taken from the private log setting "TileLoad"; when true, every request and every cache
        /// hit is logged.
        /// </summary>
        private bool m_LogTileLoad;
        private HttpListener _listener;
        private MapTileControl _tileControl;
        private IWebProxy _externalProxy;

        private ITileUrlProvider[] _tileUrlProviders;
        /// <summary>
        /// Maps each imagery set's WebName to the provider that offers it, so ViewLayer selects
        /// both the tile URL and the monitoring name.
        /// </summary>
        private Dictionary<string, ITileUrlProvider> tileUrlProvidersByLayerName;

        #endregion

        #endregion

        #region Public Properties

        public bool WorkOffline { get; set; }

        public bool IsStarted { get; set; }

        public string ViewLayer { get; set; }
        /// <summary>
        /// Used as the cache subfolder name, so each layer keeps its own tiles.
        /// </summary>
        public string Layername => ViewLayer;

        /// <summary>
        /// Holds the whole flattened request path (for example "L5C10R20"), not only the level.
        /// </summary>
        public string LastRequestedLevel { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Runs once, before the first use of the class, so monitoring is set up before any proxy
        /// exists.
        /// </summary>
        static HttpProxy()
        {
            MonitoringStartup();
        }

        private int _timeout = 10;

        public string CacheFolder { get; set; } = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "WinCanMapVX", "Tilecache");

        public HttpProxy(string cachefolder, MapTileControl tilecontrol,
          ITileUrlProvider[] tileUrlProviders, int timeout)
        {
            // Any value above zero turns tile-load logging on.
            m_LogTileLoad = clsLogging.GetPrivateLogSetting(CLASS_NAME, "TileLoad") > 0;
            // Starts on the first imagery set of the first provider, so at least one provider must
            // be passed.
            ViewLayer = tileUrlProviders.FirstOrDefault().GetImagerySets().FirstOrDefault().WebName;
            CacheFolder = cachefolder;
            _tileControl = tilecontrol;
            _timeout = timeout;
            _externalProxy = WebProxyProvider.GetWebProxy();
            _tileUrlProviders = tileUrlProviders;
            // ToDictionary throws if two providers expose a layer with the same WebName.
            tileUrlProvidersByLayerName = tileUrlProviders
                .Select(provider => provider.GetImagerySets().Select(layer => (provider, layer)))
                .SelectMany(x => x)
                .ToDictionary(x => x.layer.WebName, x => x.provider);
        }

        /// <summary>
        /// Starts monitoring
        /// </summary>
        public static void MonitoringStartup()
        {
            string logPath = Path.Combine(V9DataStructure.RootFolder, @"WinCanVX\Monitoring");
            string caCertificatePath = Path.Combine(V9DataStructure.RootFolder, @"Common\Config\Monitoring", "ca.cert");
            var webintConfig = WebIntegrationConfigProvider.GetConfig(null);

            // Without a monitoring server URL the connector is never started, and the later
            // UseTiles calls run against a connector that was not started.
            if (string.IsNullOrEmpty(webintConfig.MonitoringServerUrl))
            {
                return;
            }

            MonitoringConnector.Startup(logPath,
                                        caCertificatePath,
                                        webintConfig.MonitoringServerUrl,
                                        WinCan_MapLicence.KeyId,
                                        Application.ProductVersion,
                                        "WinCanMap");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns at once if already started. When online, it first checks the selected provider's
        /// API before opening the listener.
        /// </summary>
        public async Task StartAsync(string UrlBase, ITileUrlProvider selectedTileUrlProvider)
        {
            if (IsStarted)
                return;

           if (false == WorkOffline)
            {
                // A failed check switches both the UI checkbox and WorkOffline. From then on,
                // uncached tiles come back as the empty tile.
                if (false == (await selectedTileUrlProvider.CheckApiAvailabilityAsync()))
                {
                    MessageBox.Show(Translation.Txt(CLASS_NAME, "msgTileServerIsNotAvailable", "Tile Server is not Available, working offline"));
                    _tileControl.cbWorkOffline.Checked = true;
                    WorkOffline = true;
                }                
            }

            if (_listener == null)
                _listener = new HttpListener();

            // A new prefix is added on every start. Because of the IsStarted guard, a second
            // prefix is only added after Stop has discarded the old listener.
            _listener.Prefixes.Add(UrlBase);
            IsStarted = true;
            
            // If Start fails, for example because the prefix cannot be reserved, the listener is
            // dropped and IsStarted is reset so a later call can try again.
            try
            {
                _listener.Start();
                _listener.BeginGetContext(WebRequestCallback, _listener);
            }
            catch (Exception ex)
            {
                _listener = null;
                IsStarted = false;
                throw ex;
            }
        }

        public void Stop()
        {
            // Close disposes the listener, so the next StartAsync builds a new one.
            if (_listener != null)
            {
                _listener.Stop();
                _listener.Close();
                _listener = null;
                IsStarted = false;
            }
        }
        #endregion

        #region Processing Routines

        protected void WebRequestCallback(IAsyncResult result)
        {
            // Stop may have nulled the listener while a callback was still pending.
            if (_listener == null) return;
            try
            {
                HttpListenerContext context = _listener.EndGetContext(result);
                // The next accept is armed before this request is handled, so further tile
                // requests are taken while this one is processed. Every exception, including those
                // from EndGetContext after Stop, is swallowed here.
                _listener.BeginGetContext(WebRequestCallback, _listener);

                ProcessRequest(context);
            }
            catch
            {
            }
        }

        protected virtual void ProcessRequest(HttpListenerContext Context)
        {
            HttpListenerRequest request = Context.Request;
            HttpListenerResponse response = Context.Response;

            if (m_LogTileLoad)
            {
                clsLogging.WriteForcedMsg(MSG_DINFO, CLASS_TYPE, CLASS_NAME, "ProcessRequest", "request tile: " + request.RawUrl);
            }
            // All slashes are removed, so "/L5C10R20" becomes "L5C10R20", which is also the cache
            // file name.
            String filename = request.RawUrl.Replace("/", "");

            LastRequestedLevel = filename;

            // This rebuilds a slash path for the provider: "L5C10R20" becomes "/5C10R20", then
            // "/5/10R20", then "/5/10/20".
            string tileId = "/" + filename.Replace("L", "");
            tileId = tileId.Replace("C", "/");
            tileId = tileId.Replace("R", "/");
            string tilefile = Path.Combine(CacheFolder, Layername, filename + ".png");

            if (File.Exists(tilefile))
            {
                TimeSpan minage = DateTime.Now - File.GetCreationTime(tilefile);
                // Days counts whole days, so a file 28 days and 23 hours old still counts as
                // fresh.
                if (minage.Days < 29)
                {
                    MonitoringConnector.UseTiles(tileUrlProvidersByLayerName[ViewLayer].ProviderCompanyName + "_cache");

                    if (m_LogTileLoad)
                    {
                        clsLogging.WriteForcedMsg(MSG_DINFO, CLASS_TYPE, CLASS_NAME, "ProcessRequest", "read tile from disk: " + tilefile);
                    }

                    ReturnCachedTile(response, tilefile);
                    return;
                }

                // A stale tile is deleted and then fetched again. A failed delete is only logged,
                // and FileMode.Create overwrites the file later anyway.
                try
                {
                    File.Delete(tilefile);
                }
                catch (Exception ex)
                {
                    clsLogging.WriteException(clsCore.enmClassTypes.HttpProxy, "HttpProxy", "ProcessRequest", "Could not delete old tile file", ex);
                }
            }

            // When offline, a stale or missing tile is answered with the empty placeholder.
            if (WorkOffline)
            {
                ReturnEmptyTile(response);
            }
            else
            {
                MonitoringConnector.UseTiles(tileUrlProvidersByLayerName[ViewLayer].ProviderCompanyName + "_online");

                ReadTileFromWeb(response, tileId, tilefile);
            }
        }

        private void ReadTileFromWeb(HttpListenerResponse response, string tileIdUrl, string tileFile)
        {
            try
            {
                // The provider builds the real tile URL from the slash id and layer name. An empty
                // result means it has no tile, and the empty placeholder is sent.
                string url = tileUrlProvidersByLayerName[ViewLayer].ReadTileUrlFromWeb(tileIdUrl, ViewLayer);

                if(String.IsNullOrEmpty(url))
                {
                    ReturnEmptyTile(response);
                    return;
                }

                HttpWebRequest imgRequest = WebRequest.Create(url) as HttpWebRequest;
                imgRequest.Proxy = _externalProxy;
                imgRequest.Method = "GET";
                imgRequest.UserAgent = Assembly.GetExecutingAssembly().GetName().Name + "/" + Assembly.GetExecutingAssembly().GetName().Version.ToString();

                using (WebResponse imgResponse = imgRequest.GetResponse())
                {
                    // Only JPEG or PNG answers are passed on. Anything else, such as an error
                    // page, becomes the empty tile.
                    if (imgResponse.ContentType != "image/jpeg" && imgResponse.ContentType != "image/png")
                    {
                        ReturnEmptyTile(response); 
                        return;
                    }

                    using (Stream stream = imgResponse.GetResponseStream())
                    {
                        // The body is buffered once so the same bytes can go first to the caller
                        // and then to the cache file.
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            stream.CopyTo(memoryStream);
                            stream.Close();

                            using (Stream outStr = response.OutputStream)
                            {
                                response.ContentType = imgResponse.ContentType;
                                memoryStream.Seek(0, SeekOrigin.Begin);
                                memoryStream.CopyTo(outStr);
                                outStr.Close();
                            }

                            // save to cache folder
                            using (FileStream FileStream = new FileStream(tileFile, FileMode.Create, FileAccess.Write))
                            {
                                memoryStream.Seek(0, SeekOrigin.Begin);
                                memoryStream.CopyTo(FileStream);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and the response closed, so the caller is not left
                // waiting.
                clsLogging.WriteException(clsCore.enmClassTypes.HttpProxy, "HttpProxy", "ReatTailFromWeb", "", ex);
                response.Close();
            }
        }

        /// <summary>
        /// The file is decoded into a Bitmap and saved again as PNG, so the image/png header holds
        /// even for cached JPEG bytes.
        /// </summary>
        private static void ReturnCachedTile(HttpListenerResponse response, string tilefile)
        {
            response.ContentType = "image/png";
            using (Stream outStr = response.OutputStream)
            {
                using (Bitmap image = new Bitmap(tilefile))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        image.Save(memoryStream, ImageFormat.Png);
                        memoryStream.WriteTo(outStr);
                    }
                }
                outStr.Close();
            }
        }

        /// <summary>
        /// The placeholder comes from Empty.png in the cache root, not the layer folder. If that
        /// file is missing, the Bitmap constructor throws to the caller.
        /// </summary>
        private void ReturnEmptyTile(HttpListenerResponse response)
        {
            response.ContentType = "image/png";
            using (Stream outStr = response.OutputStream)
            {
                using (Bitmap image = new Bitmap(Path.Combine(CacheFolder, "Empty.png")))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        image.Save(memoryStream, ImageFormat.Png);
                        memoryStream.WriteTo(outStr);
                    }
                }
                outStr.Close();
            }
        }
        #endregion

        /// <summary>
        /// Replaces the timeout given to the constructor.
        /// </summary>
        internal void SetTimeout(int timeout)
        {
            _timeout = timeout;
        }
    }
}
