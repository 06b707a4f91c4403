/*
 * Splits the shapes crossed by a line that the user drags from a start point. OnMouseMove moves
 * the end point and ShowEditingHandles draws the line. EndEdit selects the shapes the line crosses
 * and routes them by layer kind. Sections on WinCan layers are split with TGIS_Topology only to
 * measure where the cut falls; the user confirms the lengths in SplitByLineDialog, and split
 * messages are then sent through the connector. Shapes on other layers are replaced directly by
 * their split pieces. Splitting works in viewer coordinates, so shapes are reprojected there and
 * back when their layer uses another coordinate system.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;
using PeldeVex.Integration.VX;

namespace PeldeVex.Features.ShapeManipulation
{
    class SplitByLine : BaseShapeManipulator
    {
        /// <summary>
        /// Both ends of the cutting line in viewer map coordinates; they start equal, which marks a
        /// line with no length.
        /// </summary>
        TGIS_Point3D _startPoint, _endPoint;

        /// <summary>
        /// True while the right mouse button is held down.
        /// </summary>
        public override bool CleanOnMouseClick => System.Windows.Forms.Control.MouseButtons.HasFlag(System.Windows.Forms.MouseButtons.Right);
        public override bool CleanOnEscapePress => true;

        public SplitByLine(MAPVXGisViewer viewer, VxConnector vxConnector, TGIS_Point3D startPoint) : base(viewer, vxConnector, startPoint, new Vector3D(), null)
        {
            _startPoint = _endPoint = startPoint;
        }

        internal void Reset(TGIS_Point3D startPoint)
        {
            _startPoint = _endPoint = startPoint;
        }

        public override void EndEdit()
        {
            var currentLayer = (_viewer.Selection.Layer as TGIS_LayerVector);
            // Nothing happens without a vector layer in the selection or when the line has zero
            // length.
            if (currentLayer == null || _startPoint.Equals(_endPoint)) { return; }

            var splitShape = new TGIS_ShapeArc(TGIS_DimensionType.XYZM);
            splitShape.AddPart();
            splitShape.AddPoint3D(_startPoint);
            splitShape.AddPoint3D(_endPoint);
            // The line itself selects the shapes it crosses, replacing any previous selection; if
            // it crosses none, the view is only refreshed.
            _viewer.Selection.SelectShapes(splitShape, SelectionType.SelectNew);
            if (_viewer.Selection.Count == 0)
            {
                _viewer.GISViewer.Update();
                _viewer.GISViewer.Invalidate();
                return;
            }

            if (VxLayersHandler.IsWinCanLayer(currentLayer))
            {
                SplitSection(currentLayer, splitShape);
            }
            else
            {
                SplitExternalLayer(currentLayer, splitShape);
            }
            // The selection is cleared afterwards with notifications on, and the map is refreshed.
            _viewer.Selection.DeselectAll(quietMode:false);
            _viewer.GISViewer.Update();
            _viewer.GISViewer.Invalidate();
        }



        private void SplitSection(TGIS_LayerVector layer, TGIS_ShapeArc splitShape)
        {
            var sectionsToSplit = new List<SplitByLineViewModel>();
            TGIS_Topology topology = new TGIS_Topology();
            foreach (var selectedSection in _viewer.Selection.SelectedShapes)
            {
                var section = selectedSection.TagPointer as Section;
                TGIS_Shape reprojectedSection = layer.CS != _viewer.GISViewer.CS ? TGIS_Utils.GisCreateReprojectedShape(selectedSection, layer.CS, _viewer.GISViewer.CS) : selectedSection;
                // Only sections actually cut into more than one piece are offered in the dialog.
                var splittedSections = topology.SplitByArc(reprojectedSection, splitShape, true);
                if (splittedSections.Count > 1)
                {
                    // The first piece is reprojected back to the layer system so its length is in
                    // the same units as the section's own length. Both lengths are rounded to 3
                    // decimals, so 12.5004 becomes 12.500.
                    var shapeToReproject = (TGIS_Shape)splittedSections[0];
                    var splitShapeReprojected = (_viewer.GISViewer.CS != layer.CS) ? TGIS_Utils.GisCreateReprojectedShape(shapeToReproject, _viewer.GISViewer.CS, layer.CS) : shapeToReproject;
                    sectionsToSplit.Add(new SplitByLineViewModel()
                    {
                        Id = section.Id,
                        Key = section.Key,
                        CurrenLength = (decimal)Math.Round(selectedSection.Length(), 3),
                        SplitDistance = (decimal)Math.Round(splitShapeReprojected.Length(),3 ),
                    });
                }
            }

            // Nothing is sent unless the dialog is confirmed with OK.
            if (SplitByLineDialog.ShowDialog(sectionsToSplit) == System.Windows.Forms.DialogResult.OK)
            {
                SendSplitRequests(sectionsToSplit);
            }

        }

        private void SendSplitRequests(List<SplitByLineViewModel> sectionsToSplit)
        {
            // Only rows left ticked in the dialog produce a message: one per section, carrying its
            // id and the length of the first piece.
            foreach (var sectionSplitModel in sectionsToSplit.Where(x => x.Split))
            {
                var msg = new CDLAB.WinCan.SDK.GIS.Features.SplitSectionFeature.SplitSectionMessage()
                {
                    Id = sectionSplitModel.Id,
                    SplitDistance = sectionSplitModel.SplitDistance,
                };
                _vxConnector.SendSplitPipeMessage(msg);
            }
        }

        private void SplitExternalLayer(TGIS_LayerVector layer, TGIS_ShapeArc splitShape)
        {
            TGIS_Topology topology = new TGIS_Topology();
            foreach (var selectedShape in _viewer.Selection.SelectedShapes)
            {
                // Each piece is reprojected back to the layer system, added to the selection layer
                // with the attributes of the original shape, and left unselected. The original is
                // then deleted, even if the cut produced a single piece.
                TGIS_Shape reprojectedShape = _viewer.GISViewer.CS != layer.CS ? TGIS_Utils.GisCreateReprojectedShape(selectedShape, layer.CS, _viewer.GISViewer.CS) : selectedShape;
                var splittedShapes = topology.SplitByArc(reprojectedShape, splitShape, true);
                for (int i = 0; i < splittedShapes.Count; i++)
                {
                    TGIS_Shape reprojectedSplitShapeResult = _viewer.GISViewer.CS != layer.CS ? TGIS_Utils.GisCreateReprojectedShape((TGIS_Shape)splittedShapes[i], _viewer.GISViewer.CS, layer.CS) : (TGIS_Shape)splittedShapes[i];
                    var newShape = _viewer.SelectionLayer.AddShape(reprojectedSplitShapeResult).MakeEditable();
                    newShape.CopyFields(selectedShape);
                    newShape.IsSelected = false;
                }
                splittedShapes = null;
                selectedShape.Delete();
            }
        }

        public override void OnMouseMove(TGIS_Point3D mouseMapPosition)
        {
            _endPoint = mouseMapPosition;
        }

        public override void ShowEditingHandles(TGIS_RendererAbstract renderer)
        {
            var startPointInScreen = _viewer.GISViewer.MapToScreen3D(_startPoint);
            var endPointInScreen = _viewer.GISViewer.MapToScreen3D(_endPoint);

            renderer.CanvasPen.Width = 2;
            renderer.CanvasPen.Style = TGIS_PenStyle.Dash;
            renderer.CanvasPen.Color = TGIS_Color.Red;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;
            renderer.CanvasDrawCircle(startPointInScreen, 4);

            // The line is drawn only once the end point differs from the start point on screen.
            if (startPointInScreen != endPointInScreen)
            {
                renderer.CanvasDrawLine(startPointInScreen.X, startPointInScreen.Y, endPointInScreen.X, endPointInScreen.Y);
            }
            if (_viewer.IsSnapped)
            {
                renderer.CanvasDrawSnapPoint(endPointInScreen, 12);
            }
            else
            {

                renderer.CanvasDrawCircle(endPointInScreen, 4);
            }
        }
    }
}
