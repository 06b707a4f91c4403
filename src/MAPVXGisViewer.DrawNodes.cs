/*
 * Lets the user draw and edit features on the map viewer: points, manhole nodes, section and
 * manhole edits, drag-rectangle zooms, export extents and lateral-to-observation links. Node
 * drawing runs DrawPoint, then IfSectionLayerChangeSelectionToNodeLayer, then
 * DrawPointOnNodeLayer, then DrawNode. DrawNode asks for a template, fills and shows a NodeForm,
 * builds the geometry through a callback and runs a DrawVxCommand. The section wizard uses
 * DoActionOnDifferentLayer to switch the legend to the manholes layer for one action and then
 * back, keeping the extended mode across each switch. Shared state includes _screenStartPosition,
 * _lastMapPosition, SelectedItemWithMissingShape and LastSnappedShape.
 */
using CDLAB.Core;
using CDLAB.Core.LOGIC;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.MQData;
using CDLAB.WinCan.SDK.GIS.Features.NodePoint;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Features.ReversibleCommands.LayerShapeCommands;
using PeldeVex.Features.ReversibleCommands.VxShapeCommands;
using PeldeVex.Integration.VX;
using Application = System.Windows.Forms.Application;
using Color = System.Drawing.Color;
using Cursor = System.Windows.Forms.Cursor;
using Environment = System.Environment;
using File = System.IO.File;
using Form = System.Windows.Forms.Form;
using Path = System.IO.Path;
using Point = System.Drawing.Point;

