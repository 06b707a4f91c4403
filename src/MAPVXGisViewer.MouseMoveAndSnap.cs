/*
 * Handles mouse movement over the GIS viewer. It always shows the cursor's map coordinates, then,
 * outside 3D view, dispatches on the extended viewer mode to rubber-band selection, shape and
 * vertex dragging, shape-manipulator updates, measuring or calibration. Most drawing and editing
 * modes first call SetSnapPosition. That method resolves the cursor into the shared fields
 * _lastScreenPosition, _lastMapPosition, IsSnapped and LastSnappedShape, using point-to-point or
 * point-to-line snapping against the editor's snap layer, and the mode handlers then pass
 * _lastMapPosition on. Point snapping can lower Z for the nodes of the edited section and can
 * prefer connection observations for lateral sections, while line snapping interpolates Z along
 * the snapped polyline through ExtractZ.
 */
using System;
using System.Drawing;
using CDLAB.WinCan;
using CDLAB.WinCan.SDK.GIS.Model;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using System.ComponentModel;
using System.Runtime.InteropServices;
using TatukGIS.NDK;

namespace PeldeVex
{
    public partial class MAPVXGisViewer
    {


        #region MouseActions


        /// <summary>
        /// Runs on every mouse move over the viewer; the button state in e decides whether a mode
        /// treats the move as a drag or as hovering.
        /// </summary>
        private void gis_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            // A middle-button move returns before anything else, so during it neither the
            // coordinate text nor any mode state is updated.
            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
                return;

            var screenPoint = new Point(e.X, e.Y);

            // p is the raw, unsnapped map position of the cursor; besides the status text it is
            // the target used by gisMoveShape and gisMoveVertex below.
            var p = GISViewer.ScreenToMap(new Point(e.X, e.Y));
            var strCoord = $"X: {p.X:N2} - Y: {p.Y:N2}";
            setGUIfeedbackText(m_StatusCoord, strCoord);

            // In 3D view only the coordinate readout is updated; no manipulator or mode handling
            // takes place.
            if (GISViewer.View3D)
                return;

            // The manipulator receives every 2D move, whatever the mode or button, before the
            // mode-specific handling below.
            ShapeManipulator?.OnMouseOver(e);

            switch (m_extendedMode)
            {
                // The radius is the pixel distance from the drag start, e.g. start (100,100) and
                // cursor (103,104) give sqrt(9+16) = 5; it is only tracked while the viewer itself
                // is in Select mode.
                case ExtendedViewerMode.gisSelectCircle:
                    if (e.Button is System.Windows.Forms.MouseButtons.Left)
                    {
                        if (GISViewer.Mode != TGIS_ViewerMode.Select)
                            return;

                        m_oldCircleRadius =
                            (int)Math.Round(Math.Sqrt(Math.Pow(_screenStartPosition.X - e.X, 2) + Math.Pow(_screenStartPosition.Y - e.Y, 2)));
                        GISViewer.Invalidate();
                    }

                    break;
                // Only the moving corner is stored here; the start corner stays in whatever set
                // it, and Invalidate forces a repaint with the new corner.
                case ExtendedViewerMode.gisSelectRectangle:
                    if (e.Button is System.Windows.Forms.MouseButtons.Left)
                    {
                        _lastScreenPosition = new Point(e.X, e.Y);
                        GISViewer.Invalidate();
                    }

                    break;
                case ExtendedViewerMode.gisZoomEx:
                case ExtendedViewerMode.gisDrawOutputExtent:
                    if (e.Button is System.Windows.Forms.MouseButtons.Left)
                    {
                        _lastScreenPosition = new Point(e.X, e.Y);
                        GISViewer.Invalidate();
                    }

                    break;
                // The shift is the map-unit difference between the cursor and the previous
                // position; e.g. previous map point (10,5) and cursor (12,4) translate every
                // selected shape by (2,-1,0).
                case ExtendedViewerMode.gisMoveShape:
                    if (e.Button is System.Windows.Forms.MouseButtons.Left)
                    {
                        var dx = p.X - GISViewer.ScreenToMap(_lastScreenPosition).X;
                        var dy = p.Y - GISViewer.ScreenToMap(_lastScreenPosition).Y;
                        foreach (var shape in Selection.SelectedShapes)
                        {
                            shape.Translate(dx, dy, 0d);
                            shape.Invalidate();
                        }
                    }

                    // The previous position is updated on every move, with or without a pressed
                    // button, so the first drag step measures from the last hover point and not
                    // from a stale one.
                    _lastScreenPosition.X = e.X;
                    _lastScreenPosition.Y = e.Y;
                    break;

                // Rebuilds the first selected shape on each drag step from a copy of its geometry,
                // replacing one end point with the cursor position.
                case ExtendedViewerMode.gisMoveVertex:
                    if (e.Button is System.Windows.Forms.MouseButtons.Left && Selection.Count > 0)
                    {
                        var shape = Selection.GetFirstSelected();
                        TGIS_Shape old = new TGIS_ShapeArc();

                        // Only arcs are rebuilt; for any other shape type only the stored position
                        // below is updated.
                        if (shape is TGIS_ShapeArc)
                        {
                            // Only part 0 of the copy is read back, so after Reset and AddPart the
                            // arc always has a single part.
                            old.CopyGeometry(shape);
                            shape.Reset();
                            shape.AddPart();

                            // With points A,B,C the last-point branch yields A,B,p and the other
                            // branch yields p,B,C.
                            if (VertexIsLastPoint)
                            {
                                //alle Punkte inkl. dem letzten übernehmen
                                for (int i = 0; i < old.GetNumPoints() - 1; i++)
                                    shape.AddPoint(old.GetPoint(0, i));

                                shape.AddPoint(p);
                            }
                            else
                            {
                                //alle Punkte inkl. dem ersten übernehmen
                                shape.AddPoint(p);

                                for (int i = 1; i < old.GetNumPoints(); i++)
                                    shape.AddPoint(old.GetPoint(0, i));
                            }

                            shape.Invalidate();
                        }

                        _lastScreenPosition.X = e.X;
                        _lastScreenPosition.Y = e.Y;
                    }

                    break;

                case ExtendedViewerMode.gisRotateSimple:
                case ExtendedViewerMode.gisRotateAndScaleExSnap:
                    // IsSnapped is cleared before SetSnapPosition because the unsnapped branch of
                    // SetSnapPosition does not reset it.
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);

