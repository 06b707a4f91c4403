using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using TatukGIS.NDK;
using Xunit;

namespace PeldeVex.Tests
{
    // Editing the network linked to the host VX: what the map sends lands in the VX stand-in's <file>.sent.log.
    [Collection("App")]
    public class VxEditTests : IDisposable
    {
        private readonly App _app;
        private string _data;
        private readonly System.Collections.Generic.List<string> _messages = new System.Collections.Generic.List<string>();
        public VxEditTests(App app) { _app = app; }

        public void Dispose()
        {
            // A box or wizard left open (a failed step) is answered first, so nothing waits on it.
            for (int i = 0; i < 10 && _app.Run(() => Open()) is Form open; i++)
                _app.Run(() => open.DialogResult = DialogResult.Cancel);
            _app.Run(() =>
            {
                _app.Viewer.m_ExtendedMode = ExtendedViewerMode.gisUserDefined;
                // Unchecked even when not connected (a lost link leaves the box checked), so the next click connects.
                _app.Form.networkControl1.cbReceiveMessages.Checked = false;
                _app.Form.VxConnector.ClearVXData();
                _app.Viewer.CloseAllLayers();
            });
        }

        private static Form Open() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && (f is Integration.VX.VXInitProjectDialog || f.GetType().Name == "MessageBoxForm"));

        /// <summary>Copies tests/data/vx-sample.json (changed as the job needs) into a folder of its own, names it in VX_DATA and connects as a user does.</summary>
        private Integration.VX.VxLayersHandler Connect(Action<JObject> change = null, int messages = 0)
        {
            var json = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../data/vx-sample.json")));
            change?.Invoke(json);
            _data = Path.Combine(Path.GetTempPath(), "vxedit-" + Guid.NewGuid().ToString("N"), "vx.json");
            Directory.CreateDirectory(Path.GetDirectoryName(_data));
            File.WriteAllText(_data, json.ToString());
            Environment.SetEnvironmentVariable("VX_DATA", _data);
            // Starts from a closed link and an empty map (what earlier tests left is closed as after a test).
            Dispose();
            _app.Click("RECEIVE_MESSAGES");
            // A new host project opened into an empty map shows the map wizard (its defaults are taken); the host's commands may show their messages on top of it.
            for (int i = 0; i < 300 && !(_messages.Count == messages && _app.Run(() => _app.Viewer.VxLayers.SectionLayer != null && Open() == null)); i++)
            {
                var open = _app.Run(() => Open());
                if (open is Integration.VX.VXInitProjectDialog)
                    _app.Run(() => open.DialogResult = DialogResult.OK);
                else if (open != null)
                    _messages.Add(_app.Answer());
                else
                    System.Threading.Thread.Sleep(100);
            }
            Assert.Equal(messages, _messages.Count);
            Assert.True(_app.Run(() => _app.Viewer.VxLayers.SectionLayer != null), "no VX layers; " + _app.LastUnhandled);
            return _app.Viewer.VxLayers;
        }

        private void Wait(Func<bool> done)
        {
            for (int i = 0; i < 50 && !_app.Run(done); i++)
                System.Threading.Thread.Sleep(100);
            Assert.True(_app.Run(done));
        }

        private string Sent => File.Exists(_data + ".sent.log") ? File.ReadAllText(_data + ".sent.log") : "";

        /// <summary>Sends a mouse event to the map at a map position, as the user's mouse does; queued, it may open a box to answer.</summary>
        private void Mouse(string name, double x, double y, MouseButtons button, bool queued = false)
        {
            Action mouse = () =>
            {
                Point p = _app.Viewer.GISViewer.MapToScreen(new TGIS_Point(x, y));
                typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_app.Viewer.GISViewer, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
            };
            if (queued)
                _app.Form.BeginInvoke(mouse);
            else
                _app.Run(mouse);
        }

        private void Drag(double x1, double y1, double x2, double y2)
        {
            Mouse("OnMouseMove", x1, y1, MouseButtons.None);
            Mouse("OnMouseDown", x1, y1, MouseButtons.Left);
            Mouse("OnMouseMove", (x1 + x2) / 2, (y1 + y2) / 2, MouseButtons.Left);
            Mouse("OnMouseMove", x2, y2, MouseButtons.Left);
            Mouse("OnMouseUp", x2, y2, MouseButtons.Left);
        }

