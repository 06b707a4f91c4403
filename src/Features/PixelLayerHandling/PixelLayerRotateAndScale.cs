/*
 * Lets the user resize a raster layer by dragging its edges or corners on the map, then writes the
 * result to the layer's world file. Hovering picks a resize mode from the edges near the pointer
 * and shows a matching cursor. A click fixes that mode and resets the working corners, and mouse
 * moves change the grabbed corner coordinates, kept to the image's aspect ratio while Shift is
 * held. EndEdit turns the working rectangle into a new world-file origin and pixel sizes, reloads
 * the layer and clears the mode.
 */
using System;
using TatukGIS.NDK;
using System.Drawing;
using System.Windows.Forms;
using CDLAB.WinCan.SDK.GIS.GIS;

namespace PeldeVex.Features.PixelLayerHandling
{
    class PixelLayerRotateAndScale : PixelLayerBaseManipulator
    {
        /// <summary>
        /// Flags let an edge grab and a corner grab share one value: a corner is the union of one
        /// horizontal and one vertical edge flag.
        /// </summary>
        [Flags]
        private enum Mode
        {
            None = 0,
            Rotate = 1,
            ResizeLeft = 2,
            ResizeRight = 4,
            ResizeTop = 8,
            ResizeBottom = 16,

            ResizeTopLeft = ResizeLeft | ResizeTop,
            ResizeTopRight = ResizeRight | ResizeTop,
            ResizeBottomLeft = ResizeLeft | ResizeBottom,
            ResizeBottomRight = ResizeRight | ResizeBottom
        }

        /// <summary>
        /// Current drag mode. It is None between drags, which is what lets OnMouseOver preview
        /// cursors.
        /// </summary>
        Mode _mode;

        public PixelLayerRotateAndScale(MAPVXGisViewer viewer, TGIS_LayerPixel layer, bool shouldScale) : base(viewer, layer)
        {
        }

        /// <summary>
        /// Both working corners are converted into the layer's own CS, then the minimum and maximum
        /// are taken per axis so a rectangle dragged past itself still gives positive sizes. For
        /// corners (10, 50) and (30, 20) on a 200 by 300 pixel image, X spans 10..30 and Y spans
        /// 20..50. The pixel sizes are then 20/200 = 0.1 and 30/300 = 0.1, and the origin is (10,
        /// 50).
        /// </summary>
        public override void EndEdit()
        {
            TGIS_Point modifiedTopLeftPointCS =  _viewer.GISViewer.CS.ToCS(_layer.CS, _modifiedTopLeftPoint);
            TGIS_Point modifiedBottomRightPointCS =  _viewer.GISViewer.CS.ToCS(_layer.CS, _modifiedBottomRightPoint);

            double maxX = modifiedTopLeftPointCS.X;
            double minX = modifiedTopLeftPointCS.X;
            double maxY = modifiedTopLeftPointCS.Y;
            double minY = modifiedTopLeftPointCS.Y;
            if (modifiedBottomRightPointCS.X < minX)
            {
                minX = modifiedBottomRightPointCS.X;
            }
            else
            {
                maxX = modifiedBottomRightPointCS.X;
            }
            if (modifiedBottomRightPointCS.Y < minY)
            {
                minY = modifiedBottomRightPointCS.Y;
            }
            else
            {
                maxY = modifiedBottomRightPointCS.Y;
            }
            double xDistance = Math.Abs(maxX - minX);
            double yDistance = Math.Abs(maxY - minY);
            double xScale = xDistance / _layer.BitWidth;
            double yScale = yDistance / _layer.BitHeight;

            // The world-file origin is the top-left corner (min X, max Y). ScaleY is negative
            // because raster rows run downward while map Y runs upward.
            WorldFile worldFile = new WorldFile
            {
                TopLeftX = minX,
                TopLeftY = maxY,
                ScaleX = xScale,
                ScaleY = -yScale
            };

            // The layer is reopened so it reads the saved world file, and the cached corners are
            // recomputed from it before the mode is cleared.
            WorldFile.SaveWorldFile(_layer.Path, worldFile);
            _layer.ReOpen();
            SetLayerCornerPoints();
            _mode = Mode.None;
        }

