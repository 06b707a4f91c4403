using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using TatukGIS.NDK;
using Xunit;

namespace PeldeVex.Tests
{
    // Drawing and editing shapes: ribbon tools set the viewer's mode, mouse presses on the map reach the program's
    // own handlers, and the ribbon's edit tools end, undo or change the result.
    [Collection("App")]
    public class EditTests : IDisposable
    {
        private readonly App _app;
        private TGIS_LayerVector _layer;
        private TGIS_Layer _image;

        public EditTests(App app) { _app = app; _app.LastUnhandled = null; }

        // A layer made in memory, added and picked in the legend as a user does; the map shows 0..100 x 0..100.
        private TGIS_LayerVector Layer(params string[] wkts)
        {
            _layer = _app.Run(() =>
            {
                var layer = new TGIS_LayerVector { Name = "edit" + Guid.NewGuid().ToString("N").Substring(0, 8) };
                layer.Caption = layer.Name;
                foreach (var wkt in wkts)
                    layer.AddShape(TGIS_Utils.GisCreateShapeFromWKT(wkt));
                _app.Form.WinCanLayer.AddLayer(layer);
                _app.Form.SetSnappingLayers();
                _app.Viewer.GISViewer.VisibleExtent = new TGIS_Extent(0, 0, 100, 100);
                _app.Form.GISLegend.GIS_Layer = layer;
                return layer;
            });
            return _layer;
        }

        // A press and release of a mouse button at a map point, through the viewer control's own mouse handling.
        private void Press(double x, double y, MouseButtons button = MouseButtons.Left)
        {
            _app.Run(() =>
            {
                var viewer = _app.Viewer.GISViewer;
                Point pt = viewer.MapToScreen(new TGIS_Point(x, y));
                var args = new MouseEventArgs(button, 1, pt.X, pt.Y, 0);
                Invoke(viewer, "OnMouseDown", args);
                Invoke(viewer, "OnMouseUp", args);
            });
        }

