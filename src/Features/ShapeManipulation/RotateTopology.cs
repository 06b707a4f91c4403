/*
 * Rotates a group of GIS objects about a fixed center point, previews the result while the mouse
 * moves and commits it through the connector when editing ends. The constructor reads the
 * coordinate system of the first object's layer and converts the center into it. It also caches
 * the outline of each Section in viewer coordinates. OnMouseMove turns the mouse position into an
 * angle and builds two rotation matrices: one in layer coordinates, kept for EndEdit, and one in
 * viewer coordinates, used to precompute the screen points that ShowEditingHandles draws. EndEdit
 * asks for confirmation above 20 objects before applying the stored matrix.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;

namespace PeldeVex.Features.ShapeManipulation
{
    class RotateTopology : BaseShapeManipulator
    {
        private const string CLASS_NAME = "WinCanMapVX.Features.ShapeManipulation.RotateTopology";
        private List<List<Point3D>> _baseShapePoints;
        private List<List<System.Drawing.Point>> _renderPoints;
        /// <summary>
        /// Rotation about _rotationCenter in layer coordinates; it is rebuilt on every mouse move
        /// and applied to the objects in EndEdit.
        /// </summary>
        private Matrix3D _rotationMatrix;
        private Point3D _rotationCenter;
        private TGIS_Point3D _lastMousePosition;

        public RotateTopology(MAPVXGisViewer viewer, VxConnector vxConnector, TGIS_Point3D manipultionCenterPoint, Vector3 baseVector, List<IGisObject> shapesToModify)
            : base(viewer, vxConnector, manipultionCenterPoint, baseVector, shapesToModify)
        {
            // The first object's layer decides the coordinate system for all objects, so the list
            // must not be empty.
            var cs = ((TGIS_Layer)((TGIS_Shape)_shapesToModify[0].ExternalItem).Layer).CS;
            var rotationCenter = viewer.GISViewer.CS.ToCS3D(cs, _manipulationCenterPoint);
            _rotationCenter = new Point3D(rotationCenter.X, rotationCenter.Y, rotationCenter.Z);
            _baseShapePoints = new List<List<Point3D>>();
            foreach (var shape in _shapesToModify)
            {
                if (shape is Section section)
                {
                    // Only Section objects get a preview outline; other objects are still passed
                    // on in EndEdit but are not drawn while dragging.
                    _baseShapePoints.Add(new List<Point3D>(GetMapCoordinates(section, cs)));
                }
            }

        }

        public override void EndEdit()
        {
            // Above 20 objects the user must confirm; answering No returns without sending the
            // rotation.
            if (_shapesToModify.Count > 20)
            {
                var title = CDLAB.Core.Translation.Txt(CLASS_NAME, "RoratingMoreThan20ItemsTitle", "Rotating shapes");
                var txt = CDLAB.Core.Translation.Txt(CLASS_NAME, "RoratingMoreThan20ItemsMsg", "You are rotating more that 20 shapes. \nDo you want to proceed?");

                if (System.Windows.Forms.MessageBox.Show(txt, title, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.No)
                {
                    return;
                }
            }

            _vxConnector.TransfromConnected(_shapesToModify, _rotationMatrix);
        }


        public override void OnMouseMove(TGIS_Point3D mouseMapPosition)
        {
            _lastMousePosition = mouseMapPosition;
            var angle = 0.0;

            // The drag vector points from the mouse to the center. The signed angle between it and
            // the base vector is converted from radians to degrees, so π/2 becomes 90.
            Vector3 dragStartVector = new Vector3(_manipulationCenterPoint.X - mouseMapPosition.X, _manipulationCenterPoint.Y - mouseMapPosition.Y, 0);
            // If either vector has zero length, as when the mouse sits on the center, the angle
            // stays 0 and the rotation does nothing.
            if (_baseVector.Magnitude * dragStartVector.Magnitude != 0)
            {
                angle = Vector3.AngleSigned2D(_baseVector, dragStartVector) / System.Math.PI * 180;
            }

            // The same angle is used for both matrices, but the commit matrix pivots on the center
            // in layer coordinates and the preview matrix on the center in viewer coordinates.
            this._rotationMatrix = new Matrix3D();
            this._rotationMatrix.RotateAt(new Quaternion(new Vector3D(0, 0, 1), angle), _rotationCenter);
            var previewMatrix = new Matrix3D();
            previewMatrix.RotateAt(new Quaternion(new Vector3D(0, 0, 1), angle), new Point3D(_manipulationCenterPoint.X, _manipulationCenterPoint.Y, _manipulationCenterPoint.Z));

            // Screen points are recomputed from the unrotated cached outlines on every move, so
            // rotations do not stack up across moves.
            _renderPoints = new List<List<System.Drawing.Point>>();
            foreach (var points in _baseShapePoints)
            {
                _renderPoints.Add(new List<System.Drawing.Point>(points.Select(x =>
                {
                    // Points are rotated in the viewer system and then drawn with MapToScreen,
                    // which takes viewer coordinates.
                    var transformed = previewMatrix.Transform(x);
                    return _viewer.GISViewer.MapToScreen(new TGIS_Point(transformed.X, transformed.Y));
                })));
            }

        }

        public override void ShowEditingHandles(TGIS_RendererAbstract renderer)
        {
            renderer.CanvasPen.Width = 2;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasPen.Color = TGIS_Color.Red;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;
            var rotationCenter = _viewer.GISViewer.MapToScreen3D(_manipulationCenterPoint);
            var rotationEnd = _viewer.GISViewer.MapToScreen3D(_lastMousePosition);

            // Preview outlines exist only after the first mouse move.
            if (_renderPoints != null)
            {
                foreach (var points in _renderPoints)
                {
                    // Consecutive points are joined, so each outline is drawn as an open polyline.
                    for (int i = 0; i < points.Count - 1; i++)
                    {
                        var point1 = points[i];
                        var point2 = points[i + 1];
                        renderer.CanvasDrawLine(point1.X, point1.Y, point2.X, point2.Y);
                    }
                }
            }

            if (_viewer.IsSnapped)
            {
                renderer.CanvasDrawSnapPoint(rotationEnd, 12);
            }
            else
            {
                renderer.CanvasDrawCircle(rotationEnd, 4);
            }

            // The center gets a larger circle and a dashed line to the mouse shows the rotation
            // arm; the pen is reset to 2-pixel solid afterward.
            renderer.CanvasDrawCircle(rotationCenter, 6);
            renderer.CanvasPen.Width = 1;
            renderer.CanvasPen.Style = TGIS_PenStyle.Dash;
            renderer.CanvasDrawLine(rotationCenter, rotationEnd);
            renderer.CanvasPen.Width = 2;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
        }

        private IEnumerable<Point3D> GetMapCoordinates(Section section, TGIS_CSCoordinateSystem cs)
        {
            // When the layer already uses the viewer's coordinate system, the points are returned
            // unchanged. Otherwise each point is converted from the layer system to the viewer
            // system, lazily, as the result is enumerated.
            if (cs == _viewer.GISViewer.CS)
            {
                return section.Shape?.Points;
            }

            var viewerCs = _viewer.GISViewer.CS;
            var points = section.Shape?.Points.Select((x) =>
            {
                var point = new TGIS_Point3D(x.X, x.Y, x.Z);
                point = cs.ToCS3D(viewerCs, point);
                return new Point3D(point.X, point.Y, point.Z);
            });

            return points;
        }
    }
}
