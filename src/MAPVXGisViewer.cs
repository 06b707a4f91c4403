/*
 * Handles mouse clicks on the map viewer and runs the shape editing that follows them.
 * HandleSelection branches on the current extended viewer mode. It selects shapes by point, circle
 * or rectangle, or it starts a move, rotation, bend rotation or split by filling shared state:
 * m_EditShapeBase, EditShape, _shapeManipulationPoint3D, _rotateStartVector and ShapeManipulator.
 * Later steps such as ShiftMoving read that state, so the matching start step must run first.
 * EndEdit, CancelEdit, UndoEdit and RedoEdit close or step the viewer's editor, saving WinCan
 * sections and manholes through their own routines and other layers through a reversible command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

using PeldeVex.Features;
using PeldeVex.Features.ShapeManipulation;
using PeldeVex.Forms.Draw;
using PeldeVex.Forms.Filter;
using PeldeVex.Integration.VX;

using CDLAB.Core;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS.Model;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Shapes;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using Vector3 = PeldeVex.Vector3;
using LayerShapeCommands = PeldeVex.Features.ReversibleCommands.LayerShapeCommands;

namespace PeldeVex
{
    #region Overview

    /// <summary>
    /// This class is responsible for handling the TatukGIS Viewer events, and the WinCan map logic.
    /// </summary>
    public partial class MAPVXGisViewer
    {

        // Generic WinCan classes:
        #region Generic WinCan classes

        #region Local class constants
        private const string CLASS_NAME_WorkingOnShapes = "CDLAB.App.WinCanMap.VX.MAPVXGisViewer_WorkingOnShapes";
        /// <summary>
        /// Constant initialisers may refer to constants declared further down, so CLASS_NAME can be
        /// used here; the value is CLASS_NAME with "WinCan" appended and no separator.
        /// </summary>
        private const string CLASS_NAME_WinCan = CLASS_NAME + "WinCan";
        private const string VX_FIELDS_CLASS_NAME = "PeldeVex.Classes.MQ.VxFields";
        /// <summary>
        /// Every selection change made by HandleSelection, ShiftStart and StartRotatingBend goes
        /// through this object, and its SelectedShapes feed the info panel.
        /// </summary>
        public WinCan_Selection Selection;
        private const string CLASS_NAME = "CDLAB.App.WinCanMap.VX.MAPVXGisViewer";
        #endregion

        #region Attributes

        #region ActiveLayer
        private TatukGIS.NDK.TGIS_Layer _activeLayer;

        #endregion

        #region Legend
        public TGIS_ControlLegend Legend;

        #endregion

        #region SelectByAttributesForm
        private QueryForm m_selectByAttributesForm;

        #endregion

        #region ContextMenus
        public ContextMenuStrip m_ContexMenuStripMain;
        public ContextMenuStrip m_ContexMenuStripEdit;
        public ContextMenuStrip m_ContextMenuCalibration;

        #endregion

        #region Topology

        private TatukGIS.NDK.TGIS_Topology m_Topo;

        #endregion

        #region MiscelleneousOtherVars
        private TatukGIS.NDK.TGIS_EditorMode m_editorMode;
        private double m_oldCircleRadius;
        #endregion

        #region Private methods

        #region DrawingPositionInfo

        /// <summary>
        /// Screen position last recorded for the pointer; ShiftStart converts it to map coordinates
        /// to find the shape to move.
        /// </summary>
        private Point _lastScreenPosition;
        /// <summary>
        /// Screen anchor of a drag: the centre of a circle selection, one corner of a rectangle
        /// selection, and the vertex position in vertex moves.
        /// </summary>
        private Point _screenStartPosition;
        /// <summary>
        /// Map position of the pointer, used as the anchor for rectangle drawing, line splitting
        /// and shifting.
        /// </summary>
        private TatukGIS.NDK.TGIS_Point3D _lastMapPosition;
        #endregion

        #region Shape manipulation
        /// <summary>
        /// Set by the rotate-topology, split-by-line and rotate-bend branches. It is replaced only
        /// when those branches assign a new manipulator.
        /// </summary>
        private BaseShapeManipulator ShapeManipulator { get; set; }
        /// <summary>
        /// Reference point of the current manipulation: the pivot for rotations, or the grabbed
        /// vertex that ShiftMoving measures the pointer offset from.
        /// </summary>
        private TatukGIS.NDK.TGIS_Point3D _shapeManipulationPoint3D;
        /// <summary>
        /// Index of the snapped vertex within its part, or -1 when no vertex matched. The part it
        /// belongs to is not stored.
        /// </summary>
        private int _editShapeBaseSnapPointIndex;

        /// <summary>
        /// Vector in the XY plane from the grabbed point to the pivot, with Z always 0, taken when
        /// a rotation starts.
        /// </summary>
        private Vector3 _rotateStartVector;
        private double _rotationAngleRadians;
        #endregion

        #region Edit history
        private ArrayList m_history;
        private int m_history_index;
        public int m_history_limit;
        #endregion
        #endregion

        #region Controls
        public object feedbackobject_temp;
        public object m_StatusLabel;
        public object m_StatusMode;
        public object m_StatusCoord;
        #endregion

        #region Pointer variables
        private bool m_hasmouse;
        private bool m_dragging;
        private Point m_previousMouseLocation;
        #endregion

        #region Auxiliary params

        /// <summary>
        /// After it's true, the shapes will not be saved after ending its editing.
        /// </summary>
        private bool _dontSaveOnEndEdit;
        #endregion

        #region WinCan specific run time flags
        public bool m_ShowGpsposition;
        private TatukGIS.NDK.TGIS_Point? m_WinCanPosition;
        public bool m_ShowWinCanPosition;
        #endregion

        #region outputExtent variables
        public TatukGIS.NDK.TGIS_Extent m_OutputExtent;
        public bool m_ShowOutputExtent;
        #endregion

        #region Handle Variables
        public bool m_ShowEditingHandles;
        #endregion

        #region Section Direction Variables

        public WinCan_Settings m_Settings;
        private double _directionAngle;
        private Node _startDirectionNode;
        private ShapeWKT _arrowPosition;
        public MissingShapeItem SelectedItemWithMissingShape;
        #endregion

        #region Disable left mouse button actions variables
        public bool isLeftMouseButtonDisabled;
        #endregion

        #region GuideForm
        private TatukGIS.NDK.TGIS_ViewerMode m_tempViewMode;
        private BaseActionTool m_tempActionTool;
        private ExtendedViewerMode m_tempExtendedMode;
        #endregion

        #region ActionTool
        public BaseActionTool ActionTool { get; internal set; }
        #endregion

        #region Calibrating

        /// <summary>
        /// Calibrating start point
        /// </summary>
        private TatukGIS.NDK.TGIS_Point? _calibrationStartPoint;

        /// <summary>
        /// Calibrating end point
        /// </summary>
        private TatukGIS.NDK.TGIS_Point? _calibrationEndPoint;
        #endregion

        #region Placing Section variables

        private Node _nodeToBePlotted;
        private string _placeStartMHTool;
        #endregion

        #endregion

        #region Selection and shape editing

        /// <summary>
        /// Branches on m_extendedMode. Holding Ctrl toggles in the point modes and adds in the
        /// circle and rectangle modes. Otherwise the selection is replaced. The info panel is
        /// refreshed at the end whichever branch ran.
        /// </summary>
        private void HandleSelection(MouseEventArgs e)
        {
            Point screenPoint = new Point(e.X, e.Y);
            TGIS_Point mapPoint = GISViewer.ScreenToMap(screenPoint);

            switch (m_extendedMode)
            {
                case ExtendedViewerMode.gisSelectLocalize:
                    {
                        // With Ctrl held, the localized shape flips in or out of the selection;
                        // without it, it replaces the selection.
                        if ((Control.ModifierKeys & Keys.Control) != 0)
                        {
                            Selection.SelectLocalize(mapPoint, SelectionType.SelectToggle);
                        }
                        else
                        {
                            Selection.SelectLocalize(mapPoint, SelectionType.SelectNew);
                        }
                        GISViewer.Update();
                        break;
                    }
                case ExtendedViewerMode.gisLocateVX:
                    {
                        // Picks the shape under the click with a tolerance argument of 4. Ctrl
                        // only changes the flag passed to LocateVX.
                        TGIS_Shape shapeToLocate = GISViewer.GetSelectionShape(screenPoint, 4);
                        if ((Control.ModifierKeys & Keys.Control) != 0)
                        {
                            LocateVX(shapeToLocate, true);
                        }
                        else
                        {
                            LocateVX(shapeToLocate, false);
                        }
                        break;
                    }
                case ExtendedViewerMode.gisSelectPoint:
                case ExtendedViewerMode.sectionWizardDrawOrPick:
                    {
                        TGIS_Shape clickedShape = GISViewer.GetSelectionShape(screenPoint, 4);
                        // Shape picks in the plain select mode and the section wizard share this
                        // path, so both honour the Ctrl toggle.
                        SelectionType selectionType = (Control.ModifierKeys & Keys.Control) != 0
                            ? SelectionType.SelectToggle
                            : SelectionType.SelectNew;
                        Selection.SelectShapesFromPointClick(clickedShape, selectionType);
                        GISViewer.Update();
                        break;
                    }
                case ExtendedViewerMode.gisMoveNodeEx:
                case ExtendedViewerMode.gisMoveAll:
                    {
                        // ShiftStart finds the shape from the last recorded screen position, not
                        // from the point passed in.
                        ShiftStart(screenPoint);
                        break;
                    }
                case ExtendedViewerMode.gisSelectCircle:
                    {
                        // The radius is the map distance from the drag start to the release point.
                        // Example: centre (0,0) and edge (3,4) give a buffer of radius 5 around a
                        // single point, which approximates the circle.
                        TGIS_Point centerPoint = GISViewer.ScreenToMap(_screenStartPosition);
                        TGIS_Point edgePoint = GISViewer.ScreenToMap(new Point(e.X, e.Y));
                        TGIS_Shape circle = new TGIS_ShapePoint(TGIS_DimensionType.XY);
                        circle.AddPart();
                        circle.AddPoint(centerPoint);
                        circle = m_Topo.MakeBuffer(circle, TGIS_Utils.GisPoint2Point(centerPoint, edgePoint), 36, true);
                        // Unlike the point modes, Ctrl here adds to the selection and does not
                        // toggle.
                        if ((Control.ModifierKeys & Keys.Control) != 0)
                        {
                            Selection.SelectShapes(circle, SelectionType.SelectAdd);
                        }
                        else
                        {
                            Selection.SelectShapes(circle, SelectionType.SelectNew);
                        }
                        break;
                    }
                case ExtendedViewerMode.gisSelectRectangle:
                    {
                        // Each screen corner is converted to map coordinates on its own, so the
                        // polygon matches what was dragged on screen. Example: start (10,20) and
                        // release (50,60) give (10,20), (50,20), (50,60), (10,60), then (10,20)
                        // again to close the ring.
                        TGIS_ShapePolygon rectangle = new TGIS_ShapePolygon(TGIS_DimensionType.XY);
                        rectangle.AddPart();
                        TGIS_Point corner = GISViewer.ScreenToMap(new Point(_screenStartPosition.X, _screenStartPosition.Y));
                        rectangle.AddPoint(corner);
                        corner = GISViewer.ScreenToMap(new Point(e.X, _screenStartPosition.Y));
                        rectangle.AddPoint(corner);
                        corner = GISViewer.ScreenToMap(new Point(e.X, e.Y));
                        rectangle.AddPoint(corner);
                        corner = GISViewer.ScreenToMap(new Point(_screenStartPosition.X, e.Y));
                        rectangle.AddPoint(corner);
                        corner = GISViewer.ScreenToMap(new Point(_screenStartPosition.X, _screenStartPosition.Y));
                        rectangle.AddPoint(corner);
                        if ((Control.ModifierKeys & Keys.Control) != 0)
                        {
                            Selection.SelectShapes(rectangle, SelectionType.SelectAdd);
                        }
                        else
                        {
                            Selection.SelectShapes(rectangle, SelectionType.SelectNew);
                        }
                        rectangle.Invalidate();
                        break;
                    }
                case ExtendedViewerMode.gisMoveShape:
                    {
                        Selection.SelectLocalizeLayer(mapPoint, SelectionType.SelectNew);
                        GISViewer.Update();
                        break;
                    }
                case ExtendedViewerMode.gisMoveVertex:
                    {
                        // Records which end of the shape was picked so that the later drag moves
                        // that end.
                        VertexIsLastPoint = Selection.SelectLocalizeLayerEx(mapPoint, SelectionType.SelectNew);
                        TGIS_Shape selectedShape = Selection.GetFirstSelected();
                        if (selectedShape != null)
                        {
                            // Only arcs move the drag anchor to the picked end. Other shapes keep
                            // the earlier _screenStartPosition.
                            if (selectedShape is TGIS_ShapeArc)
                            {
                                if (VertexIsLastPoint)
                                {
                                    _screenStartPosition = GISViewer.MapToScreen(selectedShape.GetLastPoint());
                                    _lastScreenPosition = _screenStartPosition;
                                }
                                else
                                {
                                    _screenStartPosition = GISViewer.MapToScreen(selectedShape.GetFirstPoint());
                                    _lastScreenPosition = _screenStartPosition;
                                }
                            }
                            // Moves the system cursor onto the vertex. Viewer client coordinates
                            // become screen coordinates by adding the viewer offset, the form's
                            // client rectangle, its desktop location, the 3D border and the
                            // caption height, plus 8 pixels. The cast needs the viewer's direct
                            // parent to be a Form.
                            Point cursorPosition = Cursor.Position;
                            Form parentForm = (Form)GISViewer.Parent;
                            cursorPosition.X = 8 + _screenStartPosition.X + SystemInformation.Border3DSize.Width + GISViewer.Left
                                + parentForm.ClientRectangle.Left + parentForm.DesktopLocation.X;
                            cursorPosition.Y = 8 + _screenStartPosition.Y + SystemInformation.Border3DSize.Height + GISViewer.Top
                                + SystemInformation.CaptionHeight + parentForm.ClientRectangle.Top + parentForm.DesktopLocation.Y;
                            Cursor.Position = cursorPosition;
                            GISViewer.Update();
                        }
                        break;
                    }
                case ExtendedViewerMode.gisRotateSimple:
                case ExtendedViewerMode.gisRotateAndScaleExSnap:
                    {
                        // EditShape is reset before the lookup, so a failed pick leaves an empty
                        // arc and no base shape.
                        EditShape = new TGIS_ShapeArc(TGIS_DimensionType.XYZM);
                        TGIS_Shape selectedShape = Selection.SelectLocalizeLayer(mapPoint);
                        if (selectedShape == null)
                        {
                            m_EditShapeBase = null;
                            break;
                        }

                        // The editable copy is what gets checked and rotated. Shapes that fail
                        // CanRotateShape clear m_EditShapeBase, which leaves no rotation in
                        // progress.
                        m_EditShapeBase = selectedShape.MakeEditable();
                        if (!CanRotateShape(m_EditShapeBase))
                        {
                            m_EditShapeBase = null;
                            break;
                        }

                        // The preview is a geometry clone that carries the same TagPointer, so it
                        // stays linked to the same WinCan object.
                        EditShape = m_EditShapeBase.CloneGeometry();
                        EditShape.TagPointer = m_EditShapeBase.TagPointer;
                        TGIS_Point3D grabPoint;
                        // For WinCan arcs the pivot is the end farther from the click and the grab
                        // point is the nearer end. A tie pivots on the last point.
                        // GetRotationPoint may move the pivot onto a node centroid. Other shapes
                        // grab the nearest vertex and pivot on the farthest one.
                        if (EditShape is TGIS_ShapeArc && VxLayersHandler.IsWinCanLayer(SelectionLayer))
                        {
                            if (TGIS_Utils.GisPoint2Point(m_EditShapeBase.GetFirstPoint(), mapPoint) > TGIS_Utils.GisPoint2Point(m_EditShapeBase.GetLastPoint(), mapPoint))
                            {
                                _rotateAroundFirstPoint = true;
                                _shapeManipulationPoint3D = GetRotationPoint(_rotateAroundFirstPoint);
                                grabPoint = m_EditShapeBase.GetLastPoint3D();
                            }
                            else
                            {
                                _rotateAroundFirstPoint = false;
                                _shapeManipulationPoint3D = GetRotationPoint(_rotateAroundFirstPoint);
                                grabPoint = m_EditShapeBase.GetFirstPoint3D();
                            }
                        }
                        else
                        {
                            grabPoint = m_EditShapeBase.GetNearestPoint3D(mapPoint);
                            _shapeManipulationPoint3D = m_EditShapeBase.GetFarthestPoint3D(mapPoint);
                        }
                        // Example: pivot (10,0) and grab (0,0) give a start vector (10,0,0).
                        _rotateStartVector = new Vector3(_shapeManipulationPoint3D.X - grabPoint.X, _shapeManipulationPoint3D.Y - grabPoint.Y, 0d);
                        m_ShowEditingHandles = true;
                        GISViewer.Update();
                        break;
                    }
                // Same choice of end as above, except that a tie pivots on the first point. Only
                // shapes on a WinCan layer are handled.
                case ExtendedViewerMode.gisRotateSectionVertexEx:
                    {
                        m_EditShapeBase = Selection.SelectLocalizeLayer(mapPoint);
                        if (m_EditShapeBase == null || !VxLayersHandler.IsWinCanLayer(SelectionLayer))
                        {
                            break;
                        }

                        // This local stays false for non-arc shapes and is what tells
                        // GetConnectedEntites which end's connections to gather.
                        bool rotateAroundFirstPoint = false;
                        TGIS_Point3D grabPoint = new TGIS_Point3D(0, 0, 0);
                        if (m_EditShapeBase is TGIS_ShapeArc)
                        {
                            if (TGIS_Utils.GisPoint2Point(m_EditShapeBase.GetFirstPoint(), mapPoint) < TGIS_Utils.GisPoint2Point(m_EditShapeBase.GetLastPoint(), mapPoint))
                            {
                                _rotateAroundFirstPoint = false;
                                _shapeManipulationPoint3D = GetRotationPoint(_rotateAroundFirstPoint);
                                grabPoint = m_EditShapeBase.GetFirstPoint3D();
                            }
                            else
                            {
                                _rotateAroundFirstPoint = true;
                                rotateAroundFirstPoint = true;
                                _shapeManipulationPoint3D = GetRotationPoint(_rotateAroundFirstPoint);
                                grabPoint = m_EditShapeBase.GetLastPoint3D();
                            }
                        }
                        else
                        {
                            grabPoint = m_EditShapeBase.GetNearestPoint3D(mapPoint);
                            _shapeManipulationPoint3D = m_EditShapeBase.GetFarthestPoint3D(mapPoint);
                        }
                        _rotateStartVector = new Vector3(_shapeManipulationPoint3D.X - grabPoint.X, _shapeManipulationPoint3D.Y - grabPoint.Y, 0d);

                        // The TagPointer is cast directly, so it must be an IGisObject.
                        List<IGisObject> connectedEntities = VxConnector.GetConnectedEntites((IGisObject)m_EditShapeBase.TagPointer, rotateAroundFirstPoint);
                        // RotateTopology is created only when something is connected at the pivot
                        // end; otherwise this branch assigns no manipulator.
                        if (connectedEntities.Count > 0)
                        {
                            ShapeManipulator = new RotateTopology(this, VxConnector, _shapeManipulationPoint3D, _rotateStartVector, connectedEntities);
                        }
                        GISViewer.Update();
                        break;
                    }
                case ExtendedViewerMode.gisRotateBend:
                    {
                        // A translated message is shown for every false return of
                        // StartRotatingBend, whichever check failed.
                        if (!StartRotatingBend(mapPoint))
                        {
                            MessageBox.Show(Translation.Txt(CLASS_NAME_WorkingOnShapes, "RotateBendFailedMessage",
                                "Rotate bend feature requires section with at least one bend observation."));
                        }
                        break;
                    }
                case ExtendedViewerMode.gisDrawRectangle:
                    {
                        // The rectangle drawing anchor is the current pointer position on the map.
                        _shapeManipulationPoint3D = _lastMapPosition;
                        break;
                    }
                case ExtendedViewerMode.gisSplitByLine:
                    {
                        // Splitting starts only when the right button is not held down.
                        if (!Control.MouseButtons.HasFlag(MouseButtons.Right))
                        {
                            ShapeManipulator = new SplitByLine(this, VxConnector, _lastMapPosition);
                        }
                        break;
                    }
                case ExtendedViewerMode.gisEditShape:
                    {
                        m_EditShapeBase = Selection.SelectLocalizeLayer(mapPoint);
                        break;
                    }
            }

            // The panel shows whatever the selection holds after this click, including unchanged
            // selections.
            if (InfoControl.Visible)
            {
                InfoControl.ShowData(Selection.SelectedShapes);
            }
        }

        /// <summary>
        /// Only arcs and polygons can be rotated, and not when the shape is tagged with a
        /// SectionInspection. A null shape returns false.
        /// </summary>
        private bool CanRotateShape(TGIS_Shape shape)
        {
            if (shape == null)
            {
                return false;
            }

            if (!shape.ShapeType.HasFlag(TGIS_ShapeType.Arc) && !shape.ShapeType.HasFlag(TGIS_ShapeType.Polygon))
            {
                return false;
            }

            if (shape.TagPointer is SectionInspection)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false at the first unmet requirement: a WinCan layer, a Section under the
        /// pointer, a line string shape, a latest inspection, and at least one bend observation.
        /// m_EditShapeBase is assigned before these checks, so it can remain set when the method
        /// fails.
        /// </summary>
        private bool StartRotatingBend(TGIS_Point viewerPosition)
        {
            if (!VxLayersHandler.IsWinCanLayer(SelectionLayer))
            {
                return false;
            }

            m_EditShapeBase = Selection.SelectLocalizeLayer(viewerPosition);
            Section section = m_EditShapeBase?.TagPointer as Section;
            if (section == null)
            {
                return false;
            }

            if (!(section.Shape is LineStringShape))
            {
                return false;
            }

            // A missing latest inspection is turned into Guid.Empty, which the next check rejects.
            Guid inspectionId = section.LatestInspection?.Id ?? Guid.Empty;
            if (inspectionId == Guid.Empty)
            {
                return false;
            }

            // Each object is cast to Observation inside the filter, so every returned object must
            // be one.
            List<IGisObject> bendObservations = VxConnector.GetGisObjects(EntityType.Observation, inspectionId)
                .Where(o => ((Observation)o).CodeTypeFlags.HasFlag(CDLAB.WinCan.SDK.GIS.Infrastructure.CodeTypeFlag.OBS_codeType_Bend))
                .ToList();
            if (bendObservations.Count < 1)
            {
                return false;
            }

            // Linear search for the bend whose shape's first point is nearest the click; ties keep
            // the earlier bend.
            Observation nearestBend = bendObservations[0] as Observation;
            double nearestDistance = TGIS_Utils.GisPoint2Point(((TGIS_Shape)nearestBend.ExternalItem).GetFirstPoint(), viewerPosition);
            for (int index = 1; index < bendObservations.Count; index++)
            {
                Observation bend = bendObservations[index] as Observation;
                double distance = TGIS_Utils.GisPoint2Point(((TGIS_Shape)bend.ExternalItem).GetFirstPoint(), viewerPosition);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestBend = bend;
                }
            }

            TGIS_Point3D rotationPoint = ((TGIS_Shape)nearestBend.ExternalItem).GetFirstPoint3D();
            // When rotating upstream, the last point of the section is grabbed; otherwise the
            // first point is.
            bool rotateUpstream = ShouldRotateUpstream(viewerPosition, section.Shape.Points, rotationPoint);
            TGIS_Point3D grabPoint = rotateUpstream ? m_EditShapeBase.GetLastPoint3D() : m_EditShapeBase.GetFirstPoint3D();
            _rotateStartVector = new Vector3(rotationPoint.X - grabPoint.X, rotationPoint.Y - grabPoint.Y, 0d);
            // The bend's Distance is handed to RotateBend together with the pivot and the start
            // vector.
            ShapeManipulator = new RotateBend(this, VxConnector, rotationPoint, _rotateStartVector, rotateUpstream, section, nearestBend.Distance);
            GISViewer.Update();
            return true;
        }

        /// <summary>
        /// Compares, in the XY plane, the angle at the first endpoint and at the last endpoint
        /// between the direction to the bend and the direction to the click. If both angles are
        /// under 5, the points are nearly in line, and the result is upstream when the click lies
        /// beyond the bend as seen from the first point. Otherwise the result is upstream when the
        /// angle at the first point is larger.
        /// </summary>
        private bool ShouldRotateUpstream(TGIS_Point viewerPosition, IEnumerable<Point3D> points, TGIS_Point3D rotationPoint)
        {
            Point3D lastPoint = points.LastOrDefault();
            lastPoint.Z = 0d;
            Point3D firstPoint = points.FirstOrDefault();
            firstPoint.Z = 0d;
            Point3D bendPoint = rotationPoint.ToPoint();
            bendPoint.Z = 0d;

            // Example: first (0,0), last (10,0), bend (5,0), click (8,0). Both angles are 0, so
            // the collinear rule applies, and length 5 < 8 gives true.
            Vector3D firstToBend = bendPoint - firstPoint;
            Vector3D firstToViewer = viewerPosition.ToPoint() - firstPoint;
            Vector3D lastToBend = bendPoint - lastPoint;
            Vector3D lastToViewer = viewerPosition.ToPoint() - lastPoint;

            double angleFromFirst = Vector3D.AngleBetween(firstToBend, firstToViewer);
            double angleFromLast = Vector3D.AngleBetween(lastToBend, lastToViewer);
            if (angleFromFirst < 5d && angleFromLast < 5d)
            {
                return firstToBend.Length < firstToViewer.Length;
            }

            return angleFromFirst > angleFromLast;
        }

        /// <summary>
        /// Starts from the chosen end of the shape. If that end lies within 0.05 of the section
        /// offset from the adjacent node's centroid, the pivot snaps to the centroid, Z included.
        /// Example: offset 0.6 and distance 0.62 differ by 0.02, so the pivot snaps.
        /// </summary>
        private TGIS_Point3D GetRotationPoint(bool fromShapeStart)
        {
            TGIS_Point3D rotationPoint = fromShapeStart ? m_EditShapeBase.GetFirstPoint3D() : m_EditShapeBase.GetLastPoint3D();
            Section section = (Section)m_EditShapeBase.TagPointer;

            double offset = 0d;
            // A section's own Offset takes precedence over the ManholeRadius setting.
            if (section.Offset.HasValue)
            {
                offset = (double)section.Offset.Value;
            }
            else
            {
                // The setting defaults to "0", and a value that fails to parse also leaves offset
                // at 0.
                double.TryParse(m_Settings["ManholeRadius", "0"], out offset);
            }

            // Sections with no inspections keep the raw endpoint.
            if (section == null || section.Inspections.Count() == 0)
            {
                return rotationPoint;
            }

            TGIS_Point3D? nodePoint = GetNodeNearRotationPoint(fromShapeStart, section);
            if (!nodePoint.HasValue)
            {
                return rotationPoint;
            }

            double distanceToNode = TGIS_Utils.GisPoint2Point(new TGIS_Point(rotationPoint.X, rotationPoint.Y), new TGIS_Point(nodePoint.Value.X, nodePoint.Value.Y));
            if (Math.Abs(distanceToNode - offset) > 0.05)
            {
                return rotationPoint;
            }

            rotationPoint.X = nodePoint.Value.X;
            rotationPoint.Y = nodePoint.Value.Y;
            rotationPoint.Z = nodePoint.Value.Z;
            return rotationPoint;
        }

        /// <summary>
        /// Maps the shape end to a node by the direction of the latest inspection. For a downstream
        /// inspection the start is the from node and the end is the to node. For an upstream
        /// inspection it is the reverse.
        /// </summary>
        private TGIS_Point3D? GetNodeNearRotationPoint(bool fromShapeStart, Section section)
        {
            IGisObject node = null;
            bool isDownstream = !section.LatestInspection.IsUpstream;
            if (isDownstream && fromShapeStart || !isDownstream && !fromShapeStart)
            {
                node = VxConnector.GetGisObject(section.FromNodeReference, EntityType.Node);
            }
            else if (isDownstream && !fromShapeStart || !isDownstream && fromShapeStart)
            {
                node = VxConnector.GetGisObject(section.ToNodeReference, EntityType.Node);
            }

            // A node without a shape or points gives null, and the caller keeps the raw endpoint.
            if (node?.Shape == null || node.Shape.Points.Count() == 0)
            {
                return null;
            }

            Point3D centroid = ((Node)node).Centroid.Value;
            return new TGIS_Point3D(centroid.X, centroid.Y, centroid.Z);
        }

        /// <summary>
        /// If the editor is not editing, or a cancel asked not to save, the flag is cleared and the
        /// editor is closed without saving. WinCan layers need a live connection and are saved by
        /// layer name. Other layers are saved through a reversible edit command.
        /// </summary>
        public void EndEdit()
        {
            if (!GISViewer.Editor.InEdit || _dontSaveOnEndEdit)
            {
                _dontSaveOnEndEdit = false;
                if (GISViewer.Editor.InEdit)
                {
                    GISViewer.Editor.EndEdit();
                }
                return;
            }

            TGIS_LayerVector editedLayer = (TGIS_LayerVector)GISViewer.Editor.Layer;
            if (VxLayersHandler.IsWinCanLayer(editedLayer))
            {
                if (!VxConnector.IsConnected)
                {
                    // Returning here leaves the editor in edit mode, so the edit can be finished
                    // once the connection is back.
                    MessageBox.Show(MissingVXConnectionMessage);
                    return;
                }

                // Only these two layer names have save routines here. Other WinCan layers just end
                // the edit.
                if (editedLayer.Name == "WinCan_Sections")
                {
                    EndEditSection();
                }
                else if (editedLayer.Name == "WinCan_Manholes")
                {
                    EndEditManholes();
                }
                GISViewer.Editor.EndEdit();
                DeselectEditTools();
                return;
            }

            if (GISViewer.Editor.InEdit)
            {
                // The command is built while the editor still holds the current shape, together
                // with the original base shape, and it runs only after the editor has closed.
                LayerShapeCommands.EditShapeLayerCommand editCommand = new LayerShapeCommands.EditShapeLayerCommand(GISViewer.Editor.CurrentShape as TGIS_Shape, m_EditShapeBase, MainForm);
                GISViewer.Editor.EndEdit();
                editCommand.Execute();
                m_EditShapeBase = null;
            }
            DeselectEditTools();
        }

        public void DeletePart()
        {
            if (!GISViewer.Editor.InEdit)
            {
                return;
            }

            // InvalidateEditor(true) redraws the editor after the part is removed.
            GISViewer.Editor.DeletePart();
            GISViewer.InvalidateEditor(true);
        }

        /// <summary>
        /// Non-WinCan layers are reverted by the editor itself. WinCan shapes are reloaded from
        /// their object's WKT, and the flag makes the next call of this class's EndEdit finish
        /// without saving and clear the flag.
        /// </summary>
        public void CancelEdit()
        {
            if (!GISViewer.Editor.InEdit)
            {
                return;
            }

            if (!VxLayersHandler.IsWinCanLayer(GISViewer.Editor.Layer as TGIS_LayerVector))
            {
                GISViewer.Editor.RevertShape();
                GISViewer.Editor.EndEdit();
            }
            else
            {
                _dontSaveOnEndEdit = true;
                RestoreVXShape(GISViewer.Editor.CurrentShape as TGIS_Shape);
                GISViewer.Editor.EndEdit();
            }
            DeselectEditTools();
            GISViewer.InvalidateSelection();
        }

        /// <summary>
        /// Replaces the geometry with the WKT held by the tagged WinCan object. Null shapes and
        /// shapes without an IGisObject tag are left as they are.
        /// </summary>
        private void RestoreVXShape(TGIS_Shape shape)
        {
            if (shape == null)
            {
                return;
            }

            IGisObject gisObject = shape.TagPointer as IGisObject;
            if (gisObject != null)
            {
                shape.LoadShapeFromWkt(gisObject.ShapeWKT);
            }
        }

        /// <summary>
        /// After undo the edit tools are deselected; RedoEdit does not do this.
        /// </summary>
        public void UndoEdit()
        {
            if (GISViewer.Editor.InEdit)
            {
                GISViewer.Editor.Undo();
                DeselectEditTools();
            }
        }

        public void RedoEdit()
        {
            if (GISViewer.Editor.InEdit)
            {
                GISViewer.Editor.Redo();
            }
        }

        /// <summary>
        /// Every call copies the base geometry again and then translates it by the full offset from
        /// the anchor, so repeated moves do not add up. Example: anchor (2,3,0) and pointer (5,7,0)
        /// give a shift of (3,4,0). A zero shift skips the translation.
        /// </summary>
        private void ShiftMoving()
        {
            if (m_EditShapeBase == null)
            {
                return;
            }

            Vector3 shift = new Vector3(_lastMapPosition.X - _shapeManipulationPoint3D.X, _lastMapPosition.Y - _shapeManipulationPoint3D.Y, _lastMapPosition.Z - _shapeManipulationPoint3D.Z);
            EditShape.CopyGeometry(m_EditShapeBase);
            if (shift.Magnitude != 0d)
            {
                EditShape.Translate(shift.X, shift.Y, shift.Z);
            }
            GISViewer.InvalidateTopmost();
        }

        /// <summary>
        /// Layers that are neither WinCan nor pixel are handed to ShapeLayerShiftStart. For the
        /// rest, the anchor is the base shape's vertex nearest the pointer, and when snapping is on
        /// the search records that vertex's index.
        /// </summary>
        private void ShiftStart(Point screenPoint)
        {
            TGIS_Point mapPoint = GISViewer.ScreenToMap(_lastScreenPosition);
            m_EditShapeBase = Selection.SelectLocalizeLayer(mapPoint);
            if (!VxLayersHandler.IsWinCanLayer(SelectionLayer) && !(SelectionLayer is TGIS_LayerPixel))
            {
                ShapeLayerShiftStart();
                return;
            }

            if (m_EditShapeBase == null)
            {
                return;
            }

            EditShape = new TGIS_ShapeArc(TGIS_DimensionType.XYZM);
            EditShape = m_EditShapeBase.CloneGeometry();
            _shapeManipulationPoint3D = m_EditShapeBase.GetNearestPoint3D(_lastMapPosition);
            if (IsSnapped)
            {
                _editShapeBaseSnapPointIndex = -1;
                for (int partIndex = 0; partIndex < m_EditShapeBase.GetNumParts(); partIndex++)
                {
                    for (int pointIndex = 0; pointIndex < m_EditShapeBase.GetPartSize(partIndex); pointIndex++)
                    {
                        // The match needs exact equality with the nearest vertex. The inner break
                        // leaves only this part, and the outer check then stops the part loop.
                        if (m_EditShapeBase.GetPoint3D(partIndex, pointIndex).Equals(_shapeManipulationPoint3D))
                        {
                            _editShapeBaseSnapPointIndex = pointIndex;
                            break;
                        }
                    }
                    if (_editShapeBaseSnapPointIndex >= 0)
                    {
                        break;
                    }
                }
            }
            m_ShowEditingHandles = true;
            GISViewer.Update();
        }

        #endregion

        #endregion
    }

    #endregion
}