namespace PeldeVex
{
    public partial class MAPVXGisViewer
    {
        /// <summary>
        /// Acts only when the first selected shape carries a Section. The connector's result is
        /// read as a nullable bool, so the warning appears only on an explicit false; a null result
        /// shows nothing.
        /// </summary>
        public void TranslateLateralToConnection()
        {
            var first = Selection.GetFirstSelected();
            if (first.TagPointer is CDLAB.WinCan.SDK.GIS.Model.Section selectedSection)
            {
                var translated = (bool?)VxConnector.HandleFeature(FeatureType.Secton_To_ObservationLateral, selectedSection);
                if (translated == false)
                {
                    var msg = CDLAB.Core.Translation.Txt(CLASS_NAME_WorkingOnShapes, "TranslLatToObsMsg", "Connection point to main pipe is missing.");
                    var caption = CDLAB.Core.Translation.Txt(CLASS_NAME_WorkingOnShapes, "TranslLatToObsCap", "Missing observation position");
                    CDLAB.Core.UI.MessageDialogs.VXMessageBox.Show(msg, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

        }

        #region ExtendedMode public code
        /// <summary>
        /// Turns the drag between _screenStartPosition and _lastScreenPosition into a rectangle
        /// with its origin at the smaller X and Y and non-negative size, whatever the drag
        /// direction. Example: start (100,50), last (40,80) takes the third branch and gives
        /// Rectangle(40,50,60,30).
        /// </summary>
        private void HandleNewExportextent()
        {
            Rectangle rect;

            if (_screenStartPosition.X < _lastScreenPosition.X)
            {
                if (_screenStartPosition.Y < _lastScreenPosition.Y)
                {
                    rect = new Rectangle(_screenStartPosition.X, _screenStartPosition.Y,
                        _lastScreenPosition.X - _screenStartPosition.X,
                        _lastScreenPosition.Y - _screenStartPosition.Y);
                }
                else
                {
                    rect = new Rectangle(_screenStartPosition.X, _lastScreenPosition.Y,
                        _lastScreenPosition.X - _screenStartPosition.X,
                        _screenStartPosition.Y - _lastScreenPosition.Y);
                }
            }
            else
            if (_screenStartPosition.Y < _lastScreenPosition.Y)
            {
                rect = new Rectangle(_lastScreenPosition.X, _screenStartPosition.Y,
                    _screenStartPosition.X - _lastScreenPosition.X,
                    _lastScreenPosition.Y - _screenStartPosition.Y);
            }
            else
            {
                rect = new Rectangle(_lastScreenPosition.X, _lastScreenPosition.Y,
                    _screenStartPosition.X - _lastScreenPosition.X,
                    _screenStartPosition.Y - _lastScreenPosition.Y);
            }

            // The normalized screen rectangle is converted to map units and kept in
            // m_OutputExtent, which the steps below adjust and pass on.
            m_OutputExtent = GISViewer.ScreenToMapRect(rect);

            //flip the two points
            double t = m_OutputExtent.YMin;
            m_OutputExtent.YMin = m_OutputExtent.YMax;
            m_OutputExtent.YMax = t;

            // The view is redrawn before the output-extent control is given the new extent.
            Update();

            this.OutputExtentControl.setCurrentExtent(m_OutputExtent);
        }

        #endregion ExtendedMode public code


        /// <summary>
        /// Does nothing when the map is empty, the mouse flag is off or the view is 3D, so these
        /// drags never change the extent.
        /// </summary>
        private void HandleZoom(System.Windows.Forms.MouseEventArgs e)
        {
            if (GISViewer.IsEmpty || !m_hasmouse)
                return;

            if (GISViewer.View3D)
                return;

            int diffX = e.X - _screenStartPosition.X;
            int diffY = e.Y - _screenStartPosition.Y;
            // Drags under 11 pixels on both axes are ignored. Example: a move of (10,-10) returns,
            // but (11,0) goes on.
            if ((Math.Abs(diffX) < 11) & (Math.Abs(diffY) < 11))
                return;

            // Dragging up and to the left on both axes zooms out by half around the drag's
            // midpoint. Example: start (200,200), end (100,150) gives ZoomBy(0.5, 150, 175).
            if ((diffX < 0) & (diffY < 0))
            {
                GISViewer.ZoomBy(1 / 2.0, (_screenStartPosition.X + e.X) / 2,
                    (e.Y + _screenStartPosition.Y) / 2);
            }
            else
            {
                // Any other drag zooms to the dragged box. Both corners are converted to map
                // coordinates and ordered into min and max.
                var mapStartPosition = GISViewer.ScreenToMap(new Point(_screenStartPosition.X, _screenStartPosition.Y));
                var mapEndPosition = GISViewer.ScreenToMap(new Point(e.X, e.Y));
                TGIS_Extent extent;
                if (e.X < _screenStartPosition.X)
                {
                    extent.XMin = mapEndPosition.X;
                    extent.XMax = mapStartPosition.X;
                }
                else
                {
                    extent.XMin = mapStartPosition.X;
                    extent.XMax = mapEndPosition.X;
                }

                // The Y branches are the reverse of the X ones: dragging upward on screen makes
                // the start point supply YMin.
                if (e.Y < _screenStartPosition.Y)
                {
                    extent.YMin = mapStartPosition.Y;
                    extent.YMax = mapEndPosition.Y;
                }
                else
                {
                    extent.YMin = mapEndPosition.Y;
                    extent.YMax = mapStartPosition.Y;
                }
                // The ordered extent becomes the new visible extent.
                GISViewer.VisibleExtent = GISViewer.CS.ExtentFromCS(GISViewer.CS, extent);
            }
        }


        /// <summary>
        /// Records the section's WKT from before the edit, so the reversible command can restore
        /// it. The command is built here but runs only if the edited shape gives a parsable WKT.
        /// </summary>
        private void EndEditSection()
        {

            var editSection = (TGIS_Shape)GISViewer.Editor.CurrentShape;
            string oldWKT = (editSection.TagPointer as CDLAB.WinCan.SDK.GIS.Model.IGisObject)?.ShapeWKT;
            string section_OBJ_PK = editSection.GetField("OBJ_PK").ToString();
            var command = new EditShapeVxShapeCommand((TGIS_LayerVector)GISViewer.Editor.Layer, MainForm, section_OBJ_PK, oldWKT);
            editSection.SetConfidence(MeasurementType.Measured);

            // If the shape gives an empty string or ShapeWKT.Parse rejects it, the method returns
            // without running the command.
            string EndEditSectionWKT = editSection?.ToString();

            if (string.IsNullOrEmpty(EndEditSectionWKT))
            {
                return;
            }
            var wkt = ShapeWKT.Parse(EndEditSectionWKT);

            if (wkt == null)
            {
                return;
            }
            // A YXZM copy of the edited shape is what RestoreVXShape gets at the end.
            var EndEditTGISSectionShape = ((TGIS_Shape)GISViewer.Editor.CurrentShape).ToYXZM();


            // Reads the Z of each vertex of part 0, so the section's end depths can be taken from
            // its last and first points.
            var editSectionPoints = new List<Point3D>();
            int numPoints = editSection.GetNumPoints();
            for (int i = 0; i < numPoints; i++)
            {
                var coordinate = editSection.GetPoint3D(0, i);
                editSectionPoints.Add(new Point3D() { X = coordinate.X, Y = coordinate.Y, Z = coordinate.Z });
            }
            double depth1 = editSectionPoints.Last().Z;
            double depth2 = editSectionPoints.First().Z;
            // Z values along the parsed WKT are recalculated from the last vertex's Z first and
            // the first vertex's Z second.
            wkt.RecalculateZ(depth1, depth2);
            EndEditTGISSectionShape.Lock(TGIS_Lock.Extent);
            EndEditTGISSectionShape.SetConfidence(MeasurementType.Measured);
            // The model geometry is rebuilt from the section's model object and the recalculated
            // WKT. Its measured WKT is what the command stores.
            var modelGeometry = RenderedShapeGeometry.RestoreModelGeometry(editSection.TagPointer as CDLAB.WinCan.SDK.GIS.Model.IGisObject, wkt);
            command.ExecuteForSection(modelGeometry.ToWKTString(MeasurementType.Measured));
            RestoreVXShape(EndEditTGISSectionShape);
        }

        /// <summary>
        /// Takes one of two paths depending on whether the shape's OBJ_PK parses as a GUID.
        /// </summary>
        private void EndEditManholes()
        {
            var shape = (TGIS_Shape)GISViewer.Editor.CurrentShape;
            string node_OBJ_PK = shape.GetField("OBJ_PK").ToString();
            string oldWKT = (shape.TagPointer as CDLAB.WinCan.SDK.GIS.Model.IGisObject)?.ShapeWKT;

            var command = new EditShapeVxShapeCommand(GISViewer.Editor.Layer as TGIS_LayerVector, MainForm, node_OBJ_PK, oldWKT);
            var editManhole = shape.ToYXZM();
            TGIS_Point3D startPosition;

            // When OBJ_PK is not a GUID, the shape goes back through the node dialog, starting
            // from its first point.
            if (!Guid.TryParse(node_OBJ_PK, out _))
            {
                shape.Lock(TGIS_Lock.Extent);
                var firscoordinate = editManhole.GetFirstPoint3D();
                startPosition = GISViewer.CS.ToCS3D(shape.Layer.CS, firscoordinate);
                // A first point with Z of 0 keeps Z at 0 after the CS conversion, matching
                // DrawPointOnNodeLayer.
                if (firscoordinate.Z == 0)
                {
                    startPosition.Z = 0;
                }
                startPosition = startPosition.RoundCoordinates(VxConnector?.Project);

                // The callback ignores depth. It moves the original shape by the offset between
                // the start position and the position confirmed in the form, and returns the same
                // shape.
                DrawNode(startPosition, (depth, position) =>
                {
                    if (!position.Equals(startPosition))
                    {
                        shape.Translate(position.X - startPosition.X, position.Y - startPosition.Y,
                            position.Z - startPosition.Z);
                    }

                    return shape;
                });
                // The original shape is deleted from its layer once DrawNode has returned.
                shape.Layer.Delete(shape.Uid);
            }
            else
            {
                shape.Unlock();
                //Irregular shape can be edited by node editor
                editManhole.Lock(TGIS_Lock.Extent);
                // For GUID keys, the unlocked YXZM copy is locked and marked regular before the
                // command runs.
                editManhole.SetRegularItemValue();
                // The command is given the WKT of the original shape, not of the converted copy.
                command.ExecuteForNode(shape.ExportToWKT());
            }
        }


        /// <summary>
        /// Runs an action against a named layer and returns its result. If the selection layer
        /// already has that name, the action runs with no switch.
        /// </summary>
        private T DoActionOnDifferentLayer<T>(string layerName, Func<TGIS_LayerVector, T> action)
        {
            var editableLayer = (TGIS_LayerVector)SelectionLayer;

            if (layerName == editableLayer.Name)
            {
                return action(editableLayer);
            }

            var previouslyMode = m_extendedMode;

            // Changing the legend layer can change m_extendedMode. After each switch,
            // m_ExtendedMode is set back when m_extendedMode differs from the value saved before
            // the switch.
            var changedLayer = ChangeLayer(layerName);


            if (m_extendedMode != previouslyMode)
            {
                m_ExtendedMode = previouslyMode;
            }

            // Only the WinCan_Manholes layer is accepted here, whatever layerName asks for. A
            // missing layer (null) or any other layer switches back and returns the type's
            // default.
            if (changedLayer?.Name != "WinCan_Manholes")
            {
                ChangeLayer(editableLayer.Name);

                if (m_extendedMode != previouslyMode)
                {
                    m_ExtendedMode = previouslyMode;
                }

                return default;
            }

            var result = action(changedLayer);

            // The mode is saved again after the action, so mode changes made inside the action
            // survive the switch back.
            previouslyMode = m_extendedMode;
            ChangeLayer(editableLayer.Name);

            if (m_extendedMode != previouslyMode)
            {
                m_ExtendedMode = previouslyMode;
            }

            Update();

            return result;
        }

        /// <summary>
        /// Draws the section wizard's node on the manholes layer. It returns null when the map has
        /// no items.
        /// </summary>
        private NodeWithItsShape DrawNodeForSectionWizard()
        {
            if (GISViewer.Items.Count == 0)
            {
                return null;
            }

            var originalItem = SelectedItemWithMissingShape;
            // SelectedItemWithMissingShape briefly points at the wizard's node, so DrawNode fills
            // the form from it. The original value is put back before returning.
            SelectedItemWithMissingShape = sectionWizard.NodeToDraw;

            var result = DoActionOnDifferentLayer(
                "WinCan_Manholes",
                nodeLayer => this.DrawPointOnNodeLayer(nodeLayer, sectionWizard.Transaction)
            );
            // A node without a shape is returned as it is. A shape from the callback is added to
            // the manholes layer.
            if (result?.Node != null)
            {
                if (result?.Shape != null)
                {
                    var addedShape = DoActionOnDifferentLayer(
                        "WinCan_Manholes",
                        nodeLayer => nodeLayer.AddShape(result.Shape)
                    );
                    // AddShape returns the layer's own shape, so the temporary callback shape is
                    // deleted. The added shape gets the node key and its label, and replaces the
                    // shape in the result.
                    result.Shape.Delete();
                    addedShape.SetField("OBJ_Key", result.Node.Key);
                    addedShape.DrawLabel();
                    result = new NodeWithItsShape(result.Node, addedShape);
                }

            }
            SelectedItemWithMissingShape = originalItem;
            return result;
        }
        /// <summary>
        /// Quietly does nothing when the map has no items or no layer is selected.
        /// </summary>
        private void DrawPoint()
        {
            if (GISViewer.Items.Count == 0)
            {
                return;
            }


            if (SelectionLayer == null)
            {
                return;
            }

            var drawLayer = (TGIS_LayerVector)SelectionLayer;

            // The selected layer must accept Point or MultiPoint shapes; otherwise the user is
            // told and nothing is drawn.
            if (!drawLayer.SupportedShapes.HasFlag(TGIS_ShapeType.Point) &&
                !drawLayer.SupportedShapes.HasFlag(TGIS_ShapeType.MultiPoint)
            )
            {
                MessageBox.Show(txtLayerDontSupportPoints);
                return;
            }

            // A section layer is swapped for the manholes layer, and points on the manholes layer
            // go through the node dialog.
            drawLayer = IfSectionLayerChangeSelectionToNodeLayer(drawLayer);

            if (drawLayer.Name == "WinCan_Manholes")
            {
                DrawPointOnNodeLayer(drawLayer);
                return;
            }

            TGIS_Point3D startPosition;

            // Only Ctrl on its own, with no other modifier, opens the coordinate dialog, which
            // starts from the last map position. Cancelling it draws nothing.
            if (Control.ModifierKeys == Keys.Control)
            {
                var dlg = new CoordinatesInputForm(_lastMapPosition);
                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                startPosition = dlg.Coordinates;
            }
            else
                startPosition = _lastMapPosition;


            // On other layers the point is drawn through a reversible layer command at the chosen
            // position.
            var drawPointCommand = new DrawPointLayerCommand(
                drawLayer,
                MainForm,
                startPosition
            );
            drawPointCommand.Execute();
            TGIS_Shape drawPoint = drawPointCommand.GetShape();

            // An empty NewPointStyle leaves the point unstyled. For "TextLabel" the user is asked
            // for text; on OK the style and text are written, but only into fields the layer has.
            // Cancelling keeps the point without style or label.
            if (NewPointStyle != "")
            {
                if (NewPointStyle == "TextLabel")
                {
                    string labelText = "";
                    DialogResult res = Utility_Dialogs.InputBox(txtInputBoxTitleLabelText, txtInputBoxPromptTextLabelText, ref labelText);
                    if (res == DialogResult.OK){
                        if (drawPoint.GetField("ItemStyle") != null)
                            drawPoint.SetField("ItemStyle", NewPointStyle);
                        if (drawPoint.GetField("LabelText") != null)
                            drawPoint.SetField("LabelText", labelText);
                    }
                }
                else
                {
                    if (drawPoint.GetField("ItemStyle") != null)
                        drawPoint.SetField("ItemStyle", NewPointStyle);
                }
            }

            Update();
        }

        /// <summary>
        /// Converts the last map position into the layer's coordinate system and rounds it to the
        /// project, then draws through DrawNode.
        /// </summary>
        private NodeWithItsShape DrawPointOnNodeLayer(TGIS_LayerVector layer, MQTransaction transaction = null)
        {
            TGIS_Point3D point = GISViewer.CS.ToCS3D(layer.CS, _lastMapPosition);
            if (_lastMapPosition.Z == 0)
            {
                //When we are working with LegacyRaster, we want to set 0, not use terrain for z (not live set z by cursor)
                point.Z = 0;
            }

            point = point.RoundCoordinates(VxConnector?.Project);

            // The callback builds a two-point XYZ multipoint. The first point is the position
            // confirmed in the form; the second comes from the cover helper using the entered
            // depth, which may be null.
            return DrawNode(point, (depth, position) =>
            {
                var point3D = position.ToPoint();
                var relatedPoint3D =
                    NodeShapePointHelper.Cover.CalculateRelatedPoint(point3D, depth);

                var shapeRefPoint = position;
                var shapeCtrlPoint = new TGIS_Point3D(relatedPoint3D.X, relatedPoint3D.Y, relatedPoint3D.Z);

                var drawnShape = new TGIS_ShapeMultiPoint(TGIS_DimensionType.XYZ) { Layer = layer };
                // The extent is locked while the part and both points are added, then unlocked.
                drawnShape.Lock(TGIS_Lock.Extent);
                drawnShape.AddPart();
                drawnShape.AddPoint3D(shapeRefPoint);
                drawnShape.AddPoint3D(shapeCtrlPoint);
                drawnShape.Unlock();

                return drawnShape;
            }, transaction);
        }

        /// <summary>
        /// Only a layer named WinCan_Sections is redirected, to WinCan_Manholes. Null and every
        /// other layer are returned unchanged.
        /// </summary>
        private TGIS_LayerVector IfSectionLayerChangeSelectionToNodeLayer(TGIS_LayerVector layer)
        {
            if (layer == null || layer.Name != "WinCan_Sections")
            {
                return layer;
            }
            return ChangeLayer("WinCan_Manholes");
        }

        /// <summary>
        /// Finds the first vector layer with exactly this name and makes it the legend's current
        /// layer. If there is no such layer, the legend is left as it is and null is returned.
        /// </summary>
        private TGIS_LayerVector ChangeLayer(string layerName)
        {

            TGIS_LayerVector layer =
                GISViewer.Items.FirstOrDefault(x => x is TGIS_LayerVector && ((TGIS_LayerVector)x).Name == layerName) as
                    TGIS_LayerVector;

            if (layer != null)
            {
                MainForm.GISLegend.GIS_Layer = layer;
            }
            return layer;
        }

        /// <summary>
        /// Needs a live VX connection, a chosen template and the user's OK. It returns null when
        /// the connection or template is missing, or the coordinate-system warning is cancelled.
        /// Otherwise it returns a wrapper whose Node and Shape are null if the form was cancelled.
        /// </summary>
        private NodeWithItsShape DrawNode(TGIS_Point3D startPosition, Func<double?, TGIS_Point3D, TGIS_Shape> GetShape, MQTransaction transaction = null)
        {
            CDLAB.WinCan.SDK.GIS.Model.Node mhNode = null;
            if (!VxConnector.IsConnected)
            {
                MessageBox.Show(MissingVXConnectionMessage);
                return null;
            }
            var nodeLayer = (TGIS_LayerVector)SelectionLayer;

            string nodeType = string.Empty;
            // The settings' templates are copied, so the defaults added below go only into this
            // dialog's list.
            Dictionary<string, string> nodeTemplates = m_Settings.NodeTemplates.ToDictionary(entry => entry.Key, entry => entry.Value);

            var templatesDir = Path.Combine(WinCan_Settings.SettingsDirectoryPath, "NodeTemplates");

            DefaultNodeTemplateForVxStandard(nodeTemplates, templatesDir);

            // Cancelling the type dialog is handled the same way as choosing nothing: it shows the
            // missing-template message and returns null.
            if (Utility_Dialogs.GetNodeType("Node Type", "Select Type", nodeTemplates, ref nodeType) != DialogResult.OK)
            {
                nodeType = string.Empty;
            }

            if (nodeType == string.Empty)
            {
                MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME_WorkingOnShapes, "MissingNodeTemplate", "Missing node template."));
				return null;
            }

            var nodeForm = new NodeForm
            {
                Settings = Settings,
                VxLayers = VxLayers,
                NodeLayer = nodeLayer,
            };

            var templatePath =
                System.IO.Path.Combine(templatesDir, nodeType);

            nodeForm.LoadControls(templatePath);



            CDLAB.WinCan.SDK.GIS.Model.Node existingNode = null;

            // When the selected item is a node without a shape, the form is filled with its name
            // and its stored node is loaded.
            if (SelectedItemWithMissingShape?.EntityType == CDLAB.WinCan.MQ.EntityType.Node)
            {
                nodeForm.tbName.Text = SelectedItemWithMissingShape?.ToString() ?? string.Empty;
                nodeForm.originalNodeName = SelectedItemWithMissingShape?.ToString() ?? string.Empty;
                
                nodeForm.GisData = this.VxConnector;

                existingNode = VxConnector.GetObjectByKey(SelectedItemWithMissingShape.Key, CDLAB.WinCan.MQ.EntityType.Node) as CDLAB.WinCan.SDK.GIS.Model.Node;
            }

            if (existingNode != null)
            {
                // Only provider fields whose key matches a control name in the template's group
                // box are copied from the existing node into the form.
                var templateFields = nodeForm.gbControls.Controls.Cast<Control>().Select(c => c.Name);
                var values = this.VxConnector.LayerFieldsPovider.NodeShapeFields.Where(n => templateFields.Contains(n.Key)).ToDictionary(
                    f => f.Key,
                    f => existingNode.GetValue(f) as object
                );
                nodeForm.UpdateNodeTemplateFields(values);
            }

            nodeForm.tbX.Value = (decimal)startPosition.X;
            nodeForm.tbY.Value = (decimal)startPosition.Y;
            nodeForm.tbZ.Value = (decimal)startPosition.Z;

            // If the layer has EPSG 0 and no items yet, the user is warned and can cancel drawing.
            if (((TGIS_CSAbstract)nodeLayer.CS).EPSG == 0 && nodeLayer.Items.Count == 0)
            {
                if (MessageBox.Show(txtCoordianteSystemNotSet, string.Empty, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                {
                    return null;
                }
            }

            nodeForm.NodeLayer = (TGIS_LayerVector)SelectionLayer;

            TGIS_Shape drawnShape = null;

            if (nodeForm.ShowDialog() == DialogResult.OK)
            {
                var nodeFields = nodeForm.GetNodeFields();

                // Depth comes from OBJ_DepthToInvert: "1.5" gives 1.5, while a missing or
                // unparsable value gives null.
                double? depth = Double.TryParse(nodeFields.GetValueOrDefault("OBJ_DepthToInvert") as string, out var temp) ? temp : (double?)null;
                // The shape is built at the X, Y, Z the user confirmed, which may differ from
                // startPosition.
                drawnShape = GetShape(depth, new TGIS_Point3D((double)nodeForm.tbX.Value, (double)nodeForm.tbY.Value, (double)nodeForm.tbZ.Value));
                drawnShape.SetRegularItemValue();
                nodeFields["OBJ_Shape_WKT"] = drawnShape.ExportToWKT();

                // Missing OBJ_Type defaults to "NOD". OBJ_PK is filled from the form's id only
                // when absent and that id is not empty.
                if (!nodeFields.ContainsKey("OBJ_Type"))
                {
                    nodeFields["OBJ_Type"] = "NOD";
                }

                if (!nodeFields.ContainsKey("OBJ_PK") && nodeForm.nodeId != Guid.Empty)
                {
                    nodeFields["OBJ_PK"] = nodeForm.nodeId.ToString();
                }

                // The form's fields must include OBJ_Key, because the indexer throws when a key is
                // missing.
                var data = new WCNode
                {
                    OBJ_PK = nodeForm.nodeId,
                    OBJ_Key = nodeFields["OBJ_Key"].ToString(),
                    OBJ_Type = nodeFields["OBJ_Type"].ToString(),
                    OBJ_Shape_WKT = nodeFields["OBJ_Shape_WKT"].ToString()
                };
                var gisObject = new CDLAB.WinCan.SDK.GIS.Model.Node(data);
                // The model node is built only to link it with a snapped lateral observation.
                ConnectLateralWithObservation(gisObject, transaction);

                // For DDMS or GDMS templates, the key and number of the section behind the last
                // snapped shape go into OBJ_Spare10 and OBJ_Spare9.
                if (VxConnector.LayerFieldsPovider.TemplateName.ContainsCaseLess("DDMS")
                    || VxConnector.LayerFieldsPovider.TemplateName.ContainsCaseLess("GDMS"))
                {
                    if (LastSnappedShape != null)
                    {
                        if (LastSnappedShape.TagPointer is CDLAB.WinCan.SDK.GIS.Model.IGisObject lastConnection)
                        {
                            var section = lastConnection.GetSection(GISViewer);

                            if (!string.IsNullOrWhiteSpace(section?.Key))
                            {
                                nodeFields["OBJ_Spare10"] = section.Key;
                                nodeFields["OBJ_Spare9"] = section.Number;
                            }
                        }
                    }
                }

                var cmd = new DrawVxCommand(
                    nodeLayer,
                    MainForm,
                    CDLAB.WinCan.MQ.EntityType.Node,
                    nodeFields
                );
                cmd.Execute();
                mhNode = gisObject;
            }

            // Whenever the method gets this far, including after a cancelled form, the place-start
            // tool is unchecked and cleared. The early returns above skip this step.
            if (!string.IsNullOrEmpty(_placeStartMHTool))
            {
                ((StateButtonTool)ToolbarManager.Tools[_placeStartMHTool]).Checked = false;
                _placeStartMHTool = null;
            }
            return new NodeWithItsShape(mhNode, drawnShape);
        }

        /// <summary>
        /// Adds default templates for DDMS or GDMS standards when the file exists in the templates
        /// folder. DDMS is checked first.
        /// </summary>
        private void DefaultNodeTemplateForVxStandard(Dictionary<string, string> nodeTemplates, string templatesDir)
        {
            if (VxConnector.LayerFieldsPovider.TemplateName.ContainsCaseLess("DDMS"))
            {
                // For DDMS the check is case-insensitive on the file names already listed. For
                // GDMS it checks the display keys instead.
                if (nodeTemplates.Values.All(x => string.Compare(x, "DDMS_NODE.xml", true) != 0)
                    && File.Exists(Path.Combine(templatesDir, "DDMS_NODE.xml")))
                {
                    nodeTemplates["default DDMS"] = "DDMS_NODE.xml";
                };
            }
            else if (VxConnector.LayerFieldsPovider.TemplateName.ContainsCaseLess("GDMS"))
            {
                if (!nodeTemplates.ContainsKey("GDMS Point")
                    && File.Exists(Path.Combine(templatesDir, "GDMS_Point.xml")))
                {
                    nodeTemplates["GDMS Point"] = "GDMS_Point.xml";
                };


                if (!nodeTemplates.ContainsKey("GDMS Region")
                && File.Exists(Path.Combine(templatesDir, "GDMS_Region.xml")))
                {
                    nodeTemplates["GDMS Region"] = "GDMS_Region.xml";
                };
            }
        }

        /// <summary>
        /// Links the new node to the snapped lateral observation only when CanAutoConnectLateral
        /// allows it. The snapped shape's TagPointer is cast to Observation.
        /// </summary>
        private void ConnectLateralWithObservation(CDLAB.WinCan.SDK.GIS.Model.IGisObject gisObject, MQTransaction transaction = null)
        {
            if (!CanAutoConnectLateral())
            {
                return;
            }

            var lateral = (CDLAB.WinCan.SDK.GIS.Model.Observation)LastSnappedShape.TagPointer;
            VxConnector.HandleFeature(FeatureType.Node_To_ObservationLateral, transaction, gisObject, lateral);
        }

        private bool CanAutoConnectLateral()
        {
            // The setting defaults to true. Linking also needs the snap layer to be
            // WinCan_Observations, a snap to have happened and a snapped shape to be kept.
            if (m_Settings["AutoConnectLateralOnCONSnapping", true] && GISViewer.Editor.SnapLayer?.Name == "WinCan_Observations" && IsSnapped)
            {
                return LastSnappedShape != null;
            }
            return false;
        }
    }
}