        // The mouse moved to a map point, then dragged with the left button to another (queued: when it opens a dialog).
        private void Drag(double x0, double y0, double x1, double y1, bool queued = false)
        {
            Action drag = () =>
            {
                var viewer = _app.Viewer.GISViewer;
                Point a = viewer.MapToScreen(new TGIS_Point(x0, y0)), b = viewer.MapToScreen(new TGIS_Point(x1, y1));
                Invoke(viewer, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, a.X, a.Y, 0));
                Invoke(viewer, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, a.X, a.Y, 0));
                Invoke(viewer, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, b.X, b.Y, 0));
                Invoke(viewer, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, b.X, b.Y, 0));
            };
            if (queued)
                _app.Form.BeginInvoke(drag);
            else
                _app.Run(drag);
        }

        private void KeyS() => _app.Run(() =>
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_app.Viewer.GISViewer, new object[] { new KeyPressEventArgs('s') }));

        private static void Invoke(Control control, string method, MouseEventArgs args) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });

        private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        private UltraToolbarsManager Tools => Field<UltraToolbarsManager>(_app.Form, "tlbrManager");

        private TGIS_Shape[] Shapes() => _app.Run(() => _layer.Loop().Cast<TGIS_Shape>().Where(s => !s.IsDeleted).ToArray());

        public void Dispose()
        {
            _app.Run(() =>
            {
                _app.Viewer.EndEdit();
                ((StateButtonTool)Tools.Tools["NAVIGATE_PAN"]).Checked = true;
                if (_layer != null)
                    _app.Form.WinCanLayer.RemoveLayer(_layer);
                if (_image != null)
                    _app.Form.WinCanLayer.RemoveLayer(_image);
                _app.Form.SetSnappingLayers();
            });
            Assert.Null(_app.LastUnhandled);
        }

        // Line and polygon through the editor, a point by a click, rectangle by a drag, circle by a click and its radius.
        [Fact]
        public void DrawLinePointPolygonRectangleAndCircle()
        {
            Layer();
            _app.Click("DRAW_LINE");
            Press(10, 10);
            Press(50, 40);
            _app.Click("SHAPE_END_EDIT");
            _app.Click("DRAW_POINT");
            Drag(70, 20, 70, 20);
            _app.Click("DRAW_POLYGON");
            Press(10, 60);
            Press(30, 60);
            Press(30, 90);
            _app.Click("SHAPE_END_EDIT");
            _app.Click("DRAW_RECTANGLE");
            Drag(60, 60, 80, 90);
            // The circle's radius is asked in the program's number box.
            _app.Click("DRAW_CIRCLE");
            Drag(90, 10, 90, 10, queued: true);
            Form box = null;
            for (int i = 0; i < 100 && box == null; i++, System.Threading.Thread.Sleep(100))
                box = _app.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Controls.OfType<NumericUpDown>().Any()));
            _app.Run(() =>
            {
                box.Controls.OfType<NumericUpDown>().Single().Value = 5;
                box.AcceptButton.PerformClick();
            });
            // Until the box has closed, the circle is not drawn.
            for (int i = 0; i < 100 && _app.Run(() => !box.IsDisposed && box.Visible); i++)
                System.Threading.Thread.Sleep(100);
            var shapes = Shapes();
            Assert.Equal(5, shapes.Length);
            Assert.InRange(shapes[2].Area(), 290, 310);
            Assert.InRange(shapes[3].Area(), 580, 620);
            Assert.InRange(shapes[4].Length(), 30, 32);
            Assert.Equal(TGIS_ShapeType.Arc, shapes[0].ShapeType);
            Assert.Equal(2, shapes[0].GetNumPoints());
            Assert.Equal(50, shapes[0].GetPoint(0, 1).X, 0);
            Assert.Equal(40, shapes[0].GetPoint(0, 1).Y, 0);
            Assert.Equal(TGIS_ShapeType.Point, shapes[1].ShapeType);
            Assert.Equal(70, shapes[1].GetPoint(0, 0).X, 0);
        }

        // Edit mode takes the line under a click: a vertex dragged, a part added, deleted, undone and redone, the edit ended.
        [Fact]
        public void EditVerticesAndParts()
        {
            Layer("LINESTRING(10 10, 50 10)");
            _app.Click("EDIT_SHAPE");
            Press(30, 10);
            Assert.True(_app.Run(() => _app.Viewer.GISViewer.Editor.InEdit));
            Drag(50, 10, 50, 30);
            _app.Click("SHAPE_ADD_PART");
            Press(80, 80);
            Assert.Equal(2, _app.Run(() => _app.Viewer.GISViewer.Editor.CurrentShape.GetNumParts()));
            _app.Click("SHAPE_DELETE_PART");
            _app.Click("SHAPE_UNDO");
            Assert.Equal(2, _app.Run(() => _app.Viewer.GISViewer.Editor.CurrentShape.GetNumParts()));
            _app.Click("SHAPE_REDO");
            _app.Click("SHAPE_END_EDIT");
            var line = Shapes().Single();
            Assert.Equal(1, line.GetNumParts());
            Assert.Equal(30, line.GetPoint(0, 1).Y, 0);

            // A cancelled edit leaves the line as it was.
            _app.Click("EDIT_SHAPE");
            Press(30, 20);
            Drag(10, 10, 0, 0);
            _app.Click("SHAPE_REVERT");
            Assert.Equal(10, Shapes().Single().GetPoint(0, 0).X, 0);
        }

        // Ending an edit puts a command on the program's undo stack; UNDO takes the edit back and REDO makes it again.
        [Fact]
        public void UndoAndRedoAnEndedEdit()
        {
            Layer("POINT(20 20)");
            _app.Click("EDIT_SHAPE");
            Press(20, 20);
            Drag(20, 20, 60, 70);
            _app.Click("SHAPE_END_EDIT");
            Assert.Equal(60, Shapes().Single().GetPoint(0, 0).X, 0);
            _app.Click("UNDO");
            Assert.Equal(20, Shapes().Single().GetPoint(0, 0).X, 0);
            _app.Click("REDO");
            Assert.Equal(70, Shapes().Single().GetPoint(0, 0).Y, 0);
        }

        [Fact]
        public void DeleteSelectedShapes()
        {
            Layer("POINT(20 20)", "POINT(40 40)");
            _app.Run(() => _app.Viewer.Selection.Select(_layer.FindFirst()));
            _app.Click("DELETE_SELECTION");
            Assert.Equal(40, Shapes().Single().GetPoint(0, 0).X, 0);
            // Undo brings it back.
            _app.Click("UNDO");
            Assert.Equal(2, Shapes().Length);
        }

        [Fact]
        public void CopyAndPasteShapes()
        {
            Layer("POLYGON((10 10, 30 10, 30 30, 10 10))");
            _app.Run(() => _app.Viewer.Selection.Select(_layer.FindFirst()));
            _app.Click("EDIT_COPY");
            _app.Click("EDIT_PASTE");
            var shapes = Shapes();
            Assert.Equal(2, shapes.Length);
            Assert.Equal(shapes[0].ExportToWKT(), shapes[1].ExportToWKT());
        }

        // Two overlapping squares are joined in the union dialog; the result gets a buffer in the buffer dialog.
        [Fact]
        public void UnionAndBufferSelectedShapes()
        {
            Layer("POLYGON((0 0, 20 0, 20 20, 0 20, 0 0))", "POLYGON((10 0, 30 0, 30 20, 10 20, 10 0))");
            _app.Run(() => _app.Viewer.Selection.SelectAll());
            _app.Click("SHAPE_UNION");
            _app.Dialog<ShapeUnionForm>(f => Field<Button>(f, "btnOk").PerformClick());
            Assert.Equal(600, Shapes().Single().Area(), 3);
            _app.Run(() => _app.Viewer.Selection.SelectAll());
            _app.Click("SHAPE_BUFFER");
            _app.Dialog<BufferForm>(f => f.AcceptButton.PerformClick());
            var shapes = Shapes();
            Assert.Equal(2, shapes.Length);
            Assert.InRange(shapes[1].Area(), 600 + 2 * 50 + Math.PI - 0.1, 600 + 2 * 50 + Math.PI);

            // Without copying fields the union is made all the same: the buffer takes in the square.
            _app.Run(() => _app.Viewer.Selection.SelectAll());
            _app.Click("SHAPE_UNION");
            _app.Dialog<ShapeUnionForm>(f =>
            {
                Field<CheckBox>(f, "cbCopyAttributes").Checked = false;
                Field<Button>(f, "btnOk").PerformClick();
            });
            Assert.InRange(Shapes().Single().Area(), 600 + 2 * 50 + Math.PI - 0.1, 600 + 2 * 50 + Math.PI);
        }

        [Fact]
        public void SplitALineByALineDrawnAcrossIt()
        {
            Layer("LINESTRING(10 50, 90 50)");
            _app.Click("SPLIT_BY_LINE");
            Drag(40, 80, 40, 20);
            var parts = Shapes().OrderBy(s => s.Length()).ToArray();
            Assert.Equal(2, parts.Length);
            Assert.InRange(parts[0].Length(), 29, 31);
            Assert.InRange(parts[1].Length(), 49, 51);
        }

        [Fact]
        public void InvertTheDirectionOfSelectedShapes()
        {
            Layer("POLYGON((0 0, 20 0, 20 20, 0 0))");
            _app.Run(() => _app.Viewer.Selection.SelectAll());
            _app.Click("INVERT_SHAPE_DIRECTION");
            var shape = Shapes().Single();
            Assert.Equal(20, shape.GetPoint(0, 1).X, 6);
            Assert.Equal(20, shape.GetPoint(0, 1).Y, 6);
        }

        // Points counted on a grid: the heat map is a grid layer whose cells hold the density.
        [Fact]
        public void HeatMapOfPoints()
        {
            Layer("POINT(20 20)", "POINT(22 20)", "POINT(80 80)");
            // Each point weighs 1 in its field W, the last entry of the dialog's field combo.
            _app.Run(() =>
            {
                _layer.AddField("W", TGIS_FieldType.Number, 5, 0);
                foreach (TGIS_Shape point in _layer.Loop())
                    point.SetField("W", 1);
            });
            _app.Click("CREATE_HEATMAP");
            TGIS_LayerPixel grid = null;
            _app.Dialog<PeldeVex.Forms.MakeGridForm>(f =>
            {
                int before = _app.Viewer.GISViewer.Items.Count;
                var fields = Field<ComboBox>(f, "comboBox1");
                fields.SelectedIndex = fields.Items.Count - 1;
                Field<TextBox>(f, "tbOutputGridName").Text = "heat";
                Field<TextBox>(f, "tbSearchRadius").Text = "30";
                Field<Button>(f, "btnOk").PerformClick();
                grid = (TGIS_LayerPixel)_app.Viewer.GISViewer.Items[before];
            });
            Assert.Equal("heat", _app.Run(() => grid.Name));
            _app.Run(() =>
            {
                // The cell of a map point: its row read from the grid.
                Func<double, double, float> cell = (x, y) =>
                {
                    var e = grid.Extent;
                    float[] line = null;
                    grid.ReadGridLine(ref line, (int)((e.YMax - y) / (e.YMax - e.YMin) * grid.BitHeight), 0, grid.BitWidth);
                    return line[(int)((x - e.XMin) / (e.XMax - e.XMin) * grid.BitWidth)];
                };
                Assert.True(cell(21, 20) > cell(80, 20));
                _app.Viewer.GISViewer.Delete(grid.Name);
            });
        }

        // The snap layer picked in the ribbon's combo turns node snapping on; key S moves on to line snapping, then off.
        [Fact]
        public void SnapNewPointsToNodesThenToLines()
        {
            Layer("LINESTRING(10 10, 90 10)");
            _app.Run(() => ((ComboBoxTool)Tools.Tools["SNAP_LAYER"]).Value = _layer.Caption);
            _app.Click("DRAW_POINT");
            Drag(89.7, 10.3, 89.7, 10.3);
            KeyS();
            _app.Click("DRAW_POINT");
            Drag(50.3, 10.3, 50.3, 10.3);
            KeyS();
            Assert.False(_app.Run(() => ((StateButtonTool)Tools.Tools["SNAP_NODE"]).Checked || ((StateButtonTool)Tools.Tools["SNAP_LINE"]).Checked));
            _app.Run(() => ((ComboBoxTool)Tools.Tools["SNAP_LAYER"]).Value = null);
            var points = Shapes().Skip(1).Select(p => p.GetPoint(0, 0)).ToArray();
            Assert.Equal(90, points[0].X, 6);
            Assert.Equal(10, points[0].Y, 6);
            Assert.Equal(50.3, points[1].X, 1);
            Assert.Equal(10, points[1].Y, 6);
        }

        // An image placed by its world file is moved and scaled with the mouse, then scaled by a length; its world file
        // takes each change.
        [Fact]
        public void MoveAndScaleAnImageByItsWorldFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "edit" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string png = Path.Combine(dir, "image.png");
            using (var bitmap = new Bitmap(100, 100))
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            File.WriteAllLines(Path.Combine(dir, "image.pgw"), new[] { "0.4", "0", "0", "-0.4", "10.2", "89.8" });
            _app.Run(() =>
            {
                _image = _app.Form.WinCanLayer.AddLayer(png);
                _app.Viewer.GISViewer.VisibleExtent = new TGIS_Extent(0, 0, 100, 100);
                _app.Form.GISLegend.GIS_Layer = _image;
            });
            _app.Click("WINCAN_SHIFT");
            Drag(30, 70, 40, 60);
            TGIS_Extent extent = _app.Run(() => _image.Extent);
            Assert.Equal(20, extent.XMin, 0);
            Assert.Equal(80, extent.YMax, 0);
            Assert.InRange(double.Parse(File.ReadAllLines(Path.Combine(dir, "image.pgw"))[4], System.Globalization.CultureInfo.InvariantCulture), 19.7, 20.7);

            // Its bottom right corner dragged in rotate-and-scale mode stretches it (the ribbon tool is enabled only
            // for line layers: the mode its handler sets).
            _app.Run(() => _app.Viewer.m_ExtendedMode = ExtendedViewerMode.gisRotateAndScaleExSnap);
            Drag(60, 40, 80, 20);
            extent = _app.Run(() => _image.Extent);
            Assert.Equal(20, extent.XMin, 0);
            Assert.Equal(80, extent.XMax, 0);
            Assert.Equal(20, extent.YMin, 0);

            // Scale by length (its context menu, with a coordinate system set): a line of 20 drawn on it is given 40.
            var cs = _app.Run(() => _app.Viewer.GISViewer.CS);
            _app.Run(() =>
            {
                _app.Viewer.GISViewer.CS = TGIS_CSFactory.ByEPSG(2056);
                Field<ToolStripMenuItem>(_app.Form, "puMenuMainScaleImage").PerformClick();
            });
            Drag(20, 40, 40, 40, queued: true);
            PeldeVex.Forms.ImageScaleLengthDialog scale = null;
            _app.Dialog<PeldeVex.Forms.ImageScaleLengthDialog>(f =>
            {
                scale = f;
                Field<TextBox>(f, "txtBoxDistance").Text = "40";
                Field<Button>(f, "btnOk").PerformClick();
            });
            // The scaling runs after the dialog's ShowDialog returns and it is disposed.
            for (int i = 0; i < 100 && !_app.Run(() => scale.IsDisposed); i++) System.Threading.Thread.Sleep(50);
            extent = _app.Run(() => _image.Extent);
            _app.Run(() => _app.Viewer.GISViewer.CS = cs);
            Assert.InRange(extent.XMax - extent.XMin, 118, 122);
        }

        // The file's layer in the map (other than the one given), once the program has added it.
        private TGIS_LayerVector LayerOf(string path, TGIS_Layer other = null)
        {
            TGIS_LayerVector layer = null;
            for (int i = 0; i < 100 && layer == null; i++, System.Threading.Thread.Sleep(100))
                layer = _app.Run(() => _app.Viewer.GISViewer.Items.OfType<TGIS_LayerVector>().FirstOrDefault(l => l.Path == path && l != other));
            return layer;
        }

        // The draw pane's new draw layer shows in the legend, Draw Point gives its point the symbol picked in the
        // pane, and the layer saved, removed and added again keeps the point and its fields.
        [Fact]
        public void DrawLayerFromThePaneKeepsPointsWithThePickedSymbol()
        {
            string path = Path.Combine(Path.GetTempPath(), "draw" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".tab");
            var pane = _app.Form.winCanDrawControl1;
            _app.Click("DRAW");
            try
            {
                _app.Form.BeginInvoke(new Action(Field<Button>(pane, "addDrawLayerFileBtn").PerformClick));
                _app.FileDialog(path);
                _layer = LayerOf(path);
                Assert.Contains(Path.GetFileNameWithoutExtension(path), _app.Run(() => App.All(_app.Form.GISLegend).OfType<TreeView>().Single().Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
                _app.Run(() =>
                {
                    pane.pointStylesListView.Items.Cast<ListViewItem>().Single(i => i.Text == "Blank").Selected = true;
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pane.pointStylesListView, new object[] { EventArgs.Empty });
                    _app.Viewer.GISViewer.VisibleExtent = new TGIS_Extent(0, 0, 100, 100);
                    _app.Form.GISLegend.GIS_Layer = _layer;
                });
                _app.Click("DRAW_POINT");
                Drag(40, 30, 40, 30);
                Assert.Equal("Blank", Shapes().Single().GetField("ItemStyle"));
                _app.Click("SAVE_LAYER");
                _app.Click("LAYER_REMOVE");
                _app.Click("LAYER_ADD");
                _app.FileDialog(path);
                _layer = LayerOf(path, _layer);
                var point = Shapes().Single();
                _app.Run(() =>
                {
                    Assert.Equal(new[] { "ItemName", "ItemStyle", "ItemAngle", "LabelText" }, _layer.Fields.Select(f => f.NewName));
                    Assert.Equal("Blank", point.GetField("ItemStyle"));
                    Assert.Equal(40, point.GetPoint(0, 0).X, 0);
                });
            }
            finally { _app.Click("DRAW"); }
        }
    }
}