        /// <summary>
        /// While Shift is held, the pointer is constrained before the working corners are moved.
        /// </summary>
        public override void OnMouseMove(TGIS_Point3D mouseMapPosition)
        {
            if (IsShiftKeyActive())
            {
                mouseMapPosition = SnapToAspectRatio(mouseMapPosition);
            }
            MoveShapePoint(mouseMapPosition);
        }

        /// <summary>
        /// Each flag in the mode moves one coordinate: left and top edit the working top-left
        /// corner, and right and bottom edit the working bottom-right corner. With Mode.None
        /// nothing changes.
        /// </summary>
        private void MoveShapePoint(TGIS_Point3D mouseMapPosition)
        {
            if (_mode.HasFlag(Mode.ResizeLeft))
            {
                _modifiedTopLeftPoint.X = mouseMapPosition.X;
            }
            if (_mode.HasFlag(Mode.ResizeRight))
            {
                _modifiedBottomRightPoint.X = mouseMapPosition.X;
            }
            if (_mode.HasFlag(Mode.ResizeTop))
            {
                _modifiedTopLeftPoint.Y = mouseMapPosition.Y;
            }
            if (_mode.HasFlag(Mode.ResizeBottom))
            {
                _modifiedBottomRightPoint.Y = mouseMapPosition.Y;
            }
        }

        /// <summary>
        /// Applies only to corner drags, since HasFlag on a combined value needs both bits set. It
        /// keeps the height/width ratio of the original corners by deriving Y from the horizontal
        /// distance to the fixed opposite corner. Example: an image 200 wide and 100 tall gives a
        /// ratio of 0.5. Dragging bottom-right with the working top-left at (0, 100) and the
        /// pointer at X = 300 gives xDiff = 300 and Y = 100 - 150 = -50.
        /// </summary>
        private TGIS_Point3D SnapToAspectRatio(TGIS_Point3D mouseMapPosition)
        {
            if(!(_mode.HasFlag(Mode.ResizeTopLeft) ||
                _mode.HasFlag(Mode.ResizeTopRight) ||
                _mode.HasFlag(Mode.ResizeBottomLeft) ||
                _mode.HasFlag(Mode.ResizeBottomRight)))
            {
                return mouseMapPosition;
            }
            var imageXDistance = _bottomRightPoint.X - _topLeftPoint.X;
            var imageYDistance = _topLeftPoint.Y - _bottomRightPoint.Y;
            var ratio = imageYDistance / imageXDistance;
            // A zero or inverted original size leaves the pointer unchanged.
            if (imageYDistance <= 0 || imageXDistance <= 0)
            {
                return mouseMapPosition;
            }

            // The fixed opposite X is the right edge when the left edge is dragged, and the left
            // edge otherwise.
            var xDiff = Math.Abs((_mode.HasFlag(Mode.ResizeLeft) ? _modifiedBottomRightPoint.X : _modifiedTopLeftPoint.X) - mouseMapPosition.X);
            mouseMapPosition.Y = _mode.HasFlag(Mode.ResizeTop) ? xDiff * ratio + _modifiedBottomRightPoint.Y : mouseMapPosition.Y;
            mouseMapPosition.Y = _mode.HasFlag(Mode.ResizeBottom) ? _modifiedTopLeftPoint.Y - xDiff * ratio : mouseMapPosition.Y;

            return mouseMapPosition;
        }

        /// <summary>
        /// Starts a drag by fixing the mode under the pointer, and restarts from the current layer
        /// corners, discarding any earlier unsaved working changes.
        /// </summary>
        public override void OnMouseClick(MouseEventArgs args)
        {
            _mode = GetModeToStart(args);
            _viewer.GISViewer.CursorForSelect = _viewer.GISViewer.Cursor = GetCursor(_mode);
            _modifiedTopLeftPoint = _topLeftPoint;
            _modifiedBottomRightPoint = _bottomRightPoint;
        }

        /// <summary>
        /// Only previews the cursor; the mode itself is not changed here.
        /// </summary>
        public override void OnMouseOver(MouseEventArgs args)
        {
            if (_mode == Mode.None)
            {
                _viewer.GISViewer.Cursor = GetCursor(GetModeToStart(args));
            }
        }

