/*
 * Drives the main form's viewing features end to end. Each test builds a throwaway three-square
 * shapefile, loads it through the app and triggers a ribbon tool by its key. It then feeds
 * synthetic mouse or key input into the GIS viewer and checks the viewer's extent, selection,
 * hidden state, clipboard or dialogs. All UI access goes through _app.Run, while the test thread
 * waits, sleeps or polls; helpers reach private fields and methods by reflection. Each test wraps
 * its work in try/finally so that Remove clears the mode tools, the layer, the coordinate system
 * and the temp files before the next test in the shared App collection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using PeldeVex.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using Xunit;

namespace PeldeVex.Tests
{
    // Viewing jobs: print, navigate, go to XY, find address, overview map, select, query, shape info,
    // diagnostics, measure and output extent, each run from its ribbon tool or mouse mode.
    [Collection("App")]
    public class ViewTests
    {
        /// <summary>
        /// xUnit injects _app as the shared fixture of the App collection, and the tests in a
        /// collection run one after another. Each test reuses the same main form, so any state a
        /// test leaves behind reaches later tests.
        /// </summary>
        private readonly App _app;
        public ViewTests(App app) { _app = app; }

        private TGIS_ViewerWnd Gis => _app.Viewer.GISViewer;

        // Three 10 m squares side by side in CH1903+/LV95, NAME a/b/c and VAL 1/2/3, added as LAYER_ADD adds a
        // file after its dialog and made the legend's layer; the view shows the whole layer.
        private TGIS_LayerVector AddSquares()
        {
            // The first 8 of the GUID's 32 hex digits give each call its own base name in the temp
            // folder. Remove later deletes every file that shares this base name.
            string path = Path.Combine(Path.GetTempPath(), "view" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".shp");
            var shp = new TGIS_LayerSHP { Path = path };
            // Build creates the empty polygon file first. The fields are added before any shape is
            // created, so the SetField calls below find them.
            shp.Build(path, TGIS_Utils.GisNoWorld(), TGIS_ShapeType.Polygon, TGIS_DimensionType.XY);
            shp.SetCSByEPSG(2056);
            shp.AddField("NAME", TGIS_FieldType.String, 10, 0);
            shp.AddField("VAL", TGIS_FieldType.Number, 5, 0);
            for (int i = 0; i < 3; i++)
            {
                var s = shp.CreateShape(TGIS_ShapeType.Polygon, TGIS_DimensionType.XY);
                s.AddPart();
                // Squares sit 20 m apart on X: i=0 spans 2600000–2600010, i=1 spans
                // 2600020–2600030 and i=2 spans 2600040–2600050, all from 1200000 to 1200010. The
                // layer extent is therefore 2600000–2600050 with its centre at 2600025, and the
                // gaps let a pick hit a single square.
                double x = 2600000 + i * 20, y = 1200000;
                // The ring goes corner by corner and repeats its first point to close itself.
                foreach (var p in new[] { (x, y), (x, y + 10), (x + 10, y + 10), (x + 10, y), (x, y) })
                    s.AddPoint(new TGIS_Point(p.Item1, p.Item2));
                s.SetField("NAME", ((char)('a' + i)).ToString());
                s.SetField("VAL", i + 1);
            }
            // The file is saved to disk before the app loads it, because AddLayer reads the layer
            // from the path.
            shp.SaveAll();
            // The load runs on the UI thread. The layer handed back is the one the app created,
            // not shp.
            return _app.Run(() =>
            {
                var layer = (TGIS_LayerVector)_app.Form.WinCanLayer.AddLayer(path);
                _app.Form.GISLegend.GIS_Layer = layer;
                Gis.FullExtent();
                return layer;
            });
        }

        /// <summary>
        /// These are the checkable mouse-mode buttons the tests switch on; Remove unchecks each
        /// one. Each key must name a StateButtonTool, because Check casts the tool to that type.
        /// </summary>
        private static readonly string[] ModeTools = { "SELECT_POINT", "SELECT_CIRCLE", "SELECT_RECTANGLE", "SELECT_POLYGON", "NAVIGATE_PAN", "NAVIGATE_ZOOM",
            "TOOLS_RULER", "TOOLS_RULER_MEASURE_RECTANGLE", "TOOLS_RULER_MEASURE_CIRCLE" };

        // Removes the test's layer and its files and leaves the mode tools unchecked.
        private void Remove(TGIS_Layer layer) => _app.Run(() =>
        {
            foreach (string key in ModeTools)
                Check(key, false);
            // Puts the viewer back to its user-defined mode, so no selection, ruler or extent mode
            // remains.
            _app.Viewer.m_ExtendedMode = ExtendedViewerMode.gisUserDefined;
            // The layer is removed from the viewer by name before its files are deleted.
            Gis.Delete(layer.Name);
            // Clears the coordinate system the layer brought, so the next test starts without an
            // EPSG system, as RulerNeedsAnEpsgSystemAndGoToXYRejectsText expects.
            Gis.CS = new TGIS_CSUnknownCoordinateSystem();
            // The pattern matches the base name with any extension, so the .shp goes together with
            // every file written beside it.
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(layer.Path), Path.GetFileNameWithoutExtension(layer.Path) + ".*"))
                File.Delete(file);
        });

        // The screen point of a map point, then a press, moves and a release there through the viewer's own events.
        private Point Screen(double x, double y) => _app.Run(() => Gis.MapToScreen(new TGIS_Point(x, y)));

        /// <summary>
        /// Calls Control's protected OnMouseMove, OnMouseDown or OnMouseUp directly on the viewer,
        /// so its handlers run as they would for a real event. The click count is 1 and the wheel
        /// delta is 0.
        /// </summary>
        private void Mouse(string what, Point p, MouseButtons button = MouseButtons.Left) => _app.Run(() =>
            typeof(Control).GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Gis, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) }));

        // As a user does: the pointer moves onto a point before the button goes down there.
        private void Drag(Point from, Point to)
        {
            // MouseButtons.None marks a hover, which sets the position without starting a gesture.
            Mouse("Move", from, MouseButtons.None);
            Mouse("Down", from);
            // A midpoint move gives the tool an intermediate position, as a real drag would.
            // Integer division truncates the odd halves.
            Mouse("Move", new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            Mouse("Move", to);
            // Forces a repaint while the button is still down, before the release ends the
            // gesture.
            _app.Run(() => Gis.Refresh());
            // When from equals to, the press and release on one spot act as a single click.
            Mouse("Up", to);
        }

        /// <summary>
        /// Sets a ribbon state button directly, without raising a click. It is only called inside
        /// _app.Run, from Remove, so it runs on the UI thread.
        /// </summary>
        private void Check(string key, bool value)
        {
            // The toolbar manager is read from the private tlbrManager field declared on
            // MainForm_Ribbon.
            var tools = (UltraToolbarsManager)typeof(MainForm_Ribbon).GetField("tlbrManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_app.Form);
            ((StateButtonTool)tools.Tools[key]).Checked = value;
        }

        /// <summary>
        /// Reads a field by name, public or not, from the runtime type of owner. Private fields
        /// declared on a base class are not found this way, and a name that is not found makes
        /// GetValue throw a NullReferenceException.
        /// </summary>
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);

        /// <summary>
        /// Uses the same lookup for methods. GetMethod throws if the name is overloaded, and args
        /// must fit the parameters; Invoke&lt;object&gt; is used where only the side effect
        /// matters.
        /// </summary>
        private static T Invoke<T>(object owner, string name, params object[] args) =>
            (T)owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(owner, args);

        // Shift and Ctrl pressed or released: their key events sent through the X server to the main window.
        private void ShiftCtrl(bool down)
        {
            // Opens a separate X display connection. IntPtr.Zero makes Xlib use the DISPLAY
            // environment variable, so the tests need a running X server; the window handle is
            // read on the UI thread.
            IntPtr display = XOpenDisplay(IntPtr.Zero), window = _app.Run(() => _app.Form.Handle);
            foreach (int keysym in new[] { 0xffe1, 0xffe3 }) // Shift_L, Control_L
            {
                // In X11, type 2 is KeyPress and 3 is KeyRelease. The keysym is turned into this
                // server's keycode, and state stays 0, so the event itself carries no modifier
                // bits.
                var key = new XKeyEvent { type = down ? 2 : 3, display = display, window = window, same_screen = 1, keycode = XKeysymToKeycode(display, (IntPtr)keysym) };
                // An empty event mask without propagation sends the event to the client that
                // created the window, which is the app.
                XSendEvent(display, window, false, IntPtr.Zero, ref key);
            }
            // XCloseDisplay flushes the queued requests before it closes, so the events have been
            // sent by the time it returns.
            XCloseDisplay(display);
            // An empty round trip through the UI thread gives the app a turn at its input before
            // the caller goes on.
            _app.Run(() => { });
        }

        /// <summary>
        /// Mirrors Xlib's XKeyEvent field by field. IntPtr stands for the native long, Window and
        /// Time fields and for the pointers. Size = 192 pads the struct to the XEvent union's size
        /// on 64-bit, so XSendEvent can read a whole event.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 192)]
        private struct XKeyEvent
        {
            public int type;
            public IntPtr serial;
            public int send_event;
            public IntPtr display, window, root, subwindow, time;
            public int x, y, x_root, y_root;
            public uint state, keycode;
            public int same_screen;
        }

        /// <summary>
        /// Loading libX11.so.6 ties the key-sending helpers to Linux with X11.
        /// </summary>
        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern uint XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libX11.so.6")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XKeyEvent e);
        [DllImport("libX11.so.6")] private static extern int XCloseDisplay(IntPtr display);

        /// <summary>
        /// Searches the control tree depth first, checking root before its children. It returns the
        /// first control whose Name matches, or null.
        /// </summary>
        private static Control Named(Control root, string name) =>
            root.Name == name ? root : root.Controls.Cast<Control>().Select(c => Named(c, name)).FirstOrDefault(c => c != null);

        /// <summary>
        /// Returns the NAME values of the selected shapes, sorted so that the asserts do not depend
        /// on the file order. Loop() visits every shape of the layer.
        /// </summary>
        private string[] Selected(TGIS_LayerVector layer) =>
            _app.Run(() => layer.Loop().Where(s => s.IsSelected).Select(s => s.GetField("NAME").ToString()).OrderBy(n => n).ToArray());

        /// <summary>
        /// Does the same as Selected for the hidden shapes.
        /// </summary>
        private string[] Hidden(TGIS_LayerVector layer) =>
            _app.Run(() => layer.Loop().Where(s => s.IsHidden).Select(s => s.GetField("NAME").ToString()).OrderBy(n => n).ToArray());

        [Fact]
        public void ZoomPanExtentsAndHistory()
        {
            // Each test begins with the full view of the three squares and ends in Remove, even
            // when an assert fails.
            var layer = AddSquares();
            try
            {
                var full = _app.Run(() => Gis.VisibleExtent);
                _app.Click("NAVIGATE_ZOOM");
                // In zoom mode, a rectangle dragged over square a from its top left to its bottom
                // right must leave less than half of the full width visible.
                Drag(Screen(2600000, 1200010), Screen(2600010, 1200000));
                var zoomed = _app.Run(() => Gis.VisibleExtent);
                Assert.True(zoomed.XMax - zoomed.XMin < (full.XMax - full.XMin) / 2);
                _app.Click("NAVIGATE_PAN");
                var c = _app.Run(() => Gis.Center);
                // These are screen points: dragging the map 50 pixels to the right shows land
                // further west, so the centre's X drops.
                Drag(new Point(100, 100), new Point(150, 100));
                double panned = _app.Run(() => Gis.Center.X);
                Assert.True(panned < c.X);
                // Previous returns to the zoomed extent, so the pan is one history entry, and Next
                // then comes back to the panned centre.
                _app.Click("NAVIGATE_PREVIOUS");
                Assert.Equal(zoomed.XMin, _app.Run(() => Gis.VisibleExtent.XMin), 6);
                _app.Click("NAVIGATE_NEXT");
                Assert.Equal(panned, _app.Run(() => Gis.Center.X), 6);
                _app.Click("NAVIGATE_FULLEXTENT");
                Assert.Equal(full.XMin, _app.Run(() => Gis.VisibleExtent.XMin), 6);
                // A far-away unit extent ensures that the layer-extent tool really has to move the
                // map.
                _app.Run(() => Gis.VisibleExtent = new TGIS_Extent(0, 0, 1, 1));
                _app.Click("NAVIGATE_LAYEREXTENT");
                // The layer extent 2600000–2600050 centres at 2600025. Once square c
                // (2600040–2600050) is selected, the selected extent centres at 2600045.
                Assert.Equal(2600025, _app.Run(() => Gis.Center.X), 3);
                // Loop().Last() is the third square, c.
                _app.Run(() => layer.Loop().Last().IsSelected = true);
                _app.Click("NAVIGATE_SELECTEDEXTENT");
                Assert.Equal(2600045, _app.Run(() => Gis.Center.X), 3);
            }
            finally { Remove(layer); }
        }

        [Fact]
        public void GoToXYCentresTheMap()
        {
            var layer = AddSquares();
            try
            {
                _app.Click("NAVIGATE_GOTO_XY");
                _app.Dialog<GotoXYForm>(f =>
                {
                    // The first two text boxes among the form's direct controls are filled in
                    // order, as X then Y.
                    var boxes = f.Controls.OfType<TextBox>().ToArray();
                    boxes[0].Text = "2600025";
                    boxes[1].Text = "1200005";
                    ((Button)f.AcceptButton).PerformClick();
                });
                // The point 2600025, 1200005 is the middle of square b, and the centre is checked
                // to 6 decimal places.
                Assert.Equal(2600025, _app.Run(() => Gis.Center.X), 6);
                Assert.Equal(1200005, _app.Run(() => Gis.Center.Y), 6);
            }
            finally { Remove(layer); }
        }

        [Fact]
        public void PrintPreviewPrintAndMapToClipboard()
        {
            var layer = AddSquares();
            try
            {
                _app.Click("FILE_PRINT");
                PrintForm form = null;
                _app.Dialog<PrintForm>(f =>
                {
                    // The shipped template's date label is filled in and the page is drawn in the preview.
                    Assert.Equal("Date: " + DateTime.Today.ToString("yyyy-MM-dd"), Field<TGIS_TemplatePrint>(f, "_Template").get_Text(4));
                    // FPage holds the rendered preview page, so a non-null value shows that the
                    // preview was drawn.
                    Assert.NotNull(Field<Bitmap>(Field<TGIS_ControlPrintPreview>(f, "PrintPreview"), "FPage"));
                    form = f;
                    // BeginInvoke defers the click until this callback has returned, so the print
                    // dialog that the click opens does not hold up the callback.
                    f.BeginInvoke(new Action(Field<ToolStripButton>(f, "tsPrint").PerformClick));
                });
                // The page goes to the default printer (here CUPS' PDF printer, set up by .ci/run, which writes to ~/PDF).
                string pdfs = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
                // Starting one second early allows for coarse file timestamps. Any file written
                // since then counts as the printout.
                DateTime start = DateTime.Now.AddSeconds(-1);
                Func<bool> printed = () => Directory.Exists(pdfs) && Directory.GetFiles(pdfs).Any(p => File.GetLastWriteTime(p) >= start);
                // The form returned here is the print dialog; accepting it sends the job to the
                // default printer.
                Form printDialog = _app.MonoDialog();
                _app.Run(() => ((Button)printDialog.AcceptButton).PerformClick());
                // Polls up to 300 times at 100 ms, about 30 s, while the printer writes its file.
                for (int i = 0; i < 300 && !printed(); i++)
                    System.Threading.Thread.Sleep(100);
                Assert.True(printed(), "nothing printed");
                _app.Run(() => form.Close());
                // The clipboard is emptied first, so ContainsImage can only pass if the screenshot
                // tool put the image there.
                Clipboard.Clear();
                _app.Click("OUTPUT_SCREENSHOT");
                Assert.True(_app.Run(() => Clipboard.ContainsImage()));
            }
            finally { Remove(layer); }
        }

        [Fact]
        public void FindAddressAsksTheGeocoderAndShowsItsBox()
        {
            var layer = AddSquares();
            using (var listener = new System.Net.HttpListener())
            {
                // The app's configured geocoder address points at this port.
                listener.Prefixes.Add("http://127.0.0.1:8080/");
                // The configured default address; another run may hold the port for a moment.
                for (int i = 0; !listener.IsListening; i++)
                    try { listener.Start(); }
                    catch (System.Net.HttpListenerException) when (i < 100) { System.Threading.Thread.Sleep(300); }
                    catch (System.Net.Sockets.SocketException) when (i < 100) { System.Threading.Thread.Sleep(300); }
                // This is written by the listener thread and polled by the test thread.
                string asked = null;
                // Answers the geocoding requests with a box around Bern; other requests to the port get nothing.
                new System.Threading.Thread(() =>
                {
                    // The thread is a background thread, so it cannot keep the process alive.
                    // Disposing the listener ends IsListening, and the throw from GetContext that
                    // follows is swallowed, which stops the loop.
                    while (listener.IsListening)
                    {
                        try
                        {
                            var context = listener.GetContext();
                            // Only paths starting with /geocode are recorded and answered.
                            if (context.Request.Url.AbsolutePath.StartsWith("/geocode"))
                            {
                                asked = context.Request.Url.PathAndQuery;
                                // The body is four comma-separated degree values. The test expects
                                // the map to be centred on their midpoint, 7.435, 46.955.
                                var answer = System.Text.Encoding.ASCII.GetBytes("7.43,46.95,7.44,46.96");
                                context.Response.OutputStream.Write(answer, 0, answer.Length);
                            }
                            else
                                context.Response.StatusCode = 404;
                            // Close sends the response, so the app's request completes even when
                            // it gets a 404.
                            context.Response.Close();
                        }
                        catch (Exception) { }
                    }
                }) { IsBackground = true }.Start();
                try
                {
                    // The for loop above retries Start up to 100 times, 300 ms apart. Once i
                    // reaches 100, the exception filter is false and the failure escapes to fail
                    // the test.
                    _app.Click("NAVIGATE_LOCATION");
                    _app.Dialog<AddressForm>(f =>
                    {
                        f.tbStreet.Text = "Bahnhofplatz";
                        f.tbTown.Text = "Bern";
                        // Setting DialogResult closes the modal form with OK, which starts the
                        // lookup.
                        f.DialogResult = DialogResult.OK;
                    });
                    // FromWGS takes radians, so the midpoint degrees 7.435 and 46.955 are
                    // multiplied by π/180 before they are converted into the map's system.
                    var centre = _app.Run(() => Gis.CS.FromWGS(new TGIS_Point(7.435 * Math.PI / 180, 46.955 * Math.PI / 180)));
                    // The request and the zoom follow the form's closing.
                    for (int i = 0; i < 100 && (asked == null || Math.Abs(_app.Run(() => Gis.Center.X) - centre.X) > 1); i++)
                        System.Threading.Thread.Sleep(100);
                    // Street and town are joined with a space, which is encoded as %20 in the
                    // query.
                    Assert.Equal("/geocode?q=Bahnhofplatz%20Bern", asked);
                    // The centre is allowed 1 m of tolerance either way on each axis.
                    Assert.InRange(_app.Run(() => Gis.Center.X), centre.X - 1, centre.X + 1);
                    Assert.InRange(_app.Run(() => Gis.Center.Y), centre.Y - 1, centre.Y + 1);
                }
                finally { Remove(layer); }
            }
        }

        [Fact]
        public void OverviewMapShowsTheLayerAndPansTheMapAndYToggles3D()
        {
            var layer = AddSquares();
            try
            {
                var mini = _app.Form.miniMapControl1;
                // HOME_VIEW toggles the mini map. Clicking once, or twice if it was already shown,
                // ensures that it is visible, and the click after the pan restores the earlier
                // state.
                bool shown = _app.Run(() => mini.Visible);
                _app.Click("HOME_VIEW");
                if (shown)
                    _app.Click("HOME_VIEW");
                Assert.Equal(layer.Name, _app.Run(() => mini.GetMinimapLayerName()));
                var to = _app.Run(() => mini.MiniMap.MapToScreen(new TGIS_Point(2600045, 1200005)));
                // A move with the left button held makes the mini map recentre the main map on the
                // pointer, here at the middle of square c.
                _app.Run(() => typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(mini.MiniMap, new object[] { new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0) }));
                Assert.Equal(2600045, _app.Run(() => Gis.Center.X), 0);
                if (!shown)
                    _app.Click("HOME_VIEW");
                // An upper-case Y typed on the map turns the 3D view on and off.
                foreach (bool view3D in new[] { true, false })
                {
                    // The key press is raised straight on the viewer. Two presses switch 3D on and
                    // then off again, leaving the view as it was.
                    _app.Run(() => typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Gis, new object[] { new KeyPressEventArgs('Y') }));
                    Assert.Equal(view3D, _app.Run(() => Gis.View3D));
                }
            }
            finally { Remove(layer); }
        }

        [Fact]
        public void SelectByClickCircleRectanglePolygonAndTheSelectionCommands()
        {
            var layer = AddSquares();
            try
            {
                _app.Click("SELECT_POINT");
                // A click in the middle of square b selects only b.
                Drag(Screen(2600025, 1200005), Screen(2600025, 1200005));
                Assert.Equal(new[] { "b" }, Selected(layer));
                _app.Click("SELECT_CIRCLE");
                // The circle is centred in a with a 20 m radius, so it reaches X 2600025. That
                // cuts b, which starts at 2600020, but not c, which starts at 2600040.
                Drag(Screen(2600005, 1200005), Screen(2600005, 1200025));
                Assert.Equal(new[] { "a", "b" }, Selected(layer));
                _app.Click("SELECT_RECTANGLE");
                // The rectangle spans X 2600025–2600055 and Y 1200002–1200012, so it cuts b and c
                // but misses a.
                Drag(Screen(2600025, 1200012), Screen(2600055, 1200002));
                Assert.Equal(new[] { "b", "c" }, Selected(layer));
                _app.Click("SELECT_POLYGON");
                // The last point is clicked twice, as a double click ends the polygon.
                foreach (var p in new[] { (2600002, 1200002), (2600008, 1200002), (2600005, 1200008), (2600005, 1200008) })
                    Drag(Screen(p.Item1, p.Item2), Screen(p.Item1, p.Item2));
                // The triangle lies wholly inside a, so it selects only a.
                Assert.Equal(new[] { "a" }, Selected(layer));
                // Inverse swaps the selection from a to b and c.
                _app.Click("SELECT_INVERSE");
                Assert.Equal(new[] { "b", "c" }, Selected(layer));
                // Revert flips the hidden state of the selected shapes and deselects them; hide hides them.
                _app.Click("SELECT_REVERTSELECTION");
                Assert.Empty(Selected(layer));
                Assert.Equal(new[] { "b", "c" }, Hidden(layer));
                _app.Click("SELECT_UNHIDE_ALL");
                Assert.Empty(Hidden(layer));
                _app.Click("SELECT_ALL");
                Assert.Equal(new[] { "a", "b", "c" }, Selected(layer));
                _app.Click("SELECT_HIDE_SELECTION");
                // Hide selection hides all three squares; they are shown again before the next
                // select-all.
                Assert.Equal(new[] { "a", "b", "c" }, Hidden(layer));
                _app.Click("SELECT_UNHIDE_ALL");
                _app.Click("SELECT_ALL");
                Assert.Equal(new[] { "a", "b", "c" }, Selected(layer));
                _app.Click("SELECT_DESELECTALL");
                Assert.Empty(Selected(layer));
            }
            finally { Remove(layer); }
        }

        [Fact]
        public void SelectByAttributes()
        {
            var layer = AddSquares();
            try
            {
                _app.Click("SELECT_BY_ATTRIBUTE");
                _app.Dialog<PeldeVex.Forms.Filter.QueryForm>(f =>
                {
                    // The query text is set directly in the dialog's private RichTextBox. VAL > 1
                    // matches b and c, whose values are 2 and 3.
                    Field<RichTextBox>(f, "QueryText").Text = "VAL > 1";
                    // The select button lives in the drop-down's popup control, which is outside
                    // the form's control tree, so the search starts there.
                    var buttons = (Infragistics.Win.Misc.UltraDropDownButton)Named(f, "SelectionButtons");
                    ((Button)Named(((Infragistics.Win.Misc.UltraPopupControlContainer)buttons.PopupItem).PopupControl, "btn_select")).PerformClick();
                    f.Close();
                });
                Assert.Equal(new[] { "b", "c" }, Selected(layer));

                // The dialog opens with the last query of the settings, also with a blank part between two operators.
                _app.Run(() => _app.Viewer.Settings["LastSelectByAttributesQuery"] = "VAL > 1 and   or VAL < 0");
                _app.Click("SELECT_BY_ATTRIBUTE");
                _app.Dialog<PeldeVex.Forms.Filter.QueryForm>(f => f.Close());
            }
            finally { Remove(layer); }
        }

        [Fact]
        public void ShapeInfoShowsAndCommitsTheSelectedShape()
        {
            var layer = AddSquares();
            try
            {
                // Skip(1).First() is the second square, b.
                _app.Run(() => layer.Loop().Skip(1).First().IsSelected = true);
                _app.Click("SELECT_INFO");
                var info = _app.Run(() => Field<ShapeInfoControl>(_app.Form, "shapeInfoControl1"));
                _app.Run(() =>
                {
                    var grid = Field<DataGridView>(info, "shapeDataGridView");
                    // Finds the row whose first cell holds the field name; its second cell holds
                    // the value.
                    var row = grid.Rows.Cast<DataGridViewRow>().First(r => "NAME".Equals(r.Cells[0].Value));
                    Assert.Equal("b", row.Cells[1].Value.ToString());
                    row.Cells[1].Value = "z";
                    // The commit handler is called with a null sender. Afterwards, the selected
                    // shape's NAME reads z.
                    Invoke<object>(info, "OnCommitClick", null, EventArgs.Empty);
                });
                Assert.Equal(new[] { "z" }, Selected(layer));
                _app.Click("SELECT_INFO");

                // A square with a hole lists the points of both its rings.
                _app.Run(() =>
                {
                    layer.Loop().Skip(1).First().IsSelected = false;
                    var c = layer.Loop().Last();
                    // A second part with four points is added to c, and c is the only shape
                    // selected for the next info view.
                    c.AddPart();
                    foreach (var p in new[] { (2600042, 1200002), (2600042, 1200008), (2600048, 1200008), (2600042, 1200002) })
                        c.AddPoint(new TGIS_Point(p.Item1, p.Item2));
                    c.IsSelected = true;
                });
                _app.Click("SELECT_INFO");
                _app.Run(() =>
                {
                    var rows = Field<DataGridView>(info, "dataGridViewGISData").Rows.Cast<DataGridViewRow>().ToArray();
                    // The outer ring's 5 points plus the inner part's 4 give 9 rows. rows[7] is
                    // the inner part's third point, at X 2600048.
                    Assert.Equal(9, rows.Length);
                    Assert.Equal(2600048.0, rows[7].Cells["XColumn"].Value);
                });
                _app.Click("SELECT_INFO");
            }
            finally { Remove(layer); }
        }

        [Fact]
        public void DiagnosticsLogTheSelectionAndLayers()
        {
            var layer = AddSquares();
            try
            {
                _app.Run(() => layer.Loop().First().IsSelected = true);
                string log = CDLAB.Core.Logs.Logger.LogFilePath;
                // The log size is taken before the tools run, so only text added by this test is
                // searched. It is 0 when no log exists yet.
                long before = File.Exists(log) ? new FileInfo(log).Length : 0;
                // SELECT_INFO clicked with Shift+Ctrl held opens the service tools.
                ShiftCtrl(true);
                try
                {
                    _app.Click("SELECT_INFO");
                    _app.Dialog<ServiceTools>(f =>
                    {
                        Field<Button>(f, "btnLogSelectedShapes").PerformClick();
                        Field<Button>(f, "btnProjectLayers").PerformClick();
                        f.Close();
                    });
                }
                finally { ShiftCtrl(false); }
                // Reads only the part of the log written after the size was taken.
                string added = File.ReadAllText(log).Substring((int)before);
                Assert.Contains("selected shapes: 1", added);
                Assert.Contains(layer.Name, added);
            }
            finally { Remove(layer); }
        }

        [Fact]
        public void MeasureLengthAreaRectangleAndCircle()
        {
            var layer = AddSquares();
            try
            {
                _app.Run(() => Gis.Refresh());
                _app.Click("TOOLS_RULER");
                foreach (var p in new[] { (2600000, 1200000), (2600030, 1200000), (2600030, 1200040) })
                    Drag(Screen(p.Item1, p.Item2), Screen(p.Item1, p.Item2));
                _app.Run(() => Gis.Refresh());
                // ActionTool is the viewer's current measuring tool. Its Length and Area are
                // strings, parsed with the current culture.
                var tool = _app.Run(() => (PeldeVex.Features.Measure.BaseMeasurementTool)_app.Viewer.ActionTool);
                // Clicks at offsets (0,0), (30,0) and (30,40) from the squares' corner give a
                // polyline of 30 + 40 = 70 m.
                Assert.Equal(70, double.Parse(tool.Length), 0);
                // The status bar's menu copies the result.
                _app.Run(() => Invoke<object>(_app.Form, "statusBarMenuStrip_ItemClicked", null, new ToolStripItemClickedEventArgs(Field<ToolStripItem>(_app.Form, "tsmCopyLength"))));
                Assert.Equal(tool.Length, _app.Run(() => Clipboard.GetText()));
                _app.Click("TOOLS_RULER_MEASURE_RECTANGLE");
                Drag(Screen(2600000, 1200000), Screen(2600030, 1200040));
                _app.Run(() => Gis.Refresh());
                tool = _app.Run(() => (PeldeVex.Features.Measure.BaseMeasurementTool)_app.Viewer.ActionTool);
                // The rectangle is 30 × 40 m, so its perimeter is 140 m and its area 1200 m²,
                // which is checked within ±10.
                Assert.Equal(140, double.Parse(tool.Length), 0);
                Assert.InRange(double.Parse(tool.Area), 1190, 1210);
                _app.Click("TOOLS_RULER_MEASURE_CIRCLE");
                Drag(Screen(2600000, 1200000), Screen(2600030, 1200040));
                _app.Run(() => Gis.Refresh());
                tool = _app.Run(() => (PeldeVex.Features.Measure.BaseMeasurementTool)_app.Viewer.ActionTool);
                // The 50 m drag is the circle's diameter, so the area is π·25² ≈ 1963.5 m²,
                // checked within ±20.
                Assert.InRange(double.Parse(tool.Area), Math.PI * 625 - 20, Math.PI * 625 + 20);
            }
            finally { Remove(layer); }
        }

        [Fact]
        public void OutputExtentIsDrawnAndShown()
        {
            var layer = AddSquares();
            try
            {
                var control = _app.Form.outputExtentControl1;
                _app.Click("OUTPUT_EXTENT");
                // The control's draw button switches on the extent display and the drawing mode.
                _app.Run(() => Field<ToolStripButton>(control, "btnDrawOutputExtent").PerformClick());
                Assert.True(_app.Run(() => _app.Viewer.m_ShowOutputExtent));
                // The drag from 2600000/1200010 to 2600030/1200000 becomes the output extent,
                // checked on X to the nearest metre.
                Drag(Screen(2600000, 1200010), Screen(2600030, 1200000));
                var extent = _app.Run(() => _app.Viewer.m_OutputExtent);
                Assert.Equal(2600000, extent.XMin, 0);
                Assert.Equal(2600030, extent.XMax, 0);
                _app.Click("SHOW_OUTPUT_EXTENT");
                Assert.False(_app.Run(() => _app.Viewer.m_ShowOutputExtent));
                // The extent is reset to empty so that no output extent carries over to later
                // tests.
                _app.Run(() => _app.Viewer.m_OutputExtent = new TGIS_Extent());
                _app.Click("OUTPUT_EXTENT");
            }
            finally { Remove(layer); }
        }

        [Fact]
        public void RulerNeedsAnEpsgSystemAndGoToXYRejectsText()
        {
            // With an unknown system, and before any layer is loaded, the ruler button must be
            // disabled.
            _app.Run(() => { Gis.CS = new TGIS_CSUnknownCoordinateSystem(); Gis.Refresh(); });
            Assert.False(_app.Run(() => Field<UltraToolbarsManager>(_app.Form, "tlbrManager").Tools["TOOLS_RULER"].SharedProps.Enabled));
            var layer = AddSquares();
            try
            {
                var centre = _app.Run(() => Gis.Center);
                _app.Click("NAVIGATE_GOTO_XY");
                _app.Dialog<GotoXYForm>(f =>
                {
                    f.Controls.OfType<TextBox>().First().Text = "east";
                    // BeginInvoke lets the rejection message open after the callback returns;
                    // _app.Answer then returns that message's text.
                    f.BeginInvoke(new Action(((Button)f.AcceptButton).PerformClick));
                });
                Assert.Equal("Please enter valid coordinates.", _app.Answer());
                // The form stays open after the rejection, so it is closed here.
                _app.Dialog<GotoXYForm>(f => f.Close());
                // An exact match shows that the rejected input left the map where it was.
                Assert.Equal(centre.X, _app.Run(() => Gis.Center.X));
            }
            finally { Remove(layer); }
        }
    }
}
