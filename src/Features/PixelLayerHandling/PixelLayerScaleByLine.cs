/*
 * Rescales a raster layer from a reference line the user draws. The line starts at a given map
 * point and follows the pointer. On EndEdit, a length supplied by the callback is divided by the
 * drawn length to get a factor, which is applied to the world-file pixel sizes before the layer is
 * reopened. A zero-length line or invalid input only logs a warning and leaves the layer
 * unchanged.
 */
using System;
using TatukGIS.NDK;
using System.Windows.Forms;
using PeldeVex.Features.ShapeManipulation;
using CDLAB.Core.Logs;
using CDLAB.WinCan.SDK.GIS.GIS;

namespace PeldeVex.Features.PixelLayerHandling
{
    class PixelLayerScaleByLine : BaseShapeManipulator
    {
        TGIS_LayerPixel _layer;
        TGIS_Point _startMapPoint;
        TGIS_Point _lastMapPosition;
        /// <summary>
        /// Callback that asks for the real length of the drawn line. A null or non-positive result
        /// cancels the scaling.
        /// </summary>
        Func<double?> _getLengthFunc;
        readonly ILogger _logger = Logger.Get<PixelLayerScaleByLine>(VXComponent.MAPVX);

        public PixelLayerScaleByLine(MAPVXGisViewer viewer, TGIS_LayerPixel layer, TGIS_Point startPosition, Func<double?> getLengthFunc) : base(viewer, null)
        {
            if(getLengthFunc == null)
            {
                throw new ArgumentNullException(nameof(getLengthFunc));
            }
            _layer = layer;
            _startMapPoint = startPosition;
            _getLengthFunc = getLengthFunc;
        }

        public override void EndEdit()
        {
            // Distance in map units between the start and end points. Example: a drawn line of 50
            // with an entered length of 100 gives a scale factor of 2, which doubles both pixel
            // sizes.
            var dx = _startMapPoint.X - _lastMapPosition.X;
            var dy = _startMapPoint.Y - _lastMapPosition.Y;
            double dist = Math.Sqrt(dx * dx + dy * dy);
            if (dist == 0)
            {
                _logger.Warning("Start and end points are the same. Image layer was not scaled.");
                return;
            }
            double? newLength = _getLengthFunc.Invoke();
            if (newLength == null || newLength <= 0)
            {
                _logger.Warning("Length is not valid. Image layer was not scaled.");
                return;
            }
            double scaleFactor = newLength.Value / dist;
            ImageScaleUpdateWorldFile(_layer, scaleFactor);
            _layer.ReOpen();
            // Cleared after a successful scale, as CancelEdit also does.
            _getLengthFunc = null;
            _logger.Info($"Image layer {_layer.Name} was scaled with scale={scaleFactor}");
        }

        public override void OnMouseMove(TGIS_Point3D mouseMapPosition)
        {
            _lastMapPosition = new TGIS_Point(mouseMapPosition.X, mouseMapPosition.Y);
            // Shift alone constrains the line to horizontal or vertical, whichever axis the
            // pointer has moved further along. The comparison is an exact match, so Shift plus
            // another modifier does not count. A snapped position is left as it is.
            if (Control.ModifierKeys == Keys.Shift && !_viewer.IsSnapped)
            {
                var diffX = Math.Abs(_startMapPoint.X - _lastMapPosition.X);
                var diffY = Math.Abs(_startMapPoint.Y - _lastMapPosition.Y);
                if(diffX > diffY)
                {
                    _lastMapPosition.Y = _startMapPoint.Y;
                }
                else
                {
                    _lastMapPosition.X = _startMapPoint.X; 
                }
            }
        }

        public override void ShowEditingHandles(TGIS_RendererAbstract renderer)
        {
            renderer.CanvasPen.Width = 2;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasPen.Color = TGIS_Color.Red;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;
            var start = _viewer.GISViewer.MapToScreen(_startMapPoint);
            var end = _viewer.GISViewer.MapToScreen(_lastMapPosition);
            renderer.CanvasDrawLine(start, end);
            // A snapped end is drawn with the larger snap marker, otherwise with a small circle.
            if (_viewer.IsSnapped)
            {
                renderer.CanvasDrawSnapPoint(end, 12);
            }
            else
            {
                renderer.CanvasDrawCircle(end, 2);
            }
            renderer.CanvasDrawCircle(start, 2);
        }

        public override void CancelEdit()
        {
            _getLengthFunc = null;
        }

        /// <summary>
        /// Multiplies both ScaleX and ScaleY by the factor, so the sign of ScaleY and the pixel
        /// aspect ratio are kept. The layer's world data are set from the top-left of the viewer's
        /// visible extent before the scaled values are saved and the layer is reopened.
        /// </summary>
        private void ImageScaleUpdateWorldFile(TGIS_LayerPixel imageLayer, double scaleFactor)
        {
            if (imageLayer == null || scaleFactor <= 0)
            {
                _logger.Warning("Image layer or scale factor is not valid. Image layer was not scaled.");
                return;
            }

            WorldFile worldFileParameters = imageLayer.ReadWorldFile();
            if (!worldFileParameters.IsValid)
            {
                _logger.Warning("World file is not valid. Image layer was not scaled.");
                return;
            }

            worldFileParameters.ScaleX *= scaleFactor;
            worldFileParameters.ScaleY *= scaleFactor;

            imageLayer.SetWorldData(_viewer.GISViewer.VisibleExtent.XMin, _viewer.GISViewer.VisibleExtent.YMax);

            WorldFile.SaveWorldFile(imageLayer.Path, worldFileParameters);
            imageLayer.ReOpen();
        }
    }
}