        /// <summary>
        /// The hit tolerance is 7 divided by the viewer zoom, so it is measured in map units and
        /// varies with zoom. Right is tested before left and bottom before top, so on an image
        /// narrower than the tolerance the right or bottom edge wins. One horizontal and one
        /// vertical hit combine into a corner mode.
        /// </summary>
        private Mode GetModeToStart(MouseEventArgs args)
        {
            double cursorAreaRadius = 7 / _viewer.GISViewer.Zoom;
            var retMode = Mode.None;
            var mousePosition = _viewer.GISViewer.ScreenToMap(args.Location);
            if (GetRightSide().Distance(mousePosition, cursorAreaRadius) < cursorAreaRadius)
            {
                retMode |= Mode.ResizeRight;
            }
            else if(GetLeftSide().Distance(mousePosition, cursorAreaRadius) < cursorAreaRadius)
            {
                retMode |= Mode.ResizeLeft;
            }
            if(GetBottomSide().Distance(mousePosition, cursorAreaRadius) < cursorAreaRadius)
            {
                retMode |= Mode.ResizeBottom;
            }
            else if (GetTopSide().Distance(mousePosition, cursorAreaRadius) < cursorAreaRadius)
            {
                retMode |= Mode.ResizeTop;
            }
            return retMode;
        }

        /// <summary>
        /// Maps each single-edge or corner mode to the matching resize cursor. None, or any other
        /// combination, falls back to the default cursor.
        /// </summary>
        private System.Windows.Forms.Cursor GetCursor(Mode mode)
        {
            switch (mode)
            {
                case Mode.ResizeTopLeft:
                case Mode.ResizeBottomRight:
                    return Cursors.SizeNWSE;
                case Mode.ResizeTopRight:
                case Mode.ResizeBottomLeft:
                    return Cursors.SizeNESW;
                case Mode.ResizeLeft:
                case Mode.ResizeRight:
                    return Cursors.SizeWE;
                case Mode.ResizeTop:
                case Mode.ResizeBottom:
                    return Cursors.SizeNS;
                default:
                    return Cursors.Default;
            }
        }

        /// <summary>
        /// The edge shapes are built from the layer's current raster corners in the reference
        /// viewer CS, not from the working corners. Hit tests therefore use the image as last
        /// saved.
        /// </summary>
        private TGIS_Shape GetLeftSide()
        {
            TGIS_CSCoordinateSystem coordinateSys = _layer.Viewer.Ref.CS;
            var shape = new TGIS_ShapePolygon();
            shape.AddPart();
            shape.AddPoint(_layer.RasterToMap(new Point(0, 0), coordinateSys));
            shape.AddPoint(_layer.RasterToMap(new Point(0, _layer.BitHeight), coordinateSys));
            return shape;
        }

        private TGIS_Shape GetRightSide()
        {
            TGIS_CSCoordinateSystem coordinateSys = _layer.Viewer.Ref.CS;
            var shape = new TGIS_ShapePolygon();
            shape.AddPart();
            shape.AddPoint(_layer.RasterToMap(new Point(_layer.BitWidth, 0), coordinateSys));
            shape.AddPoint(_layer.RasterToMap(new Point(_layer.BitWidth, _layer.BitHeight), coordinateSys));
            return shape;
        }

        private TGIS_Shape GetTopSide()
        {
            TGIS_CSCoordinateSystem coordinateSys = _layer.Viewer.Ref.CS;
            var shape = new TGIS_ShapePolygon();
            shape.AddPart();
            shape.AddPoint(_layer.RasterToMap(new Point(0, 0), coordinateSys));
            shape.AddPoint(_layer.RasterToMap(new Point(_layer.BitWidth, 0), coordinateSys));
            return shape;
        }

        private TGIS_Shape GetBottomSide()
        {
            TGIS_CSCoordinateSystem coordinateSys = _layer.Viewer.Ref.CS;
            var shape = new TGIS_ShapePolygon();
            shape.AddPart();
            shape.AddPoint(_layer.RasterToMap(new Point(_layer.BitWidth, _layer.BitHeight), coordinateSys));
            shape.AddPoint(_layer.RasterToMap(new Point(0, _layer.BitHeight), coordinateSys));
            return shape;
        }

        /// <summary>
        /// Reads modifier state through the WPF keyboard API, so any combination that includes
        /// Shift counts.
        /// </summary>
        private bool IsShiftKeyActive()
        {
            return (System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) > 0;
        }
    }
}