        private TGIS_Shape Shape(TGIS_LayerVector layer, string key) =>
            _app.Run(() => layer.Loop().First(s => ((CDLAB.WinCan.SDK.GIS.Model.IGisObject)s.TagPointer).Key == key));

        /// <summary>Makes the layer the working layer and selects the shape under a map point, as a click does.</summary>
        private void Select(TGIS_LayerVector layer, double x, double y) => _app.Run(() =>
        {
            _app.Viewer.SelectionLayer = layer;
            _app.Viewer.Selection.SelectLocalizeLayer(new TGIS_Point(x, y), SelectionType.SelectNew);
        });

        [Fact]
        public void ShiftMovesANodeAndSendsItsNewPlaceToVx()
        {
            var layers = Connect();
            _app.Run(() => _app.Viewer.SelectionLayer = layers.ManholeLayer);
            _app.Click("WINCAN_SHIFT");
            Drag(2600040, 1200010, 2600045, 1200012);
            Assert.Contains("\"feature\":\"NodeInfo\"", Sent);
            Assert.Contains("MULTIPOINT Z (2600044.9", Sent);
            var moved = _app.Run(() => Shape(layers.ManholeLayer, "MH2").GetFirstPoint());
            Assert.Equal(2600045, moved.X, 0);
            Assert.Equal(1200012, moved.Y, 0);
        }

        [Fact]
        public void RotateToolsTurnASectionAndSendItWithWhatHangsOnIt()
        {
            // The section MH2-MH3 is grabbed near MH3 and turned about MH2; RotateEx takes MH3 along, the others only the section.
            foreach (var tool in new[] { "WINCAN_ROTATE", "WINCAN_ROTATE_AND_SCALE", "WINCAN_ROTATE_SIMPLE" })
            {
                var layers = Connect();
                _app.Run(() => _app.Viewer.SelectionLayer = layers.SectionLayer);
                _app.Click(tool);
                Drag(2600070, 1200027, 2600060, 1200040);
                var sent = File.ReadAllLines(_data + ".sent.log").Last();
                Assert.Contains("\"SendBatchToWinCanVX\"", sent);
                Assert.Contains("{\"OBJ_PK\":\"00000000-0000-4000-8000-000000000201\",\"OBJ_Shape_WKT\":\"LINESTRING", sent);
                Assert.Contains(" (2600040 1200010 447.3", sent);
                Assert.Equal(tool == "WINCAN_ROTATE", sent.Contains("000000000102"));
                Dispose();
            }
        }

        [Fact]
        public void RotateBendTurnsTheSectionAtItsBendObservation()
        {
            var layers = Connect(j => ((JArray)j["Observations"]).Add(new JObject { ["OBS_PK"] = "00000000-0000-4000-8000-000000000404", ["OBS_Key"] = "BEND 30.0",
                ["OBS_Inspection_FK"] = "00000000-0000-4000-8000-000000000300", ["OBS_Distance"] = 30.0, ["OBS_CodeType"] = 1024, ["OBS_Shape_WKT"] = "POINT Z (2600029.10 1200007.28 447.46)" }));
            Select(layers.SectionLayer, 2600020, 1200005);
            _app.Click("WINCAN_ROTATE_BEND");
            Drag(2600038, 1200009.5, 2600036, 1200015);
            // The part past the bend (30 m along MH1-MH2) turns about the bend; the part before it stays.
            Assert.Contains("{\"OBJ_PK\":\"00000000-0000-4000-8000-000000000200\",\"OBJ_Shape_WKT\":\"LINESTRING Z (2600000 1200000 447.9, 2600029.1 1200007.28 447.46, 2600036.", Sent);
        }

