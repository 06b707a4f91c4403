/*
 * Measures a polyline. Each mouse release with a button other than the right adds a vertex, a
 * right release clears them, and mouse moves track a rubber-band end point. Draw replaces the base
 * polygon drawing with solid segments between vertices, a dotted segment to the mouse and a dot at
 * each vertex, then calls SetMeasurement. The overridden SetMeasurement builds an open arc instead
 * of a closed polygon, so only a length is reported, and it includes the stretch to the current
 * mouse position.
 */
using System;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Features.Measure
{
    class MeasureLine : BaseMeasurementTool
    {
        public MeasureLine(MAPVXGisViewer viewer) : base(viewer)
        {
        }

        public override void Draw(TGIS_RendererAbstract renderer)
        {
            renderer.CanvasPen.Width = 1;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasPen.Color = TGIS_Color.Blue;

            // A clear brush keeps the line drawing from filling anything.
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;

            if (_points.Count > 0)
            {
                int n = _points.Count;
                var p0 = new System.Drawing.Point();
                p0 = _viewer.GISViewer.MapToScreen(_points[0]);

                // Each pass draws the segment that ends at point i, leaving p0 on the last vertex
                // for the dotted segment.
                for (int i = 1; i < n; i++)
                {
                    var p1 = new System.Drawing.Point();
                    p1 = _viewer.GISViewer.MapToScreen(_points[i]);

                    renderer.CanvasDrawLine(p0.X, p0.Y, p1.X, p1.Y);
                    p0 = p1;
                }

                // A mouse position of (0,0) counts as not yet tracked, so no rubber band is drawn.
                if (!(_mousePosition.X == 0 && _mousePosition.Y == 0))
                {
                    var moloc = new System.Drawing.Point(); // mouse on screen
                    moloc = _viewer.GISViewer.MapToScreen(_mousePosition);

                    renderer.CanvasPen.Style = TGIS_PenStyle.Dot;
                    renderer.CanvasDrawLine(p0.X, p0.Y, moloc.X, moloc.Y);

                }

            }


            // Restores the solid pen after the dotted segment so the vertex circles are solid.
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            foreach (TGIS_Point point in _points)
            {
                renderer.CanvasDrawCircle(_viewer.GISViewer.MapToScreen(new TGIS_Point(point.X, point.Y)), 2);
            }

            SetMeasurement();
        }

        public override void OnMouseUp(MouseEventArgs e, TGIS_Point3D position)
        {
            if (e.Button == MouseButtons.Right)
            {
                _points.Clear();
                _viewer.GISViewer.InvalidateTopmost();
            }
            else
            {
                _points.Add(new TGIS_Point(position.X, position.Y));
            }
        }

        public override void OnMouseMove(MouseEventArgs e, TGIS_Point3D position)
        {
            _mousePosition = new TGIS_Point(position.X, position.Y);
        }

        /// <summary>
        /// Unlike the base class, one point is enough. With one vertex and a tracked mouse, the
        /// length is the distance from that vertex to the mouse.
        /// </summary>
        public override void SetMeasurement()
        {
            if (_points.Count < 1)
            {
                SetMeasurementTexts();
                return;
            }

            TGIS_Shape line = new TGIS_ShapeArc();
            line.AddPart();

            TGIS_CSCoordinateSystem mapCS = _viewer.GISViewer.CS;

            // Uses the same coordinate system choice as the base class, so the number matches
            // LengthUnitSymbol.
            if(_viewer.SelectionLayer != null && mapCS != _viewer.SelectionLayer.CS)
            {
                line.Layer = _viewer.SelectionLayer as TGIS_LayerVector;
                foreach (TGIS_Point point in _points)
                {
                    line.AddPoint(mapCS.ToCS(_viewer.SelectionLayer.CS, point));
                }
                if (_mousePosition.X != 0 && _mousePosition.Y != 0)
                {
                    line.AddPoint(mapCS.ToCS(_viewer.SelectionLayer.CS, _mousePosition));
                }
            }
            else
            {
                foreach (TGIS_Point point in _points)
                {
                    line.AddPoint(point);
                }
                if (_mousePosition.X != 0 && _mousePosition.Y != 0)
                {
                    line.AddPoint(_mousePosition);
                }
            }

            // No area is passed, so the status bar shows only the length.
            SetMeasurementTexts(line.Length().ToString("0.###"));
        }
    }
}
