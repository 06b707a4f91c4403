using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PeldeVex.Tests
{
    // Jobs with the host program VX: the VX stand-in reads the host's project from VX_DATA and logs what the map sends to <file>.sent.log.
    [Collection("App")]
    public class VxTests : IDisposable
    {
        /// <summary>
        /// Shared program instance from the "App" collection; xUnit runs the tests of one
        /// collection one at a time, so they never use the same map together.
        /// </summary>
        private readonly App _app;
        /// <summary>
        /// Full path of this test's copy of the host project; its sent log sits beside it under the
        /// same name plus ".sent.log".
        /// </summary>
        private readonly string _data;
        /// <summary>
        /// xUnit makes a new instance for each test, so each test connects to its own temp copy of
        /// the sample project.
        /// </summary>
        public VxTests(App app) { _app = app; _data = Connect(app); }

        public void Dispose() => Disconnect(_app);

        /// <summary>Copies tests/data/vx-sample.json into a temp folder (the host project's folder), names it in VX_DATA and connects as a user does ("Connect WinCan VX").</summary>
        internal static string Connect(App app)
        {
            // A new GUID folder per test keeps the logs of separate tests from mixing.
            var dir = Path.Combine(Path.GetTempPath(), "vx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, "vx.json");
            // Climbs four folders up from the test binaries' folder to reach the shared test data.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../data/vx-sample.json"), file);
            Environment.SetEnvironmentVariable("VX_DATA", file);
            app.Click("RECEIVE_MESSAGES");
            // A new host project opened into an empty map shows the map wizard first; its defaults are taken.
            Assert.True(Wait(app, () =>
            {
                // ToList copies the open forms first, because setting DialogResult on a modal form
                // closes it and changes OpenForms during the loop.
                foreach (var wizard in System.Windows.Forms.Application.OpenForms.OfType<PeldeVex.Integration.VX.VXInitProjectDialog>().ToList())
                    wizard.DialogResult = System.Windows.Forms.DialogResult.OK;
                // The poll ends only once the link has built the section layer; about ten seconds
                // without one fails the test.
                return app.Viewer.VxLayers.SectionLayer != null;
            }), "no VX layers");
            return file;
        }

        /// <summary>Disconnects, then removes the VX layers and closes the map as the program does for a new project.</summary>
        internal static void Disconnect(App app)
        {
            app.Run(() =>
            {
                // Unchecking receive messages ends the link before its data is cleared and the
                // layers are closed, so nothing arrives for layers already gone.
                app.Form.networkControl1.cbReceiveMessages.Checked = false;
                app.Form.VxConnector.ClearVXData();
                app.Viewer.CloseAllLayers();
            });
        }

        /// <summary>The host rewrites its project file; the map reinitializes the link and reads it again.</summary>
        internal static void Rewrite(App app, string data, Action<JObject> change)
        {
            // Reads the current file rather than the sample, so changes from earlier rewrites in
            // the same test are kept.
            var json = JObject.Parse(File.ReadAllText(data));
            change(json);
            // The log may already hold StartCommunication lines from the connect, so the count
            // before the write is the baseline the wait must exceed.
            int starts = Sent(data).Count(l => l.Contains("\"StartCommunication\""));
            // The stand-in counts file events of the same second as one save.
            System.Threading.Thread.Sleep(1100);
            File.WriteAllText(data, json.ToString());
            // The map has reread the host only once a new StartCommunication is logged after the
            // write.
            Assert.True(Wait(app, () => Sent(data).Count(l => l.Contains("\"StartCommunication\"")) > starts), "no reinitialize");
        }

        /// <summary>
        /// Polls done up to 100 times, 100 ms apart, about ten seconds in all. It returns true at
        /// the first success and false if the time runs out.
        /// </summary>
        internal static bool Wait(App app, Func<bool> done)
        {
            for (int i = 0; i < 100; i++)
            {
                // The check runs through app.Run, as every read of map state in these tests does.
                if (app.Run(done))
                    return true;
                System.Threading.Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>The keys of the host objects behind a layer's shapes.</summary>
        internal static string[] Keys(TatukGIS.NDK.TGIS_LayerVector layer) =>
            layer.Loop().Select(s => (s.TagPointer as CDLAB.WinCan.SDK.GIS.Model.IGisObject)?.Key).Where(k => k != null).OrderBy(k => k).ToArray();

        /// <summary>
        /// Before the map has sent anything there is no log, and an empty array lets counts start
        /// at zero.
        /// </summary>
        internal static string[] Sent(string data) => File.Exists(data + ".sent.log") ? File.ReadAllLines(data + ".sent.log") : new string[0];

        /// <summary>
        /// The sample project gives two sections and three nodes; keys come back sorted, so the
        /// expected arrays are in sorted order.
        /// </summary>
        [Fact]
        public void ConnectBuildsTheNetworkLayersAndReinitializeReadsTheHostAgain()
        {
            _app.Run(() =>
            {
                Assert.Equal(new[] { "MH1-MH2", "MH2-MH3" }, Keys(_app.Viewer.VxLayers.SectionLayer));
                Assert.Equal(new[] { "MH1", "MH2", "MH3" }, Keys(_app.Viewer.VxLayers.ManholeLayer));
            });
            // The host saves its project with a new node: the map reconnects and reads it.
            Rewrite(_app, _data, json => ((JArray)json["Nodes"]).Add(JObject.FromObject(new { OBJ_PK = Guid.NewGuid(), OBJ_Key = "MH4", OBJ_Type = "NOD", OBJ_Shape_WKT = "MULTIPOINT Z (2600100 1200040 449, 2600100 1200040 447)" })));
            // The added node carries its own two-point WKT shape, so it should appear on the
            // manhole layer without being placed by hand.
            Assert.True(Wait(_app, () => Keys(_app.Viewer.VxLayers.ManholeLayer).Contains("MH4")));
        }

        /// <summary>
        /// Both buttons are clicked before the rewrite so the map acts on the selection as it reads
        /// it. The finally block switches back to plain shape selection and clicks the position
        /// button a second time to turn it off again.
        /// </summary>
        [Fact]
        public void SelectionInVxSelectsAndZoomsAndPlacesThePositionMarker()
        {
            _app.Click("SELECT_AND_ZOOM");
            _app.Click("SHOW_MESSAGE_POSITION");
            try
            {
                // A section and an inspection with a distance of 20 are selected together; the
                // section drives the select and zoom, and the inspection distance drives the
                // position marker.
                Rewrite(_app, _data, json => json["Selected"] = JArray.FromObject(new object[]
                {
                    new { EntityId = "00000000-0000-4000-8000-000000000201", EntityType = "Section" },
                    new { EntityId = "00000000-0000-4000-8000-000000000300", EntityType = "Inspection", Distance = 20.0 }
                }));
                _app.Run(() =>
                {
                    var section = Shape(_app.Viewer.VxLayers.SectionLayer, "MH2-MH3");
                    Assert.True(section.IsSelected);
                    var visible = _app.Viewer.GISViewer.VisibleExtent;
                    // Zooming to the section should fit it to the view, so its left and right
                    // edges must lie within 10 map units inside the visible edges.
                    Assert.InRange(section.Extent.XMin, visible.XMin, visible.XMin + 10);
                    Assert.InRange(section.Extent.XMax, visible.XMax - 10, visible.XMax);
                    Assert.True(_app.Viewer.m_ShowWinCanPosition);
                    // 20 m along MH1-MH2 from MH1.
                    Assert.Equal(2600019.40, _app.Viewer.WincanPosition.Value.X, 0.05);
                    Assert.Equal(1200004.85, _app.Viewer.WincanPosition.Value.Y, 0.05);
                });
            }
            finally
            {
                _app.Click("SELECT_SHAPE");
                _app.Click("SHOW_MESSAGE_POSITION");
            }
        }

        [Fact]
        public void RemediationDataShowsTheHostsJobPositionsAndGoesWhenSwitchedOff()
        {
            // Both jobs share variant Var1 and one section. J1 is a line about 10 long from the
            // section's start; J2 is a point at zero length.
            Rewrite(_app, _data, json => json["JobPositions"] = JArray.FromObject(new object[]
            {
                new { JOB_PK = Guid.NewGuid(), JOB_Key = "J1", JOB_Section_FK = "00000000-0000-4000-8000-000000000200", JOB_RehabVariants = "Var1", JOB_Text1 = "Liner", JOB_Length = 10.0,
                    JOB_Shape_WKT = "LINESTRING Z (2600000 1200000 447.9, 2600009.7 1200002.4 447.8)" },
                new { JOB_PK = Guid.NewGuid(), JOB_Key = "J2", JOB_Section_FK = "00000000-0000-4000-8000-000000000200", JOB_RehabVariants = "Var1", JOB_Text1 = "Robot", JOB_Length = 0.0,
                    JOB_Shape_WKT = "POINT Z (2600019.4 1200004.85 447.6)" }
            }));
            // Remediation layers are found by name, since their names contain the variant between
            // underscores.
            Func<string[]> jobs = () => _app.Viewer.GISViewer.Items.OfType<TatukGIS.NDK.TGIS_LayerVector>().Where(l => l.Name.Contains("_Var1_")).SelectMany(Keys).OrderBy(k => k).ToArray();
            _app.Click("READ_REMEDIATION_LAYER_MESSAGES");
            Assert.True(Wait(_app, () => jobs().SequenceEqual(new[] { "J1", "J2" })), "no remediation layers");
            // A second click on the same button switches the remediation layers off; the wait
            // passes only when no Var1 job key is left on the map.
            _app.Click("READ_REMEDIATION_LAYER_MESSAGES");
            Assert.True(Wait(_app, () => jobs().Length == 0));
        }

        /// <summary>A left click on the map at this map point, as the mouse gives it (queued, so a dialog it opens can be answered).</summary>
        internal static void ClickMap(App app, double x, double y)
        {
            // Map coordinates become control pixels through the viewer's current extent, so
            // callers set the extent first.
            var at = app.Run(() => app.Viewer.GISViewer.MapToScreen(new TatukGIS.NDK.TGIS_Point(x, y)));
            // Down and up are queued with BeginInvoke rather than run at once, so this returns
            // before a modal dialog the click opens; a later Dialog or Answer call then handles
            // it.
            foreach (var what in new[] { "OnMouseDown", "OnMouseUp" })
                app.Form.BeginInvoke(new Action(() => typeof(System.Windows.Forms.Control).GetMethod(what, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.Viewer.GISViewer, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, at.X, at.Y, 0) })));
        }

        [Fact]
        public void ShowInVxSendsTheClickedSectionToTheHost()
        {
            _app.Run(() =>
            {
                // This extent puts every point the tests click on screen.
                _app.Viewer.GISViewer.VisibleExtent = new TatukGIS.NDK.TGIS_Extent(2599950, 1199950, 2600150, 1200100);
                // Clicks resolve against the current selection layer, so the section layer must be
                // current before the show-in-VX click.
                _app.Viewer.SelectionLayer = _app.Viewer.VxLayers.SectionLayer;
            });
            _app.Click("SHOW_IN_VX_BUTTON");
            try
            {
                // This point lies on MH1-MH2, close to the 20 m position used in the selection
                // test.
                ClickMap(_app, 2600020, 1200005);
                Assert.True(Wait(_app, () => Sent(_data).Any(l => l.Contains("\"SendSelectEntityMessage\"") && l.Contains("\"MH1-MH2\""))));
            }
            finally
            {
                _app.Click("SHOW_IN_VX_BUTTON");
            }
        }

        /// <summary>
        /// Single throws when no shape, or more than one, has the key, so a missing or doubled host
        /// object fails the test at once.
        /// </summary>
        internal static TatukGIS.NDK.TGIS_Shape Shape(TatukGIS.NDK.TGIS_LayerVector layer, string key) =>
            layer.Loop().Single(s => (s.TagPointer as CDLAB.WinCan.SDK.GIS.Model.IGisObject)?.Key == key);

        [Fact]
        public void FilterSendsTheSelectionToVxAndShowsOnlyWhatVxFilters()
        {
            // The host's filter lists only MH2-MH3, so applying it should hide every other
            // section.
            Rewrite(_app, _data, json => json["Filter"] = new JArray("MH2-MH3"));
            Func<string, bool> hidden = key => _app.Run(() => Shape(_app.Viewer.VxLayers.SectionLayer, key).IsHidden);
            _app.Click("FILTER_FROM_WINCAN");
            Assert.True(Wait(_app, () => hidden("MH1-MH2")));
            // Checked once MH1-MH2 is hidden, so the filter has already been applied.
            Assert.False(hidden("MH2-MH3"));
            _app.Click("FILTER_SHOW_ALL");
            Assert.True(Wait(_app, () => !hidden("MH1-MH2")));

            // The map selection, not the host's filter, is what FILTER_IN_WINCAN sends; the entity
            // id must appear in the logged message.
            _app.Run(() => _app.Viewer.Selection.Select(Shape(_app.Viewer.VxLayers.SectionLayer, "MH1-MH2")));
            _app.Click("FILTER_IN_WINCAN");
            Assert.True(Wait(_app, () => Sent(_data).Any(l => l.Contains("\"SendFilterMessage\"") && l.Contains("00000000-0000-4000-8000-000000000200"))));
        }

        /// <summary>A foreign section layer: a line shapefile with a text field NAME, added as the program adds a file and made the current layer.</summary>
        internal static TatukGIS.NDK.TGIS_LayerVector ForeignSections(App app, string dir)
        {
            string path = Path.Combine(dir, "pipes.shp");
            var shp = new TatukGIS.NDK.TGIS_LayerSHP();
            // Built as a two-dimensional line shapefile over a 100 by 100 extent that covers the
            // sample network.
            shp.Build(path, new TatukGIS.NDK.TGIS_Extent(2600000, 1200000, 2600100, 1200100), TatukGIS.NDK.TGIS_ShapeType.Arc, TatukGIS.NDK.TGIS_DimensionType.XY);
            shp.AddField("NAME", TatukGIS.NDK.TGIS_FieldType.String, 20, 0);
            var line = shp.CreateShape(TatukGIS.NDK.TGIS_ShapeType.Arc);
            line.AddPart();
            // The line starts at the same map point the section wizard test picks as its
            // downstream node.
            line.AddPoint(new TatukGIS.NDK.TGIS_Point(2600075, 1200030));
            line.AddPoint(new TatukGIS.NDK.TGIS_Point(2600090, 1200060));
            line.SetField("NAME", "MH3-X");
            // The file must be saved before the program opens it from disk.
            shp.SaveAll();
            return app.Run(() =>
            {
                // Making the added layer the legend's current layer points the mapping editor and
                // the transfer at it.
                var layer = (TatukGIS.NDK.TGIS_LayerVector)app.Form.WinCanLayer.AddLayer(path);
                app.Form.GISLegend.GIS_Layer = layer;
                return layer;
            });
        }

        /// <summary>Maps the layer's NAME to the section key in the mapping editor (WINCAN_MAPPING) and accepts it.</summary>
        internal static void MapNameToSectionKey(App app)
        {
            app.Click("WINCAN_MAPPING");
            app.Dialog<PeldeVex.Forms.MappingEditorForm>(f =>
            {
                // Controls are found by name at any depth; Single fails the test if a form has
                // none or several.
                T Control<T>(string name) => (T)(object)f.Controls.Find(name, true).Single();
                var layerFields = Control<System.Windows.Forms.ListBox>("lbLayerFields");
                var vxFields = Control<System.Windows.Forms.ListBox>("lbValvaRiaFields");
                layerFields.SelectedIndex = layerFields.FindStringExact("NAME");
                // The host field is picked by its text ending in "(OBJ_Key)", so the display name
                // in front of it does not matter.
                vxFields.SelectedIndex = Enumerable.Range(0, vxFields.Items.Count).Single(i => vxFields.GetItemText(vxFields.Items[i]).EndsWith("(OBJ_Key)"));
                Control<System.Windows.Forms.Button>("btnAdd").PerformClick();
                Control<System.Windows.Forms.Button>("btnOk").PerformClick();
            });
        }

        [Fact]
        public void MappingEditorMapsALayerFieldToAVxFieldAndSavesIt()
        {
            var layer = ForeignSections(_app, Path.GetDirectoryName(_data));
            MapNameToSectionKey(_app);
            _app.Run(() =>
            {
                // The mapping lives on the layer's user object; NAME maps to OBJ_Key, and the
                // sections type comes from the chosen field.
                var mapping = ((MapVxLayerData)layer.UserObject).WinCanMapping;
                Assert.Equal(WinCanMappingType.sections, mapping.m_WinCanMappingType);
                Assert.Equal("NAME", mapping["OBJ_Key"]);
            });
            // The mapping is also written to a file beside the shapefile with the extension
            // ".wincan.xml".
            Assert.Contains("OBJ_Key", File.ReadAllText(Path.ChangeExtension(layer.Path, ".wincan.xml")));
        }

        [Fact]
        public void TransferSendsSelectedForeignSectionsToVx()
        {
            var layer = ForeignSections(_app, Path.GetDirectoryName(_data));
            MapNameToSectionKey(_app);
            // The foreign layer holds exactly one shape, the MH3-X line.
            _app.Run(() => _app.Viewer.Selection.Select(layer.Loop().Single()));
            _app.Click("WINCAN_TRANSFER");
            _app.Dialog<CDLAB.WinCan.SDK.GIS.UI.TansferTo.TransferToWinCanForm>(f => Button(f, "Transfer").PerformClick());
            Assert.True(Wait(_app, () => Keys(_app.Viewer.VxLayers.SectionLayer).Contains("MH3-X")), "no transferred section");
            // The logged message must carry the key and the line geometry as WKT.
            Assert.Contains(Sent(_data), l => l.Contains("\"SendToWinCanVX\"") && l.Contains("MH3-X") && l.Contains("LINESTRING"));
            // The transfer form is expected to close by itself once the transfer is done.
            Assert.True(Wait(_app, () => !System.Windows.Forms.Application.OpenForms.OfType<CDLAB.WinCan.SDK.GIS.UI.TansferTo.TransferToWinCanForm>().Any()));
        }

        /// <summary>
        /// Searches depth first: the direct child buttons come first, then each child control in
        /// turn. It returns null when no button has the text.
        /// </summary>
        internal static System.Windows.Forms.Button Button(System.Windows.Forms.Control parent, string text) =>
            parent.Controls.OfType<System.Windows.Forms.Button>().FirstOrDefault(b => b.Text == text) ??
            parent.Controls.Cast<System.Windows.Forms.Control>().Select(c => Button(c, text)).FirstOrDefault(b => b != null);

        [Fact]
        public void NodeWithoutCoordinatesIsPlacedFromTheDrawPaneWithTheNodeForm()
        {
            // MH5 has no WKT shape, so it shows in the draw pane's node list and not on the map.
            Rewrite(_app, _data, json => ((JArray)json["Nodes"]).Add(JObject.FromObject(new { OBJ_PK = "00000000-0000-4000-8000-000000000105", OBJ_Key = "MH5", OBJ_Type = "NOD" })));
            _app.Click("DRAW");
            try
            {
                _app.Run(() =>
                {
                    var list = _app.Form.winCanDrawControl1.lbManholes;
                    // The user clicks the node in the list.
                    list.SelectedIndex = Enumerable.Range(0, list.Items.Count).Single(i => list.Items[i].ToString() == "MH5");
                    // Setting SelectedIndex does not raise Click, so the list's protected OnClick
                    // is called as the mouse would.
                    typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
                    _app.Viewer.GISViewer.VisibleExtent = new TatukGIS.NDK.TGIS_Extent(2599950, 1199950, 2600150, 1200100);
                    _app.Viewer.SelectionLayer = _app.Viewer.VxLayers.ManholeLayer;
                });
                _app.Click("DRAW_POINT");
                // The mouse comes to the point, then clicks it.
                var at = _app.Run(() => _app.Viewer.GISViewer.MapToScreen(new TatukGIS.NDK.TGIS_Point(2600050, 1200050)));
                _app.Run(() => typeof(System.Windows.Forms.Control).GetMethod("OnMouseMove", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(_app.Viewer.GISViewer, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, at.X, at.Y, 0) }));
                ClickMap(_app, 2600050, 1200050);
                _app.Dialog<NodeForm>(f =>
                {
                    Assert.Equal("MH5", f.tbName.Text);
                    // The node form is expected to be filled with the node picked in the list.
                    f.AcceptButton.PerformClick();
                });
                Assert.True(Wait(_app, () => Keys(_app.Viewer.VxLayers.ManholeLayer).Contains("MH5")), "node not placed");
                // The placed node's centroid must land within 0.5 of the clicked X.
                _app.Run(() => Assert.Equal(2600050, Shape(_app.Viewer.VxLayers.ManholeLayer, "MH5").Centroid().X, 0.5));
            }
            finally
            {
                // The viewer mode is reset before DRAW is clicked again to close the pane, so a
                // failed test does not leave the map in point drawing.
                _app.Run(() => _app.Viewer.m_ExtendedMode = ExtendedViewerMode.gisUserDefined);
                _app.Click("DRAW");
            }
        }

        [Fact]
        public void ThemeToVxSendsTheLayersThemeWithItsDescription()
        {
            _app.Run(() => _app.Viewer.SelectionLayer = _app.Viewer.VxLayers.SectionLayer);
            // Queued with BeginInvoke, so the theme dialog can open modally while Dialog fills it
            // in.
            _app.Form.BeginInvoke(new Action(_app.Form.puLegendthemeToWinCan.PerformClick));
            _app.Dialog<TransferThemeForm>(f =>
            {
                f.tbNewDescription.Text = "Pipes by size";
                f.AcceptButton.PerformClick();
            });
            // The message must carry the typed description and the "wcmessage" text.
            Assert.True(Wait(_app, () => Sent(_data).Any(l => l.Contains("\"SendTheme\"") && l.Contains("Pipes by size") && l.Contains("wcmessage"))));
        }

        [Fact]
        public void ClearCoordinatesOfANodeAsksAndMakesTheHostDropItsShape()
        {
            // The button is a private field of the info control and is read through reflection;
            // the control itself is fetched through app.Run.
            var button = (System.Windows.Forms.ToolStripButton)typeof(ShapeInfoControl).GetField("btnRegenerateGeometry", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_app.Run(() => _app.Viewer.InfoControl));
            _app.Run(() => _app.Viewer.Selection.Select(Shape(_app.Viewer.VxLayers.ManholeLayer, "MH3")));
            // The button is expected to be enabled only once a node with coordinates is selected.
            Assert.True(_app.Run(() => button.Enabled));
            _app.Form.BeginInvoke(new Action(button.PerformClick));
            // Clearing coordinates asks first, and Yes must be answered for the host to be told.
            _app.Answer(System.Windows.Forms.DialogResult.Yes);
            Assert.True(Wait(_app, () => !Keys(_app.Viewer.VxLayers.ManholeLayer).Contains("MH3")), "node shape kept");
            // The host is told to drop the node's shape in a batch message of type Node that names
            // the node's id.
            Assert.Contains(Sent(_data), l => l.Contains("\"SendBatchToWinCanVX\"") && l.Contains("\"Node\"") && l.Contains("00000000-0000-4000-8000-000000000102"));
        }

        /// <summary>The message box is closed and its dialog loop has returned.</summary>
        internal static bool NoMessageBox() => !System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Any(f => f.GetType().Name == "MessageBoxForm");

        [Fact]
        public void SectionWizardJoinsTwoPickedNodesWithANewSection()
        {
            _app.Run(() =>
            {
                _app.Viewer.GISViewer.VisibleExtent = new TatukGIS.NDK.TGIS_Extent(2599950, 1199950, 2600150, 1200100);
                _app.Viewer.SelectionLayer = _app.Viewer.VxLayers.SectionLayer;
            });
            // Starting the wizard shows a message naming the upstream node; Answer closes it and
            // returns its text.
            _app.Click("DRAW_LINE");
            try
            {
                Assert.Contains("upstream", _app.Answer());
                // The click waits until the box has gone and the wizard is back in pick mode; a
                // click sooner could land while the box is still modal.
                Assert.True(Wait(_app, () => NoMessageBox() && _app.Viewer.m_ExtendedMode == ExtendedViewerMode.sectionWizardDrawOrPick));
                ClickMap(_app, 2600000, 1200000);
                Assert.Contains("downstream", _app.Answer());
                Assert.True(Wait(_app, () => NoMessageBox() && _app.Viewer.m_ExtendedMode == ExtendedViewerMode.sectionWizardDrawOrPick));
                // The second pick lies on a node of the sample network, so the wizard joins two
                // existing nodes.
                ClickMap(_app, 2600075, 1200030);
                _app.Dialog<PeldeVex.Forms.SectionWizardDialog>(f =>
                {
                    f.Controls.Find("obj_keyOrGroupTextBox", true).Single().Text = "MH1-MH3";
                    ((System.Windows.Forms.Button)f.Controls.Find("btnOK", true).Single()).PerformClick();
                });
                Assert.True(Wait(_app, () => Keys(_app.Viewer.VxLayers.SectionLayer).Contains("MH1-MH3")), "no new section");
                var section = (CDLAB.WinCan.SDK.GIS.Model.Section)_app.Form.VxConnector.GetObjectByKey("MH1-MH3", CDLAB.WinCan.MQ.EntityType.Section);
                // The new section must reference the two picked nodes by their ids, upstream
                // first.
                Assert.Equal(new Guid("00000000-0000-4000-8000-000000000100"), section.FromNodeReference);
                Assert.Equal(new Guid("00000000-0000-4000-8000-000000000102"), section.ToNodeReference);
            }
            finally
            {
                // Resetting the mode keeps the wizard from acting on clicks in later tests, even
                // when an assert has failed.
                _app.Run(() => _app.Viewer.m_ExtendedMode = ExtendedViewerMode.gisUserDefined);
            }
        }
    }
}
