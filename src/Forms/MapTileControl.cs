using System;
using System.Diagnostics;
using System.Windows.Forms;
using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.Core.Logs.Export;
using CDLAB.Net.Enums;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using PeldeVex.Classes;
using TatukGIS.NDK;
using Image = System.Drawing.Image;
using Environment = System.Environment;
using Rectangle = System.Drawing.Rectangle;
using TileCacheBuilder;
using TileCacheBuilder.Model;

namespace PeldeVex.Forms
{
    public partial class MapTileControl : UserControl
    {
        #region private_member

        /// <summary>
        /// Scope key passed to Translation.Txt for every translated string of this control.
        /// </summary>
        private const string CLASS_NAME = "PeldeVex.Forms.MapTileControl";
        /// <summary>
        /// Created by the first UpdateCacheFolder call, so it exists only after Initialize; the
        /// add, fill, export and offline handlers all read its state.
        /// </summary>
        private HttpProxy _httpProxy;
        private MAPVXGisViewer _viewer;
        private WinCan_Settings _settings;
        private MapTileExportService _tileExportService;
        private TGIS_CSCoordinateSystem _tilesProjection;

        /// <summary>
        /// Current cache root, set by UpdateCacheFolder or the folder dialog and handed to the
        /// proxy, TileCacheBuilder and the export.
        /// </summary>
        private string _cachefolder = "";

        /// <summary>
        /// просто строка с параметрами тайлового слоя
        /// </summary>
        private string _tilesLayerParams;

        /// <summary>
        /// захардкоженная тайлтимонт отдачи тайлов
        /// </summary>
        private int _tileLoadingTimeout = 10;

        /// <summary>
        /// захардкоженный порт прокси на который кидаются запросы
        /// </summary>
        private int _httpProxyPort = 61042;

        private Copyright _copyright;

        private readonly ILogger _logger;

        /// <summary>
        /// Providers whose imagery sets back the style list; Initialize replaces this array with
        /// the one it is given.
        /// </summary>
        private ITileUrlProvider[] _tileProviders;
        /// <summary>
        /// Maps each imagery-set name shown in lbTileType to the provider that owns it, built in
        /// the constructor from the factory providers.
        /// </summary>
        private Dictionary<string, ITileUrlProvider> tileUrlProvidersByLayerName;
        private float _lastCopyrightTextWidth = 0;

        #endregion

        #region constructor

        public MapTileControl()
        {
            _logger = Logger.Get<MapTileControl>(VXComponent.PeldeVex);
            InitializeComponent();
            _tileProviders = TileProviderFactory.GetTileProviders();
            // Lists every imagery-set name of every provider, in provider order and then set
            // order.
            lbTileType.Items.AddRange(_tileProviders
                .Select(i =>
                    i.GetImagerySets().Select(x => x.Name)
                ).SelectMany((x) => x)
                .ToArray());
            // Setting the index raises TileType_SelectedIndexChanged right away, but with
            // _httpProxy and _viewer still null it only reaches UpdateTileType, which returns at
            // once. An empty provider list makes this assignment throw.
            lbTileType.SelectedIndex = 0; //по умолчанию едет сателлит

            InitializeTranslations();

            // ToDictionary throws if two providers expose a set with the same name, so set names
            // must be unique across all providers.
            tileUrlProvidersByLayerName = _tileProviders
                .Select(provider => provider.GetImagerySets().Select(layer => (provider, layer)))
                .SelectMany(x => x)
                .ToDictionary(x => x.layer.Name, x => x.provider);

            // Disables the whole control when the licence lacks the map-tiles module.
            UpdateEnabledState();
        }

        #endregion

        #region public_methods

