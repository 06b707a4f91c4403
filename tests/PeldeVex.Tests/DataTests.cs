/*
 * Tests that drive the running application through its command names, dialogs and file pickers,
 * then check the layer data in the TatukGIS viewer. Each step that touches forms or layers goes
 * through _app.Run. Waits for dialogs and for background imports poll from the test thread with
 * short sleeps. Helpers write throwaway shapefiles into fresh temp folders and open each one as
 * the current legend layer. Finally blocks remove those layers again, so the shared App fixture
 * keeps the map it had. A command that opens a modal dialog from inside another dialog is posted
 * with BeginInvoke, so the click returns and the next _app.Dialog or _app.FileDialog call can
 * answer whatever appears.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PeldeVex.Features.ShapeData;
using PeldeVex.Forms;
using TatukGIS.NDK;
using Xunit;

namespace PeldeVex.Tests
{
    // Layer data jobs: attribute table, save/revert, bulk update, joins, imports and exports.
    [Collection("App")]
    public class DataTests : IDisposable
    {
        /// <summary>
        /// This is shared across the "App" collection as an xUnit fixture, so these tests run one
        /// at a time against one application instance and must leave its map as they found it.
        /// </summary>
        private readonly App _app;
        /// <summary>
        /// This holds the viewer's coordinate system as it was when the test started; it is read on
        /// the UI thread and written back in Dispose.
        /// </summary>
        private readonly TGIS_CSCoordinateSystem _cs;
        public DataTests(App app) { _app = app; _cs = _app.Run(() => _app.Viewer.GISViewer.CS); }

        // The first layer added to an empty map gives the map its coordinate system; later tests get the map's back.
        public void Dispose() => _app.Run(() => _app.Viewer.GISViewer.CS = _cs);

        private static string NewDir()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call gets its own folder
            // and the files named pts.shp never clash between tests.
            string dir = Path.Combine(Path.GetTempPath(), "pvdata-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // A shapefile pts.shp with a text field NAME and a number field NO, one point (or 1 m line) per name.
        private static string MakePoints(string dir, params string[] names) => MakeShapes(dir, 5, 5, TGIS_ShapeType.Point, names);

        /// <summary>
        /// Shape i lands at (x + 10i, y + 10i), so MakePoints(dir, "a", "b") puts a at (5, 5) with
        /// NO 1 and b at (15, 15) with NO 2. An Arc gets a second point 1 unit east of its first.
        /// The file is always pts.shp, so a second call on the same folder writes over the first.
        /// </summary>
        private static string MakeShapes(string dir, double x, double y, TGIS_ShapeType type, params string[] names)
        {
            string path = Path.Combine(dir, "pts.shp");
            var layer = new TGIS_LayerSHP();
            // Build creates the file with a fixed 0..100 extent and XY dimensions only.
            layer.Build(path, new TGIS_Extent(0, 0, 100, 100), type, TGIS_DimensionType.XY);
            layer.AddField("NAME", TGIS_FieldType.String, 20, 0);
            layer.AddField("NO", TGIS_FieldType.Number, 5, 0);
            for (int i = 0; i < names.Length; i++)
            {
                var shape = layer.CreateShape(type);
                shape.AddPart();
                shape.AddPoint(new TGIS_Point(x + 10 * i, y + 10 * i));
                if (type == TGIS_ShapeType.Arc)
                    shape.AddPoint(new TGIS_Point(x + 10 * i + 1, y + 10 * i));
                shape.SetField("NAME", names[i]);
                shape.SetField("NO", i + 1);
            }
            // The file must be on disk before the tests open it again through WinCanLayer, since
            // that path reads the file and not this layer object.
            layer.SaveAll();
            return path;
        }

        // A layer "lines" on the map with one line of two parts, its yes/no field OK set.
        private TGIS_LayerVector AddLines() => _app.Run(() =>
        {
            // This is an in-memory layer with no Path, so the geodatabase import check, which
            // matches layers by Path, cannot pick it up.
            var layer = new TGIS_LayerVector { Name = "lines" };
            layer.AddField("OK", TGIS_FieldType.Boolean, 1, 0);
            // The WKT has two parts, which the DXF export check uses to count the polylines
            // written for one shape.
            layer.AddShape(TGIS_Utils.GisCreateShapeFromWKT("MULTILINESTRING((0 0, 1 0), (5 5, 6 5))")).SetField("OK", true);
            _app.Form.WinCanLayer.AddLayer(layer);
            return layer;
        });

        // Adds the file as the program does and makes it the current layer through the legend.
        private TGIS_LayerVector Open(string path) => _app.Run(() =>
        {
            // The cast throws if the program opens the file as anything other than a vector layer.
            var layer = (TGIS_LayerVector)_app.Form.WinCanLayer.AddLayer(path);
            _app.Form.GISLegend.GIS_Layer = layer;
            return layer;
        });

        private void Close(TGIS_Layer layer) => _app.Run(() =>
        {
            // Clearing the legend and the viewer's selection layer as well keeps a removed layer
            // from staying current into the next test.
            _app.Form.WinCanLayer.RemoveLayer(layer);
            _app.Form.GISLegend.GIS_Layer = null;
            _app.Viewer.SelectionLayer = null;
        });

        // Waits until no window of type T is shown, so the code after its ShowDialog has run.
        private void Closed<T>() where T : Form
        {
            // It gives up after 300 checks of 100 ms, about 30 s, without failing, and leaves a
            // dialog that is still open to the assertions that follow.
            for (int i = 0; i < 300 && _app.Run(() => Application.OpenForms.OfType<T>().Any(f => f.Visible)); i++)
                System.Threading.Thread.Sleep(100);
        }

        // Polls on the UI thread until the step finds something, or gives its last answer after 10 s.
        private T Until<T>(Func<T> find)
        {
            // The loop stops on any answer that is neither null nor false, so T should be a
            // reference type or bool; for other value types the default already ends the loop and
            // find never runs. Each try runs on the UI thread and is followed by a 100 ms sleep,
            // with at most 100 tries.
            T found = default(T);
            for (int i = 0; i < 100 && (found == null || found.Equals(false)); i++, System.Threading.Thread.Sleep(100))
                found = _app.Run(find);
            return found;
        }

        /// <summary>
        /// This reads a private instance field declared on the object's own runtime type, so a
        /// field of a base class is not found. A wrong name gives null from GetField and then a
        /// NullReferenceException.
        /// </summary>
        private static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

        [Fact]
        public void AttributeTableShowsEveryShapeOfTheLayer()
        {
            var layer = Open(MakePoints(NewDir(), "a", "b", "c"));
            try
            {
                // LAYER_SHOW_DATA works on the current layer, which Open set through the legend.
                // The panel it builds is then reached through the layer's TagPointer.
                _app.Click("LAYER_SHOW_DATA");
                _app.Run(() =>
                {
                    var panel = Assert.IsType<LayerDataControl>(layer.TagPointer);
                    var grid = App.All(panel).OfType<DataGridView>().Single();
                    // The grid's blank new-row placeholder is left out of the count, so three
                    // shapes give three rows.
                    Assert.Equal(3, grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                    Assert.Equal("b", grid.Rows[1].Cells["NAME"].Value);
                });
            }
            finally { Close(layer); }
        }

        [Fact]
        public void SaveWritesEditsAndRevertDropsThem()
        {
            string path = MakePoints(NewDir(), "a", "b");
            var layer = Open(path);
            try
            {
                // GetShape takes a uid starting at 1 for the first shape written, so 1 is "a" and
                // 2 is "b". MakeEditable comes before SetField so the change goes to an editable
                // shape of the file layer.
                _app.Run(() => layer.GetShape(1).MakeEditable().SetField("NAME", "saved"));
                _app.Click("SAVE_LAYER");
                _app.Run(() => layer.GetShape(2).MakeEditable().SetField("NAME", "dropped"));
                // Revert discards the unsaved "dropped" edit but not the edit already saved, as
                // the next two assertions check.
                _app.Click("REVERT_LAYER");
                _app.Run(() =>
                {
                    Assert.Equal("saved", layer.GetShape(1).GetField("NAME"));
                    Assert.Equal("b", layer.GetShape(2).GetField("NAME"));
                });
                // With no selection layer on the viewer, SAVE_LAYER still saves the legend's layer.
                _app.Run(() =>
                {
                    _app.Viewer.SelectionLayer = null;
                    layer.GetShape(2).MakeEditable().SetField("NAME", "kept");
                });
                _app.Click("SAVE_LAYER");
                Assert.Equal("kept", _app.Run(() =>
                {
                    // A separate layer object reads the file from disk, so the check sees what
                    // SAVE_LAYER wrote and not the edit held in memory.
                    var back = new TGIS_LayerSHP { Path = path };
                    back.Open();
                    return back.GetShape(2).GetField("NAME");
                }));
            }
            finally { Close(layer); }
        }

        [Fact]
        public void BulkUpdateJoinsFieldsAndTextIntoAField()
        {
            var layer = Open(MakePoints(NewDir(), "a", "b"));
            // Bulk update (LAYER_BULK_UPDATE_FIELD) of the current layer: the field and the value typed, then OK.
            void BulkUpdate(string field, string value)
            {
                _app.Click("LAYER_BULK_UPDATE_FIELD");
                _app.Dialog<BulkUpdateForm>(f =>
                {
                    // The dialog's controls are private, so they are reached by field name; typing
                    // into the combo box's text picks the target field.
                    Field<ComboBox>(f, "comboBox1").Text = field;
                    Field<TextBox>(f, "textBox1").Text = value;
                    Field<Button>(f, "btnOk").PerformClick();
                });
                Closed<BulkUpdateForm>();
            }
            try
            {
                // The expression joins NAME, a literal underscore and NO, so shape 1 ("a", NO 1)
                // becomes "a_1" and shape 2 ("b", NO 2) becomes "b_2".
                BulkUpdate("NAME", "NAME+\"_\"+NO");
                _app.Run(() =>
                {
                    Assert.Equal("a_1", layer.GetShape(1).GetField("NAME"));
                    Assert.Equal("b_2", layer.GetShape(2).GetField("NAME"));
                });

                // A typed date goes into a date field as that date.
                _app.Run(() => layer.AddField("SEEN", TGIS_FieldType.Date, 8, 0));
                // SEEN is added to the open layer at run time with width 8. The typed text is
                // expected to be stored as a DateTime, not as text.
                BulkUpdate("SEEN", "2024-05-01");
                _app.Run(() => Assert.Equal(new DateTime(2024, 5, 1), layer.GetShape(2).GetField("SEEN")));
            }
            finally { Close(layer); }
        }

        [Fact]
        public void JoinsAreSetFromTheLegendMenu()
        {
            // Both layers come from files named pts.shp in separate folders, so the first one is
            // renamed "other" to keep the two names in the join apart.
            var other = Open(MakePoints(NewDir(), "b", "a"));
            _app.Run(() => other.Name = "other");
            var layer = Open(MakePoints(NewDir(), "a"));
            try
            {
                _app.Run(() =>
                {
                    // The legend popup is shown at the origin so that its items can be clicked.
                    // The item's click is posted with BeginInvoke, so this Run returns before the
                    // join dialog blocks and _app.Dialog can drive that dialog.
                    _app.Form.puLegend.Show(_app.Form.GISLegend, System.Drawing.Point.Empty);
                    _app.Form.BeginInvoke(new Action(_app.Form.puLegend.Items["setJoinsToolStripMenuItem"].PerformClick));
                    _app.Form.puLegend.Close();
                });
                _app.Dialog<SetJoinsForm>(f =>
                {
                    // The join matches NAME in pts to NAME in other. The single "a" in pts finds
                    // the second row of other, whose NO is 2, and that value is what the info pane
                    // must show.
                    f.textBox1.Text = "pts.NAME";
                    f.textBox2.Text = "other.NAME";
                    ((Button)f.AcceptButton).PerformClick();
                });
                Closed<SetJoinsForm>();
                // The point, selected and shown in the shape info pane (SELECT_INFO's own entry), lists the row of the other layer with its name.
                _app.Run(() => layer.GetShape(1).IsSelected = true);
                _app.Click("SELECT_INFO");
                // The info pane's grid is private; its row 0 holds the values of the selected
                // point, joined values included.
                Assert.Equal("2", _app.Run(() => Field<DataGridView>(_app.Viewer.InfoControl, "gisDataGridView").Rows[0].Cells["NO"].Value));
                _app.Click("SELECT_INFO");
            }
            finally
            {
                Close(layer);
                Close(other);
            }
        }

        [Fact]
        public void ExportWritesTheLayerToShapefileAndCsv()
        {
            string dir = NewDir();
            // Each Arc shape gets two points, so the export is checked for keeping whole lines and
            // not only their first points.
            var layer = Open(MakeShapes(dir, 5, 5, TGIS_ShapeType.Arc, "a", "b"));
            try
            {
                Export(dir);
                var back = new TGIS_LayerSHP { Path = Path.Combine(dir, "out.shp") };
                back.Open();
                Assert.Equal("b", back.GetShape(2).GetField("NAME"));
                Assert.Equal(2, back.GetShape(2).GetNumPoints());
                // Two shapes give three lines in the CSV: one per shape plus one more.
                Assert.Equal(3, File.ReadAllLines(Path.Combine(dir, "out.csv")).Length);

                // An upper-case extension is a shapefile all the same (the stand-in writes its files in lower case).
                Export(dir, "upper.SHP");
                back = new TGIS_LayerSHP { Path = Path.Combine(dir, "upper.shp") };
                back.Open();
                Assert.Equal("b", back.GetShape(2).GetField("NAME"));
            }
            finally { Close(layer); }
        }

        // Home > Export of the current layer, OK in the export dialog, to out.shp and then to out.csv in the folder.
        private void Export(string dir, params string[] names)
        {
            // With no names given, the layer is written twice, first to out.shp and then to
            // out.csv, each through its own pass of the dialog.
            foreach (string name in names.Length > 0 ? names : new[] { "out.shp", "out.csv" })
            {
                string target = Path.Combine(dir, name);
                _app.Click("EXPORT_LAYER");
                // The OK click opens a file dialog, so the click is posted with BeginInvoke and
                // the callback returns at once; _app.FileDialog then answers with the target path.
                _app.Dialog<LayerExportForm>(f => f.BeginInvoke(new Action(Field<Button>(f, "btnOk").PerformClick)));
                _app.FileDialog(target);
                Closed<LayerExportForm>();
                // The match ignores case, so "upper.SHP" counts when the file on disk ends in
                // ".shp". The target path doubles as the failure message.
                Assert.True(Directory.GetFiles(dir).Any(f => string.Equals(f, target, StringComparison.OrdinalIgnoreCase)), target);
            }
        }

        [Fact]
        public void ExportOfTheVxSectionsWritesTheirValues()
        {
            string dir = NewDir();
            VxTests.Connect(_app);
            try
            {
                // The VX section layer is made current through the legend, in the same way Open
                // does for a file layer.
                _app.Run(() => _app.Form.GISLegend.GIS_Layer = _app.Viewer.VxLayers.SectionLayer);
                Export(dir);
                var back = new TGIS_LayerSHP { Path = Path.Combine(dir, "out.shp") };
                back.Open();
                // The keys are sorted before the comparison, so the check does not depend on the
                // order in which the sections are written.
                Assert.Equal(new[] { "MH1-MH2 300", "MH2-MH3 300" }, back.Loop().Select(s => s.GetField("Key") + " " + s.GetField("Size1")).OrderBy(k => k).ToArray());
                // The CSV line is searched for the key inside quotes and the size between commas,
                // so the text field is expected quoted and the number bare.
                Assert.Contains(File.ReadAllLines(Path.Combine(dir, "out.csv")), l => l.Contains("\"MH1-MH2\"") && l.Contains(",300,"));
            }
            finally { VxTests.Disconnect(_app); }
        }

        [Fact]
        public void DxfExportWritesTheCheckedLayer()
        {
            string dir = NewDir();
            var layer = Open(MakePoints(dir, "a", "b"));
            var lines = AddLines();
            string target = Path.Combine(dir, "out.dxf");
            try
            {
                _app.Click("EXPORT_LAYER_DXF");
                _app.Dialog<ExportDXFForm>(f =>
                {
                    // Only the lines layer is ticked here. The assertions below still expect the
                    // current layer pts in the output, with one POINT entity per shape.
                    var list = Field<CheckedListBox>(f, "clbLayers");
                    list.SetItemChecked(list.Items.IndexOf(lines), true);
                    Field<TextBox>(f, "tbFileName").Text = target;
                    ((Button)f.AcceptButton).PerformClick();
                });
                Closed<ExportDXFForm>();
                string dxf = File.ReadAllText(target);
                Assert.Contains("pts", dxf);
                // Lines are split on '\n' and then trimmed, so "\r\n" endings do not hide an
                // entity name.
                Assert.Equal(2, dxf.Split('\n').Count(l => l.Trim() == "POINT"));
                // The two-part line, checked too, is one polyline (of its first part: the export reads part 0 only).
                Assert.Equal(1, dxf.Split('\n').Count(l => l.Trim() == "POLYLINE"));
            }
            finally
            {
                Close(layer);
                Close(lines);
            }
        }

        [Fact]
        public void GeodatabaseExportWritesEveryLayerAsATableAndImportReadsItBack()
        {
            string dir = NewDir();
            var layer = Open(MakePoints(dir, "a", "b"));
            var lines = AddLines();
            // A WMS layer (map images, no vector layer) on the map is listed, and checked, too.
            _app.Click("LAYER_ADD_FROM_INTERNET");
            _app.Dialog<LayerAddInternetForm>(f =>
            {
                Field<TextBox>(f, "tbAddress").Text = "http://127.0.0.1/wms";
                ((Button)f.AcceptButton).PerformClick();
            });
            Closed<LayerAddInternetForm>();
            // Single fails if the dialog added no WMS layer or more than one; this layer is closed
            // in the finally block along with the others.
            var images = _app.Run(() => _app.Viewer.GISViewer.Items.OfType<TGIS_LayerWMS>().Single());
            string target = Path.Combine(dir, "out.gdb");
            TGIS_LayerVector imported = null, importedLines = null;
            try
            {
                _app.Click("EXPORT_TO_GEODATABASE");
                // The OK button opens the save dialog, so its click is posted and the file dialog
                // is then answered with out.gdb.
                _app.Dialog<PeldeVex.Integration.GeoDatabase.ExportToGeoDatabaseDialog>(f => f.BeginInvoke(new Action(Field<Button>(f, "btnOkWW").PerformClick)));
                _app.FileDialog(target);
                Closed<PeldeVex.Integration.GeoDatabase.ExportToGeoDatabaseDialog>();
                using (var db = Esri.FileGDB.Geodatabase.Open(target))
                {
                    // Each vector layer becomes a table named after the layer. The rows come back
                    // in the order the shapes were written, and the Boolean OK reads as the text
                    // "True".
                    Assert.Equal(new[] { "a", "b" }, db.ExecuteSQL("SELECT * FROM pts").Select(r => r.GetString("NAME")).ToArray());
                    Assert.Equal("True", db.ExecuteSQL("SELECT * FROM lines").Single().GetString("OK"));
                }

                // The source layers are removed before the import, so the layers found afterwards
                // can only be the imported ones.
                Close(layer);
                Close(lines);
                _app.Click("IMPORT_GEODATABASE_LAYER");
                _app.Dialog<PeldeVex.Integration.GeoDatabase.GeoDatabaseImportDialog>(f => f.BeginInvoke(new Action(((Button)f.AcceptButton).PerformClick)));
                // Mono's folder browser (its tree does not reach the temp folder): the folder is given to it and accepted.
                Form browser = _app.MonoDialog();
                _app.Run(() =>
                {
                    // The tree keeps its dialog in a private field. Setting that dialog's
                    // SelectedPath and pressing the browser's accept button hands the geodatabase
                    // folder to the import.
                    var tree = App.All(browser).OfType<TreeView>().Single();
                    ((FolderBrowserDialog)Field<object>(tree, "parentDialog")).SelectedPath = target;
                    ((Button)browser.AcceptButton).PerformClick();
                });
                _app.Dialog<PeldeVex.Integration.GeoDatabase.GeoDatabaseImportTablesDialog>(f => Field<Button>(f, "buttonOk").PerformClick());
                // The import adds its layers in the background, so the first one is polled for and
                // picked out by the .ttkls file it was written to.
                imported = Until(() => _app.Viewer.GISViewer.Items.OfType<TGIS_LayerVector>().FirstOrDefault(l => l.Path != null && l.Path.EndsWith("pts.ttkls")));
                Assert.Equal(new[] { "a", "b" }, _app.Run(() => imported.Loop().Select(s => s.GetField("NAME")).ToArray()));
                // The last point is "b", which was built at (15, 15), so its X of 15 shows the
                // coordinates survived the round trip.
                Assert.Equal(15, _app.Run(() => imported.Loop().Last().GetPoint(0, 0).X));
                importedLines = _app.Run(() => _app.Viewer.GISViewer.Items.OfType<TGIS_LayerVector>().Single(l => l.Path != null && l.Path.EndsWith("lines.ttkls")));
                // The two-part MULTILINESTRING comes back as a single Arc shape.
                Assert.Equal(TGIS_ShapeType.Arc, _app.Run(() => importedLines.Loop().Single().ShapeType));
            }
            finally
            {
                // When no imported layer was found, the source layers are closed instead, so the
                // map is cleared either way.
                Close(imported ?? layer);
                Close(importedLines ?? lines);
                Close(images);
            }
        }

        [Fact]
        public void IsybauImportBuildsPipeManholeAndObservationLayers()
        {
            string xml = Path.Combine(NewDir(), "isy.xml");
            // The XML holds one pipe H1 from S1 to S2, with one edge from (100, 200) to (130,
            // 240), heights 5 and 4 and point attributes A and B. It also holds one manhole S1 at
            // height 6.
            File.WriteAllText(xml, @"<Identifikation><Datenkollektive><Stammdatenkollektiv>
<AbwassertechnischeAnlage><Objektbezeichnung>H1</Objektbezeichnung><KnotenZulauf>S1</KnotenZulauf><KnotenAblauf>S2</KnotenAblauf>
<Geometrie><Geometriedaten><Kanten><Kante>
<Start><Rechtswert>100</Rechtswert><Hochwert>200</Hochwert><Punkthoehe>5</Punkthoehe><PunktattributAbwasser>A</PunktattributAbwasser></Start>
<Ende><Rechtswert>130</Rechtswert><Hochwert>240</Hochwert><Punkthoehe>4</Punkthoehe><PunktattributAbwasser>B</PunktattributAbwasser></Ende>
</Kante></Kanten></Geometriedaten></Geometrie></AbwassertechnischeAnlage>
<AbwassertechnischeAnlage><Objektbezeichnung>S1</Objektbezeichnung>
<Geometrie><Geometriedaten><Knoten><Punkt><Rechtswert>100</Rechtswert><Hochwert>200</Hochwert><Punkthoehe>6</Punkthoehe></Punkt></Knoten></Geometriedaten></Geometrie>
</AbwassertechnischeAnlage></Stammdatenkollektiv></Datenkollektive></Identifikation>");
            _app.Click("LAYER_ADD_FROM_ISYBAU_2013");
            _app.FileDialog(xml);
            TGIS_LayerVector pipes = null;
            // The import adds its layers in the background, so this waits up to 100 checks of 100
            // ms for the pipe layer under its fixed name.
            for (int i = 0; i < 100 && pipes == null; i++, System.Threading.Thread.Sleep(100))
                pipes = _app.Run(() => _app.Viewer.GISViewer.Get("ISYBAU_LAYER") as TGIS_LayerVector);
            try
            {
                _app.Run(() =>
                {
                    var pipe = pipes.Loop().Single();
                    Assert.Equal("H1", pipe.GetField("OBJECTID"));
                    Assert.Equal("S2", pipe.GetField("KNOTENABLAUF"));
                    Assert.Equal(2, pipe.GetNumPoints());
                    // Hochwert becomes Y, so the end of the edge has Y 240.
                    Assert.Equal(240, pipe.GetPoint3D(0, 1).Y);
                    var manhole = ((TGIS_LayerVector)_app.Viewer.GISViewer.Get("ISYBAU_LAYER_MH")).Loop().Single();
                    Assert.Equal("S1", manhole.GetField("OBJECTID"));
                    Assert.Equal(6, manhole.GetPoint3D(0, 0).Z);
                    // Each edge end with a point attribute gives one observation point: A at the
                    // start and B at the end.
                    Assert.Equal(new[] { "A", "B" }, ((TGIS_LayerVector)_app.Viewer.GISViewer.Get("ISYBAU_LAYER_OBS")).Loop().Select(s => s.GetField("P_ATTR")).ToArray());
                });
            }
            finally
            {
                // A layer is closed only if it was added, so a failed import does not throw a
                // second error here.
                foreach (string name in new[] { "ISYBAU_LAYER", "ISYBAU_LAYER_OBS", "ISYBAU_LAYER_MH" })
                    _app.Run(() => { if (_app.Viewer.GISViewer.Get(name) is TGIS_Layer l) Close(l); });
            }
        }

        [Fact]
        public void LocatorCsvImportAddsOnePointPerRowInItsSystem()
        {
            string csv = Path.Combine(NewDir(), "vivax.csv");
            // The two data rows share the label P1 and name EPSG 25832 in the last column, while
            // the last row has only two fields.
            File.WriteAllLines(csv, new[]
            {
                "Label,A,B,C,D,E,F,Northing,Easting,G,H,EPSG",
                "P1,0,0,0,0,0,0,5200000.5,600000.25,0,0,25832",
                "P1,0,0,0,0,0,0,5200010,600010,0,0,25832",
                "short,row",
            });
            _app.Click("LAYER_ADD_VIVAX_CSV");
            _app.FileDialog(csv);
            TGIS_LayerVector layer = null;
            // The layer is matched by its name prefix and is only accepted once it has at least
            // one shape.
            for (int i = 0; i < 100 && layer == null; i++, System.Threading.Thread.Sleep(100))
                layer = _app.Run(() => _app.Viewer.GISViewer.Items.OfType<TGIS_LayerVector>().FirstOrDefault(l => l.Name.StartsWith("Vivax_") && l.Loop().Any()));
            try
            {
                _app.Run(() =>
                {
                    // The layer takes the EPSG code given in the rows, not the map's system.
                    Assert.Equal(25832, layer.CS.EPSG);
                    var points = layer.Loop().ToList();
                    Assert.Equal(new[] { "P1", "P1_L3" }, points.Select(s => s.Params.Labels.Value).ToArray());
                    // Easting becomes X and Northing becomes Y, and both keep their fractions.
                    Assert.Equal(600000.25, points[0].GetPoint3D(0, 0).X);
                    Assert.Equal(5200000.5, points[0].GetPoint3D(0, 0).Y);
                });
            }
            finally { Close(layer); }
        }

        // A .csv file added as a layer gives a node shape per data row, its chamber the depth below its cover; a short row has no depth.
        [Fact]
        public void CsvLayerGivesOneNodeShapePerDataRow()
        {
            string csv = Path.Combine(NewDir(), "nodes.csv");
            // N1 has a cover Z of 5 and a depth of 2; N2 has no depth field.
            File.WriteAllLines(csv, new[] { "ID,X,Y,Z,DepthToInvert", "N1,10,20,5,2", "N2,30,40,6" });
            _app.Click("LAYER_ADD");
            _app.FileDialog(csv);
            // The layer is looked up under the file's base name. Until stops on the first non-null
            // answer or returns null after about 10 s.
            var layer = Until(() => _app.Viewer.GISViewer.Get("nodes") as TGIS_LayerVector);
            try
            {
                Assert.NotNull(layer);
                _app.Run(() =>
                {
                    var shapes = layer.Loop().ToList();
                    Assert.Equal(new[] { "N1", "N2" }, shapes.Select(s => s.GetField("ID")).ToArray());
                    // Point 1 is the chamber: N1 gives 5 − 2 = 3, while N2, with no depth, keeps
                    // its cover height of 6.
                    Assert.Equal(3, shapes[0].GetPoint3D(0, 1).Z);
                    Assert.Equal(6, shapes[1].GetPoint3D(0, 1).Z);
                });
            }
            finally { if (layer != null) Close(layer); }
        }

        [Fact]
        public void ShapesAreImportedIntoANewMapProject()
        {
            string dir = NewDir();
            string shp = MakePoints(dir, "a");
            string project = Path.Combine(dir, "imported.ttkproject");
            _app.Click("IMPORT_SHAPES_TO_VXMAP");
            // The press helper posts the click of the button with the given text, because each of
            // these buttons opens a file dialog that can only be answered after the callback
            // returns.
            Action<string> press = text => _app.Dialog<CDLAB.TatukWrapper.ImportShape.ImportShapesDialog>(f =>
                f.BeginInvoke(new Action(App.All(f).OfType<Button>().Single(b => b.Text == text).PerformClick)));
            press("Add files...");
            _app.FileDialog(shp);
            press("Import...");
            _app.FileDialog(project);
            // Answering Yes to the message that offers to open the new project loads it, so the
            // viewer then holds only its layer pts.
            Assert.Contains("open the project", _app.Answer(DialogResult.Yes));
            try
            {
                Assert.Equal(new[] { "pts" }, _app.Run(() => _app.Viewer.GISViewer.Items.Cast<TGIS_Layer>().Select(l => l.Name).ToArray()));
                Assert.Equal("a", _app.Run(() => ((TGIS_LayerVector)_app.Viewer.GISViewer.Items[0]).GetShape(1).GetField("NAME")));
                // The window title is expected to end with " -  " (two spaces) followed by the
                // project name.
                Assert.EndsWith(" -  imported", _app.Run(() => _app.Form.Text));
            }
            finally { _app.Click("FILE_NEW_PROJECT"); }
        }

        [Fact]
        public void WebMapAddsTheFirstLayerOfAWmtsService()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so HttpListener can take the same port.
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string url = "http://127.0.0.1:" + port + "/wmts";
            var server = new System.Net.HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            string asked = null;
            // Only one request is served: the capabilities document with one layer whose
            // identifier is roads. The query string is kept so the test can check that
            // GetCapabilities was asked for.
            server.BeginGetContext(r =>
            {
                var context = server.EndGetContext(r);
                asked = context.Request.Url.Query;
                byte[] body = System.Text.Encoding.UTF8.GetBytes(@"<Capabilities xmlns=""http://www.opengis.net/wmts/1.0"" xmlns:ows=""http://www.opengis.net/ows/1.1"">
<Contents><Layer><ows:Title>Roads</ows:Title><ows:Identifier>roads</ows:Identifier><Format>image/png</Format>
<TileMatrixSetLink><TileMatrixSet>grid25832</TileMatrixSet></TileMatrixSetLink></Layer></Contents></Capabilities>");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }, null);
            TGIS_Layer layer = null;
            try
            {
                _app.Click("LAYER_ADD_FROM_INTERNET");
                _app.Dialog<LayerAddInternetForm>(f =>
                {
                    // The service type is picked by its item text before the address is typed.
                    Field<ComboBox>(f, "cbxServiceType").SelectedItem = "WMTS";
                    Field<TextBox>(f, "tbAddress").Text = url;
                    ((Button)f.AcceptButton).PerformClick();
                });
                Closed<LayerAddInternetForm>();
                layer = _app.Run(() => _app.Viewer.GISViewer.Items.OfType<TGIS_LayerWMTS>().Single());
                Assert.Contains("REQUEST=GetCapabilities", asked);
                // The layer's Path is a parameter string, searched here for the storage type, the
                // layer identifier and the service URL.
                Assert.Contains("Storage=WMTS", layer.Path);
                Assert.Contains("Layer=roads", layer.Path);
                Assert.Contains("Url=" + url, layer.Path);
            }
            finally
            {
                server.Close();
                if (layer != null) Close(layer);
            }
        }

        [Fact]
        public void ReimportWritesTheShapefileInTheVxSystemAndSwapsTheLayer()
        {
            string dir = NewDir();
            // The point is built at (9, 48) and then tagged with EPSG 4326, so its numbers are
            // read as degrees.
            var layer = Open(MakeShapes(dir, 9, 48, TGIS_ShapeType.Point, "a"));
            var vxCs = _app.Run(() => _app.Viewer.VxLayers.VxCoordinateSystem);
            TGIS_Layer swapped = null;
            try
            {
                _app.Run(() =>
                {
                    layer.SetCSByEPSG(4326);
                    // The coordinate system the host VX project gives once connected.
                    _app.Viewer.VxLayers.VxCoordinateSystem = TGIS_CSFactory.ByEPSG(25832);
                    _app.Form.puLegend.Show(_app.Form.GISLegend, System.Drawing.Point.Empty);
                    // The test requires the legend popup to offer the reimport entry for this
                    // layer.
                    Assert.True(_app.Form.puLegendReimportLayer.Visible);
                    // The click is posted so this Run returns before the reimport runs and opens
                    // its file dialog.
                    _app.Form.BeginInvoke(new Action(_app.Form.puLegendReimportLayer.PerformClick));
                    _app.Form.puLegend.Close();
                });
                // With no project open, saving the project asks for its file; the test declines.
                _app.FileDialog(null);
                // The new layer is named after the old one with the target EPSG code appended, and
                // the old name must be gone from the map.
                swapped = _app.Run(() => _app.Viewer.GISViewer.Get("pts_25832") as TGIS_Layer);
                Assert.Null(_app.Run(() => _app.Viewer.GISViewer.Get("pts")));
                var point = ((TGIS_LayerVector)swapped).GetShape(1).GetPoint(0, 0);
                // X is checked to 0 decimal places and Y against a range. X near 500000 and Y
                // between 5316000 and 5317000 show the point was reprojected into the VX system
                // rather than copied.
                Assert.Equal(500000, point.X, 0);
                Assert.InRange(point.Y, 5316000, 5317000);
            }
            finally
            {
                // Puts back the VX system read before the test, since the shared app keeps it.
                _app.Run(() => _app.Viewer.VxLayers.VxCoordinateSystem = vxCs);
                Close(swapped ?? layer);
            }
        }

        [Fact]
        public void LocatorApiImportAddsTheRecordsOfTheChosenSurvey()
        {
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var server = new System.Net.HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            var asked = new System.Collections.Concurrent.ConcurrentQueue<string>();
            // A background thread serves requests while the listener runs. GetContext throws once
            // server.Close runs, which ends the loop. Only the token, the survey list and survey
            // 7's records get answers; any other path gets a 404 with an empty body.
            new System.Threading.Thread(() =>
            {
                while (server.IsListening)
                {
                    System.Net.HttpListenerContext context;
                    try { context = server.GetContext(); } catch (Exception) { return; }
                    string path = context.Request.Url.AbsolutePath;
                    // Each request is logged as its method, path and Authorization header, so the
                    // token flow can be checked afterwards.
                    asked.Enqueue(context.Request.HttpMethod + " " + path + " " + context.Request.Headers["Authorization"]);
                    string body = path.EndsWith("/token") ? @"{""token"":""t1""}"
                        : path.EndsWith("/surveys") ? @"[{""id"":7,""name"":""Street""}]"
                        : path.EndsWith("/surveys/7/records") ? @"[{""index"":1,""latitude"":47.5,""longitude"":8.5,""altitudeMsl"":400,""antennaHeight"":2,""datumWkid"":4326},{""index"":1,""latitude"":47.6,""longitude"":8.6,""altitudeMsl"":401,""antennaHeight"":2,""datumWkid"":4326}]"
                        : null;
                    context.Response.StatusCode = body == null ? 404 : 200;
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(body ?? "");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            TGIS_LayerVector layer = null;
            try
            {
                _app.Click("LAYER_ADD_VIVAX_API");
                // The press helper clicks a wizard button, found by its text, inside the wizard's
                // Dialog callback.
                Action<string> press = text => _app.Dialog<VivaxApiImportWizard>(f => App.All(f).OfType<Button>().Single(b => b.Text == text).PerformClick());
                _app.Dialog<VivaxApiImportWizard>(f =>
                {
                    Field<TextBox>(f, "sourceLoginTextBox").Text = "user";
                    Field<TextBox>(f, "sourcePasswordTextBox").Text = "secret";
                    Field<TextBox>(f, "sourceBaseAddressTextBox").Text = "http://127.0.0.1:" + port + "/api/";
                });
                press("Next >");
                // The survey list has one entry, id 7, so index 0 picks the survey whose records
                // the server returns.
                _app.Dialog<VivaxApiImportWizard>(f => Field<ListBox>(f, "surveysListBox").SelectedIndex = 0);
                press("Next >");
                press("Finish");
                Closed<VivaxApiImportWizard>();
                // This waits for a layer with the prefix to have a nonzero EPSG code, not just for
                // it to appear on the map.
                Until(() => _app.Viewer.GISViewer.Items.OfType<TGIS_LayerVector>().Any(l => l.Name.StartsWith("Vivax_") && l.CS.EPSG != 0));
                layer = _app.Run(() => _app.Viewer.GISViewer.Items.OfType<TGIS_LayerVector>().Single(l => l.Name.StartsWith("Vivax_")));
                // The trailing space shows the token request carried no Authorization header. The
                // records request must send t1 as a bearer token.
                Assert.Contains("POST /api/token ", asked);
                Assert.Contains("GET /api/surveys/7/records Bearer t1", asked);
                _app.Run(() =>
                {
                    Assert.Equal(4326, layer.CS.EPSG);
                    var points = layer.Loop().ToList();
                    // Both records have index 1, so the second one is labelled 1_L1.
                    Assert.Equal(new[] { "1", "1_L1" }, points.Select(x => x.Params.Labels.Value).ToArray());
                    var first = points[0].GetPoint3D(0, 0);
                    // X is the longitude, Y the latitude, and Z is altitudeMsl minus
                    // antennaHeight: 400 − 2 = 398.
                    Assert.Equal(new[] { 8.5, 47.5, 398 }, new[] { first.X, first.Y, first.Z });
                });
            }
            finally
            {
                server.Close();
                if (layer != null) Close(layer);
            }
        }
    }
}
