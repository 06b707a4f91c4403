/*
 * Handles mouse presses on the GIS map and paints the extra overlays drawn on each repaint.
 * gis_MouseDown deals with the middle button first. For other buttons it records the press
 * position, may discard the current ShapeManipulator, and then branches on m_extendedMode into
 * drawing, selection, section wizard, calibration, rotation or action-tool handling. The paint
 * handler reads the same shared fields (_screenStartPosition, _lastScreenPosition,
 * m_oldCircleRadius, IsSnapped, ShapeManipulator, the calibration points) to draw rubber bands and
 * snap markers. It then calls a fixed series of overlay painters. Calibration spans two clicks,
 * and the second one ends in EndCalibration, which sends the angle to VxConnector.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CDLAB.Core;
using CDLAB.Core.UI.Dialogs;
using CDLAB.Core.UI.MessageDialogs;
using CDLAB.WinCan.Database;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;
using CDLAB.WinCan.SDK.GIS.UI;
using TatukGIS.NDK;
using PeldeVex.Classes;
using PeldeVex.Features.Measurement;
using PeldeVex.Features.PixelLayerHandling;
using PeldeVex.Forms;
using PeldeVex.Integration.VX;

namespace PeldeVex
{
   public partial class MAPVXGisViewer
   {
      /// <summary>
      /// Routes a map mouse press. The middle button always starts a drag. Other presses are
      /// ignored in 3D view or on an empty map, and otherwise go to the branch for the current
      /// extended mode. Most branches react only to the left button.
      /// </summary>
      private void gis_MouseDown(object sender, MouseEventArgs e)
      {
         // True only when this press is the left button. The paint handler checks this flag before
         // drawing the circle or rectangle rubber band.
         isLeftMouseButtonDisabled = e.Button == MouseButtons.Left;
         if (e.Button == MouseButtons.Middle)
         {
            // Copies the current viewer mode, action tool and extended mode into the m_temp
            // fields, then switches to drag on the middle button. The early return means a middle
            // press never reaches the checks or the mode switch below.
            m_tempViewMode = GISViewer.Mode;
            m_tempActionTool = ActionTool;
            m_tempExtendedMode = m_ExtendedMode;
            GISViewer.ModeMouseButton = MouseButtons.Middle;
            GISViewer.Mode = TGIS_ViewerMode.Drag;
            m_ExtendedMode = ExtendedViewerMode.gisDrag;
            m_dragging = true;
            m_previousMouseLocation = e.Location;
            return;
         }

         // Placed after the middle-button branch, so panning still works in 3D view or with no
         // layers loaded.
         if (GISViewer.View3D || GISViewer.Items.Count == 0)
            return;

         // Start and last position both become the click point, so rectangle previews have zero
         // size and are not painted until _lastScreenPosition moves. The radius is reset so no
         // circle is drawn until it grows above 0.
         _screenStartPosition = new Point(e.X, e.Y);
         _lastScreenPosition = new Point(e.X, e.Y);
         m_oldCircleRadius = 0;

         // The manipulator is cleared before the mode switch runs. The gisMoveNodeEx and
         // gisRotateAndScaleExSnap branches therefore see it only if it was not marked
         // CleanOnMouseClick, or if the mode is drag or zoomEx. InvalidateTopmost repaints its
         // handles away.
         if (ShouldCleanShapeManipulator())
         {
            ShapeManipulator = null;
            GISViewer.InvalidateTopmost();
         }

         // Most cases below act only on the left button. The gisSplitByLine to gisMoveAll group
         // and gisDrawOutputExtent act on any button that is not middle.
         switch (m_extendedMode)
         {
            case ExtendedViewerMode.sectionWizardDraw:
               if (e.Button == MouseButtons.Left)
               {
                  // Draw-only wizard step: a new node is always created at the click.
                  var nodeWithShape = DrawNodeForSectionWizard();
                  HandleNodeAddedForSectionWizard(nodeWithShape);
               }
               break;
            case ExtendedViewerMode.sectionWizardDrawOrPick:
               if (e.Button == MouseButtons.Left)
               {
                  // An existing WinCan manhole under the cursor is preferred. A new node is drawn
                  // only when none is picked.
                  var nodeWithShape = PickNode(e);
                  if (nodeWithShape == null)
                     nodeWithShape = DrawNodeForSectionWizard();
                  HandleNodeAddedForSectionWizard(nodeWithShape);
               }
               break;

            case ExtendedViewerMode.gisDrawPointDirect:
               if (e.Button == MouseButtons.Left)
               {
                  DrawPoint();
                  DeselectEditTools();
               }
               break;

            case ExtendedViewerMode.gisDrawPointMessage:
               if (e.Button == MouseButtons.Left)
               {
                  SendMapPosition();
               }
               break;

            case ExtendedViewerMode.gisDrawCircleCenter:
               if (e.Button == MouseButtons.Left)
               {
                  DrawCircle();
                  DeselectEditTools();
               }
               break;

            case ExtendedViewerMode.gisDrawLabelCenter:
               if (e.Button == MouseButtons.Left)
               {
                  DrawLabel();
               }
               break;

            case ExtendedViewerMode.gisMoveNodeEx:
               // Pixel layers are skipped here. A read-only layer blocks the click with a message,
               // unless it is a MapCsvLayer or a WinCan layer. Without a vector selection layer,
               // the click goes to an active manipulator, if there is one.
               if (SelectionLayer != null && !(SelectionLayer is TGIS_LayerPixel))
               {
                  if (!(SelectionLayer is Classes.Layers.MapCsvLayer) &&
                      SelectionLayer.IsReadOnly && !VxLayersHandler.IsWinCanLayer(SelectionLayer))
                  {
                     MessageBox.Show(txtLayerIsReadonly);
                     break;
                  }

                  if (e.Button == MouseButtons.Left)
                     HandleSelection(e);
               }
               else if (ShapeManipulator != null)
               {
                  ShapeManipulator.OnMouseClick(e);
                  GISViewer.Update();
               }
               break;

            case ExtendedViewerMode.gisDrawRectangle:
               // Rectangles can only be drawn into a vector selection layer that supports
               // polygons. Read-only layers are refused unless they are WinCan layers.
               if (SelectionLayer is TGIS_LayerVector vectorLayer &&
                   vectorLayer.SupportedShapes.HasFlag(TGIS_ShapeType.Polygon))
               {
                  if (vectorLayer.IsReadOnly && !VxLayersHandler.IsWinCanLayer(vectorLayer))
                  {
                     MessageBox.Show(txtLayerIsReadonly);
                     break;
                  }

                  if (e.Button == MouseButtons.Left)
                     HandleSelection(e);
               }
               else
               {
                  MessageBox.Show(Translation.Txt(CLASS_NAME, "SelectNodeLayerFirst", "Select the Node Layer first"));
               }
               break;

            case ExtendedViewerMode.gisDrag:
               if (e.Button == MouseButtons.Left)
               {
                  m_dragging = true;
               }
               break;

            case ExtendedViewerMode.gisSelectLocalize:
            case ExtendedViewerMode.gisSelectPoint:
            case ExtendedViewerMode.gisLocateVX:
               if (e.Button == MouseButtons.Left)
                  HandleSelection(e);
               break;

            case ExtendedViewerMode.gisDrawOutputExtent:
               // Any press starts a fresh, empty output extent. While it is empty, the paint
               // handler shows the red dashed rubber band.
               m_OutputExtent = new TGIS_Extent();
               break;

            case ExtendedViewerMode.gisSplitByLine:
            case ExtendedViewerMode.gisMoveShape:
            case ExtendedViewerMode.gisMoveVertex:
            case ExtendedViewerMode.gisRotateSectionVertexEx:
            case ExtendedViewerMode.gisRotateSimple:
            case ExtendedViewerMode.gisRotateBend:
            case ExtendedViewerMode.gisMoveAll:
               HandleSelection(e);
               break;

            case ExtendedViewerMode.gisRotateAndScaleExSnap:
               if (e.Button == MouseButtons.Left)
               {
                  if (ShapeManipulator != null)
                  {
                     ShapeManipulator.OnMouseClick(e);
                     GISViewer.Update();
                  }
                  else
                  {
                     HandleSelection(e);
                  }
               }
               break;

            case ExtendedViewerMode.rauschCalibration:
               // The first left click stores the start point, taken from _lastMapPosition rather
               // than from e.Location. The next left click ends the calibration.
               // EndCalibration(false) reads both points' .Value, so _calibrationEndPoint must
               // already hold a value at that point.
               if (e.Button == MouseButtons.Left)
                  if (!_calibrationStartPoint.HasValue)
                  {
                     _calibrationStartPoint = new TGIS_Point(_lastMapPosition.X, _lastMapPosition.Y);
                  }
                  else
                  {
                     EndCalibration(false);
                  }
               break;
            // Two-step rotation. The first click on a shape found by SelectLocalizeLayer stores
            // that shape's first vertex (part 0, point 0) as the pivot and shows an instruction
            // box. Once a pivot is set, a click on a shape makes it the edited shape, using a
            // cloned geometry, and turns on the editing handles.
            case ExtendedViewerMode.gisRotateAll:
               if (e.Button == MouseButtons.Left)
               {
                  var screenPoint = new Point(e.X, e.Y);
                  TGIS_Point p = GISViewer.ScreenToMap(screenPoint);
                  TGIS_Shape shape = Selection.SelectLocalizeLayer(p);
                  if (shape != null)
                  {
                     if (!_shapeManipulationPoint3D.Equals(default(TGIS_Point3D)))
                     {
                        m_EditShapeBase = shape;
                        EditShape = m_EditShapeBase.CloneGeometry();
                        m_ShowEditingHandles = true;
                        GISViewer.Update();
                     }
                     else
                     {
                        _shapeManipulationPoint3D = shape.GetPoint3D(0, 0);
                        VXMessageBox.Show(rotateAllSelectRotateNode, rotateAllCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, null);
                     }
                  }
               }
               break;

            case ExtendedViewerMode.imageScaleDraw:
               // Starts a scale-by-line manipulator at the last map position on the selected pixel
               // layer. The length dialog is passed in as a callback for the manipulator to call.
               // Non-pixel selection layers are ignored.
               if (e.Button == MouseButtons.Left)
                  if (SelectionLayer is TGIS_LayerPixel pixelLayer)
                  {
                     var point = new TGIS_Point(_lastMapPosition.X, _lastMapPosition.Y);
                     ShapeManipulator = new PixelLayerScaleByLine(
                        this, 
                        pixelLayer, 
                        point, 
                        Forms.ImageScaleLengthDialog.GetScaleLength);
                  }
               break;

            default:
               // Every mode without its own case, including the selection and zoom modes painted
               // below, goes to the action tool.
               ActionToolHandleMouseDown(e);
               break;
         }
      }

      /// <summary>
      /// Ends one section-wizard step. A null result passes a null node and a null shape to
      /// NextStep. When NextStep returns a mode, the viewer switches to it. When it returns null,
      /// the mode stays unchanged and the map is only invalidated again.
      /// </summary>
      private void HandleNodeAddedForSectionWizard(NodeWithItsShape result)
      {
         DeselectEditTools();
         GISViewer.InvalidateWholeMap();
         GISViewer.InvalidateWholeMap();
         var manhole = result?.Node;
         var shape = result?.Shape;
         var newMode = sectionWizard.NextStep(VxConnector, manhole, shape);
         if (newMode.HasValue)
            m_extendedMode = newMode.Value;
         else
         {
            GISViewer.InvalidateWholeMap();
            GISViewer.InvalidateWholeMap();
         }
      }
      /// <summary>
      /// Runs a normal selection at the click with the layer named "WinCan_Manholes" handed to
      /// DoActionOnDifferentLayer. From that selection it takes the first shape on a WinCan layer
      /// whose TagPointer is a Node. The shape is returned as null, so the wizard gets only the
      /// node. Deselecting before and after leaves no selection behind.
      /// </summary>
      private NodeWithItsShape PickNode(MouseEventArgs e)
      {
         DeselectAll();
         var node = DoActionOnDifferentLayer("WinCan_Manholes", (layer) =>
         {
            HandleSelection(e);
            var feature = Selection.SelectedShapes.FirstOrDefault(
               x => VxLayersHandler.IsWinCanLayer(x.Layer)
                    && x.TagPointer is Node
            );
            if (feature != null)
            {
               return new NodeWithItsShape(feature.TagPointer as Node, null);
            }

            return null;
         });
         DeselectAll();
         return node;
      }

      public void EndCalibration(bool cancel)
      {
         // The mode returns to gisUserDefined whether the calibration is cancelled or not.
         m_ExtendedMode = ExtendedViewerMode.gisUserDefined;
         string resultTag = null;
         if (!cancel)
         {
            // Both points are moved into the VX coordinate system before the angle is taken, so
            // the angle refers to that system's axes.
            _calibrationEndPoint = GISViewer.CS.ToCS(VxLayers.VxCoordinateSystem, _calibrationEndPoint.Value);
            _calibrationStartPoint = GISViewer.CS.ToCS(VxLayers.VxCoordinateSystem, _calibrationStartPoint.Value);
            var deltaVector = new Vector3D(
               _calibrationEndPoint.Value.X - _calibrationStartPoint.Value.X,
               _calibrationEndPoint.Value.Y - _calibrationStartPoint.Value.Y,
               0);
            // The angle is measured from the +Y (north) axis. Negative X deltas are mirrored to
            // give a full-circle, clockwise value. In degrees, as the 360 subtraction implies, a
            // delta of (1,0) gives 90 and a delta of (-1,0) gives 90, which becomes 270.
            double angle = Vector3D.AngleBetween(new Vector3D(0, 1, 0), deltaVector);
            if (deltaVector.X < 0)
            {
               angle = 360 - angle;
            }

            resultTag = XMLMessage.ForTagAttributes(
               "",
               "",
               null,
               XMLMessage.ForAttribute().WriteAttribute("CalibrationAngle", angle)).ToString();

         }
         // Both points are cleared so that the next calibration starts with a new first click. On
         // cancel, resultTag stays null and CalibrationEnd is sent without a payload.
         _calibrationStartPoint = _calibrationEndPoint = null;
         VxConnector.SendCustomMessage("CalibrationEnd", null, resultTag);
         GISViewer.InvalidateWholeMap();
      }

      /// <summary>
      /// Sends the clicked map position (the snapped one where snapping found a point) to VX, in
      /// the VX project's coordinate system.
      /// </summary>
      private void SendMapPosition()
      {
         var position = GISViewer.CS.ToCS(VxLayers.VxCoordinateSystem, new TGIS_Point(_lastMapPosition.X, _lastMapPosition.Y));
         // Sends the position as attributes X and Y on an otherwise empty tag, the same message
         // shape that EndCalibration uses.
         VxConnector.SendCustomMessage("MapPosition", null, XMLMessage.ForTagAttributes(
            "",
            "",
            null,
            XMLMessage.ForAttribute().WriteAttribute("X", position.X).WriteAttribute("Y", position.Y)).ToString());
      }

      /// <summary>
      /// Nicht auf drag and zoomex clicken
      /// </summary>
      private bool ShouldCleanShapeManipulator()
      {
         // True only when a manipulator exists and asks to be cleared on click, and the mode is
         // neither drag nor zoomEx. Panning and zooming therefore keep the manipulator.
         return ShapeManipulator != null
                && ShapeManipulator.CleanOnMouseClick
                && m_extendedMode != ExtendedViewerMode.gisDrag
                && m_extendedMode != ExtendedViewerMode.gisZoomEx;
      }

      /// <summary>
      /// Draws the preview for the current mode first, then the overlays in a fixed order. Later
      /// painters draw over earlier ones, so the layer tooltip ends up on top.
      /// </summary>
      private void GISViewer_OnPaintExtraEvent(object _sender, TGIS_RendererEventArgs _e)
      {
         var renderer = _e.Renderer;
         switch (m_extendedMode)
         {
            case ExtendedViewerMode.gisSelectCircle:
               // Dotted circle around the press point. Its radius comes from m_oldCircleRadius,
               // which was reset to 0 on mouse down, so nothing shows until the radius grows.
               if (isLeftMouseButtonDisabled && m_oldCircleRadius > 0)
               {
                  renderer.CanvasPen.Width = 1;
                  renderer.CanvasPen.Color = TGIS_Color.Black;
                  renderer.CanvasPen.Style = TGIS_PenStyle.Dot;
                  renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;
                  renderer.CanvasDrawCircle(_screenStartPosition, (int)m_oldCircleRadius);
               }
               break;
            case ExtendedViewerMode.gisSelectRectangle:
            case ExtendedViewerMode.gisZoomEx:
               // Dashed rectangle from the press point to the current point, drawn only while the
               // two differ. Dragging up or left gives negative sizes: start (100,50) with last
               // (40,80) gives Rectangle(100,50,-60,30).
               if (isLeftMouseButtonDisabled && (_screenStartPosition.X != _lastScreenPosition.X ||
                                                 _screenStartPosition.Y != _lastScreenPosition.Y))
               {
                  renderer.CanvasPen.Width = 1;
                  renderer.CanvasPen.Color = TGIS_Color.Black;
                  renderer.CanvasPen.Style = TGIS_PenStyle.Dash;
                  renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;
                  renderer.CanvasDrawRectangle(
                     new Rectangle(_screenStartPosition.X, _screenStartPosition.Y,
                        _lastScreenPosition.X - _screenStartPosition.X,
                        _lastScreenPosition.Y - _screenStartPosition.Y));
               }
               break;
            case ExtendedViewerMode.gisDrawOutputExtent:
               // The red dashed band is shown only after the mouse has moved, and only while no
               // stored, non-empty extent is being shown. A shown extent is drawn solid by
               // PaintIndependentItems instead.
               if (!(_screenStartPosition.X == _lastScreenPosition.X
                     && _screenStartPosition.Y == _lastScreenPosition.Y)
                   && !(m_ShowOutputExtent
                        && !TGIS_Utils.GisIsEmptyExtent(m_OutputExtent)))
               {
                  renderer.CanvasPen.Width = 1;
                  renderer.CanvasPen.Color = TGIS_Color.Red;
                  renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;
                  renderer.CanvasPen.Style = TGIS_PenStyle.Dash;
                  renderer.CanvasDrawRectangle(
                     new Rectangle(_screenStartPosition.X, _screenStartPosition.Y,
                        _lastScreenPosition.X - _screenStartPosition.X,
                        _lastScreenPosition.Y - _screenStartPosition.Y));
               }
               break;
            case ExtendedViewerMode.gisDrawPointDirect:
            case ExtendedViewerMode.gisDrawPointMessage:
            case ExtendedViewerMode.gisDrawLine:
            case ExtendedViewerMode.gisDrawPolygon:
            case ExtendedViewerMode.gisDrawCircleCenter:
            case ExtendedViewerMode.gisDrawLabelCenter:
            case ExtendedViewerMode.rauschCalibration:
               // In point, line, polygon, circle, label and calibration modes, the only preview is
               // a snap marker at the cursor, and only when IsSnapped is true.
               renderer.CanvasPen.Width = 2;
               renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
               renderer.CanvasPen.Color = TGIS_Color.Gray;
               if (IsSnapped)
               {
                  renderer.CanvasDrawSnapPoint(_lastScreenPosition, 12);
               }
               break;
         }

         ShowGpsPossition(renderer);
         PaintIndependentItems(renderer);
         ShowEditingHandles(renderer);
         ShowWinCanPosition(renderer);
         ShowStartDirectionArrow(renderer);
         ShowCalibrationArrow(renderer);
         ShowLayerTooltip(renderer);
      }

      private void ShowLayerTooltip(TGIS_RendererAbstract renderer)
      {
         // A tooltip is drawn only when the selection layer is a vector layer whose UserObject is
         // MapVxLayerData with a tooltip tool.
         var vectorLayer = Selection.Layer as TGIS_LayerVector;
         var data = vectorLayer?.UserObject as MapVxLayerData;
         data?.LayerTooltipTool?.DrawTooltip(_lastScreenPosition, renderer, GISViewer);
      }

      private void ShowCalibrationArrow(TGIS_RendererAbstract renderer)
      {
         if (m_extendedMode == ExtendedViewerMode.rauschCalibration)
         {
            // No arrow while either point is missing, or when both points are equal, since that
            // would be a zero-length arrow.
            if (!_calibrationEndPoint.HasValue || !_calibrationStartPoint.HasValue
                                               || _calibrationEndPoint.Value.Equals(_calibrationStartPoint.Value))
               return;

            DirectionArrow.Draw(renderer, this, _calibrationStartPoint.Value, _calibrationEndPoint.Value);
         }
      }

      private void ShowStartDirectionArrow(TGIS_RendererAbstract renderer)
      {
         if (_startDirectionNode == null)
            return;

         // The arrow is anchored at the first point of _arrowPosition when one exists, otherwise
         // at the node's ChamberAtCoverLevel. When neither exists, nothing is drawn.
         var arrrowPoint = _arrowPosition?.Points.FirstOrDefault() ?? _startDirectionNode.ChamberAtCoverLevel;
         if (arrrowPoint == null) return;

         var point = new TGIS_Point(arrrowPoint.Value.X, arrrowPoint.Value.Y);

         // The arrow is offset by the node's width, except for nodes of type "CON", which get no
         // offset.
         double offset = _startDirectionNode.SizeWidth;
         if (_startDirectionNode.Type == "CON")
            offset = 0;
         DirectionArrow.Draw(renderer, this, point, _directionAngle, offset);
      }

      private void ShowWinCanPosition(TGIS_RendererAbstract renderer)
      {
         if (m_ShowWinCanPosition)
         {
            renderer.CanvasPen.Width = 1;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasPen.Color = TGIS_Color.Blue;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;

            // A NaN X is treated like a missing position. A known position gets three blue rings
            // of radius 4, 7 and 10 pixels.
            if (m_WinCanPosition != null && !double.IsNaN(m_WinCanPosition.Value.X))
            {
               var screenPosition = GISViewer.MapToScreen(m_WinCanPosition.Value);
               renderer.CanvasDrawCircle(screenPosition, 4);
               renderer.CanvasDrawCircle(screenPosition, 7);
               renderer.CanvasDrawCircle(screenPosition, 10);
            }
         }
      }

      private void ShowGpsPossition(TGIS_RendererAbstract renderer)
      {
         if (m_ShowGpsposition)
         {
            renderer.CanvasPen.Width = 1;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            // A new Random on every call picks all four ARGB bytes, alpha included, so the marker
            // colour changes on each repaint.
            var rnd = new Random();
            renderer.CanvasPen.Color = TGIS_Color.FromARGB(
               (byte)rnd.Next(256),
               (byte)rnd.Next(256),
               (byte)rnd.Next(256),
               (byte)rnd.Next(256));

            // The 3D GPS position is reduced to 2D before projection, then drawn as four rings of
            // radius 2 to 8 pixels.
            Point position = GISViewer.MapToScreen(TGIS_Utils.GisPoint2DFrom3D(m_GpsPosition));
            renderer.CanvasDrawCircle(position, 2);
            renderer.CanvasDrawCircle(position, 4);
            renderer.CanvasDrawCircle(position, 6);
            renderer.CanvasDrawCircle(position, 8);

         }
      }


      /// <summary>
      /// An active ShapeManipulator draws its own handles and replaces everything else here.
      /// Otherwise the action tool draws first, then the edited shape, the rotation pivot and the
      /// snap marker.
      /// </summary>
      private void ShowEditingHandles(TGIS_RendererAbstract renderer)
      {
         if (ShapeManipulator != null)
         {
            ShapeManipulator.ShowEditingHandles(renderer);
         }
         else
         {//paints snaping & handling
            if (ActionTool != null)
            {
               ActionTool.Draw(renderer);
            }

            if (m_ShowEditingHandles && EditShape != null)
            {
               renderer.CanvasPen.Width = 2;
               renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
               renderer.CanvasPen.Color = TGIS_Color.Red;
               renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;
               Point from = GISViewer.MapToScreen(new TGIS_Point(_shapeManipulationPoint3D.X, _shapeManipulationPoint3D.Y));
               var shapePoints = EditShape.GetScreenPoints(GISViewer);

               // Joins consecutive screen points, so n points give n-1 segments. The shape is not
               // closed back to its first point.
               for (var i = 0; i < shapePoints.Length - 1; i++)
               {
                  var pointFrom = shapePoints[i];
                  var pointTo = shapePoints[i + 1];
                  renderer.CanvasDrawLine(pointFrom.X, pointFrom.Y, pointTo.X, pointTo.Y);
               }

               if (IsSnapped)
               {
                  renderer.CanvasDrawSnapPoint(_lastScreenPosition, 12);
               }
               else
               {
                  renderer.CanvasDrawCircle(_lastScreenPosition, 4);
               }

               // Without a base shape, this return also skips the snap-marker block at the end.
               if (m_EditShapeBase == null)
                  return;

               // The screen point count only sets the loop length. The positions themselves come
               // from part 0 of the base shape through GetPoint. Each vertex except the last gets
               // a circle, followed by a dashed segment to the next vertex.
               shapePoints = m_EditShapeBase.GetScreenPoints(GISViewer);
               for (var i = 0; i < shapePoints.Length - 1; i++)
               {
                  var pointFrom = GISViewer.MapToScreen(m_EditShapeBase.GetPoint(0, i));
                  var pointTo = GISViewer.MapToScreen(m_EditShapeBase.GetPoint(0, i + 1));
                  renderer.CanvasPen.Width = 2;
                  renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
                  renderer.CanvasDrawCircle(pointFrom, 4);
                  //draws the holdable circle point
                  renderer.CanvasPen.Width = 1;
                  renderer.CanvasPen.Style = TGIS_PenStyle.Dash;
                  renderer.CanvasDrawLine(pointFrom.X, pointFrom.Y, pointTo.X, pointTo.Y);
               }

               // Marks the pivot with a larger circle and a dashed line to the cursor. The pen is
               // then set back to 2 px solid.
               renderer.CanvasDrawCircle(from, 6);
               renderer.CanvasPen.Width = 1;
               renderer.CanvasPen.Style = TGIS_PenStyle.Dash;
               renderer.CanvasDrawLine(from, _lastScreenPosition);
               renderer.CanvasPen.Width = 2;
               renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            }
            if( IsSnapped)
            {
               // Because && binds tighter than ||, the marker is drawn when an action tool exists,
               // or when editing handles are on and the editor is in edit.
               if (ActionTool != null || m_ShowEditingHandles && GISViewer.Editor.InEdit)
               {
                  renderer.CanvasDrawSnapPoint(_lastScreenPosition, 12);
               }
            }
         }
      }

      private void PaintIndependentItems(TGIS_RendererAbstract renderer)
      {
         // Drawn solid red only when the extent is shown and not empty. The map corners
         // (XMin,YMin) and (XMax,YMax) are projected, and the rectangle spans between the two
         // screen points.
         if (m_ShowOutputExtent && !TGIS_Utils.GisIsEmptyExtent(m_OutputExtent))
         {
            renderer.CanvasPen.Width = 1;
            renderer.CanvasPen.Color = TGIS_Color.Red;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            Point topLeft = GISViewer.MapToScreen(new TGIS_Point(m_OutputExtent.XMin, m_OutputExtent.YMin));
            Point bottomRight = GISViewer.MapToScreen(new TGIS_Point(m_OutputExtent.XMax, m_OutputExtent.YMax));
            renderer.CanvasDrawRectangle(new Rectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y));
         }
      }
   }
}