        /// <summary>
        /// Инициализация страницы
        /// </summary>
        public void Initialize(WinCan_Settings settings, MAPVXGisViewer viewer, ITileUrlProvider[] tileUrlProvider)
        {
            _viewer = viewer;
            _settings = settings;
            _tileExportService = new MapTileExportService(this);
            // The array is replaced before UpdateCacheFolder runs, so folder creation and the
            // proxy use the providers passed in, while the list items and the name map keep those
            // from the constructor.
            _tileProviders = tileUrlProvider;

            bool settingsChanged = false;
            // The timeout is read before UpdateCacheFolder because the proxy created there takes
            // _tileLoadingTimeout as its initial value.
            if (_settings.ContainsKey("TileTimeout"))
            {
                _tileLoadingTimeout = Convert.ToInt32(_settings["TileTimeout"]);
            }
            else
            {
                // A missing key gets the default of 10, and the settings are saved once further
                // down.
                _settings.Add("TileTimeout", "10");
                settingsChanged = true;
            }

            UpdateCacheFolder();

            if (settingsChanged)
            {
                _settings.SaveSettings();
            }

            lbTileType.SelectedIndex = 0;
            // Project changes re-run UpdateCacheFolder, which may move the cache into the new
            // project's folder.
            viewer.VxLayers.ProjectObjectChanged += VxLayers_ProjectObjectChanged;
            viewer.VXWebTileLayerRemoved += OnVXWebTileLayerRemoved;
        }

        private void UpdateCacheFolder()
        {
            // With a project open and CacheTilesInVxProject true (its default), the cache becomes
            // <project path>\Module\Map\TileCache; otherwise the Tilecache setting decides.
            if (_viewer.VxConnector.Project != null && _settings["CacheTilesInVxProject", true])
            {
                _cachefolder = Path.Combine(_viewer.VxConnector.Project.Path, @"Module\Map", "TileCache");
            }
            else
            {
                // "." is the default when no Tilecache setting exists and stands for a TileCache
                // folder under the documents root.
                _cachefolder = _settings["Tilecache", "."];
                if (_cachefolder == ".")
                {
                    _cachefolder = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "PeldeVex", "TileCache");
                }
            }

            // The folder tree is created before the text box and the proxy are pointed at it.
            CreateCacheFolder(_cachefolder);
            tbCachePath.Text = _cachefolder;

            // The first call makes the HttpProxy; later calls, including each project change,
            // point the existing proxy at the folder just chosen.
            if (_httpProxy == null)
            {
                _httpProxy = new HttpProxy(_cachefolder, this, _tileProviders, _tileLoadingTimeout);
            }
            else
            {
                _httpProxy.CacheFolder = _cachefolder;
            }
        }

        /// <summary>
        /// Forwards to the proxy, so it needs Initialize to have run first.
        /// </summary>
        public void SetTileLoadingTimeout(int timeout)
        {
            _tileLoadingTimeout = timeout;
            _httpProxy.SetTimeout(timeout);
        }

        /// <summary>
        /// Создает папку на диске по указанному пути и все необходимые подпапки
        /// </summary>
        /// <param name="folderPath"></param>
        public void CreateCacheFolder(string folderPath)
        {
            //создаем папку кэш, если её нет
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            //создаем папку для каждого слоя, если её нет
            foreach (var folderName in _tileProviders.Select(x => x.GetImagerySets()).SelectMany((x) => x).Select((i) => @"\" + i.WebName).ToList())
            {
                // Subfolder paths are built by string concatenation: folderPath "C:\cache" and
                // WebName "a" give "C:\cache\a".
                if (!Directory.Exists(folderPath + folderName))
                {
                    Directory.CreateDirectory(folderPath + folderName);
                }
            }

            //записываем файл с изображением "Пусто", если его нет
            if (!File.Exists(folderPath + @"\Empty.png"))
            {
                // Writes the Empty.png resource as PNG; an existing file is left as it is.
                using (var file = File.Create(folderPath + @"\Empty.png"))
                    Properties.Resources.Empty.Save(file, ImageFormat.Png);
            }
        }

        #endregion

        #region private_methods

        /// <summary>
        /// Maps a tile theme to an image of tilePreviewList; themes not listed fall back to the
        /// same entry as LightTheme.
        /// </summary>
        private Image GetPreviewImageForTheme(TileTheme theme)
        {
            switch (theme)
            {
                case TileTheme.Hybrid:
                    return tilePreviewList.Images[4];
                case TileTheme.LightTheme:
                    return tilePreviewList.Images[1];
                case TileTheme.DarkTheme:
                    return tilePreviewList.Images[2];
                case TileTheme.GreyscaleTheme:
                    return tilePreviewList.Images[0];
                default:
                    return tilePreviewList.Images[1];
            }
        }

        /// <summary>
        /// Until Initialize creates the proxy, only UpdateTileType runs. Afterwards the selected
        /// name is looked up in the name map to find its provider and then its imagery set.
        /// </summary>
        private void TileType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_httpProxy != null)
            {
                var imagerySet = this.tileUrlProvidersByLayerName[lbTileType.Items[lbTileType.SelectedIndex].ToString()].GetImagerySetByName(lbTileType.Items[lbTileType.SelectedIndex].ToString());
                if (lbTileType.SelectedIndex != -1)
                {
                    tilePreview.Image = GetPreviewImageForTheme(imagerySet.Theme);
                }
                if (imagerySet != null)
                {
                    _httpProxy.ViewLayer = imagerySet.WebName;
                }
            }

            UpdateTileType();
        }

