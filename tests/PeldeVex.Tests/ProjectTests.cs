/*
 * Drives the running main form through the shared App fixture as a user would. Each test writes
 * small one-point GeoJSON files into its own temp folder and adds them as layers, or clicks menu
 * keys with _app.Click and answers the dialogs that follow. It then asserts on the viewer, the
 * legend, the settings or files on disk. The constructor snapshots the viewer's layers so that
 * Names() and Dispose only see what the test added. Modal dialogs and message boxes are started
 * with BeginInvoke so that the test thread stays free to answer them. Private fields and methods
 * are reached by reflection through Get and Call.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using TatukGIS.NDK;
using Xunit;

namespace PeldeVex.Tests
{
    /// <summary>The project and layer jobs of the File, Home and Layer tabs, run as a user runs them.</summary>
    [Collection("App")]
    public class ProjectTests : IDisposable
    {
        /// <summary>
        /// Shared with every test in the "App" collection, so each test must leave the form and
        /// settings as it found them.
        /// </summary>
        private readonly App _app;
        /// <summary>
        /// The Guid in "N" form gives each test instance its own folder, so files from different
        /// tests or runs never collide.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "pv-project-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit builds a new instance for every test, so this runs, and takes the snapshot, before
        /// each one.
        /// </summary>
        public ProjectTests(App app)
        {
            _app = app;
            Directory.CreateDirectory(_dir);
            // ToList copies the list, so layers added later do not show up in the snapshot.
            _before = _app.Run(() => _app.Viewer.GISViewer.Items.ToList());
        }

        /// <summary>
        /// The layers that were open before the test started. Names and Dispose use it to filter
        /// them out.
        /// </summary>
        private readonly System.Collections.Generic.List<TGIS_LayerAbstract> _before;

        // Takes out the layers the test added, without prompts; an empty map also drops its project.
        public void Dispose()
        {
            _app.Run(() =>
            {
                // ToList copies the selection first, because RemoveLayer changes Items while the
                // loop is running.
                foreach (var layer in _app.Viewer.GISViewer.Items.OfType<TGIS_Layer>().Where(l => !_before.Contains(l)).ToList())
                {
                    // Clearing the change flag keeps RemoveLayer from asking to save, which
                    // RemovingAChangedLayerAsksAndCancelKeepsIt shows it does for a changed layer.
                    layer.ClearModified();
                    _app.Form.WinCanLayer.RemoveLayer(layer);
                }
                // Also restores the plain title that NewProjectClosesTheLayersAndTheProjectName
                // expects after a project is dropped.
                if (_app.Viewer.GISViewer.IsEmpty)
                {
                    _app.Viewer.GISViewer.Close();
                    _app.Form.Text = _app.Form._mainFormTitle;
                }
            });
        }

        /// <summary>
        /// Searches the runtime type's instance fields, public or not. GetField returns null for an
        /// unknown name, so a misspelt name fails the test with a NullReferenceException.
        /// </summary>
        private static object Get(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Looks the method up by name only, so an overloaded name throws AmbiguousMatchException.
        /// For example, Call(f, "btnAddField_Click", null, EventArgs.Empty) passes a two-element
        /// array holding sender and args.
        /// </summary>
        private static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);

        /// <summary>
        /// Builds a FeatureCollection with one Point feature carrying ID 1 at (x, y). The layer
        /// takes the file's stem as its name: "added" gives added.geojson, which shows as "added".
        /// </summary>
        private string GeoJson(string name, double x, double y)
        {
            string path = Path.Combine(_dir, name + ".geojson");
            // The coordinates are formatted with the current culture. Whole numbers such as the
            // callers' 5 and 6 give "[5,6]".
            File.WriteAllText(path, "{\"type\":\"FeatureCollection\",\"features\":[{\"type\":\"Feature\",\"properties\":{\"ID\":1},"
                + "\"geometry\":{\"type\":\"Point\",\"coordinates\":[" + x + "," + y + "]}}]}");
            return path;
        }

        // LAYER_ADD: the step right after the file dialog.
        private TGIS_Layer Add(string name, double x = 1, double y = 2) => _app.Run(() => _app.Form.WinCanLayer.AddLayer(GeoJson(name, x, y)));

        // Waits until the modal loop of that dialog has returned to the code that showed it.
        private void WaitClosed<T>() where T : Form
        {
            // Polls at most 100 times, 50 ms apart, which is about 5 seconds. If the form is still
            // open after that, it gives up silently and the next assertion reports the failure.
            for (int i = 0; i < 100 && _app.Run(() => Application.OpenForms.OfType<T>().Any()); i++)
                System.Threading.Thread.Sleep(50);
            // An empty Run works as a barrier: it returns only after the form's thread reaches it,
            // so code queued before it has finished.
            _app.Run(() => { });
        }

        // Polls a result that the code after a closed dialog's ShowDialog sets.
        private bool Eventually(Func<bool> done)
        {
            // Uses the same budget of about 5 seconds. done is evaluated inside Run each time, and
            // a timeout returns false so that Assert.True fails with its message.
            for (int i = 0; i < 100; i++)
            {
                if (_app.Run(done)) return true;
                System.Threading.Thread.Sleep(50);
            }
            return false;
        }

        // The layers the test added, bottom first.
        private string[] Names() => _app.Run(() => _app.Viewer.GISViewer.Items.Where(l => !_before.Contains(l)).Select(l => l.Name).ToArray());

        [Fact]
        public void NewProjectClosesTheLayersAndTheProjectName()
        {
            Add("a");
            // Saving first gives the viewer a ProjectName that the new project must clear. No
            // shape is changed, so no save question is expected.
            _app.Run(() => _app.Viewer.GISViewer.SaveProjectAs(Path.Combine(_dir, "p.ttkgp")));
            _app.Click("FILE_NEW_PROJECT");
            // Barrier so that the click's handler has finished before the asserts run.
            _app.Run(() => { });
            Assert.Empty(Names());
            Assert.Null(_app.Run(() => _app.Viewer.GISViewer.ProjectName));
            Assert.Equal(_app.Form._mainFormTitle, _app.Run(() => _app.Form.Text));
        }

        [Fact]
        public void NewProjectWithChangesAsksAndCancelKeepsTheLayers()
        {
            // AddShape marks the layer as changed, which is what makes FILE_NEW_PROJECT show the
            // save dialog.
            var layer = (TGIS_LayerVector)Add("a");
            _app.Run(() => layer.AddShape(new TGIS_ShapePoint()));
            _app.Click("FILE_NEW_PROJECT");
            _app.Dialog<PeldeVex.Forms.SaveProjectForm>(f => ((Button)f.CancelButton).PerformClick());
            Assert.Equal(new[] { layer.Name }, Names());
        }

        [Fact]
        public void OpenedProjectShowsItsLayersAndTitleAndOpensFromTheRecentListAfterRestart()
        {
            Add("a", 10, 20);
            Add("b", 30, 40);
            string project = Path.Combine(_dir, "site.ttkproject");
            _app.Run(() => _app.Viewer.GISViewer.SaveProjectAs(project)); // the engine's save, as Save As runs it after its file dialog
            // Clears the map so that the layers seen after opening can only come from the project
            // file.
            _app.Run(() => _app.Viewer.NewProject());
            _app.Click("FILE_OPEN_PROJECT");
            _app.FileDialog(project);
            Assert.Equal(new[] { "a", "b" }, Names());
            // The title ends with the project's file name without its extension: site.ttkproject
            // gives " -  site".
            Assert.EndsWith(" -  site", _app.Run(() => _app.Form.Text));
            Assert.Equal(project, _app.Run(() => _app.Viewer.GISViewer.ProjectName));

            _app.Run(() =>
            {
                _app.Viewer.NewProject();
                // Opening the project put it in the recent list, and reloading the list here
                // rebuilds the menu from the stored entries.
                Call(_app.Form, "LoadRecentlyUsedProjectsList"); // as the next start does
            });
            // App.Find is a private static method, so it is reached by reflection. It is used here
            // to find the MRU_LIST menu item.
            var find = typeof(App).GetMethod("Find", BindingFlags.NonPublic | BindingFlags.Static);
            // The recent entries show the full path, so the entry is matched on the whole project
            // path.
            var entry = _app.Run(() => ((ToolStripMenuItem)find.Invoke(null, new object[] { _app.Form.MainMenuStrip.Items, "MRU_LIST" }))
                .DropDownItems.Cast<ToolStripItem>().FirstOrDefault(i => i.Text == project));
            Assert.NotNull(entry);
            _app.Run(() => entry.PerformClick());
            Assert.Equal(new[] { "a", "b" }, Names());
            Assert.Equal(project, _app.Run(() => _app.Viewer.GISViewer.ProjectName));
        }

        [Fact]
        public void StartupProjectFromTheSettingsOpens()
        {
            Add("start");
            string project = Path.Combine(_dir, "start.ttkgp");
            _app.Run(() => _app.Viewer.GISViewer.SaveProjectAs(project));
            _app.Run(() => _app.Viewer.NewProject());
            _app.Run(() =>
            {
                var settings = _app.Viewer.m_Settings;
                // Reads the current values with defaults, so the finally block can put them back
                // and later tests and starts are unaffected.
                var old = new[] { settings["UseStartupProject", "false"], settings["StartupProjectPath", ""] };
                settings["UseStartupProject"] = "true";
                settings["StartupProjectPath"] = project;
                // Called directly, as the form calls it at start-up, with the settings pointing at
                // the saved project.
                try { Call(_app.Form, "LoadDefaultProject"); }
                finally { settings["UseStartupProject"] = old[0]; settings["StartupProjectPath"] = old[1]; }
            });
            Assert.Equal(new[] { "start" }, Names());
        }

        [Fact]
        public void SaveProjectWritesTheLayersAndClearsChanges()
        {
            var layer = (TGIS_LayerVector)Add("a");
            string project = Path.Combine(_dir, "s.ttkgp");
            // Saving first gives the project a path, so FILE_SAVE_PROJECT is expected to save
            // without a file dialog, and the test answers none.
            _app.Run(() => _app.Viewer.GISViewer.SaveProjectAs(project));
            // Adds a new layer and changes an existing one, so the save has to cover both kinds of
            // change.
            Add("b");
            _app.Run(() => layer.AddShape(new TGIS_ShapePoint()));
            _app.Click("FILE_SAVE_PROJECT");
            _app.Run(() => { });
            // After saving, MustSaveEx must report nothing left to save.
            Assert.False(_app.Run(() => _app.Viewer.MustSaveEx()));
            // Reopening from disk proves that "b" was written into the project file.
            _app.Run(() => { _app.Viewer.NewProject(); _app.Viewer.OpenProject(project); });
            Assert.Equal(new[] { "a", "b" }, Names());
        }

        [Fact]
        public void SettingsOfferTheNodeTemplatesAndOkStoresTheManholeRadius()
        {
            // Both values are restored in the finally block, because the dialog stores them in the
            // shared settings.
            string old = _app.Run(() => _app.Viewer.m_Settings["ManholeRadius", "0"]);
            string oldTimeout = _app.Run(() => _app.Viewer.m_Settings["TileTimeout", "10"]);
            _app.Click("FILE_SETTINGS");
            PeldeVex.Forms.OptionsForm form = null;
            _app.Dialog<PeldeVex.Forms.OptionsForm>(f =>
            {
                // The template files of the settings' folder, where the settings create default.xml.
                var templates = (DataGridViewComboBoxColumn)Get(Get(f, "NodeTemplatesGrid"), "TemplateColumn");
                // The combo column's DataSource is the list of template file names offered to the
                // user.
                Assert.Contains("default.xml", (System.Collections.Generic.IEnumerable<string>)templates.DataSource);
                ((TextBox)Get(f, "tbManholeRadius")).Text = "0,5";
                ((TextBox)Get(f, "tbTimeout")).Text = "2.5";
                form = f;
            });
            try
            {
                // A timeout that is no whole number is refused, and the dialog stays open to correct it.
                var ok = (Button)Get(form, "btnOk");
                // BeginInvoke is needed because the OK click shows a message box that blocks. Any
                // exception from the click is kept in LastUnhandled instead of being lost on the
                // form's thread.
                _app.Form.BeginInvoke(new Action(() => { try { ok.PerformClick(); } catch (Exception e) { _app.LastUnhandled = e; } }));
                // Answer closes the message box and returns its text.
                Assert.Contains("whole numbers", _app.Answer());
                Assert.True(_app.Run(() => form.Visible));
                // With a valid timeout, the second OK click is accepted and the dialog closes.
                _app.Run(() => { ((TextBox)Get(form, "tbTimeout")).Text = oldTimeout; ok.PerformClick(); });
                WaitClosed<PeldeVex.Forms.OptionsForm>();
                // The stored radius is compared with 0.5 formatted in the current culture.
                Assert.Equal(0.5.ToString(), _app.Run(() => _app.Viewer.m_Settings["ManholeRadius", "0"]));
                // Polled, because the generator options are only set after the dialog's ShowDialog
                // returns.
                Assert.True(Eventually(() => _app.Viewer.VxConnector.GeneratorOptions.NodeOffset == 0.5.ToString()), "the node offset follows the radius");
            }
            finally { _app.Run(() => { _app.Viewer.m_Settings["ManholeRadius"] = old; _app.Viewer.m_Settings["TileTimeout"] = oldTimeout; _app.Viewer.m_Settings.SaveSettings(); }); }
        }

        [Fact]
        public void ProjectionAppliesTheChosenSystemToViewerAndLayers()
        {
            var layer = Add("a");
            _app.Click("FILE_PROJECTION");
            _app.Dialog<TatukGIS.NDK.WinForms.TGIS_ControlCSSystem>(f =>
            {
                // The editable combo takes the EPSG code as text; the DropDownList combo chooses
                // what the system is applied to.
                f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = "3857";
                var destination = f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDownList);
                destination.SelectedIndex = 1; // project and layers
                ((Button)f.AcceptButton).PerformClick();
            });
            // CS? guards against a viewer that has no system set yet.
            Assert.True(Eventually(() => _app.Viewer.GISViewer.CS?.EPSG == 3857), "the viewer takes the system");
            Assert.Equal(3857, _app.Run(() => layer.CS.EPSG));
        }

        [Fact]
        public void LayoutFileKeepsAClosedPaneClosed()
        {
            string file = Path.Combine(_dir, "l.lyt");
            var legendPane = _app.Run(() => _app.Form.dockManager.PaneFromControl(_app.Form.GISLegend));
            bool wasClosed = _app.Run(() => legendPane.Closed);
            // Flips the pane away from its starting state before saving. For example, wasClosed =
            // false: the pane is closed, the closed state is saved, the pane is shown, and loading
            // must close it again, so Closed = true = !wasClosed.
            _app.Run(() => { if (wasClosed) legendPane.Show(); else legendPane.Close(); });
            _app.Click("SAVE_LAYOUT_FILE");
            _app.FileDialog(file);
            _app.Run(() => { if (wasClosed) legendPane.Close(); else legendPane.Show(); });
            _app.Click("LOAD_LAYOUT_FILE");
            _app.FileDialog(file);
            Assert.Equal(!wasClosed, _app.Run(() => legendPane.Closed));
            // Puts the pane back to where it started.
            _app.Run(() => { if (wasClosed) legendPane.Close(); else legendPane.Show(); });
        }

        [Fact]
        public void LayoutSavedInTheProjectComesBackWhenItOpens()
        {
            Add("a");
            string project = Path.Combine(_dir, "lay.ttkgp");
            var legendPane = _app.Run(() => _app.Form.dockManager.PaneFromControl(_app.Form.GISLegend));
            // The project is saved with the pane still open, and the pane is closed afterwards, so
            // only SAVE_LAYOUT_PROJECT stores the closed state.
            _app.Run(() => { _app.Viewer.GISViewer.SaveProjectAs(project); legendPane.Close(); });
            try
            {
                _app.Click("SAVE_LAYOUT_PROJECT");
                // Showing the pane before reopening means a closed pane afterwards can only come
                // from the layout kept in the project.
                _app.Run(() => { legendPane.Show(); _app.Viewer.NewProject(); _app.Viewer.OpenProject(project); });
                Assert.True(_app.Run(() => legendPane.Closed));
                Assert.Equal(new[] { "a" }, Names());
            }
            finally { _app.Run(() => legendPane.Show()); }
        }

        [Fact]
        public void PaneToolsShowAndHideTheirPanesAndAboutOpens()
        {
            // Each key is paired with the field name of the control its pane holds.
            foreach (var (key, control) in new[] { ("HOME_LAYER", "GISLegend"), ("HOME_VIEW", "miniMapControl1"), ("DRAW", "winCanDrawControl1"),
                ("NETWORK", "networkControl1"), ("OUTPUT_EXTENT", "outputExtentControl1") })
            {
                var pane = _app.Run(() => _app.Form.dockManager.PaneFromControl((Control)Get(_app.Form, control)));
                bool closed = _app.Run(() => pane.Closed);
                _app.Click(key);
                // The key is the assert message, so a failure names the command. Each click must
                // flip the pane, and the second click must restore it.
                Assert.True(closed != _app.Run(() => pane.Closed), key);
                _app.Click(key);
                Assert.True(closed == _app.Run(() => pane.Closed), key);
            }
            // This key opens the About form, which is then closed.
            _app.Click("WINCANMAP");
            _app.Dialog<PeldeVex.Forms.AboutForm>(f => f.Close());
        }

        [Fact]
        public void ExitWithChangesAsksAndCancelKeepsTheWindow()
        {
            // A changed layer makes FILE_EXIT ask first; Cancel must leave the form open and the
            // layer loaded.
            var layer = (TGIS_LayerVector)Add("a");
            _app.Run(() => layer.AddShape(new TGIS_ShapePoint()));
            _app.Click("FILE_EXIT");
            _app.Dialog<PeldeVex.Forms.SaveProjectForm>(f => ((Button)f.CancelButton).PerformClick());
            Assert.True(_app.Run(() => _app.Form.Visible && !_app.Form.IsDisposed));
            Assert.Equal(new[] { layer.Name }, Names());
        }

        [Fact]
        public void AddedLayerIsShownAndDroppedFileIsAdded()
        {
            _app.Click("LAYER_ADD");
            _app.FileDialog(GeoJson("added", 5, 6));
            Assert.Equal(new[] { "added" }, Names());
            // The newly added layer becomes the legend's layer, and its extent's XMin is the
            // point's x of 5.
            Assert.Equal(5, _app.Run(() => _app.Form.GISLegend.GIS_Layer.Extent.XMin));

            string dropped = GeoJson("dropped", 7, 8);
            _app.Run(() =>
            {
                // A FileDrop payload with one path, the shape Explorer gives a dropped file.
                var data = new DataObject(DataFormats.FileDrop, new[] { dropped });
                // The drop as the map control raises it.
                typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(_app.Viewer.GISViewer, new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
            });
            // Names lists bottom first, so the dropped layer sits above the added one.
            Assert.Equal(new[] { "added", "dropped" }, Names());
        }

        [Fact]
        public void UnreadableFileIsReportedAndNotAdded()
        {
            // The file's content is not valid JSON, so loading it has to fail.
            string bad = Path.Combine(_dir, "bad.geojson");
            File.WriteAllText(bad, "{ not json");
            // BeginInvoke, because AddLayer shows an error box that would block until someone
            // answers it.
            _app.Form.BeginInvoke(new Action(() => _app.Form.WinCanLayer.AddLayer(bad)));
            Assert.Contains("Failed to load all data from file " + bad, _app.Answer());
            Assert.Empty(Names());
        }

        [Fact]
        public void RemovingAChangedLayerAsksAndCancelKeepsIt()
        {
            var layer = (TGIS_LayerVector)Add("a");
            // Selecting the layer in the legend makes it the target of LAYER_REMOVE, and AddShape
            // marks it as changed.
            _app.Run(() => { _app.Form.GISLegend.GIS_Layer = layer; layer.AddShape(new TGIS_ShapePoint()); });
            _app.Click("LAYER_REMOVE");
            // Cancel on the save question leaves the layer in place.
            Assert.Contains("Do you want to save the data?", _app.Answer(DialogResult.Cancel));
            Assert.Equal(new[] { "a" }, Names());
        }

        [Fact]
        public void RemoveLayerTakesTheSelectedLayerOut()
        {
            Add("a");
            var b = Add("b");
            _app.Run(() => { _app.Form.GISLegend.GIS_Layer = b; });
            // Setting the legend's layer is what sets the layer that the remove command acts on.
            Assert.Same(b, _app.Run(() => _app.Form.WinCanLayer.m_Layer));
            _app.Click("LAYER_REMOVE");
            _app.Run(() => { });
            Assert.Equal(new[] { "a" }, Names());
            // After "b" is removed, the legend selects the layer that remains.
            Assert.Equal("a", _app.Run(() => _app.Form.GISLegend.GIS_Layer?.Name));
        }

        [Fact]
        public void LayerUpDownTopBottomMoveTheLayerInTheLegend()
        {
            // The legend lists the top layer first.
            Add("a");
            var b = Add("b");
            Add("c");
            // The legend draws its layers in a TreeView, which is read here to see their order.
            var tree = _app.Run(() => _app.Form.GISLegend.Controls.OfType<TreeView>().First());
            // Invalidate and DoEvents let the tree rebuild before it is read. Keeping only
            // one-letter texts leaves just the nodes of layers a, b and c.
            string[] Legend() => _app.Run(() => { _app.Form.GISLegend.Invalidate(); Application.DoEvents(); return tree.Nodes.Cast<TreeNode>().Select(n => n.Text).Where(t => t.Length == 1).ToArray(); });
            _app.Run(() => { _app.Form.GISLegend.GIS_Layer = b; });
            Assert.Equal(new[] { "c", "b", "a" }, Legend());
            _app.Click("LAYER_UP");
            // Starting from c, b, a: UP gives b, c, a; DOWN gives c, b, a; BOTTOM gives c, a, b;
            // TOP gives b, c, a.
            Assert.Equal(new[] { "b", "c", "a" }, Legend());
            _app.Click("LAYER_DOWN");
            Assert.Equal(new[] { "c", "b", "a" }, Legend());
            _app.Click("LAYER_BOTTOM");
            Assert.Equal(new[] { "c", "a", "b" }, Legend());
            _app.Click("LAYER_TOP");
            Assert.Equal(new[] { "b", "c", "a" }, Legend());
            // Names is bottom first, so it is the legend's order reversed.
            Assert.Equal(new[] { "a", "c", "b" }, Names());
        }

        [Fact]
        public void LayerStyleSavedToAFileLoadsBack()
        {
            var layer = Add("a");
            string ini = Path.Combine(_dir, "a.ini");
            // A blue of 3 in the saved file can be told apart from the white of 255 set before
            // loading.
            _app.Run(() => { _app.Form.GISLegend.GIS_Layer = layer; layer.Params.Area.Color = TGIS_Color.FromARGB(255, 1, 2, 3); });
            _app.Click("LAYER_SAVE_PROPERTIES");
            _app.FileDialog(ini);
            _app.Run(() => { layer.Params.Area.Color = TGIS_Color.FromARGB(255, 255, 255, 255); });
            _app.Click("LAYER_LOAD_PROPERTIES");
            _app.FileDialog(ini);
            // The blue channel of 3 can only have come from the saved file.
            Assert.Equal(3, _app.Run(() => (int)layer.Params.Area.Color.B));
        }

        [Fact]
        public void LayerThemeSavedByNameLoadsFromTheThemeList()
        {
            var layer = Add("a");
            // A unique theme name, so the file deleted in the finally block belongs to this test
            // alone.
            string name = "pv-theme-" + Guid.NewGuid().ToString("N");
            try
            {
                _app.Run(() => { _app.Form.GISLegend.GIS_Layer = layer; layer.Params.Area.Color = TGIS_Color.FromARGB(255, 1, 2, 3); });
                // BeginInvoke, because the menu item opens a modal dialog that the next line fills
                // in.
                _app.Form.BeginInvoke(new Action(((ToolStripMenuItem)Get(_app.Form, "saveThemeToolStripMenuItem")).PerformClick));
                _app.Dialog<PeldeVex.Forms.Themes.SaveThemeDialog>(f => { ((TextBox)Get(f, "tbThemeName")).Text = name; ((Button)Get(f, "btnSave")).PerformClick(); });
                _app.Run(() => { layer.Params.Area.Color = TGIS_Color.FromARGB(255, 9, 9, 9); });
                _app.Form.BeginInvoke(new Action(((ToolStripMenuItem)Get(_app.Form, "loadThemeToolStripMenuItem")).PerformClick));
                _app.Dialog<PeldeVex.Forms.Themes.ThemeManagerForm>(f => { ((ListBox)Get(f, "lbxThemes")).SelectedItem = name; ((Button)Get(f, "btnLoad")).PerformClick(); });
                // The layer's style is only applied once the manager's ShowDialog returns.
                WaitClosed<PeldeVex.Forms.Themes.ThemeManagerForm>();
                Assert.Equal(3, _app.Run(() => (int)layer.Params.Area.Color.B));
            }
            finally { File.Delete(Path.Combine(WinCan_Settings.ThemeFolder, name + ".ini")); }
        }

        [Fact]
        public void DefaultThemeComesBackOnResetAndThemesForAllLoadBack()
        {
            // A VX layer name; the style files of the default and of a themes package are kept per VX layer.
            var layer = Add("WinCan_Sections");
            string name = "pv-themes-" + Guid.NewGuid().ToString("N");
            // The default style file written by "save as default"; it is deleted afterwards so the
            // settings folder stays as it was.
            string defaultFile = Path.Combine(WinCan_Settings.SettingsDirectoryPath, "sections.ini");
            void Menu(string item) => _app.Run(() => ((ToolStripMenuItem)Get(_app.Form, item)).PerformClick());
            int Blue() => _app.Run(() => (int)layer.Params.Area.Color.B);
            void Paint(int blue) => _app.Run(() => { layer.Params.Area.Color = TGIS_Color.FromARGB(255, 0, 0, blue); });
            try
            {
                _app.Run(() => { _app.Form.GISLegend.GIS_Layer = layer; });
                Paint(3);
                // Stores blue 3 as the default. The reset after painting 9 must bring back 3.
                Menu("puLegendSaveAsDefaultTheme");
                Paint(9);
                Menu("resetThemeToolStripMenuItem");
                Assert.Equal(3, Blue());

                Paint(5);
                // Saves every layer's style under one package name, with blue 5 as the value to
                // recover.
                _app.Form.BeginInvoke(new Action(((ToolStripMenuItem)Get(_app.Form, "saveThemeForAllToolStripMenuItem")).PerformClick));
                _app.Dialog<PeldeVex.Forms.Themes.SaveThemesForAllDialog>(f => { ((TextBox)Get(f, "tbxThemeName")).Text = name; ((Button)Get(f, "btnSave")).PerformClick(); });
                // Dismisses the message shown after the package is saved.
                _app.Answer();
                Paint(9);
                _app.Form.BeginInvoke(new Action(((ToolStripMenuItem)Get(_app.Form, "loadThemeForAllToolStripMenuItem")).PerformClick));
                _app.Dialog<PeldeVex.Forms.Themes.LoadThemesForAllDialog>(f => { ((ListBox)Get(f, "lbxThemes")).SelectedItem = name; ((Button)Get(f, "btnOk")).PerformClick(); });
                WaitClosed<PeldeVex.Forms.Themes.LoadThemesForAllDialog>();
                Assert.Equal(5, Blue());

                // Saving for all again under that package's name asks before it overwrites the package.
                _app.Form.BeginInvoke(new Action(((ToolStripMenuItem)Get(_app.Form, "saveThemeForAllToolStripMenuItem")).PerformClick));
                // The save is queued on the dialog itself, so the overwrite question it raises can
                // be answered from here.
                _app.Dialog<PeldeVex.Forms.Themes.SaveThemesForAllDialog>(f => { ((TextBox)Get(f, "tbxThemeName")).Text = name; f.BeginInvoke(new Action(((Button)Get(f, "btnSave")).PerformClick)); });
                // Yes confirms the overwrite; the following Answer dismisses the message that
                // comes after it.
                Assert.Contains("already exists", _app.Answer(DialogResult.Yes));
                _app.Answer();
            }
            finally
            {
                File.Delete(defaultFile);
                // Package themes are kept as a folder named after the package, so the whole folder
                // is removed.
                if (Directory.Exists(Path.Combine(WinCan_Settings.ThemeFolder, name))) Directory.Delete(Path.Combine(WinCan_Settings.ThemeFolder, name), true);
                _app.Run(() => _app.Form.WinCanLayer.RemoveLayer(layer)); // closing a VX layer would ask to drop all VX data
            }
        }

        [Fact]
        public void RestructureAddsAFieldToTheSelectedLayer()
        {
            var layer = (TGIS_LayerVector)Add("a");
            _app.Run(() => { _app.Form.GISLegend.GIS_Layer = layer; });
            _app.Click("RESTRUCTURE_LAYER");
            _app.Dialog<LayerNewForm>(f =>
            {
                ((TextBox)Get(f, "edFieldName")).Text = "NOTE";
                ((ComboBox)Get(f, "cbFieldType")).SelectedItem = "String";
                // Calls the handler directly with sender null and empty args instead of clicking
                // the button.
                Call(f, "btnAddField_Click", null, EventArgs.Empty);
                ((Button)Get(f, "btnOk")).PerformClick();
            });
            WaitClosed<LayerNewForm>();
            // FindField returns a negative value when the field is missing, so >= 0 means the
            // field was added.
            Assert.True(_app.Run(() => layer.FindField("NOTE")) >= 0);
        }

        [Fact]
        public void NewPointLayerIsCreatedOnDiskAndShown()
        {
            string shp = Path.Combine(_dir, "NewPoints.shp");
            _app.Click("NEW_POINT_LAYER");
            // The file dialog picks the path of the new shapefile; the field dialog follows it.
            _app.FileDialog(shp);
            _app.Dialog<LayerNewForm>(f =>
            {
                ((TextBox)Get(f, "edFieldName")).Text = "NAME";
                ((ComboBox)Get(f, "cbFieldType")).SelectedItem = "String";
                ((Button)Get(f, "btnAddField")).PerformClick();
                ((Button)Get(f, "btnOk")).PerformClick();
            });
            WaitClosed<LayerNewForm>();
            Assert.True(File.Exists(shp));
            // The layer is found by the file's stem, NewPoints.
            var layer = (TGIS_LayerVector)_app.Run(() => _app.Viewer.GISViewer.Get("NewPoints"));
            Assert.NotNull(layer);
            Assert.True(_app.Run(() => layer.FindField("NAME")) >= 0);
            // The file itself has the field, as the next opening reads it.
            var onDisk = new TGIS_LayerSHP { Path = shp };
            onDisk.Open();
            Assert.True(onDisk.FindField("NAME") >= 0, "the field is not in the file");
        }
    }
}
