/*
 * Keeps the map viewer's navigation and interaction state: the active layer for selection, the GPS
 * and external position markers, a bounded history of visible extents, and the extended
 * interaction mode. Setting m_ExtendedMode first clears any running tool, manipulator, editing
 * handles and measurement text. It then sets the viewer mode, status text, context menu and, for
 * some modes, a new ActionTool or ShapeManipulator. Zoom changes feed AddToHistory, and
 * HistoryBack and HistoryForward step an index through that list. They switch to gisHistory first,
 * so the extents they restore are not recorded again. The mouse handlers track whether the pointer
 * is over the viewer, and the wheel zooms only while it is.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Resources;

using TatukGIS.NDK;
using Infragistics.Win.UltraWinToolbars;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK;



namespace PeldeVex
{
       public partial class MAPVXGisViewer
       {

        public TGIS_Layer SelectionLayer
        {
            get { return (_activeLayer); }
            // The early return compares with Selection.Layer, not _activeLayer. Selection.Layer
            // only ever holds a vector layer, so assigning the same pixel layer again does not
            // return here and runs the whole reset once more.
            set
            {
                if (Selection.Layer == value)
                    return;

                // Runs while _activeLayer still names the old layer. If a pixel layer had a shift
                // or rotate manipulator running, the pan button on the toolbar is checked before
                // the switch.
                if (_activeLayer is TGIS_LayerPixel && ShapeManipulator != null)
                    ((StateButtonTool)ToolbarManager.Tools["NAVIGATE_PAN"]).Checked = true;

                _activeLayer = value;
                // Edit is cancelled and the selection cleared before Selection moves to the new
                // layer. InfoControl is then given the emptied selection, so it no longer lists
                // shapes from the old layer.
                CancelEdit();
                Selection.DeselectAll(false);
                InfoControl.ShowData(Selection.SelectedShapes);
                // A pixel or other non-vector layer gives null here. Selection then has no layer,
                // while _activeLayer and the getter still return the pixel layer.
                Selection.Layer = value as TGIS_LayerVector;
                if (SelectedLayerChanged != null) SelectedLayerChanged(this, new EventArgs());
            }
        }


        /// <summary>
        /// Plain storage. Unlike gpsPosition, setting it triggers no redraw and no beep.
        /// </summary>
        public TGIS_Point3D gpsPositionWGS
        {
            get { return m_GpsPositionWGS; }
            set { m_GpsPositionWGS = value; }
        }
        
        public TGIS_Point3D gpsPosition
        {
            get { return m_GpsPosition; }
            // The 32x32 pixel square around the marker is invalidated twice: at the old position
            // before the new value is stored, so the old marker is erased, and at the new one, so
            // it is drawn. For example, a point at screen (200,150) invalidates the rectangle x
            // 184, y 134, width 32, height 32.
            set {
                if (m_ShowGpsposition)
                {
                    Point gpsrefresh = GISViewer.MapToScreen(TGIS_Utils.GisPoint2DFrom3D(m_GpsPosition));

                    GISViewer.Invalidate(
                        new Rectangle(gpsrefresh.X - 16, gpsrefresh.Y - 16, 32, 32));
                }

                m_GpsPosition = value;

                if (m_ShowGpsposition)
                {
                    Point gpsrefresh = GISViewer.MapToScreen(TGIS_Utils.GisPoint2DFrom3D(m_GpsPosition));
                    GISViewer.Invalidate(
                        new Rectangle(gpsrefresh.X - 16, gpsrefresh.Y - 16, 32, 32));
                }

                // Beeps at 2500 Hz for 100 ms on each assignment when enabled, even when the
                // position did not change and the marker is hidden.
                if (this.BeepGpsPosition)
                    Console.Beep(2500, 100);
            }
        }

        public TGIS_Point? WincanPosition
        {
            get { return m_WinCanPosition; }
            // Null is allowed and is stored like any other value. The topmost layer is redrawn
            // only when the marker is shown, so a hidden marker can change without a repaint.
            set
            {
                m_WinCanPosition = value;
                if (m_ShowWinCanPosition)
                {
                    GISViewer.InvalidateTopmost();
                }
            }
        }


        /// <summary>
        /// Appends the current visible extent unless the viewer is in history mode. This keeps the
        /// extents restored by HistoryBack and HistoryForward from being pushed again. The minimap
        /// is still synced in history mode.
        /// </summary>
        private void AddToHistory()
        {
            if (m_extendedMode != ExtendedViewerMode.gisHistory)
            {
                // In 3D the method returns before the minimap update, so neither the history nor
                // the minimap follows 3D views.
                if ((GISViewer.View3D == true))
                    return;
                if (TGIS_Utils.GisIsEmptyExtent(this.GISViewer.VisibleExtent) == false)
                {
                    // The list works as a bounded queue. When it holds m_history_limit entries,
                    // the oldest at index 0 is dropped before the new one is added.
                    if (m_history.Count == m_history_limit)
                    {
                        m_history.RemoveAt(0);
                    }

                    m_history.Add(this.GISViewer.VisibleExtent);
                    // -1 marks "not browsing": the next Back or Forward starts from the ends of
                    // the list rather than from an old position.
                    m_history_index = -1;
                }
            }

            if (MiniMap != null)
                MiniMap.GisViewerExtent = GISViewer.VisibleExtent;
        }

        /// <summary>
        /// The mode switch goes first, so the extent set at the end is not recorded by
        /// AddToHistory. Even with an empty list the mode still changes, along with the reset the
        /// mode setter does.
        /// </summary>
        public void HistoryBack()
        {
            if ((GISViewer.View3D == true)) return;

            m_ExtendedMode = ExtendedViewerMode.gisHistory;

            if (m_history.Count == 0) return;

            // The newest entry is normally the current view, so the method starts from it and
            // steps one back. For example, with 3 entries and index -1, the index becomes 2, then
            // 1, and the second-newest extent is shown.
            if (m_history_index == -1)
            {
                m_history_index = m_history.Count - 1;
            }

            if (m_history_index != 0)
            {
                m_history_index -= 1;
            }
            else
            {
                // Stepping back from the oldest entry wraps round to the newest. With a single
                // entry the index stays 0 and the same extent is set again.
                m_history_index = m_history.Count - 1;
            }

            GISViewer.VisibleExtent = (TGIS_Extent)m_history[m_history_index];
        }

        /// <summary>
        /// Mirrors HistoryBack, starting from the oldest end. With 3 entries and index -1, the
        /// index becomes 0, then 1 (not 0), so the first Forward shows the second-oldest extent.
        /// </summary>
        public void HistoryForward()
        {
            if ((GISViewer.View3D == true)) return;

            m_ExtendedMode = ExtendedViewerMode.gisHistory;

            if (m_history.Count == 0) return;

            if (m_history_index == -1)
            {
                m_history_index = 0;
            }

            // At the newest entry the index wraps to 0, so repeated Forward calls cycle through
            // the list.
            if (m_history_index == m_history.Count - 1)
            {
                m_history_index = 0;
            }
            else
            {
                m_history_index += 1;
            }

            GISViewer.VisibleExtent = (TGIS_Extent)m_history[m_history_index];
        }



        /// <summary>
        /// Every assignment, including assigning the current mode, first drops ActionTool,
        /// ShapeManipulator and the editing handles and clears the measurement status text. A mode
        /// can then only rebuild its own tool and never inherits one from the previous mode.
        /// </summary>
        public ExtendedViewerMode m_ExtendedMode
        {
            get
            {
                return (m_extendedMode);
            }
            set
            {
                m_ShowEditingHandles = false;

                ActionTool = null;
                ShapeManipulator = null;

                MainForm.ultraStatusBar.Panels["MeasurementResult"].Text = null;


                // Each case stores the mode, sets the matching TatukGIS viewer mode, shows the
                // status text and chooses a context menu: the main menu, the edit menu or none.
                // Cases that create an ActionTool set no status text of their own.
                switch (value)
                {
                    case ExtendedViewerMode.gisDrag:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Drag;
                        // In 3D, dragging moves the camera in XY and no context menu is shown. In
                        // 2D the main menu is used.
                        if (GISViewer.View3D)
                        {
                            GISViewer.Viewer3D.Mode = TGIS_Viewer3DMode.CameraXY;
                            setGUIfeedbackText(m_StatusMode, txtFeedbackPan);
                            GISViewer.ContextMenuStrip = null;
                        }
                        else
                        {
                            setGUIfeedbackText(m_StatusMode, txtFeedbackPan);
                            GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        }
                        break;
                    case ExtendedViewerMode.gis3Drotate:
                        // Camera rotation exists only in 3D. In 2D the request is turned into
                        // plain drag mode, so the stored mode is gisDrag, not gis3Drotate.
                        if (GISViewer.View3D)
                        {
                            m_extendedMode = value;
                            GISViewer.Mode = TGIS_ViewerMode.Drag;
                            GISViewer.Viewer3D.Mode = TGIS_Viewer3DMode.CameraPosition;
                            setGUIfeedbackText(m_StatusMode, txtFeedbackCameraPosition);
                            GISViewer.ContextMenuStrip = null;
                        }
                        else
                        {
                            m_extendedMode = ExtendedViewerMode.gisDrag;
                            GISViewer.Mode = TGIS_ViewerMode.Drag;
                            setGUIfeedbackText(m_StatusMode, txtFeedbackPan);
                            GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        }
                        break;
                    case ExtendedViewerMode.gisEdit:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Edit;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackEdit);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripEdit;
                        break;
                    case ExtendedViewerMode.gisEditShape:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Edit;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackEditShape);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripEdit;
                        // New vertices go in after the active point, and only this mode turns the
                        // editing handles back on after the reset above.
                        GISViewer.Editor.Mode = TGIS_EditorMode.AfterActivePoint;
                        m_ShowEditingHandles = true;
                        break;
                    case ExtendedViewerMode.gisAddPart:
                        // If the editor holds no shape, m_extendedMode keeps its previous value.
                        // The tool, manipulator and handles are already cleared, and the viewer
                        // mode is left as it was.
                        if (GISViewer.Editor.InEdit)
                        {
                            m_extendedMode = value;
                            GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                            setGUIfeedbackText(m_StatusMode, txtFeedbackAddPart);
                            GISViewer.ContextMenuStrip = m_ContexMenuStripEdit;
                        }
                        break;
                    case ExtendedViewerMode.gisDrawPoint:
                    case ExtendedViewerMode.sectionWizardDrawOrPick:
                    case ExtendedViewerMode.sectionWizardDraw:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Edit;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackDrawPoint);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripEdit;
                        break;
                    case ExtendedViewerMode.gisDrawPointDirect:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackDrawPoint);
                        GISViewer.ContextMenuStrip = null;
                        break;
                    case ExtendedViewerMode.gisDrawPointMessage:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackDrawPointMessage);
                        GISViewer.ContextMenuStrip = null;
                        break;
                    case ExtendedViewerMode.gisDrawCircleCenter:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackDrawCircle);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripEdit;
                        break;
                    case ExtendedViewerMode.gisDrawRectangle:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackDrawRectangle);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripEdit;
                        break;
                    case ExtendedViewerMode.gisDrawLabelCenter:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackDrawLabel);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripEdit;
                        break;
                    case ExtendedViewerMode.gisDrawLine:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Edit;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackDrawLine);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripEdit;
                        break;
                    case ExtendedViewerMode.gisDrawPolygon:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Edit;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackDrawPolygon);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripEdit;
                        break;
                    case ExtendedViewerMode.gisSplitByLine:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        // This case and the drawing modes below that set Cursor change the cursor
                        // directly. The other modes do not touch it here.
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackSplitbyLine);
                        GISViewer.ContextMenuStrip = null;
                        break;
                    case ExtendedViewerMode.gisSelect:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackSelect);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    case ExtendedViewerMode.gisSelectCircle:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackSelectCircle);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    case ExtendedViewerMode.gisSelectLine:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackSelectLine);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    case ExtendedViewerMode.gisSelectLocalize:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackSelectLocalize);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    case ExtendedViewerMode.gisSelectNone:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackSelectNone);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    case ExtendedViewerMode.gisSelectPoint:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackSelectPoint);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    case ExtendedViewerMode.gisLocateVX:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackLocateinVX);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    case ExtendedViewerMode.gisSelectPolygon:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        // Selection by polygon is done by an ActionTool. This case sets neither
                        // status text nor context menu, so the ones from the previous mode stay.
                        ActionTool = new PeldeVex.Features.Select.SelectPolygon(this);                        
                        break;
                    case ExtendedViewerMode.gisSelectRectangle:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackSelectRectangle);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    case ExtendedViewerMode.gisUserDefined:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        // User-defined mode shows an empty status text. The caller handles the
                        // clicks.
                        setGUIfeedbackText(m_StatusMode, "");
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    case ExtendedViewerMode.gisZoom:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Zoom;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackZoom);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        // The main context menu is set first and then removed again in 3D, where
                        // the 3D viewer does the zooming itself.
                        if (GISViewer.View3D)
                        {

                            GISViewer.Viewer3D.Mode = TGIS_Viewer3DMode.Zoom;
                            GISViewer.ContextMenuStrip = null;
                        }
                        break;
                    case ExtendedViewerMode.gisZoomEx:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackZoom);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    case ExtendedViewerMode.gisHistory:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackHistory);
                        GISViewer.ContextMenuStrip = m_ContexMenuStripMain;
                        break;
                    // The measure modes rely on their ActionTool alone. The measurement result
                    // text cleared at the top of the setter is left for the tool to fill.
                    case ExtendedViewerMode.gisMeasureLine:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        GISViewer.ContextMenuStrip = null;
                        ActionTool = new PeldeVex.Features.Measure.MeasureLine(this);
                        break;
                    case ExtendedViewerMode.gisMeasureCircle:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        GISViewer.ContextMenuStrip = null;
                        ActionTool = new PeldeVex.Features.Measure.MeasureCircle(this);
                        break;
                    case ExtendedViewerMode.gisMeasureRectangle:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        GISViewer.ContextMenuStrip = null;
                        ActionTool = new PeldeVex.Features.Measure.MeasureRectangle(this);
                        break;
                    case ExtendedViewerMode.gisMeasurePolygon:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        GISViewer.ContextMenuStrip = null;
                        ActionTool = new PeldeVex.Features.Measure.MeasurePolygon(this);
                        break;
                    case ExtendedViewerMode.gisDrawOutputExtent:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.ZoomEx;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackDrawOutputExtent);
                        GISViewer.ContextMenuStrip = null;
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        // Update forces a repaint straight away, so the new cursor and state show
                        // before the next user action.
                        GISViewer.Update();
                        break;
                    case ExtendedViewerMode.gisMoveShape:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackMoveShape);
                        GISViewer.ContextMenuStrip = null;
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        GISViewer.Update();
                        break;
                    case ExtendedViewerMode.gisMoveNodeEx:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackMoveShape);
                        GISViewer.ContextMenuStrip = null;

                        // On a pixel layer, moving is done by a PixelLayerShift manipulator with
                        // the drag cursor. On other layers the edit cursor is also written into
                        // CursorForSelect, which keeps that value after this mode ends until
                        // something assigns it again.
                        var PixelLayer = SelectionLayer as TGIS_LayerPixel;
                        if (PixelLayer != null)
                        {
                            ShapeManipulator = new Features.PixelLayerHandling.PixelLayerShift(this, PixelLayer);
                            GISViewer.Cursor = GISViewer.CursorForDrag;
                        }
                        else
                        {
                            GISViewer.Cursor = GISViewer.CursorForEdit;
                            GISViewer.CursorForSelect = GISViewer.CursorForEdit;
                        }


                        GISViewer.Update();
                        // Invalidate after Update schedules a full repaint as well, so a new
                        // manipulator's overlay gets drawn.
                        GISViewer.Invalidate();

                        break;
                    case ExtendedViewerMode.gisMoveVertex:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackMoveVertex);
                        GISViewer.ContextMenuStrip = null;
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        GISViewer.Update();
                        break;
                    case ExtendedViewerMode.gisRotateSectionVertexEx:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackRotateSection);
                        GISViewer.ContextMenuStrip = null;
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        GISViewer.Update();
                        break;
                    case ExtendedViewerMode.gisRotateSimple:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackRotateShape);
                        GISViewer.ContextMenuStrip = null;
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        GISViewer.Update();
                        break;
                    case ExtendedViewerMode.gisRotateAndScaleExSnap:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackRotateAndScaleShape);
                        GISViewer.ContextMenuStrip = null;
                        // The edit cursor set here is replaced by the drag cursor when the active
                        // layer is a pixel layer. For such layers a PixelLayerRotateAndScale
                        // manipulator does the work. No manipulator is created for vector layers
                        // here.
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        var PixelLayerForRotation = SelectionLayer as TGIS_LayerPixel;
                        if (PixelLayerForRotation != null)
                        {
                            ShapeManipulator = new Features.PixelLayerHandling.PixelLayerRotateAndScale(this, PixelLayerForRotation, true);
                            GISViewer.Cursor = GISViewer.CursorForDrag;
                            GISViewer.CursorForSelect = GISViewer.CursorForDrag;
                            GISViewer.Invalidate();
                        }
                        GISViewer.Update();
                        break;
                    case ExtendedViewerMode.gisRotateBend:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackRotateAndScaleShapeBend);
                        GISViewer.ContextMenuStrip = null;
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        GISViewer.Update();
                        break;
                    // Calibration uses edit mode with its own context menu and sets no status
                    // text.
                    case ExtendedViewerMode.rauschCalibration:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Edit;
                        GISViewer.ContextMenuStrip = m_ContextMenuCalibration;
                        break;
                    case ExtendedViewerMode.gisRotateAll:
                        m_extendedMode = value;
                        // A centre left by the rotate tools would be taken for this one.
                        _shapeManipulationPoint3D = default(TGIS_Point3D);
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackRotateAllShapes);
                        GISViewer.ContextMenuStrip = null;
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        GISViewer.Update();
                        // The message box is shown last, after the viewer is set up, and the
                        // setter does not return until it is dismissed.
                        CDLAB.Core.UI.MessageDialogs.VXMessageBox.Show(rotateAllSelectRotationCenter,
                            rotateAllCaption, MessageBoxButtons.OK, MessageBoxIcon.Information, null);
                        break;
                    case ExtendedViewerMode.gisMoveAll:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Select;
                        setGUIfeedbackText(m_StatusMode, txtFeedbackMoveAllShapes);
                        GISViewer.ContextMenuStrip = null;
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        GISViewer.Update();
                        break;
                    case ExtendedViewerMode.imageScaleDraw:
                        m_extendedMode = value;
                        GISViewer.Mode = TGIS_ViewerMode.Edit;
                        GISViewer.ContextMenuStrip = null;
                        GISViewer.Cursor = GISViewer.CursorForEdit;
                        break;
                    // Modes not listed are only stored. The viewer mode, cursor and context menu
                    // stay as they were.
                    default:
                        m_extendedMode = value;
                        break;
                }
                // Redraws the topmost layer so overlays from the cleared tool or handles disappear
                // and those of the new mode appear.
                GISViewer.InvalidateTopmost();
            }
        }


            
        #region MouseEvents

        /// <summary>
        /// Fires on every extent change. During a drag the intermediate extents are skipped, and 3D
        /// views are never recorded.
        /// </summary>
        private void gis_ZoomChange(object sender, EventArgs e)
        {
            if (GISViewer.View3D == true) return;
            if (m_dragging == true) return;

            AddToHistory();
        }

        private void gis_MouseEnter(object sender, EventArgs e)
        {
            // m_hasmouse gates the wheel handler. Focusing the viewer lets it receive wheel
            // messages, which WinForms sends to the focused control.
            m_hasmouse = true;
            GISViewer.Focus();
        }

        private void gis_MouseLeave(object sender, EventArgs e)
        {
            m_hasmouse = false;

            // Sends the running tool one last move with no buttons and a default point, then
            // redraws the topmost layer. This gives the tool a chance to update its preview when
            // the pointer leaves the viewer.
            if (ActionTool != null)
            {
                ActionTool.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0,0 ,0,0 ), new TGIS_Point3D());
                GISViewer.InvalidateTopmost();
            }
        }


        #endregion

        #region MouseWheelHandler

        /// <summary>
        /// Does nothing for an empty viewer, while the pointer is outside it, or in 3D.
        /// </summary>
        public void gis_MouseWheel(object sender, MouseEventArgs e)
        {
            if (GISViewer.IsEmpty) return;
            if (m_hasmouse == false) return;
            if (GISViewer.View3D == true) return;

            // Only the exact text "true" turns inversion on. A missing key or any other value,
            // such as "True", leaves the wheel unchanged.
            bool invertMouseWheelZoom = false;
            if (m_Settings.ContainsKey("InvertMouseWheelZoom"))
                invertMouseWheelZoom = (m_Settings["InvertMouseWheelZoom"] == "true");
            
            // For example, a wheel step with Delta -120 calls ZoomBy with 1.25 normally, or with
            // 0.8 when inversion is on. A Delta of 0 counts as positive and uses 0.8.
            int delta = invertMouseWheelZoom ? -e.Delta : e.Delta;
            try
            {
                if (delta < 0)
                {
                    // The mouse position is shifted by the viewer's Left and Top, so the zoom is
                    // centred on the pointer in viewer coordinates.
                    GISViewer.ZoomBy(1.25, e.X - GISViewer.Left, e.Y - GISViewer.Top);
                }
                else
                {
                    GISViewer.ZoomBy(0.8, e.X - GISViewer.Left, e.Y - GISViewer.Top);
                }
            }
            catch { }
        }


        #endregion
    }
    



}