        /// <summary>
        /// Changes the style of a layer already shown: only when a layer named VXWebTiles exists is
        /// it deleted and rebuilt from the current parameters; otherwise nothing happens.
        /// </summary>
        private void UpdateTileType()
        {
            if (_viewer?.GISViewer.Get("VXWebTiles") == null)
            {
                return;
            }

            _viewer.GISViewer.Delete("VXWebTiles");

            var webTilesLayer = new TGIS_LayerWebTiles { Path = TilesLayerParams, CS = TilesCoordinateSystem };
            _viewer.GISViewer.Add(webTilesLayer);
            // Same ZOrder that AddWebLayer gives, so the rebuilt layer keeps its stacking place.
            webTilesLayer.ZOrder = 999999;
            _viewer.Update();
        }

        /// <summary>
        /// Works as a toggle: a running proxy means a tile layer is shown, so it is removed;
        /// otherwise one is added.
        /// </summary>
        private async void BtnAddLayer_Click(object sender, EventArgs e)
        {
            if (_httpProxy.IsStarted)
            {
                _viewer.RemoveVXWebTiles();
            }
            else
            {
                await AddWebLayer();
            }
        }

        /// <summary>
        /// Undoes AddWebLayer: resets the button, stops the proxy and unhooks the paint and mouse
        /// handlers so the next add does not attach them twice.
        /// </summary>
        private void OnVXWebTileLayerRemoved(object sender, EventArgs e)
        {
            btnAddLayer.Text = Translation.Txt(CLASS_NAME, "btnAddLayer", "Add Layer");
            btnAddLayer.ImageIndex = 0;
            _httpProxy.Stop();
            _viewer.GISViewer.AfterPaintRendererEvent -= GISViewer_AddBingCopyrightStatement;
            _viewer.GISViewer.MouseDown -= gis_MouseDown;
            _viewer.GISViewer.MouseMove -= gis_MouseMove;
        }

