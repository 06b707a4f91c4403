/*
 * Finishes and previews interactive map edits on the viewer's selection layer: shifting, moving or
 * rotating everything, rotating and scaling one shape, snapping onto observations and drawing
 * rectangles. The preview methods rebuild EditShape from m_EditShapeBase on each mouse move. The
 * end methods measure the edit from the anchor _shapeManipulationPoint3D to the cursor
 * _lastMapPosition, usually after converting both from the viewer's coordinate system into the
 * layer's. Shapes whose TagPointer holds a WinCan object (Section, Node) are committed through VX
 * commands or update batches on VxConnector. The shift, move-all, rotate-all and rotate-shape end
 * methods first stop with a message when VX is not connected. Shapes on other layers go through
 * the layer commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CDLAB.Core;
using CDLAB.Net.Enums;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Shapes;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;
using PeldeVex.Classes;
using PeldeVex.Features.ReversibleCommands.LayerShapeCommands;
using PeldeVex.Features.ReversibleCommands.VxShapeCommands;
using PeldeVex.Integration.VX;

namespace PeldeVex
{
    public partial class MAPVXGisViewer
    {

        /// <summary>
        /// Commits a drag of the edited shape. A successful snap onto an observation replaces the
        /// plain shift. Otherwise the offset is measured in the layer's coordinate system and
        /// applied with ShiftVxCommand.
        /// </summary>
        private void ShiftEnd()
        {
            // Only WinCan layers and pixel layers continue on the VX path. Any other layer is
            // shifted locally as ordinary selected layer shapes.
            if (!VxLayersHandler.IsWinCanLayer(SelectionLayer) && !(SelectionLayer is TGIS_LayerPixel))
            {
                ShapeLayerShiftEnd();
                return;
            }

            if (!VxConnector.IsConnected)
            {
                System.Windows.Forms.MessageBox.Show(MissingVXConnectionMessage);
                return;
            }

            if (m_EditShapeBase == null)
                return;

            // If DoSnap moves the section and sends it, the shift is already done. DoSnap falls
            // through to the plain shift when the source is not a section, the target is not an
            // observation, or either side has no model shape.
            if (IsSnapped)
            {
                if (DoSnap(m_EditShapeBase, _editShapeBaseSnapPointIndex, LastSnappedShape, 0))
                    return;
            }

            // Both drag points are in viewer map coordinates. Converting them first makes the
            // shift vector use the layer's units.
            TGIS_Point3D localStartPos =
                this.GISViewer.CS.ToCS3D(this.SelectionLayer.CS, this._shapeManipulationPoint3D);
            TGIS_Point3D localEndPos =
                this.GISViewer.CS.ToCS3D(this.SelectionLayer.CS, this._lastMapPosition);

            // An end position with Z of zero is treated as having no height, so the start Z is
            // kept. For example, a start Z of 12.3 and an end Z of 0 give dz 0, a purely
            // horizontal shift.
            if (_lastMapPosition.Z == 0)
                localEndPos.Z = localStartPos.Z;

            Vector3D vector3D = new Vector3D(localEndPos.X - localStartPos.X,
                localEndPos.Y - localStartPos.Y, localEndPos.Z - localStartPos.Z);
            // A click without movement gives a zero-length vector, and nothing is sent.
            if (vector3D.Length > 0.0)
            {
                ShiftVxCommand command = new ShiftVxCommand(m_EditShapeBase, LastSnappedShape, VxConnector, vector3D, MainForm);
                command.Execute();

                // Nodes always get their laterals reconnected to observations, but sections only
                // when they are of lateral type.
                if (m_EditShapeBase.TagPointer is Node node)
                    this.ConnectLateralWithObservation(node);
                else if (m_EditShapeBase.TagPointer is Section section)
                {
                    if (section.IsLateralType)
                    {
                        ConnectLateralWithObservation(section);
                    }

                    // Unless the section is snapped to an RTK-flagged observation, the moved
                    // shape's confidence is set to RtkGpsWithoutInertialMeasurementUnit.
                    if (!Is3DShapeSnappedToObservation(section))
                    {
                        m_EditShapeBase.SetConfidence(MeasurementType.RtkGpsWithoutInertialMeasurementUnit);
                    }
                }
            }
        }

        /// <summary>
        /// Shifts every VX shape by one drag vector in a single command. Unlike ShiftEnd, the end Z
        /// is used as converted, without replacing a zero Z.
        /// </summary>
        private void MoveAllEnd()
        {
            if (m_EditShapeBase == null)
                return;

            if (!VxConnector.IsConnected)
            {
                System.Windows.Forms.MessageBox.Show(MissingVXConnectionMessage);
                return;
            }

            TGIS_Point3D localStartPos =
                this.GISViewer.CS.ToCS3D(this.SelectionLayer.CS, this._shapeManipulationPoint3D);
            TGIS_Point3D localEndPos =
                this.GISViewer.CS.ToCS3D(this.SelectionLayer.CS, this._lastMapPosition);
            Vector3D vector3D = new Vector3D(localEndPos.X - localStartPos.X,
                localEndPos.Y - localStartPos.Y, localEndPos.Z - localStartPos.Z);

            ShiftAllVxShapesCommand command = new(VxConnector, vector3D);
            command.Execute();

            // The command always runs, but it is added to the undo history only when the
            // GisWorkFlow module is licensed.
            if (WinCan_MapLicence.HaveLiceseFor(Modules.GisWorkFlow))
                MainForm.UndoManager.Add(command);
        }

        /// <summary>
        /// Preview for moving everything: the preview is translated by the vector from the drag's
        /// screen start, mapped to map coordinates, to the cursor. A default (unset) anchor means
        /// no drag is in progress.
        /// </summary>
        private void RotateAllMoving()
        {
            if (m_EditShapeBase == null || _shapeManipulationPoint3D.Equals(new TGIS_Point3D()))
                return;

            TGIS_Point3D fromPosition = this.GISViewer.ScreenToMap3D(this._screenStartPosition);
            Vector3D vector3D = new Vector3D(this._lastMapPosition.X - fromPosition.X,
                this._lastMapPosition.Y - fromPosition.Y, this._lastMapPosition.Z - fromPosition.Z);
            // Restoring the base geometry on every move keeps the translation relative to the drag
            // start instead of adding up across mouse events.
            this.EditShape.CopyGeometry(m_EditShapeBase);
            if (vector3D.Length != 0.0)
                this.EditShape.Translate(vector3D.X, vector3D.Y, vector3D.Z);

            GISViewer.InvalidateTopmost();
        }

        /// <summary>
        /// Commits a rotate-all edit. It passes the anchor as the centre, plus point 0 of part 0
        /// before the edit (base shape) and after it (preview), to RotateAllVxShapesCommand.
        /// </summary>
        private void RotateAllEnd()
        {
            if (m_EditShapeBase == null || _shapeManipulationPoint3D.Equals(new TGIS_Point3D()))
                return;

            if (!VxConnector.IsConnected)
            {
                System.Windows.Forms.MessageBox.Show(MissingVXConnectionMessage);
                return;
            }

            CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension.Point3D midPoint = _shapeManipulationPoint3D.GetPoint3D();

            // The same vertex taken from the base and from the preview gives the from and to
            // positions of the rotation.
            var mapEndPoints = m_EditShapeBase.GetPoint3D(0, 0);
            CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension.Point3D mapEndPointsFrom = mapEndPoints.GetPoint3D();

            var mapEndPointsTo = EditShape.GetPoint3D(0, 0);

            CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension.Point3D consortiumEndPointsTo = mapEndPointsTo.GetPoint3D();

            RotateAllVxShapesCommand command = new(VxConnector, SelectionLayer as TGIS_LayerVector, midPoint, mapEndPointsFrom, consortiumEndPointsTo);
            command.Execute();

            if (WinCan_MapLicence.HaveLiceseFor(Modules.GisWorkFlow))
                MainForm.UndoManager.Add(command);
        }


        /// <summary>
        /// Snaps one section vertex exactly onto an observation vertex and sends the result to VX.
        /// It returns true only when a batch was sent. The rendered shape is moved only
        /// temporarily, and the model shape carries the lasting change.
        /// </summary>
        bool DoSnap(TGIS_Shape snapSource, int sourcePointIndex, TGIS_Shape snapTarget, int targetPointIndex)
        {
            if (snapSource.TagPointer is Section section)
            {
                if (snapTarget.TagPointer is Observation observation)
                {
                    // Rendered vertex indices can differ from model indices, so the rendered index
                    // is mapped first. The target index is used on the observation's model points
                    // directly.
                    int modelPointIndex = RenderedShapeGeometry.GetModelPointIndex(section, sourcePointIndex);
                    if (!(section.Shape?.Points.ElementAt(modelPointIndex) is { } p1)) return false;
                    if (!(observation.Shape?.Points.ElementAt(targetPointIndex) is { } p2)) return false;

                    // Both points are converted from layer to viewer coordinates, so dx, dy and dz
                    // are in the same units as the rendered snapSource.
                    TGIS_Point3D point2 = GISViewer.CS.FromCS3D(SelectionLayer.CS, new TGIS_Point3D(p1.X, p1.Y, p1.Z));
                    TGIS_Point3D point = GISViewer.CS.FromCS3D(SelectionLayer.CS, new TGIS_Point3D(p2.X, p2.Y, p2.Z));

                    double dx = point.X - point2.X;
                    double dy = point.Y - point2.Y;
                    double dz = point.Z - point2.Z;
                    // The rendered shape is moved before the lateral reconnection and the
                    // confidence check, so they see the snapped position. It is moved back by the
                    // negated delta before the batch is sent.
                    snapSource.Translate(dx, dy, dz);

                    if (section.IsLateralType)
                        ConnectLateralWithObservation(section);

                    // update model shape
                    var modelShape = RenderedShapeGeometry.GetModelShape(snapSource);
                    // Moving the whole model shape keeps its form. The snapped model vertex is
                    // then set to the observation's own point p2.
                    modelShape?.Move(new Vector3D(dx, dy, dz));
                    // replace point
                    modelShape?.ReplacePoint(modelPointIndex, p2);

                    if (!Is3DShapeSnappedToObservation(section))
                    {
                        snapSource.SetConfidence(MeasurementType.RtkGpsWithoutInertialMeasurementUnit);
                        if (modelShape != null)
                            modelShape.Measurement = MeasurementType.RtkGpsWithoutInertialMeasurementUnit;
                    }

                    var matrix = new Matrix3D();
                    matrix.Translate(new Vector3D(dx, dy, dz));
                    // The translation matrix lets HandleFeature build the batch for dependent
                    // objects. The section's new WKT is appended so that one send carries all
                    // updates.
                    UpdateBatch updates = (UpdateBatch)VxConnector.HandleFeature(FeatureType.RotateAndScale, section, matrix);
                    updates.AddItem(CDLAB.WinCan.MQ.EntityType.Section,
                        new Dictionary<string, object?>
                        {
                            ["OBJ_PK"] = section.Id,
                            ["OBJ_Shape_WKT"] = modelShape?.ToWKTString()
                        });

                    snapSource.Translate(-dx, -dy, -dz);

                    VxConnector.SendBatchToWinCanVX(updates);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts a plain layer-shape drag at the cursor. A shape that was not yet selected becomes
        /// the sole selection, as an editable shape.
        /// </summary>
        private void ShapeLayerShiftStart()
        {
            m_EditShapeBase = Selection.SelectLocalizeLayer(this.GISViewer.ScreenToMap(this._lastScreenPosition));
            if (m_EditShapeBase == null)
                return;

            if (!m_EditShapeBase.IsSelected)
            {
                Selection.DeselectAll(false);

                m_EditShapeBase = m_EditShapeBase.MakeEditable();
                m_EditShapeBase.IsSelected = true;
            }

            EditShape = new TGIS_ShapeArc();
            EditShape = m_EditShapeBase.CloneGeometry();
            // The anchor is the shape point nearest the cursor, so later drag vectors are measured
            // from a point on the shape.
            _shapeManipulationPoint3D = m_EditShapeBase.GetNearestPoint3D(_lastMapPosition);
            m_ShowEditingHandles = true;

            this.GISViewer.Update();
        }

        /// <summary>
        /// Uses the edited shape's own layer coordinate system rather than SelectionLayer. The same
        /// vector is applied to every selected shape in one ShiftLayerCommand.
        /// </summary>
        private void ShapeLayerShiftEnd()
        {
            if (m_EditShapeBase == null)
                return;

            TGIS_Point3D localStartPos =
                this.GISViewer.CS.ToCS3D(this.m_EditShapeBase.Layer.CS, this._shapeManipulationPoint3D);
            TGIS_Point3D localEndPos =
                this.GISViewer.CS.ToCS3D(this.m_EditShapeBase.Layer.CS, this._lastMapPosition);

            if (_lastMapPosition.Z == 0)
                localEndPos.Z = localStartPos.Z;

            ShiftLayerCommand command = new(Selection.SelectedShapesEnumerator.ToArray(), new Vector3D(localEndPos.X - localStartPos.X,
            localEndPos.Y - localStartPos.Y, localEndPos.Z - localStartPos.Z), MainForm);
            command.Execute();
        }

        /// <summary>
        /// True only with snapping on, the snap layer named WinCan_Observations, and a section
        /// shape with at least one of the four RTK measurement flags.
        /// </summary>
        bool Is3DShapeSnappedToObservation(Section section)
        {
            return IsSnapped && ((TGIS_LayerVector)GISViewer.Editor.SnapLayer).Name == "WinCan_Observations" &&
                   section.Shape != null &&
                   (section.Shape.Measurement.HasFlag(MeasurementType.GprsRtkWithIssues) ||
                    section.Shape.Measurement.HasFlag(MeasurementType.LocalRtkWithIssues) ||
                    section.Shape.Measurement.HasFlag(MeasurementType.GprsRtkWithoutIssues) ||
                    section.Shape.Measurement.HasFlag(MeasurementType.LocalRtkWithoutIssues));
        }
        
        /// <summary>
        /// Previews an axis-aligned rectangle from the anchor to the cursor. This happens only on
        /// vector layers that support arc shapes.
        /// </summary>
        private void DrawRectangleTemporaryShape()
        {
            TGIS_LayerVector layer = this.SelectionLayer as TGIS_LayerVector;
            if (layer == null || !layer.SupportedShapes.HasFlag(TGIS_ShapeType.Arc))
                return;

            TGIS_Point3D mapEndPosition = this._lastMapPosition;
            // The exact comparison means Shift alone squares the rectangle, while Shift combined
            // with another modifier does not.
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
            {
                var xDiff = this._shapeManipulationPoint3D.X - mapEndPosition.X;
                var xAbsDiff = Math.Abs(xDiff);
                var yDiff = this._shapeManipulationPoint3D.Y - mapEndPosition.Y;
                var yAbsDiff = Math.Abs(yDiff);

                if (xAbsDiff > yAbsDiff)
                {
                    // Example: start (0,0), end (4,-1) gives xAbsDiff 4 and yDiff 1, so Y becomes
                    // -4 and the corner becomes (4,-4).
                    mapEndPosition.Y = this._shapeManipulationPoint3D.Y + xAbsDiff * (yDiff > 0 ? -1 : +1);
                }
                else
                {
                    // Example: start (0,0), end (1,-3) gives yAbsDiff 3 and xDiff -1, so X becomes
                    // 3 and the corner becomes (3,-3).
                    mapEndPosition.X = this._shapeManipulationPoint3D.X + yAbsDiff * (xDiff > 0 ? -1 : +1);
                }
            }

            m_ShowEditingHandles = true;
            // The polygon is closed by repeating the anchor as its fifth point. The two side
            // corners take the mean Z of the anchor and the cursor.
            this.EditShape = new TGIS_ShapePolygon();
            this.EditShape.AddPart(); // This is required!
            this.EditShape.AddPoint3D(this._shapeManipulationPoint3D);
            this.EditShape.AddPoint3D(new TGIS_Point3D(mapEndPosition.X, this._shapeManipulationPoint3D.Y, 
                (this._shapeManipulationPoint3D.Z + mapEndPosition.Z) / 2));
            this.EditShape.AddPoint3D(mapEndPosition);
            this.EditShape.AddPoint3D(new TGIS_Point3D(this._shapeManipulationPoint3D.X, mapEndPosition.Y, 
                (this._shapeManipulationPoint3D.Z + mapEndPosition.Z) / 2));
            this.EditShape.AddPoint3D(this._shapeManipulationPoint3D);

            this.GISViewer.InvalidateTopmost();
        }

        /// <summary>
        /// Commits the drawn rectangle. On the manholes layer (a section layer may be switched to
        /// the node layer first) it becomes a node via DrawNode. Any other layer gets a
        /// DrawRectangleLayerCommand.
        /// </summary>
        private void DrawRectangleEnd()
        {
            TGIS_LayerVector layer = (TGIS_LayerVector)this.SelectionLayer;
            layer = IfSectionLayerChangeSelectionToNodeLayer(layer);

            if (EditShape == null || (layer == null))
                return;

            if (layer.Name == "WinCan_Manholes")
            {
                TGIS_Point3D localStartPos = EditShape.GetFirstPoint3D();
                TGIS_Point3D startPosition = GISViewer.CS.ToCS3D(layer.CS, localStartPos);
                double zCorrection = 0;
                // A start with Z of zero can gain a Z from the coordinate conversion. That Z is
                // kept as zCorrection and removed from the start. Example: converted Z 0.4 and
                // node position Z 2.0 give a translation dz of 2.0 - 0 - 0.4 = 1.6.
                if (localStartPos.Z == 0)
                {
                    zCorrection = startPosition.Z;
                    startPosition.Z = 0.0;
                }

                startPosition = startPosition.RoundCoordinates(VxConnector?.Project);
                DrawNode(startPosition, (depth, position) =>
                                   {
                                       // When the coordinate systems match, EditShape itself is
                                       // translated rather than a reprojected copy.
                                       var t = layer.CS == this.GISViewer.CS
                                           ? EditShape
                                           : TGIS_Utils.GisCreateReprojectedShape(EditShape, this.GISViewer.CS, layer.CS);
                                       t.Translate(position.X - startPosition.X, position.Y - startPosition.Y,
                                           position.Z - startPosition.Z - zCorrection);
                                       return t;
                                   });

                return;
            }

            DrawRectangleLayerCommand command = new(layer, MainForm, EditShape);
            command.Execute();
        }

        /// <summary>
        /// Picks the rotation point, from Tools.GetPointToRotateAround for each end node of the
        /// section, that lies nearest in XY to the given point. References that are not Nodes and
        /// results that are not Point3D are skipped. A default Point3D argument is returned
        /// unchanged.
        /// </summary>
        private Point3D GetPointToRotateSectionAround(Section section, Point3D pointNearbyRotationCenter)
        {
            var nearestCentroid = new[]
                {
                    VxConnector.GetGisObject(section.FromNodeReference),
                    VxConnector.GetGisObject(section.ToNodeReference)
                }
                .OfType<Node>()
                .Select(n => Tools.GetPointToRotateAround(section, n))
                .OfType<Point3D>()
                .OrderBy(centroid => (new Point3D(centroid.X, centroid.Y, 0) - new Point3D(pointNearbyRotationCenter.X, pointNearbyRotationCenter.Y, 0)).Length)
                .FirstOrDefault();

            // With no candidate, nearestCentroid holds FirstOrDefault's default.
            if (pointNearbyRotationCenter == new Point3D())
            {
                return pointNearbyRotationCenter;
            }
            return nearestCentroid;
        }

        /// <summary>
        /// Previews rotation, and optionally scaling, about the anchor. The angle is the signed XY
        /// angle between the start vector and the current anchor-to-cursor vector. It is kept
        /// unchanged while either vector has zero length.
        /// </summary>
        private void RotateTemporaryShape(bool scale)
        {
            Vector3 mapEndPosition = new Vector3(_shapeManipulationPoint3D.X - _lastMapPosition.X, _shapeManipulationPoint3D.Y - _lastMapPosition.Y, 0);
            if (_rotateStartVector.Magnitude * mapEndPosition.Magnitude != 0)
            {
                _rotationAngleRadians = Vector3.AngleSigned2D(_rotateStartVector, mapEndPosition);
            }

            if (EditShape.TagPointer != null)
            {
                if (EditShape.TagPointer is Section section)
                {
                    // For sections, the anchor is replaced by the nearest end-node rotation point.
                    // Later moves therefore measure from that point.
                    var point = GetPointToRotateSectionAround(section, _shapeManipulationPoint3D.GetPoint3D());
                    _shapeManipulationPoint3D = point.GetTGIS_Point3D();
                }
            }

            this.EditShape.CopyGeometry(m_EditShapeBase);
            if (_rotationAngleRadians != 0)
                this.EditShape.Rotate(_shapeManipulationPoint3D, _rotationAngleRadians);
            if (scale)
            {
                // The scale factor is the current length over the start length. For example, 15 /
                // 10 = 1.5 enlarges the preview by half about the anchor.
                var scaleFactor = mapEndPosition.Magnitude / _rotateStartVector.Magnitude;
                if (scaleFactor != 1)
                {
                    this.EditShape.Scale(_shapeManipulationPoint3D, scaleFactor);
                }
            }
            GISViewer.InvalidateTopmost();
        }

        /// <summary>
        /// Dispatches the end of a single-shape rotation. Sections use RotateSectionEnd, or the
        /// matrix method when the OldRotationMethod setting is true. Nodes use RotateNodeEnd. Other
        /// WinCan objects are left alone, and non-WinCan shapes use RotateLayerCommand with the
        /// base and preview shapes.
        /// </summary>
        private void RotateShapeEnd()
        {
            if (m_EditShapeBase.TagPointer is IGisObject entity)
            {
                if (!VxConnector.IsConnected)
                {
                    System.Windows.Forms.MessageBox.Show(MissingVXConnectionMessage);
                    return;
                }

                if (m_EditShapeBase.TagPointer is Section section)
                {
                    if (clsAppConfig.GetBool(clsAppConfig.SecGeneral, "OldRotationMethod", false))
                    {
                        clsLogging.WriteForcedMsg(clsLogging.enmMsgTypes.Debug, CLASS_NAME, "RotateShapeEnd",
                            "using old rotation mehod");
                        RotateSectionEnd_old(m_EditShapeBase);
                        return;
                    }
                    RotateSectionEnd(m_EditShapeBase);
                    return;
                }

                if (m_EditShapeBase.TagPointer is Node node)
                {
                    RotateNodeEnd(node);
                    return;
                }

            }
            else
            {
                RotateLayerCommand command = new(m_EditShapeBase, EditShape, MainForm);
                command.Execute();
            }
        }

        /// <summary>
        /// Recomputes the rotation on the section's model shape instead of taking the preview. The
        /// pivot is the end-node rotation point nearest the chosen end of the section, and the
        /// target is the cursor.
        /// </summary>
        private void RotateSectionEnd(TGIS_Shape shape)
        {
            if (shape.TagPointer is not Section section || section.Shape == null)
                return;

            RotateVxCommand command = new(shape, VxConnector, MainForm);
            //set Confidence when shape was edited
            (this.GISViewer.CS != m_EditShapeBase.Layer.CS
                    ? TGIS_GeometryFactory.GisCreateReprojectedShape(this.EditShape, this.GISViewer.CS,
                        m_EditShapeBase.Layer.CS)
                    : this.EditShape).SetConfidence(MeasurementType.RtkGpsWithoutInertialMeasurementUnit);

            if (section.IsLateralType)
                ConnectLateralWithObservation(section);

            Point3D centerPoint = _lastMapPosition.ToPoint();

            Point3D point = GetPointToRotateSectionAround(section, _rotateAroundFirstPoint ? section.Shape.Points.First() : section.Shape.Points.Last());
            // Vertical parts are cut out before rotating or scaling and put back afterwards, so
            // only the line itself is transformed.
            var hiddenVerticalParts = new List<LineStringShape.VerticalPart>();
            if (section.Shape is LineStringShape lsShape)
                hiddenVerticalParts = lsShape.CutOutVerticalParts();

            section.Shape.Rotate(point, _rotateAroundFirstPoint, centerPoint);

            if (m_extendedMode == ExtendedViewerMode.gisRotateAndScaleExSnap)
            {
                section.Shape.ScaleXYToPoint(!_rotateAroundFirstPoint, centerPoint);

                // A nonzero cursor Z also drives RotateAndScale. The heights of the removed
                // vertical parts are subtracted first. Example: Z 10 with parts of 1.5 and 0.5
                // gives 8.0.
                if (centerPoint.Z != 0)
                {
                    centerPoint.Z -= hiddenVerticalParts.Sum(x => x.Height);
                    section.Shape.RotateAndScale(_rotateAroundFirstPoint, centerPoint, VxConnector.GeneratorOptions.DoNotModifyZWhenRecalculating == true);
                }
            }

            if (hiddenVerticalParts != null && hiddenVerticalParts.Any() &&
                section.Shape is LineStringShape { } lsShape2)
            {
                lsShape2.PutVerticalPartsBack(hiddenVerticalParts);
            }

            // The WKT is written with the RtkGpsWithoutInertialMeasurementUnit measurement and
            // handed to the command for sending.
            string? wkt = section.Shape.ToWKTString(MeasurementType.RtkGpsWithoutInertialMeasurementUnit);

            command.Execute(wkt);
        }

        /// <summary>
        /// Matrix-based section rotation about the Z axis at the anchor, using the preview angle
        /// converted to degrees. The same matrix goes to HandleFeature for dependent updates and to
        /// the model shape's parts.
        /// </summary>
        private void RotateSectionEnd_old(TGIS_Shape shape)
        {
            var section = shape.TagPointer as Section;
            if (section.IsLateralType)
                ConnectLateralWithObservation(section);

            var matrix = new Matrix3D();
            matrix.RotateAt(
                new Quaternion(
                    new Vector3D(0, 0, 1),
                    _rotationAngleRadians.RadiansToDegrees()
                ),
                _shapeManipulationPoint3D.ToPoint()
            );

            UpdateBatch updates = (UpdateBatch)VxConnector.HandleFeature(FeatureType.RotateAndScale, section, matrix);

            ShapeWKT modelShape = RenderedShapeGeometry.GetModelShape(shape);
            modelShape?.TransformParts(matrix);

            updates.AddItem(CDLAB.WinCan.MQ.EntityType.Section,
                new Dictionary<string, object?>
                {
                    ["OBJ_PK"] = section.Id,
                    ["OBJ_Shape_WKT"] = modelShape?.ToWKTString(MeasurementType.RtkGpsWithoutInertialMeasurementUnit)
                });

            VxConnector.SendBatchToWinCanVX(updates);
        }

        /// <summary>
        /// Sends the preview geometry as the node's new shape, reprojected into the layer's
        /// coordinate system when the systems differ. It is a single direct send with a fixed
        /// change-source marker and no undo command.
        /// </summary>
        private void RotateNodeEnd(Node node)
        {
            if (node?.Shape == null) return;

            TGIS_Shape shape =
                GISViewer.CS != m_EditShapeBase.Layer.CS
                    ? TGIS_GeometryFactory.GisCreateReprojectedShape(EditShape, this.GISViewer.CS, m_EditShapeBase.Layer.CS)
                    : EditShape;
            shape.SetConfidence(MeasurementType.RtkGpsWithoutInertialMeasurementUnit);

            var fields = new Dictionary<string, object?>
            {
                ["OBJ_PK"] = node.Id,
                ["OBJ_Shape_WKT"] = shape.ExportToWKT(),
                ["ProtectedGeometryChangeSource"] = "MapNodeFormEdit"
            };
            VxConnector.SendToWinCanVX(CDLAB.WinCan.MQ.EntityType.Node, fields);
        }

        public void ResetCalibration()
        {
            // Both calibration points become null, so a new calibration starts without start or
            // end points.
            this._calibrationStartPoint = new TGIS_Point?();
            this._calibrationEndPoint = new TGIS_Point?();
        }

        public void CancelCalibration()
        {
            // Returns to user-defined mode before ending calibration with the true flag.
            m_ExtendedMode = ExtendedViewerMode.gisUserDefined;
            this.EndCalibration(true);
        }
    }
}
