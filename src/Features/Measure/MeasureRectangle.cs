/*
 * Measures an axis-aligned rectangle dragged from the press point to the current mouse position.
 * While dragging, Draw keeps four corners in the point list, with the press point first and the
 * opposite corner third, and passes them to the base drawing and measuring. The last rectangle
 * stays after release, and a right press clears it.
 */
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Features.Measure
{
    class MeasureRectangle : BaseMeasurementTool
    {
        private bool _temporraryShape;

        public MeasureRectangle(MAPVXGisViewer viewer) : base(viewer)
        {
            _drawPoints = false;
        }

        public override void OnMouseDown(MouseEventArgs e, TGIS_Point3D position)
        {
            // Every press starts a new shape, so the old corners are dropped first.
            _points.Clear();

            if (e.Button == MouseButtons.Right)
            {
                _temporraryShape = false;
                _viewer.GISViewer.InvalidateTopmost();
                return;
            }

            _points.Add(new TGIS_Point(position.X, position.Y));
            _temporraryShape = true;
        }

        public override void OnMouseUp(MouseEventArgs e, TGIS_Point3D position)
        {
            _temporraryShape = false;
        }

        public override void OnMouseMove(MouseEventArgs e, TGIS_Point3D position)
        {
            _mousePosition = new TGIS_Point(position.X, position.Y);           
        }


        public override void Draw(TGIS_RendererAbstract renderer)
        {
            if (_points.Count == 0)
            {
                return;
            }
            else if (_temporraryShape)
            {
                // The first frame after a press appends three corners, and later frames overwrite
                // them in place so the list stays at four. For example, a press at (0,0) with the
                // mouse at (4,3) gives (0,0), (4,0), (4,3), (0,3).
                if(_points.Count == 4)
                {
                    _points[1] = new TGIS_Point(_mousePosition.X, _points[0].Y);
                    _points[2] = _mousePosition;
                    _points[3] = new TGIS_Point(_points[0].X, _mousePosition.Y);
                }else
                {
                    _points.Add(new TGIS_Point(_mousePosition.X, _points[0].Y));
                    _points.Add(_mousePosition);
                    _points.Add(new TGIS_Point(_points[0].X, _mousePosition.Y));
                }
            }

            base.Draw(renderer);

            // Marks the press corner, since the vertex dots are switched off for this tool.
            renderer.CanvasDrawCircle(_viewer.GISViewer.MapToScreen(_points[0]), 2);
        }
    }
}