        [Fact]
        public void ResetTransformationAsksVxToRegenerateTheSection()
        {
            var layers = Connect();
            Select(layers.SectionLayer, 2600020, 1200005);
            _app.Click("WINCAN_RESET_TRANSFORMATION");
            _app.Run(() => { });
            Assert.Contains("\"ResetShape\",\"content\":{\"entityType\":\"Section\",\"ids\":[\"00000000-0000-4000-8000-000000000200\"]", Sent);
        }

        [Fact]
        public void OriginalNodesShowAndResetNodeCoordinatesSendsThem()
        {
            var layers = Connect(j => j["Nodes"][1]["OBJ_Imported_Shape_WKT"] = "MULTIPOINT Z (2600041.00 1200011.00 449.60, 2600041.00 1200011.00 447.30)");
            _app.Run(() => _app.Form.puLegendResetManholes.PerformClick());
            Assert.True(_app.Run(() => _app.Viewer.GISViewer.Items.Contains(layers.ManholeOriginalLayer) && layers.ManholeOriginalLayer.Loop().Count() == 1));
            Select(layers.ManholeLayer, 2600040, 1200010);
            _app.Click("WINCAN_RESET_MANHOLES");
            _app.Run(() => { });
            Assert.Contains("\"OBJ_PK\":\"00000000-0000-4000-8000-000000000101\",\"OBJ_Shape_WKT\":\"MULTIPOINT Z (2600041 1200011 449.6, 2600041 1200011 447.3)\",\"ProtectedGeometryChangeSource\":\"MapResetImportedCoordinates\"", Sent);
            _app.Run(() => _app.Form.puLegendResetManholes.PerformClick());
        }

        [Fact]
        public void DeleteObjectSendsTheSelectedObjectsAfterConfirmation()
        {
            var layers = Connect();
            Select(layers.SectionLayer, 2600057.5, 1200020);
            _app.Click("DELETE_OBJECT");
            Assert.Equal("Are you sure you want to delete these objects?", _app.Answer(DialogResult.OK));
            Wait(() => Sent.Contains("\"SendDeletedEntities\",\"content\":[{\"id\":\"00000000-0000-4000-8000-000000000201\",\"entityType\":\"Section\"}]"));
            Wait(() => !layers.SectionLayer.Loop().Any(s => ((CDLAB.WinCan.SDK.GIS.Model.IGisObject)s.TagPointer).Key == "MH2-MH3"));
        }

        [Fact]
        public void SendLengthSendsTheChosenLengthOfTheSelectedSections()
        {
            var layers = Connect();
            Select(layers.SectionLayer, 2600057.5, 1200020);
            _app.Click("LENGTH_TO_WINCAN");
            _app.Dialog<PeldeVex.Forms.SendLengthForm>(f => ((Button)f.Controls.Find("btn2D", true).Single()).PerformClick());
            Assert.Contains("{\"entityType\":\"Section\",\"fields\":{\"OBJ_PK\":\"00000000-0000-4000-8000-000000000201\",\"OBJ_Length\":40.31}}", Sent);
        }

        [Fact]
        public void InspectParcelRequestsAnInspectionOfTheSelectedGeoArea()
        {
            var layers = Connect(j => j["GeoAreas"] = new JArray(new JObject { ["GEA_PK"] = "00000000-0000-4000-8000-000000000500", ["GEA_Key"] = "P1",
                ["GEA_Shape_WKT"] = "POLYGON ((2600000 1200020, 2600020 1200020, 2600020 1200040, 2600000 1200040, 2600000 1200020))" }));
            Select(layers.WorkOrdersLayer, 2600010, 1200030);
            _app.Click("INSPECT_PARCEL_IN_WINCAN");
            _app.Run(() => { });
            Assert.Contains("{\"entityType\":\"Geoarea\",\"fields\":{\"GEA_PK\":\"00000000-0000-4000-8000-000000000500\",\"GEA_InspectionRequired\":2}}", Sent);
        }