                    if (e.Button == System.Windows.Forms.MouseButtons.Left)
                    {
                        if (ShapeManipulator != null)
                        {
                            // The manipulator receives the snapped map position, not the raw
                            // cursor position p.
                            ShapeManipulator.OnMouseMove(_lastMapPosition);
                            GISViewer.InvalidateTopmost();
                        }
                        else
                        {
                            // Without a manipulator the temporary shape is rotated directly, and
                            // snapping is applied only in gisRotateAndScaleExSnap.
                            var snap = m_extendedMode == ExtendedViewerMode.gisRotateAndScaleExSnap;
                            RotateTemporaryShape(snap);
                        }
                    }

                    break;

                // These modes act only through the manipulator; without one a drag just updates
                // the snap position.
                case ExtendedViewerMode.gisRotateSectionVertexEx:
                case ExtendedViewerMode.gisRotateBend:
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);

                    if (e.Button is System.Windows.Forms.MouseButtons.Left && ShapeManipulator != null)
                    {
                        ShapeManipulator.OnMouseMove(_lastMapPosition);
                        GISViewer.InvalidateTopmost();
                    }

                    break;

                // The split line follows the snapped cursor whether or not a button is pressed.
                case ExtendedViewerMode.gisSplitByLine:
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);

                    if (ShapeManipulator != null)
                    {
                        ShapeManipulator.OnMouseMove(_lastMapPosition);
                        GISViewer.InvalidateTopmost();
                    }

                    break;

                // In these drawing modes a move only refreshes the snapped position.
                case ExtendedViewerMode.gisDrawPointDirect:
                case ExtendedViewerMode.gisDrawPointMessage:
                case ExtendedViewerMode.gisDrawLine:
                case ExtendedViewerMode.gisDrawPolygon:
                case ExtendedViewerMode.gisDrawCircleCenter:
                case ExtendedViewerMode.sectionWizardDrawOrPick:
                case ExtendedViewerMode.sectionWizardDraw:
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);
                    break;

                // With a manipulator the drag is passed to it; otherwise ShiftMoving performs the
                // move.
                case ExtendedViewerMode.gisMoveNodeEx:
                case ExtendedViewerMode.gisMoveAll:
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);

                    if (e.Button is System.Windows.Forms.MouseButtons.Left)
                    {
                        if (ShapeManipulator != null)
                        {
                            ShapeManipulator.OnMouseMove(_lastMapPosition);
                            GISViewer.InvalidateTopmost();
                        }
                        else
                        {
                            ShiftMoving();
                        }
                    }

                    break;

                case ExtendedViewerMode.gisRotateAll:
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);

                    if (e.Button is System.Windows.Forms.MouseButtons.Left)
                    {
                        RotateAllMoving();
                    }

                    break;

                case ExtendedViewerMode.gisDrawRectangle:
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);

                    if (e.Button is System.Windows.Forms.MouseButtons.Left)
                    {
                        DrawRectangleTemporaryShape();
                    }

                    break;

                case ExtendedViewerMode.gisEditShape:
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);
                    break;

                case ExtendedViewerMode.gisSelectPolygon:
                case ExtendedViewerMode.gisMeasureLine:
                case ExtendedViewerMode.gisMeasureRectangle:
                case ExtendedViewerMode.gisMeasureCircle:
                case ExtendedViewerMode.gisMeasurePolygon:
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);
                    // The measuring and polygon-selection tools receive the raw event after the
                    // snap position has been refreshed.
                    MeasurementToolHandleMouseMove(e);
                    break;
                case ExtendedViewerMode.rauschCalibration:
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);
                    // The calibration end point follows the snapped position on every move,
                    // without a button, and copies only X and Y.
                    _calibrationEndPoint = new TGIS_Point(_lastMapPosition.X, _lastMapPosition.Y);
                    break;

                case ExtendedViewerMode.imageScaleDraw:
                    IsSnapped = false;
                    SetSnapPosition(screenPoint);

                    if (e.Button == System.Windows.Forms.MouseButtons.Left && ShapeManipulator != null)
                    {
                        ShapeManipulator.OnMouseMove(_lastMapPosition);
                        GISViewer.InvalidateTopmost();
                    }

                    break;

                default:
                    {
                        // In any other mode the only work is for a tooltip tool attached to the
                        // selection layer's data; without a selected layer or such a tool nothing
                        // happens.
                        var tooltipTool = (Selection.Layer?.UserObject as MapVxLayerData)?.LayerTooltipTool;

                        if (tooltipTool != null)
                        {
                            _lastScreenPosition.X = e.X;
                            _lastScreenPosition.Y = e.Y;
                            GISViewer.InvalidateTopmost();
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Without an active snap layer the raw cursor is used; otherwise the editor's snap type
        /// chooses the snapping method, and a snap type other than the two listed leaves the stored
        /// positions as they were.
        /// </summary>
        private void SetSnapPosition(Point screenPostion)
        {
            if (GISViewer.Editor.SnapLayer is null
                || !((TGIS_Layer)GISViewer.Editor.SnapLayer)
                    .Active)
            {
                _lastScreenPosition = screenPostion;
                _lastMapPosition = GISViewer.ScreenToMap3D(_lastScreenPosition);
            }
            else
            {
                switch (GISViewer.Editor.SnapType)
                {
                    case TGIS_EditorSnapType.PointToPoint:
                        SetSnapToPointPosition(screenPostion);
                        break;

                    case TGIS_EditorSnapType.PointToLine:
                        SetSnapToLinePosition(screenPostion);
                        break;
                }
            }

            // The whole viewer is repainted after every call so that the snap marker follows the
            // cursor.
            GISViewer.Invalidate();
        }

        /// <summary>
        /// Punktsnapping, verbindet einen Punkt standardmässig mit dem nächsten Stützpunkt des Layers
        /// Bei gleichbleibender Position mit <SHIFT> kann die Verbindung zu einem Stützpunkt aufgebrochen werden
        /// und stattdesssen an einem selektierten Shape angehängt oder eine neues Shape gezeichnet werden.
        /// </summary>
        /// <param name="screenPoint"></param>
        private void SetSnapToPointPosition(Point screenPoint)
        {
            // The snap tolerance is given in twips and is converted to a map distance by mapping a
            // point that many pixels to the right; e.g. 8 pixels at 0.5 map units per pixel give a
            // search distance of 4. Only the horizontal scale is used.
            var p = GISViewer.ScreenToMap(screenPoint);

            var tolerance = GISViewer.TwipsToPixels(_snapTolerance);
            var p2 = GISViewer.ScreenToMap(new Point(screenPoint.X + tolerance, screenPoint.Y));
            var distance = TGIS_Utils.GisPoint2Point(p, p2);

            TGIS_Shape snapShape = null;
            //if using lateral points from shape "sections" then use the points of a connections rather than sections
            if (IsLateralShifted() && ((TGIS_LayerVector)GISViewer.Editor.SnapLayer).Name == "WinCan_Observations")
                snapShape = GetConnectionOrFirstFound(screenPoint, distance);
            else
                snapShape =
                    ((TGIS_LayerVector)GISViewer.Editor.SnapLayer).Locate(GISViewer.ScreenToMap(screenPoint), distance);

            // When a shape is found, all shared fields are moved onto its nearest vertex; when
            // none is found, they fall back to the raw cursor.
            if (snapShape != null)
            {
                LastSnappedShape = snapShape;
                var mp = GISViewer.ScreenToMap3D(screenPoint);

                //Punkt und Linie haben katürlich kein Z
                if ((snapShape.Dimension & (TGIS_DimensionType.XYZ | TGIS_DimensionType.XYZM)) != 0)
                {
                    // For 3D shapes the query point takes the Z of the shape's first point before
                    // the nearest point is looked up; for 2D shapes mp.Z stays as ScreenToMap3D
                    // gave it.
                    mp.Z = snapShape.GetFirstPoint3D().Z;
                }

                var point = snapShape.GetNearestPoint3D(mp);

                _lastMapPosition = point;
                // A non-zero Z is passed to the manhole depth adjustment; a zero Z is forced to 0
                // on the stored position.
                if (mp.Z != 0)
                    AdjustZLevelLastMapPosition(snapShape);
                else
                    _lastMapPosition.Z = 0d;

                // The screen position is moved onto the snapped point, so screen and map positions
                // describe the same location.
                _lastScreenPosition = GISViewer.MapToScreen(new TGIS_Point(point.X, point.Y));

                // Only register the point as snapped if it is not exactly at the same pixel position
                IsSnapped = TGIS_Utils.GisPoint2Point(new TGIS_Point(point.X, point.Y),GISViewer.ScreenToMap(new Point(screenPoint.X, screenPoint.Y))) > 0;
            }
            else
            {
                LastSnappedShape = null;

                _lastScreenPosition = screenPoint;
                _lastMapPosition = GISViewer.ScreenToMap3D(_lastScreenPosition);
                IsSnapped = false;
            }
        }

        /// <summary>
        /// Changes Z only while a shape is being edited, the snap layer is WinCan_Manholes and the
        /// edited shape carries a Section.
        /// </summary>
        private void AdjustZLevelLastMapPosition(TGIS_Shape shape)
        {
            if (m_EditShapeBase is null)
                return;

            if (((TGIS_LayerVector)GISViewer.Editor.SnapLayer).Name == "WinCan_Manholes")
            {
                var selectedSection = m_EditShapeBase.TagPointer as Section;
                if (selectedSection is null)
                    return;

                // Objektvertiefungen: 

                var fromNodeRef = (System.Guid)selectedSection.GetValue(new ShapeFieldDefinition() { Key = "OBJ_FromNode_REF" });
                // The node references are cast directly to Guid, so they are expected to be
                // present on the section.
                var toNodeRef = (System.Guid)selectedSection.GetValue(new ShapeFieldDefinition() { Key = "OBJ_ToNode_REF" });

                var fromNodeDepth = selectedSection.GetValue(new ShapeFieldDefinition() { Key = "OBJ_FromNodeDepth" });
                var toNodeDepth = selectedSection.GetValue(new ShapeFieldDefinition() { Key = "OBJ_ToNodeDepth" });

                // A missing depth counts as 0, which switches off the matching depth branch below.
                var fndv = fromNodeDepth is not null ? Convert.ToDouble(fromNodeDepth) : 0;
                var tndv = toNodeDepth is not null ? Convert.ToDouble(toNodeDepth) : 0;

                // manipulate the z-value of the last map position to nodeHeight minus nodeDepth
                var node = shape.TagPointer as Node;

                // Snapping to the section's from node lowers Z by its depth, e.g. Z 450.0 with
                // depth 2.5 gives 447.5; the to node works the same way with its own depth.
                if (node.Id == fromNodeRef && fndv > 0)
                {
                    _lastMapPosition.Z -= fndv;
                    return;
                }
                else if (node.Id == toNodeRef && tndv > 0)
                {
                    _lastMapPosition.Z -= tndv;
                    return;
                }
                else
                {
                    // Any other node, or a reference node without a positive depth, lowers Z by
                    // the node height, or by 1 when the height is not positive; e.g. 450.0 with
                    // height 0 gives 449.0.
                    _lastMapPosition.Z -= node.Height > 0 ? node.Height : 1;
                }
            }
        }

        /// <summary>
        /// True only while a node is moved in a shape of the WinCan_Sections layer and the edited
        /// shape's Section is of lateral type.
        /// </summary>
        private bool IsLateralShifted()
        {
            if (m_extendedMode ==
                ExtendedViewerMode.gisMoveNodeEx //the observation point is moved
                && Selection.Layer is not null && Selection.Layer.Name == "WinCan_Sections" //belongs to the sections layer
                && m_EditShapeBase is not null
            )
            {
                var selectedSection = m_EditShapeBase.TagPointer as Section;

                if (selectedSection is not null)
                    return selectedSection.IsLateralType;
            }
            return false;
        }

        /// <summary>
        /// Returns the first shape whose parts lie within the tolerance of the cursor, unless a hit
        /// is a connection observation belonging to the edited section, which is returned at once.
        /// </summary>
        private TGIS_Shape GetConnectionOrFirstFound(Point screenPoint, double tolerance)
        {
            TGIS_Shape result = null;

            // Define the search extend
            var pt = GISViewer.ScreenToMap(screenPoint);
            // The search box is a square of side 2 × tolerance around the cursor; the exact
            // per-part distance check below then narrows it down.
            TGIS_Extent extent = new TGIS_Extent
            {
                XMin = pt.X - tolerance,
                YMin = pt.Y - tolerance,
                XMax = pt.X + tolerance,
                YMax = pt.Y + tolerance
            };

            // Iterate over all shapes in the specified extend
            for (var shp = ((TGIS_LayerVector)GISViewer.Editor.SnapLayer).FindFirst(extent);
                 shp != null;
                 shp = ((TGIS_LayerVector)GISViewer.Editor.SnapLayer).FindNext()
            )
            {
                // Iterate each part of the currently examined shape
                bool shapeFound = false;

                for (int i = 0; i < shp.GetNumParts(); i++)
                {
                    // Get the distance from the specified structure
                    TGIS_Point closestPointInShape = new TGIS_Point();

                    // Each part is measured separately, and one hit part is enough to count the
                    // shape as found.
                    var distance = shp.Distance2Part(pt, tolerance, i, ref closestPointInShape);
                    if (distance <= tolerance)
                    {
                        // Check, if another structure has already been found. If so, the multiple detection flag is set
                        shapeFound = true;
                        // After the first hit, later hits only end the part loop and never replace
                        // the stored result.
                        if (result != null)
                            break;
                        // Otherwise save the shape as immediate result
                        result = shp;
                        break;
                    }
                }

                if (shapeFound)
                {
                    // A connection wins over earlier hits: with shapes A (plain) then B
                    // (connection of the edited section) B is returned, while plain A and C return
                    // A.
                    var observation = shp.TagPointer as Observation;
                    if (observation is not null && observation.IsConnection
                        && observation.LateralReference == (m_EditShapeBase.TagPointer as Section).Id
                    )
                        return shp; //return shape immediatly when a connection belongs to selected structure
                }

            }

            return result;
        }

        /// <summary>
        /// Snaps to the nearest point on any segment of the snap layer's shapes within the
        /// tolerance, computed the same way as in point snapping.
        /// </summary>
        private void SetSnapToLinePosition(Point screenPoint)
        {
            var layer = (TGIS_LayerVector)GISViewer.Editor.SnapLayer;

            var p = GISViewer.ScreenToMap(screenPoint);

            var tolerance = GISViewer.TwipsToPixels(_snapTolerance);
            var p2 = GISViewer.ScreenToMap(new Point(screenPoint.X + tolerance, screenPoint.Y));
            var distance = TGIS_Utils.GisPoint2Point(p, p2);

            var d = 0.0;
            var pIdx = 0;

            // p2 is reused as the output for the nearest point found on the shape, so after this
            // call it no longer holds the tolerance offset point.
            var snapShape =
                layer.LocateEx(GISViewer.ScreenToMap(screenPoint), distance, -1, ref d, ref pIdx, ref p2);

            if (snapShape != null)
            {
                LastSnappedShape = snapShape;
                // The point is converted between the viewer's and the layer's coordinate systems
                // so that ExtractZ compares it with the shape's own vertices; the shape's ZMax is
                // only a starting Z.
                var snapPoint = layer.CS.FromCS3D(GISViewer.CS, new TGIS_Point3D(p2.X, p2.Y, snapShape.Extent3D.ZMax));

                var interpolatedZ = ExtractZ(snapShape, snapPoint);

                snapPoint = new TGIS_Point3D(snapPoint.X, snapPoint.Y, interpolatedZ);

                _lastScreenPosition = GISViewer.MapToScreen(new TGIS_Point(p2.X, p2.Y));
                // The interpolated point is converted back into viewer coordinates; unlike point
                // snapping, any hit counts as snapped.
                _lastMapPosition = GISViewer.CS.FromCS3D(layer.CS, snapPoint);
                IsSnapped = true;
            }
            else
            {
                LastSnappedShape = null;

                _lastScreenPosition = screenPoint;
                _lastMapPosition = GISViewer.ScreenToMap3D(_lastScreenPosition);
                IsSnapped = false;
            }
        }

        /// <summary>
        /// Returns the Z of the snap point interpolated on the first polyline segment whose line
        /// passes through it, PointsZMax when no polyline is obtained, and 0 when no segment
        /// matches.
        /// </summary>
        private static double ExtractZ(TGIS_Shape snapShape, TGIS_Point3D snapPoint)
        {
            var result = snapShape.PointsZMax;

            var points = Vector3.getPolylineFromShape(snapShape, false);
            // interpolate RSK-Z
            if (points is null) return result;

            var vLast = points[0];

            for (int i = 1; i < points.Count; i++)
            {
                var v = points[i];

                /*
                 * Bestimmen ob der snapPoint auf dem Vector v-vLast liegt
                 * 
                 * (a.X, a.Y), (b.X, b.Y) definieren den Vektor und (c.X, c.Y) seien die Koordinaten des Punktes, den man testen möchte.
                 * In diesem Fall erhält man mit dem Auswerten der Gleichung rechnerisch zwei Fälle was 
                 * Punkt-Geraden-Relation angeht:
                 * Die Gleichung liefert Null -> der Punkt liegt auf der Geraden
                 * Die Gleichung liefert einen nicht Null großen Wert -> der Punkt liegt links von der Geraden.
                 */
                var challengeAB = vLast.X - snapPoint.X;
                // These differences form the 2D cross product of (vLast − point) and (point − v),
                // which is zero when the three points are collinear.
                var challengeBC = vLast.Y - snapPoint.Y;

                var challengeCA = snapPoint.X - v.X;
                var challengeDC = snapPoint.Y - v.Y;


                /*
                 * Die Gleichung ist relativ einfach angelegt. Die Berechnung endet
                 * mit dem Ergebnis, ob der Punkt required (c.X, c.Y) rechts neben
                 * der Geraden liegt oder auf der Geraden liegt. Die zur Berechnung
                 * notwendigen Mathematischen Operationen sind:
                 */

                var epsilon = vLast.X == 0 ? 0.001 : (vLast.X / 1000);

                var prodABdCB = (challengeAB * challengeDC);
                var prodBCdCA = (challengeBC * challengeCA);

                // The test is against the whole line through both vertices, so the first segment
                // whose extended line passes the point is used.
                if (Math.Abs(prodABdCB - prodBCdCA) <= Math.Abs(epsilon))
                {
                    var factor = 0.0;

                    if (vLast.X != snapPoint.X)
                    {
                        // The factor is the fraction of the way from vLast to v; e.g. vLast
                        // (0,0,10), v (10,0,20) and point (4,0) give 0.4 and Z = 10 + 10 × 0.4 =
                        // 14.
                        factor = (vLast.X - snapPoint.X) / (vLast.X - v.X);
                    }
                    else if (vLast.Y != snapPoint.Y)
                    {
                        // For a vertical segment X cannot be used, so the fraction is taken along
                        // Y instead.
                        factor = (vLast.Y - snapPoint.Y) / (vLast.Y - v.Y);
                    }
                    else
                    {
                        // A point that coincides with vLast takes its Z directly.
                        return vLast.Z;
                    }

                    return (vLast + (v - vLast) * factor).Z;
                }

                vLast = v;
            }
            return 0d;
        }
        #endregion
    }
}
