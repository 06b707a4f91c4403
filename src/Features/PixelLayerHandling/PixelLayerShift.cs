/*
 * Moves a raster layer by dragging. A click records the start point, and each mouse move offsets
 * the cached corners by the drag distance for the preview outline. EndEdit adds that distance,
 * measured in the layer's own CS, to the world file's translation terms, then reloads the layer
 * and refreshes the corners.
 */
using TatukGIS.NDK;
using System.Windows.Forms;
using CDLAB.WinCan.SDK.GIS.GIS;

namespace PeldeVex.Features.PixelLayerHandling
{
    class PixelLayerShift : PixelLayerBaseManipulator
    {
        TGIS_Point _startDragMapPoint;
        TGIS_Point3D _lastMapPosition;
        public PixelLayerShift(MAPVXGisViewer viewer, TGIS_LayerPixel layer) : base(viewer, layer)
        {
        }

        public override void EndEdit()
        {
            TGIS_Point firstMapPointInLayerCS = _viewer.GISViewer.CS.ToCS(_layer.CS, _startDragMapPoint);
            TGIS_Point3D endMapPointInLayerCS = _viewer.GISViewer.CS.ToCS3D(_layer.CS, _lastMapPosition);
            double diffX = endMapPointInLayerCS.X - firstMapPointInLayerCS.X;
            double diffY = endMapPointInLayerCS.Y - firstMapPointInLayerCS.Y;

            var worldFileParameters = WorldFile.ReadWorldData(_layer.Path);
            // C and F are the world file's X and Y of the upper-left pixel, so adding the offset
            // shifts the image without changing its scale or rotation.
            worldFileParameters.C += diffX;
            worldFileParameters.F += diffY;

            WorldFile.SaveWorldFile(_layer.Path, worldFileParameters);
            _layer.ReOpen();
            SetLayerCornerPoints();
        }

        public override void OnMouseClick(MouseEventArgs args)
        {
            _startDragMapPoint = _viewer.GISViewer.ScreenToMap(args.Location);
        }

        public override void OnMouseMove(TGIS_Point3D mouseMapPosition)
        {
            _lastMapPosition = mouseMapPosition;
            // The offset is measured in layer CS from the fixed start point on every move, not
            // accumulated between moves.
            var firstMapPointInLayerCS = _viewer.GISViewer.CS.ToCS(_layer.CS, _startDragMapPoint);
            var endMapPointInLayerCS = _viewer.GISViewer.CS.ToCS3D(_layer.CS, _lastMapPosition);
            double diffX = endMapPointInLayerCS.X - firstMapPointInLayerCS.X;
            double diffY = endMapPointInLayerCS.Y - firstMapPointInLayerCS.Y;
            _modifiedBottomRightPoint = new TGIS_Point(_bottomRightPoint.X + diffX, _bottomRightPoint.Y + diffY);
            _modifiedTopLeftPoint = new TGIS_Point(_topLeftPoint.X + diffX, _topLeftPoint.Y + diffY);
        }
    }
}