        /// <summary>
        /// Загружает тайлы Bing из кэш и добавляет его на текущий вид GIS.
        /// </summary>
        private async Task AddWebLayer()
        {
            // The proxy must start first: StartProxyAsync may move _httpProxyPort, and
            // TilesLayerParams inserts that port into Url1.
            await StartProxyAsync(this.tileUrlProvidersByLayerName[lbTileType.SelectedItem.ToString()]);

            // Without WebTiles.ttkwp in the documents folder no layer is added, though the proxy
            // keeps running and the button is switched below in both branches.
            if (string.IsNullOrWhiteSpace(TilesLayerParams))
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "WbTileConfigMissing", "Web Tile Config file is missing"));
            }
            else
            {
                var webTilesLayer = new TGIS_LayerWebTiles
                {
                    Path = TilesLayerParams,
                    CS = TilesCoordinateSystem
                };
                _viewer.GISViewer.Add(webTilesLayer);
                _viewer.GISViewer.AfterPaintRendererEvent += GISViewer_AddBingCopyrightStatement;
                _viewer.GISViewer.MouseDown += gis_MouseDown;
                _viewer.GISViewer.MouseMove += gis_MouseMove;
                webTilesLayer.ZOrder = 999999;
                // When the tile layer is the only item on the viewer, the map zooms to its full
                // extent.
                if (_viewer.GISViewer.Items.Count == 1)
                {
                    _viewer.GISViewer.FullExtent();
                }

                _viewer.GISViewer.InvalidateWholeMap();
            }

            btnAddLayer.Text = Translation.Txt(CLASS_NAME, "btnRemoveLayer", "Remove Layer");
            btnAddLayer.ImageIndex = 1;
        }

        private void gis_MouseMove(object sender, MouseEventArgs e)
        {
            if (CalculateTextRectangle().Contains(e.Location))
            {
                _viewer.GISViewer.Cursor = Cursors.Hand;
            }
        }

        private void gis_MouseDown(object sender, MouseEventArgs e)
        {
            if (!string.IsNullOrEmpty(_copyright.TermsOfUseLink))
            {
                if (CalculateTextRectangle().Contains(e.Location))
                {
                    Process.Start(new ProcessStartInfo(_copyright.TermsOfUseLink)
                    {
                        UseShellExecute = true
                    });
                }
            }
        }

        private Rectangle CalculateTextRectangle()
        {
            int offset = 20;
            int textHeight = offset / 2;
            // Reads the logo file from disk on every call, so each mouse move over the map loads
            // the image again.
            var logoHeight = _copyright?.LogoCachePath != null ? GetImageHeight(_copyright.LogoCachePath) : 0;
            var y = _viewer.GISViewer.Height - offset - logoHeight / 2;
            var textRectangle = new Rectangle(_viewer.GISViewer.Width - 2 * offset - (int)_lastCopyrightTextWidth, y, (int)_lastCopyrightTextWidth, textHeight);
            return textRectangle;
        }

        private static int GetImageHeight(string path)
        {
            using (var image = Image.FromFile(path))
            {
                return image.Height;
            }
        }

        /// <summary>
        /// Метод вызывается GisViewer на момент рисования слоев. Выполняет функцию подрисовки еще нескольких элементов к слою
        /// </summary>
        /// <param name="_sender"></param>
        /// <param name="_e"></param>
        private void GISViewer_AddBingCopyrightStatement(object _sender, TGIS_RendererEventArgs _e)
        {
            // ExtentToWGS yields radians, hence the 180/π factors when the bounding box is built
            // below.
            var wgsExtent = _viewer.GISViewer.CS.ExtentToWGS(_viewer.GISViewer.VisibleExtent);
            // Zoom is the base-2 logarithm of the constant times the viewer scale divided by 256,
            // truncated to an int.
            double currentZoom = (int)Math.Log((4.0075016686e+10 * _viewer.GISViewer.ScaleAsFloat) / 256d, 2);

            // First throws when no provider has a set whose WebName matches the proxy's ViewLayer.
            _copyright = _tileProviders
                .First(x => x.GetImagerySets().Any(y => y.WebName == _httpProxy.ViewLayer))
                .GetCopyrightData(
                    new Boundingbox
                    {
                        west = (float)(wgsExtent.XMin * 180.0 / Math.PI),
                        east = (float)(wgsExtent.XMax * 180.0 / Math.PI),
                        north = (float)(wgsExtent.YMax * 180.0 / Math.PI),
                        south = (float)(wgsExtent.YMin * 180.0 / Math.PI)
                    }, (int)currentZoom, _httpProxy.ViewLayer);

            if (_e.Renderer is TatukGIS.NDK.SharpDX.TGIS_RendererSharpDX)
            {
                var renderTarget = (SharpDX.Direct2D1.RenderTarget)_e.Renderer.CanvasNative();
                int offset = 20; //отступ

                SharpDX.Vector2 start = new SharpDX.Vector2();
                // With a logo, the text starts to its right: a 100-pixel-wide logo gives start.X =
                // 100 + 20 = 120; without one start stays at (0, 0).
                if (_copyright.LogoCachePath != null)
                {
                    TGIS_Bitmap bitmap = new TGIS_Bitmap();
                    bitmap.LoadFromFile(_copyright.LogoCachePath);

                    _e.Renderer.CanvasDrawBitmap(bitmap,
                       new Rectangle(offset, _viewer.GISViewer.Height - bitmap.Height - offset / 2, bitmap.Width, bitmap.Height));

                    start = new SharpDX.Vector2(bitmap.Width + offset, _viewer.GISViewer.Height - offset - bitmap.Height / 2);
                }

                var factory = new SharpDX.DirectWrite.Factory(SharpDX.DirectWrite.FactoryType.Shared);
                var rectangleBrush = new SharpDX.Direct2D1.SolidColorBrush(renderTarget, new SharpDX.Mathematics.Interop.RawColor4(0, 0, 0, 0.8f));
                var textFormat = new SharpDX.DirectWrite.TextFormat(factory, "Arial", SharpDX.DirectWrite.FontWeight.Normal, SharpDX.DirectWrite.FontStyle.Normal, offset / 2);

                var copyrightText = _copyright.GetCopyrightShortText();
                // The layout box spans from start.X to 2 × offset short of the right edge, and
                // trailing alignment pushes the text to the right end of that box.
                var textLayout = new SharpDX.DirectWrite.TextLayout(factory, copyrightText, textFormat, _viewer.GISViewer.Width - offset * 2 - start.X, offset / 2);
                textLayout.TextAlignment = SharpDX.DirectWrite.TextAlignment.Trailing;
                // Stored for CalculateTextRectangle, which places its hit area with the same right
                // margin of 2 × offset.
                _lastCopyrightTextWidth = textLayout.Metrics.Width;
                float height = textLayout.Metrics.Height;

                //Полупрозрачный прямоугольник под текстом
                var rectangleCoord = new SharpDX.Mathematics.Interop.RawRectangleF(start.X + textLayout.MaxWidth - _lastCopyrightTextWidth, _viewer.GISViewer.Height - offset, start.X + textLayout.MaxWidth, _viewer.GISViewer.Height - offset + height);

                var rectangleBrush2 = new SharpDX.Direct2D1.SolidColorBrush(renderTarget, new SharpDX.Mathematics.Interop.RawColor4(0.9f, 0.9f, 0.9f, 0.8f));

                // The light rectangle is filled first so the dark text drawn next with
                // rectangleBrush sits on top of it.
                renderTarget.FillRectangle(rectangleCoord, rectangleBrush2);

                renderTarget.DrawTextLayout(new SharpDX.Mathematics.Interop.RawVector2(start.X, _viewer.GISViewer.Height - offset), textLayout, rectangleBrush,
                    SharpDX.Direct2D1.DrawTextOptions.NoSnap);
            }
        }

        /// <summary>
        /// Tries ports upward from _httpProxyPort: if 61042 fails, 61043 is tried and so on, up to
        /// 1000 attempts, and the last failure is rethrown. The port that worked stays in the field
        /// for every later URL.
        /// </summary>
        private async Task StartProxyAsync(ITileUrlProvider selectedTileProvider)
        {
            int attemptCount = 1000;

            while (!_httpProxy.IsStarted && attemptCount > 0)
            {
                try
                {
                    //Starts proxy, that is listenning to localhost
                    await _httpProxy.StartAsync($"http://localhost:{_httpProxyPort}/", selectedTileProvider);
                }
                catch (Exception)
                {
                    ++_httpProxyPort;
                    attemptCount--;

                    if (attemptCount == 0)
                        throw;
                }
            }
        }

        /// <summary>
        /// Получает параметры тайлового слоя в виде строки из файла в папке документов программы
        /// </summary>
        private string TilesLayerParams
        {
            // A set _tilesLayerParams is returned as is; otherwise the file is read and the
            // current proxy port inserted, so the result follows the port StartProxyAsync settled
            // on.
            get
            {
                if (_tilesLayerParams != null)
                {
                    return _tilesLayerParams;
                }

                var tilesParamsPath = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "PeldeVex", "WebTiles.ttkwp");
                if (!File.Exists(tilesParamsPath))
                {
                    // Null makes AddWebLayer show the missing-config message instead of adding a
                    // layer.
                    return null;
                }
                var tilesParamsStr = File.ReadAllText(tilesParamsPath);
                return InsertUrlToTilesLayerParams(tilesParamsStr);
            }
        }

        /// <summary>
        /// Получение сиситемы координат, в которой были созданы сат. снимки
        /// </summary>
        private TGIS_CSCoordinateSystem TilesCoordinateSystem
        {
            // Computed on first use and kept in _tilesProjection for all later reads.
            get
            {
                if (_tilesProjection != null)
                {
                    return _tilesProjection;
                }

                var tilesProjectionPath = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "PeldeVex", "TileProjection.prj");

                // A temporary vector layer is used only to parse the coordinate system, from the
                // WKT file when present or from EPSG otherwise.
                var layer = new TGIS_LayerVector();
                if (File.Exists(tilesProjectionPath))
                {
                    layer.SetCSByWKTFile(tilesProjectionPath);
                }
                else
                {
                    //3785 code is equal to EPSG 3857, "Google Mercator" (and "Web Mercator Auxiliary Sphere")
                    layer.SetCSByEPSG(3785);
                }

                return _tilesProjection = layer.CS;
            }
        }

        /// <summary>
        /// Lets the user pick a cache folder, opening at the current one when it exists on disk.
        /// </summary>
        private void BtnSelectCache_Click(object sender, EventArgs e)
        {
            using (var folderBrowser = new FolderBrowserDialog())
            {
                if (!string.IsNullOrWhiteSpace(_cachefolder) && Directory.Exists(_cachefolder))
                {
                    folderBrowser.SelectedPath = _cachefolder;
                }

                if (folderBrowser.ShowDialog() == DialogResult.OK)
                {
                    // On OK the folder tree is created, the Tilecache setting saved and the proxy
                    // redirected; a later project change can still replace it through
                    // UpdateCacheFolder when CacheTilesInVxProject is set.
                    _cachefolder = folderBrowser.SelectedPath;
                    CreateCacheFolder(_cachefolder);
                    tbCachePath.Text = _cachefolder;
                    ((Dictionary<string, string>)_settings)["Tilecache"] = _cachefolder;
                    _settings.SaveSettings();
                    _httpProxy.CacheFolder = _cachefolder;
                }
            }
        }

        private void BtnFillCache_Click(object sender, EventArgs e)
        {
            // Filling needs a shown tile layer and online mode; either failed check shows a
            // message and stops.
            if (!_httpProxy.IsStarted)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "msgTileLayerMustBeActive", "A Tile Layer must be active to fill the cache"));
                return;
            }
            else if (cbWorkOffline.Checked)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "msgTileLayerMustBeOnline", "Tile layer must be online to fill cache"));
                return;
            }

            //для работы функции заполнения кэша важно получить координаты углов видимой области и её центра.
            var currentView = _viewer.GISViewer.VisibleExtent;
            // Corners of the visible extent in the viewer's own coordinate system, converted to
            // WGS 84 just below.
            var leftTopPoint = new TGIS_Point(currentView.XMin, currentView.YMin);
            var rightBottomPoint = new TGIS_Point(currentView.XMax, currentView.YMax);
            var rightTopPoint = new TGIS_Point(currentView.XMax, currentView.YMax);

            //Перевод координат углов видимой области полученных из GisViewer в WGS 84 координаты
            leftTopPoint = _viewer.GISViewer.CS.ToWGS(leftTopPoint);
            rightBottomPoint = _viewer.GISViewer.CS.ToWGS(rightBottomPoint);

            //Перевод координат из радиан в градусы
            leftTopPoint.X *= 180.0 / 3.1415926535897932;
            // Converts the radian values to degrees.
            leftTopPoint.Y *= 180.0 / 3.1415926535897932;
            rightBottomPoint.X *= 180.0 / 3.1415926535897932;
            rightBottomPoint.Y *= 180.0 / 3.1415926535897932;

            //Нахождение координат центра видимой области
            rightTopPoint.X = (leftTopPoint.X + rightBottomPoint.X) / 2.0;
            // Midpoint of the two converted corners, used as the centre of the view.
            rightTopPoint.Y = (leftTopPoint.Y + rightBottomPoint.Y) / 2.0;

            // The level comes from the view's height in degrees; null ends the handler without a
            // message.
            var tileLevel = TileData.GetTileLevelFromDegreesHeigth(rightBottomPoint.Y - leftTopPoint.Y);
            if (tileLevel == null)
            {
                return;
            }

            // Tile indices of the centre at that level. Example: level 2 and centre (0, 0): n = 4,
            // rowTemp = 4 × 180/360 = 2, colTemp = 4 × (1 − ln(1)/π)/2 = 2, giving "L2C2R2".
            var latitude = rightTopPoint.Y * Math.PI / 180.0;
            var n = Math.Pow(2, tileLevel.Value);
            var rowTemp = n * ((rightTopPoint.X + 180.0) / 360.0);
            var colTemp = n * (1 - (Math.Log(Math.Tan(latitude) + 1 / Math.Cos(latitude)) / Math.PI)) / 2;

            // Truncation drops the fractional part, picking the tile that contains the centre.
            var args = $"L{tileLevel}C{Math.Truncate(rowTemp)}R{Math.Truncate(colTemp)}";
            try
            {
                // TileCacheBuilder.exe is looked for next to the running executable.
                var info = new FileInfo(Process.GetCurrentProcess().MainModule.FileName);
                var path = Path.Combine(info.DirectoryName, "TileCacheBuilder.exe");

                // Path to cachefolder must be without quotes, because an internal conversion is performed on the path for safety in the cachebuilder
                string arguments = $@"{args} {_cachefolder} {lbTileType.Text}";
                // Started without waiting for it; its space-separated arguments are the tile key,
                // the cache folder and the selected style name.
                Process.Start(path, arguments);
            }
            catch (Exception ex)
            {
                _logger.Exception(ex, "Cannot start TileCacheBuilder process");
                MessageBox.Show(Translation.Txt(CLASS_NAME, "ErrorMessageCantStartCacheBuilder", "Can't fill cache. Check logs for details"));
            }
        }

        private void BtnExportTilesClick(object sender, EventArgs e)
        {
            if (!_httpProxy.IsStarted)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "msgTileExportLayerMustBeActive", "A Tile Layer must be active to export tiles to 3D") );
                return;
            }
            if (cbWorkOffline.Checked)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "msgTileExportLayerMustBeOnline", "Tile layer must be online to export tiles to 3D") );
                return;
            }

            // Export writes into the open project's folder, so a connected VX with a project is
            // required.
            if (!_viewer.VxConnector.IsConnected || _viewer.VxConnector.Project == null)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "msgTileExportProjectMustBeConnected", "A VX with opened project must be connected to export tiles to 3D"));
                return;
            }

            var vxProjectFolder = _viewer.VxConnector.Project.Path;
            // A name not found gives an empty WebName, and then webLayerPath is the cache root
            // itself.
            var webName = TileCacheBuilder.Model.BingImagerySet.GetByName(lbTileType.Items[lbTileType.SelectedIndex].ToString())?.WebName ?? "";
            var webLayerPath = Path.Combine(_cachefolder, webName);

            var currentCoordinateSystem = _viewer.GISViewer.CS;
            var projectExtent = _viewer.VxLayers.GetProjectExtent();
            // The export is started without being awaited, so the click handler returns at once.
            _tileExportService.ExportTileImage(currentCoordinateSystem, projectExtent, vxProjectFolder, webLayerPath).ConfigureAwait(false);
        }

        /// <summary>
        /// Click fires after the box has toggled, so Checked already holds the new state.
        /// Unchecking probes the selected provider's API: if reachable the proxy goes online,
        /// otherwise the user is told and the box is checked again.
        /// </summary>
        private async void CbWorkOffline_Click(object sender, EventArgs e)
        {
            if (!cbWorkOffline.Checked)
            {
                bool isOnline = await this.tileUrlProvidersByLayerName[lbTileType.SelectedItem.ToString()].CheckApiAvailabilityAsync();
                if (isOnline)
                {
                    cbWorkOffline.Checked = false;
                    _httpProxy.WorkOffline = false;
                }
                else
                {
                    MessageBox.Show(Translation.Txt(CLASS_NAME, "msgTileServerIsNotAvailable", "Tile Server is not Available, working offline"));
                    _httpProxy.WorkOffline = true;
                    cbWorkOffline.Checked = true;
                }
            }
            else
            {
                // Checking the box simply puts the proxy into offline mode.
                _httpProxy.WorkOffline = cbWorkOffline.Checked;
                cbWorkOffline.Checked = true;
            }
        }

        private void BtnFind_Click(object sender, EventArgs e)
        {
            // Opens the location search with the factory's geocoding provider.
            FindGisLocationHelper.Find(_viewer, TileProviderFactory.GetGeoCodingProvider());
        }

        /// <summary>
        /// Applies translated text to the group boxes, buttons and checkbox; btnExportTiles keeps
        /// its designer text.
        /// </summary>
        private void InitializeTranslations()
        {
            gbCaching.Text = Translation.Txt(CLASS_NAME, "gbCaching", "Caching");
            gbMapStyle.Text = Translation.Txt(CLASS_NAME, "gbMapStyle", "Map Style");
            gbTileLayer.Text = Translation.Txt(CLASS_NAME, "gbTitleLayer", "TileLayer");

            btnAddLayer.Text = Translation.Txt(CLASS_NAME, "btnAddLayer", "Add Layer");
            btnFillCache.Text = Translation.Txt(CLASS_NAME, "btnFillCache", "Fill Cache For Current View");
            btnFind.Text = Translation.Txt(CLASS_NAME, "btnFind", "Goto Location");
            btnSelectCache.Text = Translation.Txt(CLASS_NAME, "btnSelectCache", "Select Cache Folder");
            cbWorkOffline.Text = Translation.Txt(CLASS_NAME, "cbWorkOffline", "Work Offline");
        }

        internal void UpdateEnabledState()
        {
            this.Enabled = WinCan_MapLicence.HaveLiceseFor(Modules.MapTiles);
        }

        /// <summary>
        /// Re-checks the licence each time the control becomes visible.
        /// </summary>
        private void MapTileControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                UpdateEnabledState();
        }

        private void VxLayers_ProjectObjectChanged(object sender, EventArgs e)
        {
            UpdateCacheFolder();
        }

        private void VxConnector_UpdateReady(object sender, EventArgs e)
        {
            // Reacts only when tiles are cached inside the project.
            if (_settings["CacheTilesInVxProject", true])
            {
                UpdateCacheFolder();
            }
        }

        /// <summary>
        /// Метод заменяет порт в адресе Url1 на актуальный, сгенерированный
        /// </summary>
        /// <param name="tilesLayerParams"></param>
        /// <returns></returns>
        private string InsertUrlToTilesLayerParams(string tilesLayerParams)
        {
            var pattern = @"Url1=http://localhost:(\d*)/L{level}C{col}R{row}";
            if (Regex.IsMatch(tilesLayerParams, pattern))
            {
                var newPath = "Url1=http://localhost:" + _httpProxyPort + "/L{level}C{col}R{row}";
                return Regex.Replace(tilesLayerParams, pattern, newPath);
            }

            // When no such entry exists, one is appended on a new line.
            return tilesLayerParams + Environment.NewLine + $"Url1=http://localhost:{_httpProxyPort}/L{{level}}C{{col}}R{{row}}";
        }

        /// <summary>
        /// Asks the local proxy for one tile by name, so the proxy must be listening on
        /// _httpProxyPort; an empty name returns false without a request.
        /// </summary>
        internal async Task<bool> RequestTileDownload(string tileName)
        {
            if (String.IsNullOrEmpty(tileName))
                return false;
            string url = $"http://localhost:{_httpProxyPort}/{tileName}";
            using (var client = new HttpClient())
            {
                var response = await client.GetAsync(url);
                // Any non-success status gives false; exceptions from the request are not caught
                // here and reach the caller.
                return response?.IsSuccessStatusCode ?? false;
            }
        }

        #endregion
    }
}
