/*
 * Lets the user draw a polygon by left-clicking vertices on the map, then selects the shapes it
 * covers once the outline is closed. OnMouseUp adds each vertex to the shared point list and
 * decides when the outline is finished. HandleSelection turns the list into a closed polygon and
 * passes it to the viewer selection, and Draw paints the pending outline. A right click clears the
 * pending vertices at any time.
 */
using System.Linq;
using TatukGIS.NDK;

namespace PeldeVex.Features.Select
{
    class SelectPolygon : BaseActionTool
    {
        public SelectPolygon(MAPVXGisViewer viewer) : base(viewer)
        {
        }

        public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e, TGIS_Point3D position)
        {
            // A right press discards all pending vertices and invalidates the topmost layer so the
            // outline is repainted without them.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                _points.Clear();
                _viewer.GISViewer.InvalidateTopmost();
                return;
            }
        }

        public override void OnMouseUp(System.Windows.Forms.MouseEventArgs e, TGIS_Point3D position)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                return;
            }
            _points.Add(new TGIS_Point(position.X, position.Y));
            bool isFinished = false;

            // Closing is only checked from the third vertex on, so a polygon has at least three
            // points. The outline closes when the new vertex lands within 20 screen pixels of the
            // first: first at (100,100) and last at (110,108) are about 12.8 pixels apart.
            // Otherwise it also closes when the new vertex is within 3 pixels of the previous one,
            // as with a repeated click on the same spot.
            if (_points.Count > 2)
            {
                var firstPointScreen = _viewer.GISViewer.MapToScreen(_points.First());
                var lasPointScreen = _viewer.GISViewer.MapToScreen(_points.Last());
                isFinished = System.Math.Sqrt((firstPointScreen.X - lasPointScreen.X) * (firstPointScreen.X - lasPointScreen.X) + (firstPointScreen.Y - lasPointScreen.Y) * (firstPointScreen.Y - lasPointScreen.Y)) < 20;

                if (!isFinished)
                {
                    firstPointScreen = _viewer.GISViewer.MapToScreen(_points[_points.Count - 2]);
                    isFinished = System.Math.Sqrt((firstPointScreen.X - lasPointScreen.X) * (firstPointScreen.X - lasPointScreen.X) + (firstPointScreen.Y - lasPointScreen.Y) * (firstPointScreen.Y - lasPointScreen.Y)) < 3;
                }
            }

            // The selection runs before the list is cleared because HandleSelection reads the
            // vertices; the whole map is then invalidated.
            if (isFinished)
            {
                HandleSelection();
                _points.Clear();
                _viewer.GISViewer.InvalidateWholeMap();
            }
        }

        private void HandleSelection()
        {
            // The vertices go into one part, and the first vertex is appended again so the ring is
            // closed explicitly.
            TGIS_ShapePolygon selectionShape = new TGIS_ShapePolygon(TGIS_DimensionType.XYZ);
            selectionShape.AddPart();
            _points.ForEach((p) => selectionShape.AddPoint(p));
            selectionShape.AddPoint(_points[0]);

            // Holding Ctrl adds the covered shapes to the current selection; without it the
            // selection is replaced.
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0)
            {
                _viewer.Selection.SelectShapes(selectionShape, SelectionType.SelectAdd);
            }
            else
            {
                _viewer.Selection.SelectShapes(selectionShape, SelectionType.SelectNew);
            }

            if (_viewer.InfoControl.Visible)
            {
                _viewer.InfoControl.ShowData(_viewer.Selection.SelectedShapes);
            }
        }


        public override void Draw(TGIS_RendererAbstract renderer)
        {
            renderer.CanvasPen.Width = 1;
            renderer.CanvasPen.Style = TGIS_PenStyle.Dot;
            renderer.CanvasPen.Color = TGIS_Color.Blue;

            int count = _points.Count;

            // Edges are drawn only once there are more than two vertices; with one or two, only
            // the vertex dots below appear.
            if (count > 2)
            {
                var start = _viewer.GISViewer.MapToScreen(_points[0]);
                for (int i = 1; i < count; i++)
                {
                    var end = _viewer.GISViewer.MapToScreen(_points[i]);
                    renderer.CanvasDrawLine(start.X, start.Y, end.X, end.Y);
                    start = end;
                }

                // The trailing segment runs from the last vertex to the mouse; a mouse position
                // with both coordinates zero is treated as unset and skipped.
                if (_mousePosition.X != 0 || _mousePosition.Y != 0)
                {
                    renderer.CanvasPen.Style = TGIS_PenStyle.Dot;
                    var end = _viewer.GISViewer.MapToScreen(_mousePosition);
                    renderer.CanvasDrawLine(start.X, start.Y, end.X, end.Y);
                }
            }

            foreach (var point in _points)
            {
                renderer.CanvasDrawCircle(_viewer.GISViewer.MapToScreen(new TGIS_Point(point.X, point.Y)), 2);
            }
        }

    }
}
