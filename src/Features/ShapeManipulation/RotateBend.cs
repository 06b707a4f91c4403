/*
 * Bends a pipe section interactively around the manipulation centre point. The constructor splits
 * the pipe's vertices, at a distance along its length, into a fixed part and a part to rotate.
 * Each mouse move turns the mouse position into a rotation about the vertical axis at the centre
 * and rebuilds a screen preview. EndEdit writes the bent line back through a RotateBendCommand,
 * applying the matrix left by the latest OnMouseMove. Vertices and the centre are kept in the pipe
 * layer's coordinate system, while mouse positions arrive in the viewer's system.
 */
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Shapes;
using CDLAB.WinCan.SDK.GIS.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TatukGIS.NDK;
using PeldeVex.Features.ReversibleCommands.VxShapeCommands;

namespace PeldeVex.Features.ShapeManipulation
{
    internal class RotateBend : BaseShapeManipulator
    {
        private List<Point3D> _notRotatedPoints;
        /// <summary>
        /// Both vertex lists hold pipe-layer coordinates in their original order. They stay empty
        /// when the split does not fall inside the pipe, and then EndEdit does nothing.
        /// </summary>
        private List<Point3D> _pointsToRotate;
        /// <summary>
        /// The screen-space preview polyline is rebuilt on every mouse move and is null until the
        /// first one.
        /// </summary>
        private List<Point> _renderPoints;
        private Matrix3D _rotationMatrix;

        private Point3D _rotationCenter;
        private TGIS_CSCoordinateSystem _pipeCs;
        private TGIS_Point3D _lastMousePosition;
        private Section _pipeToRotate;
        private bool _rotateUpstream;

        public RotateBend(MAPVXGisViewer viewer, VxConnector vxConnector, TGIS_Point3D manipultionCenterPoint,
            Vector3 baseVector, bool rotateUpstream, Section pipe, double rotationCenterDistance)
            : base(viewer, vxConnector, manipultionCenterPoint, baseVector, null)
        {
            // The centre is converted into the pipe layer's coordinate system, so the rotation and
            // the stored vertices share one system.
            _pipeCs = ((TGIS_ShapeArc)pipe.ExternalItem).Layer.CS;
            var manipulationCenter = viewer.GISViewer.CS.ToCS3D(_pipeCs, _manipulationCenterPoint);

            _rotationCenter = new Point3D(manipulationCenter.X, manipulationCenter.Y, manipulationCenter.Z);

            _notRotatedPoints = new List<Point3D> ();
            _pointsToRotate = new List<Point3D>();

            _rotateUpstream = rotateUpstream;
            _pipeToRotate = pipe;

            var mapPoints = pipe.Shape.Points.ToList();

            var totalLength = pipe.Shape.GetLength();
            // Upstream distances are mirrored. For example, a 50-unit pipe with distance 10 puts
            // the split 40 units from the start.
            rotationCenterDistance = _rotateUpstream ? totalLength - rotationCenterDistance : rotationCenterDistance;

            // A split at or beyond either end leaves both lists empty.
            if (rotationCenterDistance < totalLength && rotationCenterDistance > 0)
            {
                PrepareRotationPoints(mapPoints, rotationCenterDistance);

            }
        }

        public override void EndEdit()
        {
            if (_pointsToRotate.Count < 1)
                return;
            var mapPoints = new List<Point3D>();

            if (_rotateUpstream)
            {
                mapPoints.AddRange(_notRotatedPoints);
                // The centre is skipped when it equals an existing vertex, so the bend vertex is
                // not doubled.
                if (!mapPoints.Contains(_rotationCenter))
                    mapPoints.Add(_rotationCenter);
            }

            // The original vertex order is kept, with the centre as the bend vertex. Upstream this
            // gives fixed, centre, rotated; otherwise it gives rotated, centre, fixed.
            mapPoints.AddRange(_pointsToRotate.Select(x => _rotationMatrix.Transform(x)));

            if (!_rotateUpstream)
            {
                if (!mapPoints.Contains(_rotationCenter))
                    mapPoints.Add(_rotationCenter);

                mapPoints.AddRange(_notRotatedPoints);
            }

            var command = new RotateBendCommand((TGIS_Shape)_pipeToRotate.ExternalItem, _vxConnector, _viewer.MainForm);
            // The new line is passed as WKT; if LineStringShape.Create returns null, null is
            // passed on.
            command.Execute(LineStringShape.Create(mapPoints.ToList())?.ToWKTString());
        }