        [Fact]
        public void SendMapPositionSendsTheClickedPositionToVx()
        {
            Connect();
            _app.Click("WINCAN_SENDMAPPOSITION");
            Mouse("OnMouseMove", 2600010, 1200030, MouseButtons.None);
            Mouse("OnMouseDown", 2600010, 1200030, MouseButtons.Left);
            Mouse("OnMouseUp", 2600010, 1200030, MouseButtons.Left);
            _app.Click("WINCAN_SENDMAPPOSITION");
            // The position within a pixel of the click, in the project's CH1903+ coordinates.
            var sent = System.Text.RegularExpressions.Regex.Match(Sent, "\"name\":\"MapPosition\".* X=\\\\\"([0-9.]+)\\\\\" Y=\\\\\"([0-9.]+)\\\\\"");
            Assert.InRange(double.Parse(sent.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 2600009.5, 2600010.5);
            Assert.InRange(double.Parse(sent.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture), 1200029.5, 1200030.5);
        }
    
        [Fact]
        public void ShiftAllMovesTheWholeNetwork()
        {
            var layers = Connect();
            _app.Run(() => _app.Viewer.SelectionLayer = layers.ManholeLayer);
            // The context menu offers "Shift All" only with the WincanAddinManage_Extend module; its handler sets this mode.
            _app.Run(() => _app.Viewer.m_ExtendedMode = ExtendedViewerMode.gisMoveAll);
            Drag(2600040, 1200010, 2600043, 1200014);
            Assert.Contains("\"feature\":\"ShiftAllGdmsWithNodes\"", Sent);
            Wait(() => Math.Abs(Shape(layers.ManholeLayer, "MH3").GetFirstPoint().X - 2600078) < 0.5);
            Assert.Equal(1200004, _app.Run(() => Shape(layers.SectionLayer, "MH1-MH2").GetFirstPoint().Y), 0);
        }

        [Fact]
        public void RotateAllTurnsTheWholeNetworkAboutTheChosenNode()
        {
            var layers = Connect();
            _app.Run(() => _app.Viewer.SelectionLayer = layers.ManholeLayer);
            // The context menu offers "Rotate All" only with the WincanAddinManage_Extend module; its handler sets this mode, which asks for the centre.
            _app.Form.BeginInvoke(new Action(() => _app.Viewer.m_ExtendedMode = ExtendedViewerMode.gisRotateAll));
            Assert.Equal("Select node to rotate around", _app.Answer());
            // The first click picks MH1 as the centre; its release goes to the prompt that follows.
            Mouse("OnMouseMove", 2600000, 1200000, MouseButtons.None);
            Mouse("OnMouseDown", 2600000, 1200000, MouseButtons.Left, queued: true);
            Assert.Equal("Select and drag rotate end node", _app.Answer());
            // MH2 (40 E, 10 N of MH1) is dragged to 10 W, 40 N: a quarter turn to the left.
            Drag(2600040, 1200010, 2599990, 1200040);
            Assert.Contains("\"feature\":\"RotateAllGdmsWithNodes\"", Sent);
            Wait(() => Math.Abs(Shape(layers.ManholeLayer, "MH3").GetFirstPoint().X - 2599970) < 0.5);
            Assert.Equal(1200075, _app.Run(() => Shape(layers.ManholeLayer, "MH3").GetFirstPoint().Y), 0);
        }

        private static JObject Command(string path, string xml = null) => new JObject { ["Path"] = path, ["Frames"] = new JArray("", xml ?? "") };

        [Fact]
        public void HostCommandsShowTheDirectionArrowAndRunCalibration()
        {
            Connect(j => j["Commands"] = new JArray(
                Command("map/SelectDirection", "<D><NodeId>00000000-0000-4000-8000-000000000100</NodeId><Angle>45</Angle><Position>POINT Z (2600000 1200000 450)</Position></D>"),
                Command("map/CalibrationStart")));
            Wait(() => _app.Viewer.m_ExtendedMode == ExtendedViewerMode.rauschCalibration);
            var arrowNode = typeof(MAPVXGisViewer).GetField("_startDirectionNode", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal("MH1", _app.Run(() => ((CDLAB.WinCan.SDK.GIS.Model.Node)arrowNode.GetValue(_app.Viewer))?.Key));
            // Calibration: the user clicks a start and an end point; the map sends the bearing back.
            Mouse("OnMouseMove", 2600000, 1200000, MouseButtons.None);
            Mouse("OnMouseDown", 2600000, 1200000, MouseButtons.Left);
            Mouse("OnMouseUp", 2600000, 1200000, MouseButtons.Left);
            Mouse("OnMouseMove", 2600010, 1200000, MouseButtons.None);
            Mouse("OnMouseDown", 2600010, 1200000, MouseButtons.Left);
            Mouse("OnMouseUp", 2600010, 1200000, MouseButtons.Left);
            Assert.Contains("\"name\":\"CalibrationEnd\",\"target\":null,\"content\":\" CalibrationAngle=\\\"90\\\"\"", Sent);
            Assert.Equal(ExtendedViewerMode.gisUserDefined, _app.Run(() => _app.Viewer.m_ExtendedMode));
        }

        [Fact]
        public void HostCommandShiftNodeSendsTheNodeDraggedToItsPlace()
        {
            Connect(j => j["Commands"] = new JArray(Command("map/ShiftNode", "<N><NodeId>00000000-0000-4000-8000-000000000102</NodeId></N>")), 1);
            Assert.Equal("Shift the selected node", _messages.Single());
            Drag(2600075, 1200030, 2600080, 1200032);
            Assert.Contains("\"NodeInfo\",\"args\":[{\"OBJ_PK\":\"00000000-0000-4000-8000-000000000102\",\"OBJ_Shape_WKT\":\"MULTIPOINT Z (2600080.0", Sent);
        }

        [Fact]
        public void HostCommandPlotNodeSendsTheNodeAtTheClickedPoint()
        {
            Connect(j => j["Commands"] = new JArray(Command("map/PlotNode", "<N><NodeId>00000000-0000-4000-8000-000000000101</NodeId></N>")), 1);
            Assert.Equal("Click to plot the node", _messages.Single());
            Assert.Contains("\"OBJ_Key\":\"MH2\",\"OBJ_Shape_WKT\":\"MULTIPOINT Z((2600049.9", ClickNode("MH2"));
        }

        /// <summary>Clicks the map where the node goes and confirms the node form; returns what is then sent.</summary>
        private string ClickNode(string key)
        {
            Mouse("OnMouseMove", 2600050, 1200050, MouseButtons.None);
            Mouse("OnMouseDown", 2600050, 1200050, MouseButtons.Left, queued: true);
            _app.Dialog<NodeForm>(f => f.AcceptButton.PerformClick());
            Mouse("OnMouseUp", 2600050, 1200050, MouseButtons.Left);
            Wait(() => Sent.Contains("\"OBJ_Key\":\"" + key + "\""));
            return Sent;
        }
    
        /// <summary>Clicks an item of the map's context menu; where it asks, the box is answered and its text returned.</summary>
        private string MenuClick(string item, bool asks = false)
        {
            var menuItem = (ToolStripMenuItem)typeof(MainForm_Ribbon).GetField(item, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_app.Form);
            _app.Form.BeginInvoke(new Action(menuItem.PerformClick));
            if (asks)
                return _app.Answer();
            _app.Run(() => Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.GetType().Name == "MessageBoxForm" && f.Visible));
            return null;
        }

        /// <summary>True when the map, painted as the viewer paints it, shows the colour within a pixel of a map point moved by dx, dy pixels.</summary>
        private bool Painted(Color color, double x, double y, int dx, int dy) => _app.Run(() =>
        {
            var viewer = _app.Viewer.GISViewer;
            using (var map = new Bitmap(viewer.Width, viewer.Height))
            {
                viewer.DrawToBitmap(map, new Rectangle(Point.Empty, viewer.Size));
                Point p = viewer.MapToScreen(new TGIS_Point(x, y));
                return Enumerable.Range(0, 9).Select(i => map.GetPixel(p.X + dx + i % 3 - 1, p.Y + dy + i / 3 - 1))
                    .Any(c => Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 100);
            }
        });

        [Fact]
        public void ContextMenuExplodesAndJoinsSections()
        {
            var layers = Connect();
            _app.LastUnhandled = null;
            Select(layers.SectionLayer, 2600020, 1200005);
            // Ctrl+click adds the second section.
            _app.Run(() => _app.Viewer.Selection.SelectLocalizeLayer(new TGIS_Point(2600057.5, 1200020), SelectionType.SelectToggle));
            Assert.Equal(2, _app.Run(() => _app.Viewer.Selection.Count));
            // Explode draws the selected sections (or the inspections of one section) apart over the map until the next click:
            // aside from the section by 12 pixels per inspection, or 30 per section, across its direction as the program takes it (x and y swapped).
            Assert.Contains("Please select single section", MenuClick("puMenuMainExplodeInspections", asks: true));
            Select(layers.SectionLayer, 2600020, 1200005);
            MenuClick("puMenuMainExplodeInspections");
            Assert.True(Painted(Color.Red, 2600020, 1200005, 2, 11), "the inspection in red beside its section");
            _app.Run(() => _app.Viewer.SelectionLayer = layers.SectionLayer);
            _app.Run(() => _app.Viewer.Selection.SelectLocalizeLayer(new TGIS_Point(2600057.5, 1200020), SelectionType.SelectToggle));
            MenuClick("puMenuMainExplodeSections");
            Assert.True(Painted(Color.Blue, 2600020, 1200005, 7, 29), "the first section in blue");
            Assert.True(Painted(Color.Purple, 2600057.5, 1200020, 14, 58), "the second section in purple, further aside");
            Assert.Null(_app.LastUnhandled);
            MenuClick("puMenuMainJoinSections");
            Assert.Contains("\"fields\":{\"OBJ_PK\":\"00000000-0000-4000-8000-000000000200\",\"OBJ_ToNode_REF\":\"00000000-0000-4000-8000-000000000102\",\"OBJ_Shape_WKT\":\"LINESTRING Z", Sent);
            Assert.Contains("(2600000 1200000 447.9, 2600040 1200010 447.3, 2600075 1200030 447.2)", Sent);
            Assert.Contains("\"SendDeleteEntityMessage\",\"content\":{\"id\":\"00000000-0000-4000-8000-000000000201\"", Sent);
            Wait(() => layers.SectionLayer.Loop().Count() == 1);
        }
    
        [Fact]
        public void PlaceStartNodeSendsTheStartNodeOfTheSelectedSectionDrawnOnTheMap()
        {
            var layers = Connect();
            Select(layers.SectionLayer, 2600020, 1200005);
            MenuClick("puMenuMainPlaceStartNode");
            // The drawing tool is chosen in the program's dialog (point by default).
            _app.Dialog<DrawToolSelectionForm>(f => ((Button)f.AcceptButton).PerformClick());
            Wait(() => _app.Viewer.m_ExtendedMode == ExtendedViewerMode.gisDrawPointDirect);
            Assert.Contains("\"OBJ_Key\":\"MH1\",\"OBJ_Shape_WKT\":\"MULTIPOINT Z((2600049.9", ClickNode("MH1"));
        }

        [Fact]
        public void GpsPositionIsSentToVxAsANewNodeWithTheDefaultTemplate()
        {
            var layers = Connect();
            var gps = _app.Form.gpsControl1;
            _app.Run(() =>
            {
                _app.Viewer.SelectionLayer = layers.ManholeLayer;
                // What the serial port hands on: a fix in Bern.
                gps.GetType().GetMethod("HandleSentence", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gps, new object[] { "$GPGGA,123519,4657.000,N,00726.400,E,1,08,0.9,545.4,M,46.9,M,,*47" });
            });
            var toVx = (Button)gps.GetType().GetField("btnToVX", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gps);
            _app.Form.BeginInvoke(new Action(toVx.PerformClick));
            // The one node template of the settings (default.xml) fills the node form, with the position in the VX system.
            _app.Dialog<NodeForm>(f =>
            {
                Assert.InRange((double)f.tbX.Value, 2599000, 2602000);
                f.tbName.Text = "GPS1";
                f.AcceptButton.PerformClick();
            });
            Wait(() => Sent.Contains("\"GpsConfirmed\""));
            string sent = File.ReadAllLines(_data + ".sent.log").Single(l => l.Contains("GpsConfirmed"));
            Assert.Contains("\"OBJ_Key\":\"GPS1\"", sent);
            Assert.Contains("\"OBJ_Shape_WKT\":\"POINT Z (2600", sent);
        }

        [Fact]
        public void MoveToConnectionWarnsWhenNoObservationOfTheMainPipeGivesTheLateralsPlace()
        {
            var layers = Connect(j => ((JArray)j["Sections"]).Add(new JObject { ["OBJ_PK"] = "00000000-0000-4000-8000-000000000202", ["OBJ_Key"] = "L1", ["OBJ_Type"] = "LAT",
                ["OBJ_Section_REF"] = "00000000-0000-4000-8000-000000000200", ["OBJ_Shape_WKT"] = "LINESTRING Z (2600010.00 1200002.50 447.70, 2600010.00 1200040.00 448.00)" }));
            Select(layers.SectionLayer, 2600010, 1200030);
            Assert.Equal("L1", _app.Run(() => ((CDLAB.WinCan.SDK.GIS.Model.IGisObject)_app.Viewer.Selection.GetFirstSelected().TagPointer).Key));
            Assert.Contains("Connection point to main pipe is missing.", MenuClick("translateLatToObsToolStripMenuItem", asks: true));
        }

        [Fact]
        public void SectionMeasurementsListTheSectionsMeasurementAndApplyItAsItsShape()
        {
            var layers = Connect(j => j["SectionMeasurements"] = new JArray(new JObject { ["MES_PK"] = "00000000-0000-4000-8000-000000000500",
                ["MES_Inspection_FK"] = "00000000-0000-4000-8000-000000000300", ["MES_Type"] = "3DGS", ["MES_Method"] = "forward", ["MES_Date"] = "2026-11-21T10:00:00",
                ["MES_TxtValues"] = "LINESTRING Z (2600000 1200000 447.9, 2600020 1200007 447.5, 2600040 1200010 447.3)" }));
            Select(layers.SectionLayer, 2600020, 1200005);
            MenuClick("puMenuMainShowSectionMeasurements");
            _app.Run(() =>
            {
                var panel = CDLAB.WinCan.SectionMeasurementsDialog.Instance;
                var grid = panel.Controls.OfType<DataGridView>().Single();
                Assert.Equal(3, grid[1, 0].Value);
                // "Use as shape" on the measurement's row needs the 3D map module: with no key it does nothing.
                panel.GetType().GetMethod("Grid_CellContentClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { grid, new DataGridViewCellEventArgs(2, 0) });
            });
            Assert.DoesNotContain("OBJ_Shape_WKT", Sent);
            // Right behind that check, the button hands the row's measurement to the program.
            _app.Run(() => ((WinCan.Measurement3D.Interfaces.ISelectMeasurementAsSectionShape)typeof(CDLAB.WinCan.SectionMeasurementsDialog).GetField("shapeSelector", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(CDLAB.WinCan.SectionMeasurementsDialog.Instance)).SelectMeasurementAsSectionShape(new Guid("00000000-0000-4000-8000-000000000500")));
            Assert.Contains("{\"OBJ_PK\":\"00000000-0000-4000-8000-000000000200\",\"OBJ_Shape_WKT\":\"LINESTRING Z (2600000 1200000 447.9, 2600020 1200007 447.5", Sent);
        }

        [Fact]
        public void ZProfileShowsTheHeightsOfTheSelectedSection()
        {
            var layers = Connect();
            Select(layers.SectionLayer, 2600020, 1200005);
            _app.Click("SHOW_ZPROFILE");
            _app.Run(() =>
            {
                var plot = (Control)typeof(MainForm_Ribbon).GetField("inclinationPlot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_app.Form);
                var profile = (System.Collections.Generic.List<PointF>)plot.GetType().GetField("profile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plot);
                Assert.Equal(new[] { new PointF(0, 447.9f), new PointF(41.231f, 447.3f) }, profile.Select(p => new PointF((float)Math.Round(p.X, 3), p.Y)));
                Assert.True(plot.Visible);
            });
            _app.Click("SHOW_ZPROFILE");
        }

        [Fact]
        public void ShapeInfoEditOfAnObservationInAStrangProjectKeepsTheKeyInVx()
        {
            // A Strang project builds OBJ_Key from group and asset number; an edit that touches neither sends no key.
            var layers = Connect(j => j["Project"]["PRJ_IsStrang"] = "True");
            Select(layers.ObservationLayer, 2600012.12, 1200003.03);
            _app.Click("SELECT_INFO");
            var info = _app.Run(() => _app.Viewer.InfoControl);
            _app.Run(() =>
            {
                var grid = (DataGridView)typeof(ShapeInfoControl).GetField("shapeDataGridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(info);
                grid.Rows.Cast<DataGridViewRow>().First(r => "OBS_Text".Equals(r.Cells[2].Value)).Cells[1].Value = "Crack wide";
                typeof(ShapeInfoControl).GetMethod("OnCommitClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(info, new object[] { null, EventArgs.Empty });
            });
            _app.Click("SELECT_INFO");
            string sent = File.ReadAllLines(_data + ".sent.log").Single(l => l.Contains("Crack wide"));
            Assert.Contains("\"OBS_PK\":\"00000000-0000-4000-8000-000000000401\"", sent);
            Assert.DoesNotContain("OBJ_Key", sent);
        }

        [Fact]
        public void InspectionDirectionApprovalSendsTheApproval()
        {
            // A lateral (child of MH1-MH2) longer than 80 % of its main section asks for the inspection direction to be approved.
            // Every section gets an unapproved inspection (a section without one makes the filter throw, see the report).
            var layers = Connect(j =>
            {
                ((JArray)j["Sections"]).Add(new JObject { ["OBJ_PK"] = "00000000-0000-4000-8000-000000000202", ["OBJ_Key"] = "L1", ["OBJ_Type"] = "LAT",
                    ["OBJ_Section_REF"] = "00000000-0000-4000-8000-000000000200", ["OBJ_Shape_WKT"] = "LINESTRING Z (2600010.00 1200002.50 447.70, 2600010.00 1200040.00 448.00)" });
                foreach (var section in new[] { "201", "202" })
                    ((JArray)j["Inspections"]).Add(new JObject { ["INS_PK"] = "00000000-0000-4000-8000-000000000" + (int.Parse(section) + 100), ["INS_Section_FK"] = "00000000-0000-4000-8000-000000000" + section,
                        ["INS_InspectionDir"] = 1, ["INS_Approved"] = "False" });
            });
            var handler = typeof(MainForm_Ribbon).GetField("_inspectionDirectionApproveHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_app.Form);
            // This is what an update from VX runs behind the MapInspectionDirectionChange licence check (and a GDMS catalogue).
            _app.Form.BeginInvoke(new Action(() => handler.GetType().GetMethod("InitDataAndShowDialog", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(handler, new object[] { layers.SectionLayer.Items })));
            // The user views the section, reviews the opposite direction (Invert), then approves; the list is then empty and the window closes.
            _app.Dialog<PeldeVex.Forms.InspectionDirectionApproveForm>(f =>
            {
                var grid = f.Controls.Find("dgvSectionsToCheck", true).OfType<DataGridView>().Single();
                Assert.Equal("MH1-MH2", grid[1, 0].Value);
                var click = f.GetType().GetMethod("dgvSectionsToCheck_CellContentClick", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (int column in new[] { 2, 3 })
                    click.Invoke(f, new object[] { grid, new DataGridViewCellEventArgs(column, 0) });
                click.Invoke(f, new object[] { grid, new DataGridViewCellEventArgs(4, 0) });
                Assert.Equal(0, grid.Rows.Count);
            });
            Assert.Contains("\"name\":\"setInspectionDirection\"", Sent);
            Assert.Contains("{\"entityType\":\"Inspection\",\"fields\":{\"V_INS_InspDir_Approved\":true,\"INS_PK\":\"00000000-0000-4000-8000-000000000300\"}}", Sent);
            Wait(() => _app.Form.Enabled && !Application.OpenForms.OfType<PeldeVex.Forms.InspectionDirectionApproveForm>().Any());
        }
    }
}
