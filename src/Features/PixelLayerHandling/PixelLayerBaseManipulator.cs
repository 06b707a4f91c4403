/*
 * Shared base for tools that move or resize a raster layer on the map. It caches the image's
 * corner points in viewer map coordinates and keeps a second, modified pair that subclasses change
 * while dragging. It draws that modified pair as a red rectangle outline. After a subclass
 * rewrites the layer's georeferencing, it calls SetLayerCornerPoints again so both pairs match the
 * reloaded image.
 */
using TatukGIS.NDK;
using System.Drawing;
using PeldeVex.Features.ShapeManipulation;

namespace PeldeVex.Features.PixelLayerHandling
{
    abstract class PixelLayerBaseManipulator : BaseShapeManipulator
    {
        protected TGIS_LayerPixel _layer;
        protected TGIS_Point _topLeftPoint;
        protected TGIS_Point _bottomRightPoint;
        /// <summary>
        /// Working copies of the corners, which subclasses change during a drag. The original
        /// corners stay as the reference for the drag.
        /// </summary>
        protected TGIS_Point _modifiedTopLeftPoint;
        protected TGIS_Point _modifiedBottomRightPoint;
        public PixelLayerBaseManipulator(MAPVXGisViewer viewer, TGIS_LayerPixel layer) : base(viewer, null) 
        {
            _layer = layer;
            SetLayerCornerPoints();
        }

        /// <summary>
        /// Converts raster pixels (0,0) and (BitWidth, BitHeight) to map coordinates in the
        /// viewer's CS, and sets the modified corners to the same points.
        /// </summary>
        protected void SetLayerCornerPoints()
        {
            _modifiedTopLeftPoint = _topLeftPoint = _layer.RasterToMap(new Point(0, 0), _viewer.GISViewer.CS);
            _modifiedBottomRightPoint = _bottomRightPoint = _layer.RasterToMap(new Point(_layer.BitWidth, _layer.BitHeight), _viewer.GISViewer.CS);
        }

        /// <summary>
        /// Draws four screen-space lines between the modified corners, so the outline is always an
        /// axis-aligned rectangle.
        /// </summary>
        public override void ShowEditingHandles(TGIS_RendererAbstract renderer)
        {
            renderer.CanvasPen.Width = 2;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasPen.Color = TGIS_Color.Red;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;
            var topLeftPoint = _viewer.GISViewer.MapToScreen(_modifiedTopLeftPoint);
            var bottomRight = _viewer.GISViewer.MapToScreen(_modifiedBottomRightPoint);
            renderer.CanvasDrawLine(topLeftPoint.X, topLeftPoint.Y, bottomRight.X, topLeftPoint.Y);
            renderer.CanvasDrawLine(topLeftPoint.X, topLeftPoint.Y, topLeftPoint.X, bottomRight.Y);
            renderer.CanvasDrawLine(topLeftPoint.X, bottomRight.Y, bottomRight.X, bottomRight.Y);
            renderer.CanvasDrawLine(bottomRight.X, topLeftPoint.Y, bottomRight.X, bottomRight.Y);
        }
    }
}