        public override void OnMouseMove(TGIS_Point3D mouseMapPosition)
        {
            _lastMousePosition = mouseMapPosition;
            double angle = 0;
            var lastMouseVector = new Vector3(_manipulationCenterPoint.X - mouseMapPosition.X, _manipulationCenterPoint.Y - mouseMapPosition.Y, 0);

            // Zero-length vectors leave the angle at 0. Otherwise the signed angle is turned from
            // radians into degrees, so π/2 gives 90.
            if (_baseVector.Magnitude * lastMouseVector.Magnitude != 0)
                angle = Vector3.AngleSigned2D(_baseVector, lastMouseVector) / System.Math.PI * 180;

            _rotationMatrix = new Matrix3D();
            // The rotation is about the Z axis at a centre in pipe-layer coordinates, the same
            // system as the vertices it transforms.
            _rotationMatrix.RotateAt(new Quaternion(new Vector3D(0, 0, 1), angle), _rotationCenter);

            // The preview adds the centre at the joining end, so the rotated part is drawn
            // attached to the bend. Rotated layer points are drawn in the viewer system.
            _renderPoints = new List<Point>();
            if (_rotateUpstream)
                _renderPoints.Add(_viewer.GISViewer.MapToScreen(new TGIS_Point(_manipulationCenterPoint.X, _manipulationCenterPoint.Y)));
            _renderPoints.AddRange(_pointsToRotate.Select( x =>
            {
                var pt = _rotationMatrix.Transform(x);
                var viewerPoint = _pipeCs.ToCS3D(_viewer.GISViewer.CS, new TGIS_Point3D(pt.X, pt.Y, pt.Z));
                return _viewer.GISViewer.MapToScreen(new TGIS_Point(viewerPoint.X, viewerPoint.Y));
            }));
            if (!_rotateUpstream)
                _renderPoints.Add(_viewer.GISViewer.MapToScreen(new TGIS_Point(_manipulationCenterPoint.X, _manipulationCenterPoint.Y)));
        }

        public override void ShowEditingHandles(TGIS_RendererAbstract renderer)
        {
            renderer.CanvasPen.Width = 2;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasPen.Color = TGIS_Color.Red;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;

            var startPoint = _viewer.GISViewer.MapToScreen3D(_manipulationCenterPoint);
            var endPoint = _viewer.GISViewer.MapToScreen3D(_lastMousePosition);

            if (_renderPoints != null)
            {
                for (int i = 0; i < _renderPoints.Count - 1; i++)
                {
                    var point1 = _renderPoints[i];
                    var point2 = _renderPoints[i + 1];
                    renderer.CanvasDrawLine(point1.X, point1.Y, point2.X, point2.Y);
                }
            }
            // The mouse marker is a snap symbol of size 12 while the viewer is snapped, and a
            // circle of size 4 otherwise.
            if (_viewer.IsSnapped)
                renderer.CanvasDrawSnapPoint(endPoint, 12);
            else
                renderer.CanvasDrawCircle(endPoint, 4);

            renderer.CanvasDrawCircle(startPoint, 6);

            // A thin dashed guide is drawn from the centre to the mouse, after which the wide
            // solid pen is restored.
            renderer.CanvasPen.Width = 1;
            renderer.CanvasPen.Style = TGIS_PenStyle.Dash;
            renderer.CanvasDrawLine(startPoint, endPoint);
            renderer.CanvasPen.Width = 2;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
        }

        private void PrepareRotationPoints(List<Point3D> mapPoints, double rotationCenterDistance)
        {
            var pointsAdded = false;
            var currentLenght = 0.0;
            for (int i = 0; i < mapPoints.Count - 1; i++)
            {
                // Until the split is passed, vertices go to the fixed list when rotating upstream
                // and to the rotated list otherwise; after the split it is the other way round.
                if ((_rotateUpstream && !pointsAdded) || (!_rotateUpstream & pointsAdded))
                    _notRotatedPoints.Add(mapPoints[i]);
                else
                    _pointsToRotate.Add(mapPoints[i]);

                // The vertex whose outgoing segment crosses the split is placed before the flag
                // flips. For example, take vertices at 0, 10, 20 and 30 with distance 15, not
                // upstream. Vertices 0 and 10 rotate, the flag flips once the length reaches 20 >
                // 15.05, and vertices 20 and 30 stay fixed.
                if (!pointsAdded)
                {
                    currentLenght += (mapPoints[i] - mapPoints[i + 1]).Length;
                    pointsAdded = currentLenght > rotationCenterDistance + 0.05;  //0.05 is minor tolerance
                }
            }

            // If the accumulated length never exceeds the distance plus 0.05, both lists are
            // cleared and no bend happens.
            if (!pointsAdded)
            {
                _pointsToRotate.Clear();
                _notRotatedPoints.Clear();
            }
            else if (!_rotateUpstream)
            {
                // The loop skips the last vertex. It belongs to the end part: it stays fixed when
                // not rotating upstream and rotates when rotating upstream.
                _notRotatedPoints.Add(mapPoints.Last());
            }
            else if (_rotateUpstream)
            {
                _pointsToRotate.Add(mapPoints.Last());
            }
        }
    }
}
