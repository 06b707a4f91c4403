/*
 * Measures a circle dragged with a non-right button, where the press point and the current mouse
 * point are the two ends of a diameter. While dragging, Draw rebuilds the point list as a ring of
 * 121 points and passes it to the base drawing and measuring. After release, the last ring stays
 * in the list. A right press clears the points and resets the start to (0,0), which Draw treats as
 * nothing to show.
 */
using System;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Features.Measure
{
    class MeasureCircle : BaseMeasurementTool
    {
        private TGIS_Point _startPosition;
        /// <summary>
        /// True only between a non-right press and the next release; while false, Draw reuses the
        /// ring already in the list.
        /// </summary>
        private bool _temporraryShape;

        public MeasureCircle(MAPVXGisViewer viewer) : base(viewer)
        {
            _drawPoints = false;
        }

        public override void OnMouseDown(MouseEventArgs e, TGIS_Point3D position)
        {
            _points.Clear();

            if (e.Button == MouseButtons.Right)
            {
                _temporraryShape = false;
                _startPosition = new TGIS_Point();
                _viewer.GISViewer.InvalidateTopmost();
                return;
            }

            _startPosition = new TGIS_Point(position.X, position.Y); ;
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
            // A start of (0,0) is the state a right press leaves behind, so only the start prompt
            // is shown.
            if (_startPosition.X == 0 && _startPosition.Y == 0)
            {
                SetMeasurement();
                return;
            }
            else if (_temporraryShape)
            {
                _points.Clear();

                Vector3 diagonal = new Vector3(_startPosition.X - _mousePosition.X, _startPosition.Y - _mousePosition.Y, 0);
                // The center is the midpoint of start and mouse, e.g. start (10,0) and mouse (0,0)
                // give a diagonal of (10,0) and a center of (5,0). The radius is half of
                // diagonal.Abs().
                double radius = diagonal.Abs() / 2;

                TGIS_Point center = new TGIS_Point(_startPosition.X - diagonal.X/2, _startPosition.Y - diagonal.Y/2);

                // Steps of 3 degrees from 0 through 360 give 121 points, the last at the same
                // angle as the first.
                for(int i =0; i <= 120; i++)
                {
                    double rad = i * 3 * Math.PI / 180;
                    double x = center.X + Math.Sin(rad) * radius;
                    double y = center.Y + Math.Cos(rad) * radius;
                    _points.Add(new TGIS_Point(x, y));

                }
            }

            base.Draw(renderer);

            renderer.CanvasDrawCircle(_viewer.GISViewer.MapToScreen(_startPosition), 2);
        }
    }
}
