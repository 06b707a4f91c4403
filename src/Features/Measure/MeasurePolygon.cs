/*
 * Measures a free polygon: each release with a button other than the right adds a vertex and a
 * right release clears them. Drawing, closing the ring and reading length and area all come from
 * the base class.
 */
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Features.Measure
{
    class MeasurePolygon : BaseMeasurementTool
    {
        public MeasurePolygon(MAPVXGisViewer viewer) : base(viewer)
        {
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
    }
}
