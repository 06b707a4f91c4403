/*
 * Drives licence-gated jobs and the GPS pane of the running main window by reflection, calling the
 * private methods, fields and tool handlers its controls would call, with UI work passed through
 * the App fixture's Run. The tile test puts a local HTTP listener at the configured tile server
 * address and follows a tile from the program's proxy into its cache folder and then into an
 * exported mosaic. The GPS, ribbon and DDMS tests change viewer state, settings files or map
 * layers. Their finally blocks restore the viewer's coordinate system, layers and files, so later
 * tests in the same collection find the window as before.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using CDLAB.Net.Licensing.Utils;
using Infragistics.Win.UltraWinToolbars;
using PeldeVex.Features.DDMSCleanup;
using PeldeVex.Forms;
using PeldeVex.Forms.RibbonBar;
using TatukGIS.NDK;
using Xunit;

namespace PeldeVex.Tests
{
    // Jobs behind licence modules (tiles, DDMS, ribbon customization) and the GPS pane. With no key the
    // program keeps the licensed ones off; their tests start with the program's code that runs after the check.
    [Collection("App")]
    public class ModuleTests
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        readonly App _app;
        public ModuleTests(App app) { _app = app; }

        /// <summary>
        /// A Type as target means a static method: the type itself is searched and null is passed
        /// as the instance. Otherwise the object's runtime type is searched. GetMethod throws on
        /// overloaded names and returns null for a missing one, which fails at Invoke.
        /// </summary>
        static object Call(object target, string method, params object[] args) =>
            (target is Type t ? t : target.GetType()).GetMethod(method, Any).Invoke(target is Type ? null : target, args);

        /// <summary>
        /// The lookup uses the runtime type, so a private field declared only on a base class is
        /// not found.
        /// </summary>
        static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        // The DDMS tool the window created at start; its tab is off without the DDMSCleanup module.
        DdmsCleanUpMenuTool Ddms => Field<System.Collections.Generic.List<PeldeVex.Features.MenuTools.ICustomMenuTool>>(_app.Form, "_customMenuTools").OfType<DdmsCleanUpMenuTool>().Single();

        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "modules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static byte[] Png(Color color)
        {
            // Every pixel of the 4 by 4 image has the one colour, so any pixel of a mosaic built
            // from these tiles should carry it; the export check reads pixel (1,1).
            using (var bmp = new Bitmap(4, 4))
            using (var ms = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(color);
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// A tile source on this machine at the configured tile server address; it answers every request with a PNG.
        sealed class TileSource : IDisposable
        {
            readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// Filled on the listener's background task and read by the test thread, hence the
            /// concurrent queue; it holds raw URLs, path and query.
            /// </summary>
            public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

            public TileSource(string baseAddress, byte[] png)
            {
                var uri = new Uri(baseAddress);
                // Only host and port of the base address are used and the prefix is the root, so
                // requests under any path on that port are answered.
                _listener.Prefixes.Add($"http://{uri.Host}:{uri.Port}/");
                _listener.Start();
                // The loop runs until Dispose closes the listener; GetContext then throws and the
                // task simply ends.
                Task.Run(() =>
                {
                    while (_listener.IsListening)
                    {
                        HttpListenerContext c;
                        try { c = _listener.GetContext(); } catch (Exception) { return; }
                        Requests.Enqueue(c.Request.RawUrl);
                        // Every request gets the same PNG with the default status.
                        c.Response.ContentType = "image/png";
                        c.Response.OutputStream.Write(png, 0, png.Length);
                        c.Response.Close();
                    }
                });
            }

            public void Dispose() => _listener.Close();
        }

        [Fact]
        public void TilesComeFromTheSourceThroughTheLocalProxyIntoCacheAndExport()
        {
            // The listener below binds to this address's host and port, so the program's tile
            // requests reach it.
            string baseAddress = WebIntegrationConfigProvider.GetConfig(null).TileServerUrl.TrimEnd('/');
            MapTileControl tiles = _app.Form.mapTileControl;
            var viewerCS = _app.Run(() => _app.Viewer.GISViewer.CS);
            string project = TempDir(), aerial = null;
            string[] before = new string[0];
            Directory.CreateDirectory(Path.Combine(project, "Module", "Map"));
            try
            {
                using (var source = new TileSource(baseAddress, Png(Color.Red)))
                {
                    // Add Layer (the pane is off without the MapTiles module; this is what its button runs).
                    _app.Run(() => ((Task)Call(tiles, "AddWebLayer"))).Wait(TimeSpan.FromSeconds(30));
                    // The proxy is read only after AddWebLayer, which has started it.
                    var proxy = Field<HttpProxy>(tiles, "_httpProxy");
                    Assert.True(proxy.IsStarted);
                    aerial = Path.Combine(proxy.CacheFolder, "aerial");
                    // Snapshot of the cache before the test; the finally block deletes only files
                    // missing from it. L3C4R2 is deleted after the snapshot, so the request below
                    // must go to the source, and if it was in the snapshot its fresh copy is kept.
                    before = Directory.GetFiles(aerial);
                    File.Delete(Path.Combine(aerial, "L3C4R2.png"));
                    Assert.NotNull(_app.Run(() => _app.Viewer.GISViewer.Get("VXWebTiles")));

                    // A tile asked through the proxy comes from the source and lands in the cache.
                    Assert.True(tiles.RequestTileDownload("L3C4R2").Result);
                    // The expected path is the base path without outer slashes, then aerial, then
                    // the three numbers of L3C4R2 in the same order: a base path of /tiles gives
                    // /tiles/aerial/3/4/2.png.
                    Assert.Contains(source.Requests, r => r == "/" + new Uri(baseAddress).AbsolutePath.Trim('/') + "/aerial/3/4/2.png");
                    string cached = Path.Combine(aerial, "L3C4R2.png");
                    Assert.True(File.Exists(cached));

                    // Export of a small extent: the missing tiles are fetched through the proxy, the mosaic and its world file are written.
                    var cs = TGIS_CSFactory.ByEPSG(4326);
                    // A random longitude between 5 and 15 degrees and a 0.001 degree square in
                    // EPSG 4326 (WGS 84 longitude and latitude) make cached tiles from earlier
                    // runs unlikely, so the export has to ask the source, as the growing request
                    // count checks.
                    double lon = 5 + new Random().NextDouble() * 10;
                    var extent = new TGIS_Extent(lon, 50.0, lon + 0.001, 50.001);
                    int asked = source.Requests.Count;
                    _app.Run(() => new MapTileExportService(tiles).ExportTileImage(cs, extent, project, aerial)).Wait(TimeSpan.FromSeconds(30));
                    Assert.True(source.Requests.Count > asked);
                    // Single fails if the export wrote no PNG, or more than one, into Module/Map
                    // of the fresh project folder.
                    string plan = Directory.GetFiles(Path.Combine(project, "Module", "Map")).Single(f => f.EndsWith(".png"));
                    using (var image = new Bitmap(plan))
                        Assert.Equal(Color.Red.ToArgb(), image.GetPixel(1, 1).ToArgb());
                }

                // Offline: a tile not in the cache is answered with the empty tile, without asking the source.
                using (var source = new TileSource(baseAddress, Png(Color.Blue)))
                {
                    // Setting Checked does not raise Click, so the click handler is called as a
                    // real click would.
                    _app.Run(() => { tiles.cbWorkOffline.Checked = true; Call(tiles, "CbWorkOffline_Click", tiles.cbWorkOffline, EventArgs.Empty); });
                    // The new source answers blue, so an empty request queue after this call shows
                    // the proxy did not ask it.
                    Assert.True(tiles.RequestTileDownload("L5C1R1").Result);
                    Assert.Empty(source.Requests);
                    Assert.True(tiles.RequestTileDownload("L3C4R2").Result);
                }
            }
            finally
            {
                // Offline is reset on the checkbox and on the proxy directly, because no click
                // handler runs here.
                _app.Run(() =>
                {
                    tiles.cbWorkOffline.Checked = false;
                    Field<HttpProxy>(tiles, "_httpProxy").WorkOffline = false;
                    _app.Viewer.RemoveVXWebTiles();
                    _app.Viewer.GISViewer.CS = viewerCS;
                });
                if (aerial != null)
                    foreach (var tile in Directory.GetFiles(aerial).Except(before))
                        File.Delete(tile);
            }
            // Checked after the finally block: removing the web tile layer is expected to stop the
            // proxy.
            Assert.False(Field<HttpProxy>(tiles, "_httpProxy").IsStarted);
        }

        [Fact]
        public void GpsSentencePlacesThePositionAndAddsItToTheLayer()
        {
            GPSControl gps = _app.Form.gpsControl1;
            var layer = new TGIS_LayerVector { Name = "GpsPoints", CS = TGIS_CSFactory.ByEPSG(4326) };
            var viewerCS = _app.Run(() => _app.Viewer.GISViewer.CS);
            // Kept so the finally block can turn the marker back off if it started off.
            bool shown = _app.Run(() => _app.Viewer.m_ShowGpsposition);
            try
            {
                // The ribbon's state button, the pane's checkbox and the marker on the map go together.
                Assert.True(_app.Run(() => gps.cbShowPosition.Checked == _app.Viewer.m_ShowGpsposition));
                // If the marker is on, this click turns it off, so the next one turns it on from a
                // known state; the checkbox and the viewer flag must then both be on.
                if (shown)
                    _app.Click("SHOW_GPS_POSITION");
                _app.Click("SHOW_GPS_POSITION");
                Assert.True(_app.Run(() => gps.cbShowPosition.Checked && _app.Viewer.m_ShowGpsposition));
                _app.Run(() =>
                {
                    // Two points already in the layer, so the GPS point added below is the third.
                    foreach (var p in new[] { new TGIS_Point(11, 48), new TGIS_Point(12, 49) })
                    {
                        var shape = layer.CreateShape(TGIS_ShapeType.Point);
                        shape.AddPart();
                        shape.AddPoint(p);
                    }
                    _app.Viewer.GISViewer.Add(layer);
                    // With this layer as selection layer, the To Layer click below adds the
                    // position to it.
                    _app.Viewer.SelectionLayer = layer;
                    // What the serial port hands on, one NMEA line at a time.
                    Call(gps, "HandleSentence", "$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47");
                });
                // GGA latitude is ddmm.mmm: 4807.038 N gives 48 + 7.038/60 = 48.1173. Longitude is
                // dddmm.mmm: 01131.000 E gives 11 + 31/60 = 11.516667. gpsPositionWGS holds
                // radians, hence the factor π/180.
                var wgs = _app.Run(() => _app.Viewer.gpsPositionWGS);
                Assert.Equal(11.516667 * Math.PI / 180, wgs.X, 6);
                Assert.Equal(48.1173 * Math.PI / 180, wgs.Y, 6);
                var map = _app.Run(() => _app.Viewer.gpsPosition);
                Assert.Equal(11.516667, map.X, 5);
                Assert.Equal(48.1173, map.Y, 4);

                _app.Run(() => Field<Button>(gps, "btnToLayer").PerformClick());
                // Looping over the whole world reads every shape, in creation order, so points[2]
                // is the GPS one.
                var points = _app.Run(() => layer.Loop(TGIS_Utils.GisWholeWorld()).Cast<TGIS_Shape>().Select(s => s.GetPoint(0, 0)).ToList());
                Assert.Equal(3, points.Count);
                Assert.Equal(11.516667, points[2].X, 5);

                // Node to VX needs the host: without a connection it says so.
                _app.Run(() => _app.Form.BeginInvoke(new Action(Field<Button>(gps, "btnToVX").PerformClick)));
                // The click is queued with BeginInvoke so Run returns before the message box
                // blocks the UI thread; the fixture answers that message and its text must be the
                // missing-connection one.
                Assert.Equal(MAPVXGisViewer.MissingVXConnectionMessage, _app.Answer());
            }
            finally
            {
                // The layer is removed by name and the coordinate system put back even when an
                // assertion failed.
                _app.Run(() => { _app.Viewer.SelectionLayer = null; _app.Viewer.GISViewer.Delete(layer.Name); _app.Viewer.GISViewer.CS = viewerCS; });
                // The test left the marker on, so one click turns it back off when it started off.
                if (!shown)
                    _app.Click("SHOW_GPS_POSITION");
            }
        }

        [Fact]
        public void UserRibbonCustomizationIsLoadedAtStart()
        {
            var tools = _app.Run(() => Field<UltraToolbarsManager>(_app.Form, "tlbrManager"));
            // The window's own customization; with no "/user" argument it is the user "default".
            var custom = _app.Run(() => Field<MapRibbonBarCustomization>(_app.Form, "ribbonCustomization"));
            // The file is per user under the settings directory, named by the window's
            // customization object.
            string file = Path.Combine(WinCan_Settings.SettingsDirectoryPath, "RibbonCustomization", custom.FileName);
            // The earlier content is kept to be written back; null means there was no file, and
            // the finally block deletes the test's one.
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                // What the licensed customization dialog saved for the user: GPS_PANEL hidden.
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // Only GPS_PANEL is listed; GPS_CONNECT is absent and must stay visible, so tools
                // the file does not name keep their state.
                File.WriteAllText(file, "<RibbonCustomization><Tool Key=\"GPS_PANEL\" Visible=\"false\" /></RibbonCustomization>");
                _app.Run(() => Call(_app.Form, "LoadRibbonCustomization")); // as the start does
                Assert.False(_app.Run(() => tools.Tools["GPS_PANEL"].SharedProps.Visible));
                Assert.True(_app.Run(() => tools.Tools["GPS_CONNECT"].SharedProps.Visible));
            }
            finally
            {
                // The loaded visibility lives on in the window's toolbar manager, so it is reset
                // in memory as well as on disk.
                _app.Run(() => tools.Tools["GPS_PANEL"].SharedProps.Visible = true);
                if (kept == null) File.Delete(file); else File.WriteAllText(file, kept);
            }
        }

        /// <summary>
        /// A shapefile layer built in memory: its path is set, but nothing is written until
        /// SaveAll. It holds one point at 530000, 180000 in EPSG 27700 with SUPP_SCH set; the
        /// export below names its zip after that value, so SCH42 gives SCH42.zip.
        /// </summary>
        static TGIS_LayerSHP DdmsLayer(string dir, string name, string suppSch)
        {
            var layer = new TGIS_LayerSHP { Path = Path.Combine(dir, name + ".shp"), Name = name, Caption = name, CS = TGIS_CSFactory.ByEPSG(27700) };
            layer.AddField("SUPP_SCH", TGIS_FieldType.String, 20, 0);
            var shape = layer.CreateShape(TGIS_ShapeType.Point);
            shape.AddPart();
            shape.AddPoint(new TGIS_Point(530000, 180000));
            shape.SetField("SUPP_SCH", suppSch);
            return layer;
        }

        [Fact]
        public void SplitDrainageSystemMovesThePickedPipeOffTheNodeAndCatchmentLayerToggles()
        {
            string dir = TempDir();
            var nodes = DdmsLayer(dir, "Point", "SCH1");
            var pipes = new TGIS_LayerSHP { Path = Path.Combine(dir, "Continuous.shp"), Name = "Continuous", Caption = "Continuous", CS = nodes.CS };
            pipes.AddField("SUPP_SCH", TGIS_FieldType.String, 20, 0);
            // Two pipes both start at the node, one 10 east and one 10 north; created in this
            // order they are shapes 1 and 2, as GetShape reads them below.
            foreach (var end in new[] { new TGIS_Point(10, 0), new TGIS_Point(0, 10) })
            {
                var pipe = pipes.CreateShape(TGIS_ShapeType.Arc);
                pipe.AddPart();
                pipe.AddPoint(new TGIS_Point(530000, 180000));
                pipe.AddPoint(new TGIS_Point(530000 + end.X, 180000 + end.Y));
            }
            var viewerCS = _app.Run(() => _app.Viewer.GISViewer.CS);
            var split = _app.Run(() => (StateButtonTool)Field<UltraToolbarsManager>(_app.Form, "tlbrManager").Tools["DDMS_CLEANUP_SPLIT"]);
            try
            {
                _app.Run(() =>
                {
                    var gis = _app.Viewer.GISViewer;
                    gis.Add(nodes);
                    gis.Add(pipes);
                    // A 40 unit square around the node keeps both picks on screen.
                    gis.VisibleExtent = new TGIS_Extent(529980, 179980, 530020, 180020);
                    // DDMS_CLEANUP_SPLIT (off without the DDMSCleanup module), checked as its click does, has the window's DDMS tool
                    // set the split action tool: pick the node, then the pipe.
                    split.Checked = true;
                    // The cast throws if checking the tool did not install the split action tool.
                    var action = (DdmsSplitDrainageSystemsActionTool)_app.Viewer.ActionTool;
                    foreach (var at in new[] { new TGIS_Point(530000, 180000), new TGIS_Point(530005, 180000) })
                    {
                        var screen = gis.MapToScreen(at);
                        // The handler gets both the screen and the map point. The first pick is on
                        // the node; the second, 5 east of it, lies only on the east pipe.
                        action.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, screen.X, screen.Y, 0), new TGIS_Point3D(at.X, at.Y, 0));
                    }
                    // In this case the picked pipe's start moves from 530000 to 530000.5 while the
                    // other pipe keeps the node. A new node, added last at the moved start, takes
                    // the old node's SUPP_SCH.
                    var moved = pipes.GetShape(1).GetPoint(0, 0);
                    Assert.Equal(530000.5, moved.X, 6);
                    Assert.Equal(530000, pipes.GetShape(2).GetPoint(0, 0).X, 6);
                    var ghost = nodes.Loop(TGIS_Utils.GisWholeWorld()).Cast<TGIS_Shape>().Last();
                    Assert.Equal(530000.5, ghost.GetPoint(0, 0).X, 6);
                    Assert.Equal("SCH1", ghost.GetField("SUPP_SCH"));
                });
            }
            finally
            {
                // The split tool is unchecked and both layers removed even when an assertion
                // failed.
                _app.Run(() => { split.Checked = false; _app.Viewer.GISViewer.Delete(nodes.Name); _app.Viewer.GISViewer.Delete(pipes.Name); _app.Viewer.GISViewer.CS = viewerCS; });
            }

            // DDMS_CLEANUP_ADD_HE_LAYER adds the catchment layer from the documents folder read-only, and removes it again.
            string he = Path.Combine(CDLAB.Core.VXRootPathsProvider.DocumentsRootPath, "WinCanMapVX", "CustomProjections", "HE");
            // The test writes its own catchment layer only when none exists; an existing one is
            // used and left in place.
            bool ownCatchment = !File.Exists(Path.Combine(he, "HE_DrainCatch_2019.shp"));
            if (ownCatchment)
            {
                Directory.CreateDirectory(he);
                // SaveAll writes the shapefile, so the tool can open it from disk.
                _app.Run(() => DdmsLayer(he, "HE_DrainCatch_2019", "C1").SaveAll());
            }
            try
            {
                int count = _app.Run(() => _app.Viewer.GISViewer.Items.Count);
                _app.Run(() => Ddms.ToolClick("DDMS_CLEANUP_ADD_HE_LAYER"));
                // The added layer is taken as the last map item; its user object carries the
                // read-only flag.
                var added = _app.Run(() => _app.Viewer.GISViewer.Items.Cast<TGIS_LayerAbstract>().Last() as TGIS_LayerVector);
                Assert.EndsWith("HE_DrainCatch_2019.shp", added.Path);
                Assert.True(((MapVxLayerData)added.UserObject).ReadOnly);
                // A second click of the same tool removes the layer, so the item count is back to
                // where it was.
                _app.Run(() => Ddms.ToolClick("DDMS_CLEANUP_ADD_HE_LAYER"));
                Assert.Equal(count, _app.Run(() => _app.Viewer.GISViewer.Items.Count));
            }
            finally
            {
                _app.Run(() => _app.Viewer.GISViewer.CS = viewerCS);
                if (ownCatchment)
                    Directory.Delete(he, true);
            }
        }

        [Fact]
        public void DdmsLayersAreValidatedAndZipped()
        {
            string dir = TempDir();
            var layer = DdmsLayer(dir, "Point_Assets", "SCH42");
            var viewerCS = _app.Run(() => _app.Viewer.GISViewer.CS);
            try
            {
                _app.Run(() => _app.Viewer.GISViewer.Add(layer));
                // DDMS_VALIDATE (on the DDMS tab, off without the DDMSCleanup module) saves and validates only.
                _app.Run(() => Ddms.ToolClick("DDMS_VALIDATE"));
                // The zip is expected in the layer's own folder, named after its SUPP_SCH value.
                string zip = Path.Combine(dir, "SCH42.zip");
                Assert.False(File.Exists(zip));
                // DDMS_CLEANUP_EXPORT validates and zips.
                _app.Run(() => Ddms.ToolClick("DDMS_CLEANUP_EXPORT"));
                Assert.True(File.Exists(zip));
                // ZIP stores entry names uncompressed in its headers, so they show as ASCII in the
                // raw bytes without unpacking.
                string entries = System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(zip));
                Assert.All(new[] { "Point_Assets.shp", "Point_Assets.shx", "Point_Assets.dbf" }, n => Assert.Contains(n, entries));
            }
            finally
            {
                _app.Run(() => { _app.Viewer.GISViewer.Delete(layer.Name); _app.Viewer.GISViewer.CS = viewerCS; });
            }
        }
    }
}
