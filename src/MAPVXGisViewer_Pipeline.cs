/*
 * Turns mouse releases and key presses on the GIS control into editing, selection, zoom and
 * shape-manipulation steps, and opens, saves and closes map projects. gis_MouseUp switches on the
 * current extended mode. Most branches start an editor operation, or end a pending
 * ShapeManipulator or shape edit (committing it unless Escape is held), then clear the edit-state
 * fields and the toolbar; unhandled cases go to the active ActionTool. Saving writes an XML
 * extensions file at a path derived from the project name, then the project itself, then clears
 * modified flags and undo commands for the layers. Opening loads the project, re-adds WMTS layers
 * listed in the file, and applies the stored extensions to layers matched by name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using Infragistics.Win.UltraWinToolbars;
using Keyboard = System.Windows.Input.Keyboard;
using Key = System.Windows.Input.Key;

namespace PeldeVex
{
    public partial class MAPVXGisViewer
    {
        /// <summary>
        /// A middle-button release ends a temporary mode. It restores the viewer mode, extended
        /// mode and action tool kept in the m_temp fields, and hands ModeMouseButton back to the
        /// left button, before any mode-specific handling runs.
        /// </summary>
        private void gis_MouseUp(object sender, MouseEventArgs e)
        {
            // True only for buttons other than left and middle, for example a right-button
            // release.
            isLeftMouseButtonDisabled = e.Button != MouseButtons.Left && e.Button != MouseButtons.Middle;

            if (e.Button == MouseButtons.Middle)
            {
                GISViewer.Mode = m_tempViewMode;
                ExtendedViewerMode viewerMode = m_tempExtendedMode;
                // For zoom and selection modes, both screen anchors move to the release point and
                // the circle radius goes back to 0, so the next rubber-band drag starts fresh
                // instead of reusing coordinates from before the middle-button action.
                if (viewerMode == ExtendedViewerMode.gisZoomEx || viewerMode == ExtendedViewerMode.gisSelectRectangle || viewerMode == ExtendedViewerMode.gisSelectCircle)
                {
                    _lastScreenPosition = new System.Drawing.Point(e.X, e.Y);
                    _screenStartPosition = new System.Drawing.Point(e.X, e.Y);
                    m_oldCircleRadius = 0.0;
                }
                m_ExtendedMode = m_tempExtendedMode;
                ActionTool = m_tempActionTool;
                GISViewer.ModeMouseButton = MouseButtons.Left;
                m_dragging = false;
                return;
            }
            
            // These are out values of LocateEx; only the part number it reports (tmp_ptg) is used
            // later, as the part handed to Editor.EditShape.
            double distance = 0.0;
            int tmp_ptg = 0;
            TGIS_Point tmp_ptp = default(TGIS_Point);
            
            // In the 3D view no 2D editing happens, and the action tool does not receive the
            // release either.
            if (GISViewer.View3D)
            {
                return;
            }
            
            switch (m_extendedMode)
            {
                case ExtendedViewerMode.gisEditShape:
                    {
                        // A left click on a shape of SelectionLayer, within a tolerance of 5.0 of
                        // the clicked map point, starts editing that shape. The click is ignored
                        // while another edit is in progress.
                        if (e.Button != MouseButtons.Left)
                        {
                            return;
                        }
                        if (SelectionLayer == null)
                        {
                            return;
                        }
                        if (GISViewer.Editor.InEdit)
                        {
                            return;
                        }
                        TGIS_Point3D point3D = GISViewer.ScreenToMap3D(new System.Drawing.Point(e.X, e.Y));
                        TGIS_LayerVector layerVector = (TGIS_LayerVector)SelectionLayer;
                        TGIS_Shape tmp_src = layerVector.LocateEx(new TGIS_Point(point3D.X, point3D.Y), 5.0, -1L, ref distance, ref tmp_ptg, ref tmp_ptp);
                        if (tmp_src == null)
                        {
                            return;
                        }
                        // The unedited copy kept in m_EditShapeBase is what the rotate cases below
                        // test to decide whether there is an edit to commit.
                        m_EditShapeBase = tmp_src.CreateCopy();
                        GISViewer.Editor.EditShape(tmp_src, tmp_ptg);
                        // Snapping settings are applied after EditShape has started the edit.
                        GISViewer.Editor.SnapLayer = SnapLayer;
                        GISViewer.Editor.SnapType = SnapType;
                        GISViewer.Editor.SnapMargin = _snapTolerance;
                        GISViewer.Editor.ShowPoints3D = true;
                        return;
                    }
                    
                case ExtendedViewerMode.gisAddPart:
                    {
                        // A new part can only be added to a shape already being edited; after
                        // creating it at the click point the mode drops back to shape editing, so
                        // the next click does not add yet another part.
                        if (e.Button != MouseButtons.Left || !GISViewer.Editor.InEdit)
                        {
                            return;
                        }
                        TGIS_Point3D point3D = GISViewer.ScreenToMap3D(new System.Drawing.Point(e.X, e.Y));
                        GISViewer.Editor.CreatePart(point3D);
                        m_ExtendedMode = ExtendedViewerMode.gisEditShape;
                        return;
                    }
                    
                case ExtendedViewerMode.gisDrawPoint:
                    {
                        // Starts a new point shape only when nothing is being edited and the
                        // selected layer accepts points; otherwise the user sees a message and
                        // nothing is created.
                        if (e.Button != MouseButtons.Left)
                        {
                            return;
                        }
                        if (SelectionLayer == null)
                        {
                            return;
                        }
                        if (GISViewer.Editor.InEdit)
                        {
                            return;
                        }
                        TGIS_Point3D point3D = GISViewer.ScreenToMap3D(new System.Drawing.Point(e.X, e.Y));
                        TGIS_LayerVector layerVector = (TGIS_LayerVector)SelectionLayer;
                        if (!layerVector.SupportedShapes.HasFlag(TGIS_ShapeType.Point))
                        {
                            MessageBox.Show(txtLayerDontSupportPoints);
                            return;
                        }
                        GISViewer.Editor.CreateShape(layerVector, point3D, TGIS_ShapeType.Point);
                        return;
                    }
                    
                case ExtendedViewerMode.gisDrawLine:
                    {
                        if (e.Button != MouseButtons.Left)
                        {
                            return;
                        }
                        // The first left click starts a new arc at the click point. Later clicks,
                        // made while the editor is busy, only refresh SnapLayer. A read-only layer
                        // is refused unless VxLayersHandler.IsWinCanLayer reports it as such a
                        // layer.
                        if (!GISViewer.Editor.InEdit)
                        {
                            if (SelectionLayer == null)
                            {
                                return;
                            }
                            TGIS_Point3D point3D = GISViewer.ScreenToMap3D(new System.Drawing.Point(e.X, e.Y));
                            TGIS_LayerVector layerVector = (TGIS_LayerVector)SelectionLayer;
                            if (!layerVector.SupportedShapes.HasFlag(TGIS_ShapeType.Arc))
                            {
                                MessageBox.Show(txtLayerDontSupportLines);
                                return;
                            }
                            if (layerVector.IsReadOnly && !PeldeVex.Integration.VX.VxLayersHandler.IsWinCanLayer(layerVector))
                            {
                                MessageBox.Show(txtLayerIsReadonly);
                                return;
                            }
                            GISViewer.Editor.CreateShape(layerVector, point3D, TGIS_ShapeType.Arc, layerVector.SupportedDimensions);
                            GISViewer.Editor.SnapLayer = SnapLayer;
                            return;
                        }
                        else
                        {
                            GISViewer.Editor.SnapLayer = SnapLayer;
                            return;
                        }
                    }
                    
                case ExtendedViewerMode.gisDrawPolygon:
                    {
                        if (e.Button != MouseButtons.Left)
                        {
                            return;
                        }
                        if (SelectionLayer == null)
                        {
                            return;
                        }
                        // Same flow as line drawing, but for polygons, and with a polygon-specific
                        // message that is translated on each use.
                        if (!GISViewer.Editor.InEdit)
                        {
                            TGIS_Point3D point3D = GISViewer.ScreenToMap3D(new System.Drawing.Point(e.X, e.Y));
                            TGIS_LayerVector layerVector = (TGIS_LayerVector)SelectionLayer;
                            if (!layerVector.SupportedShapes.HasFlag(TGIS_ShapeType.Polygon))
                            {
                                MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "LayerDontSupportPolygons", "Layer does not support polygons", Array.Empty<object>()));
                                return;
                            }
                            if (SelectionLayer.IsReadOnly && !PeldeVex.Integration.VX.VxLayersHandler.IsWinCanLayer(layerVector))
                            {
                                MessageBox.Show(txtLayerIsReadonly);
                                return;
                            }
                            // Uses XYZM when the layer supports it; for example, a layer that
                            // supports only XY and XYZ gets its DefaultDimension instead.
                            TGIS_DimensionType dimension = layerVector.SupportedDimensions.HasFlag(TGIS_DimensionType.XYZM) ? TGIS_DimensionType.XYZM : layerVector.DefaultDimension;
                            GISViewer.Editor.CreateShape(layerVector, point3D, TGIS_ShapeType.Polygon, dimension);
                            GISViewer.Editor.SnapLayer = SnapLayer;
                            return;
                        }
                        else
                        {
                            GISViewer.Editor.SnapLayer = SnapLayer;
                            return;
                        }
                    }
                    
                case ExtendedViewerMode.gisDrag:
                    {
                        // History is recorded on any button release in drag mode, before the
                        // button check; only a left release also clears m_dragging.
                        AddToHistory();
                        if (e.Button != MouseButtons.Left)
                        {
                            return;
                        }
                        m_dragging = false;
                        return;
                    }
                    
                case ExtendedViewerMode.gisSelectCircle:
                case ExtendedViewerMode.gisSelectRectangle:
                    {
                        // A non-left release here breaks out of the switch instead of returning,
                        // so it still reaches the action tool at the end of the method.
                        if (e.Button != MouseButtons.Left)
                        {
                            break;
                        }
                        HandleSelection(e);
                        GISViewer.Invalidate();
                        return;
                    }
                    
                case ExtendedViewerMode.gisZoomEx:
                    {
                        if (e.Button != MouseButtons.Left)
                        {
                            break;
                        }
                        HandleZoom(e);
                        return;
                    }
                    
                case ExtendedViewerMode.gisDrawOutputExtent:
                    {
                        if (e.Button != MouseButtons.Left)
                        {
                            break;
                        }
                        HandleNewExportextent();
                        GISViewer.Invalidate();
                        return;
                    }
                    
                // Any button release in the move modes clears the selection.
                case ExtendedViewerMode.gisMoveShape:
                    Selection.DeselectAll(false);
                    return;
                    
                case ExtendedViewerMode.gisMoveVertex:
                    Selection.DeselectAll(false);
                    return;
                    
                case ExtendedViewerMode.gisRotateSimple:
                case ExtendedViewerMode.gisRotateAndScaleExSnap:
                    {
                        // EndPixelLayerManipulation takes the event first: if it ended or
                        // cancelled a ShapeManipulator edit, nothing below runs. Otherwise, after
                        // a left release, the rotation is committed only when a base copy exists
                        // and Escape is not held. The edit state and toolbar are then reset in
                        // either case.
                        if (EndPixelLayerManipulation(e) || e.Button != MouseButtons.Left)
                        {
                            return;
                        }
                        if (m_EditShapeBase != null && !Keyboard.IsKeyDown(Key.Escape))
                        {
                            RotateShapeEnd();
                        }
                        EditShape = null;
                        m_EditShapeBase = null;
                        m_ShowEditingHandles = false;
                        DeselectEditTools();
                        Update();
                        return;
                    }
                    
                case ExtendedViewerMode.gisRotateSectionVertexEx:
                case ExtendedViewerMode.gisRotateBend:
                    {
                        // With a ShapeManipulator present, a left release commits the edit when a
                        // base copy exists and Escape is not held, and cancels it otherwise. Only
                        // the cancel path redraws through Update.
                        if (e.Button != MouseButtons.Left || ShapeManipulator == null)
                        {
                            return;
                        }
                        if (m_EditShapeBase != null && !Keyboard.IsKeyDown(Key.Escape))
                        {
                            ShapeManipulator.EndEdit();
                        }
                        else
                        {
                            ShapeManipulator.CancelEdit();
                            Update();
                        }
                        m_EditShapeBase = null;
                        ShapeManipulator = null;
                        DeselectEditTools();
                        return;
                    }
                    
                case ExtendedViewerMode.gisMoveNodeEx:
                    {
                        // Unlike the rotate cases, ShiftEnd does not depend on m_EditShapeBase;
                        // holding Escape alone skips it.
                        if (EndPixelLayerManipulation(e) || e.Button != MouseButtons.Left)
                        {
                            return;
                        }
                        if (!Keyboard.IsKeyDown(Key.Escape))
                        {
                            ShiftEnd();
                        }
                        EditShape = null;
                        m_EditShapeBase = null;
                        m_ShowEditingHandles = false;
                        DeselectEditTools();
                        Update();
                        return;
                    }
                    
                case ExtendedViewerMode.gisDrawRectangle:
                    {
                        // The rectangle is finished unless Escape is held. Here m_EditShapeBase is
                        // left as it is, unlike the neighbouring cases.
                        if (e.Button != MouseButtons.Left)
                        {
                            return;
                        }
                        if (!Keyboard.IsKeyDown(Key.Escape))
                        {
                            DrawRectangleEnd();
                        }
                        EditShape = null;
                        m_ShowEditingHandles = false;
                        DeselectEditTools();
                        Update();
                        return;
                    }
                    
                case ExtendedViewerMode.gisSplitByLine:
                    {
                        // A split always commits on a left release; Escape is not checked in this
                        // case.
                        if (e.Button != MouseButtons.Left || ShapeManipulator == null)
                        {
                            return;
                        }
                        ShapeManipulator.EndEdit();
                        ShapeManipulator = null;
                        DeselectEditTools();
                        Update();
                        return;
                    }
                    
                case ExtendedViewerMode.gisRotateAll:
                    {
                        // Any button ends the rotate-all mode. Only a left release without Escape
                        // applies the rotation, and the stored manipulation point is reset to its
                        // default value either way.
                        if (e.Button == MouseButtons.Left && !Keyboard.IsKeyDown(Key.Escape))
                        {
                            RotateAllEnd();
                        }
                        EditShape = null;
                        m_EditShapeBase = null;
                        m_ShowEditingHandles = false;
                        _shapeManipulationPoint3D = default(TGIS_Point3D);
                        DeselectEditTools();
                        Update();
                        return;
                    }
                    
                case ExtendedViewerMode.gisMoveAll:
                    {
                        // Same pattern as rotate-all: any button leaves the mode, and only a left
                        // release without Escape applies the move.
                        if (e.Button == MouseButtons.Left && !Keyboard.IsKeyDown(Key.Escape))
                        {
                            MoveAllEnd();
                        }
                        EditShape = null;
                        m_EditShapeBase = null;
                        m_ShowEditingHandles = false;
                        _shapeManipulationPoint3D = default(TGIS_Point3D);
                        DeselectEditTools();
                        Update();
                        return;
                    }
                    
                case ExtendedViewerMode.imageScaleDraw:
                    {
                        // A left release with Escape held drops the ShapeManipulator without
                        // calling EndEdit or CancelEdit on it.
                        if (e.Button != MouseButtons.Left || ShapeManipulator == null)
                        {
                            return;
                        }
                        if (!Keyboard.IsKeyDown(Key.Escape))
                        {
                            ShapeManipulator.EndEdit();
                        }
                        ShapeManipulator = null;
                        DeselectEditTools();
                        return;
                    }

                default:
                    break;
            }
            // Reached from the default case and from the left-button checks above that use break.
            ActionToolHandleMouseUp(e);
        }

        /// <summary>
        /// Returns true when it handled the release: on a left release with a ShapeManipulator it
        /// commits the edit, or cancels it when Escape is held, then redraws. Otherwise it does
        /// nothing and returns false, so the caller goes on.
        /// </summary>
        private bool EndPixelLayerManipulation(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && ShapeManipulator != null)
            {
                if (!Keyboard.IsKeyDown(Key.Escape))
                {
                    ShapeManipulator.EndEdit();
                }
                else
                {
                    ShapeManipulator.CancelEdit();
                }
                Update();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The action tool receives _lastMapPosition, the stored map position, not coordinates
        /// converted from e.
        /// </summary>
        private void ActionToolHandleMouseUp(MouseEventArgs e)
        {
            if (ActionTool == null)
            {
                return;
            }
            ActionTool.OnMouseUp(e, _lastMapPosition);
        }

        private void ActionToolHandleMouseDown(MouseEventArgs e)
        {
            if (ActionTool == null)
            {
                return;
            }
            ActionTool.OnMouseDown(e, _lastMapPosition);
        }

        /// <summary>
        /// Setting the pan button to checked and then unchecked leaves it unchecked, but passes
        /// through the checked state on the way.
        /// </summary>
        private void DeselectEditTools()
        {
            ((StateButtonTool)ToolbarManager.Tools["NAVIGATE_PAN"]).Checked = true;
            ((StateButtonTool)ToolbarManager.Tools["NAVIGATE_PAN"]).Checked = false;
        }

        private void MeasurementToolHandleMouseMove(MouseEventArgs e)
        {
            if (ActionTool == null)
            {
                return;
            }
            ActionTool.OnMouseMove(e, _lastMapPosition);
        }

        private void gis_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (GISViewer.View3D)
            {
                return;
            }
        }

        /// <summary>
        /// Only an uppercase "Y" toggles the 3D view, because the comparison is an exact string
        /// match. Escape is read from the live keyboard state rather than from e.KeyChar.
        /// </summary>
        private void gis_KeyPressEx(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == "Y")
            {
                GISViewer.View3D = !GISViewer.View3D;
                return;
            }
            if (GISViewer.View3D)
            {
                return;
            }
            if (Keyboard.IsKeyDown(Key.Escape))
            {
                // A manipulator that asks to be cleared on Escape is dropped and the topmost layer
                // redrawn; measurement modes are not touched on that press.
                if (ShapeManipulator != null && ShapeManipulator.CleanOnEscapePress)
                {
                    ShapeManipulator = null;
                    GISViewer.InvalidateTopmost();
                    return;
                }
                // In any measurement mode, Escape checks the pan button, which switches the tool
                // away from measuring.
                if (m_ExtendedMode == ExtendedViewerMode.gisMeasureLine ||
                    m_ExtendedMode == ExtendedViewerMode.gisMeasureRectangle ||
                    m_ExtendedMode == ExtendedViewerMode.gisMeasureCircle ||
                    m_ExtendedMode == ExtendedViewerMode.gisMeasurePolygon)
                {
                    ((StateButtonTool)ToolbarManager.Tools["NAVIGATE_PAN"]).Checked = true;
                }
            }
        }

        /// <summary>
        /// Sets a Text property found by reflection on any object, so labels, toolbar items and
        /// similar objects all work. It does nothing for null or for a type without Text; SetValue
        /// throws if Text has no setter or cannot take a string.
        /// </summary>
        private void setGUIfeedbackText(object feedbackobject, string feedbackstring)
        {
            if (feedbackobject != null)
            {
                System.Reflection.PropertyInfo property = feedbackobject.GetType().GetProperty("Text");
                if (property != null)
                {
                    property.SetValue(feedbackobject, feedbackstring, null);
                }
            }
        }

        /// <summary>
        /// Returns the first layer whose Caption equals p_caption exactly, so case matters, or null
        /// when none matches.
        /// </summary>
        public TGIS_LayerAbstract GetLayerFromCaption(string p_caption)
        {
            if (GISViewer.Items.Count == 0)
            {
                return null;
            }
            for (int i = 0; i < GISViewer.Items.Count; i++)
            {
                TGIS_Layer tgis_Layer = (TGIS_Layer)GISViewer.Items[i];
                if (tgis_Layer.Caption == p_caption)
                {
                    return tgis_Layer;
                }
            }
            return null;
        }
        
        /// <summary>
        /// For the project stored at the path ending Module\Map\vxproject.ttkproject, pending VX
        /// layer changes count first. If there are none, or the project is another one, the
        /// viewer's own MustSave decides, but only when the viewer is not empty. For example, an
        /// empty viewer with no VX changes returns false.
        /// </summary>
        public bool MustSaveEx()
        {
            bool projectHasChanges = false;
            if (GISViewer.ProjectName != null && GISViewer.ProjectName.EndsWith("Module\\Map\\vxproject.ttkproject"))
            {
                projectHasChanges = VxLayers.HaveChanges;
            }
            if (!projectHasChanges)
            {
                projectHasChanges = (!GISViewer.IsEmpty && GISViewer.MustSave());
            }
            return projectHasChanges;
        }
        
        public void SaveProject()
        {
            // A project without a name goes to the Save As dialog. Otherwise the order is:
            // extensions file, project file, layout, then clearing the modified flags and the
            // layers' undo commands.
            if (GISViewer.ProjectName == null || GISViewer.ProjectName == "")
            {
                SaveProjectAs();
                return;
            }
            SaveWinCanProjectExtensions();
            GISViewer.SaveProjectAs(GISViewer.ProjectName);
            SaveLayoutInProject();
            ClearModifiedOnLayers();
        }

        public void SaveWinCanProjectExtensions()
        {
            // The extensions file is written only while VxConnector is connected and the project
            // has a file name.
            if (!VxConnector.IsConnected || String.IsNullOrEmpty(GISViewer.ProjectName))
            {
                return;
            }

            PrepareWinCanProjectExtensions();
            SaveProjectExtensionsFile();
        }

        private void SaveProjectExtensionsFile()
        {
            // Any failure while building the path, creating the serializer or writing becomes a
            // warning dialog; the save of the project itself goes on.
            try
            {
                string extensionsPath = Classes.WinCanProjectExtensions.GetProjectExtensionsPath(GISViewer.ProjectName);
                System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Classes.WinCanProjectExtensions));

                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(extensionsPath))
                {
                    xmlSerializer.Serialize(writer, WinCanProjectExtension);
                }
            }
            catch (Exception)
            {
                CDLAB.Core.UI.MessageDialogs.VXMessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "WriteWinProjectExtensionsErrorText", "Error saving WinCan Project extensions file, some user settings might be lost, but you can continue to works on this project", Array.Empty<object>()), _winCanProjectextensionsErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, null);
            }
        }

        private void PrepareWinCanProjectExtensions()
        {
            // The existing object is reused when there is one, but NodeTemplate and LayersData are
            // replaced from the current settings and layers on every save; items that are not
            // TGIS_Layer are skipped.
            WinCanProjectExtension = WinCanProjectExtension ?? new Classes.WinCanProjectExtensions();

            WinCanProjectExtension.NodeTemplate = Classes.WinCanProjectExtensions.GetNodeTemplateList(Settings.NodeTemplates);
            WinCanProjectExtension.LayersData = GISViewer.Items
                .Where(i => i is TGIS_Layer)
                .Select(i => new Classes.LayerData((TGIS_Layer)i))
                .ToList();
        }

        public void SaveProjectAs()
        {
            string arg = CDLAB.Core.Translation.Txt(CLASS_NAME, "SavveProjectAs_ProjectFile", "Project File ", Array.Empty<object>());
            // The filter offers .ttkproject and .ttkgp. The initial FileName "*.ttkproject" shows
            // the user the default extension.
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = arg + " (*.ttkproject)|*.ttkproject|" + arg + " (*.ttkgp)|*.ttkgp",
                Title = CDLAB.Core.Translation.Txt(CLASS_NAME, "DialogCaptionSaveProjectAs", "Save Project As", Array.Empty<object>()),
                FileName = "*.ttkproject"
            };
            saveFileDialog.SetDefaultDirectory(this);
            // Cancelling saves nothing. On OK the main window title takes the file name without
            // its extension. The dialog is disposed on both paths.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                GISViewer.SaveProjectAs(saveFileDialog.FileName);
                MainForm.Text = MainForm._mainFormTitle + " -  " + System.IO.Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
                SaveLayoutInProject();
                ClearModifiedOnLayers();
            }
            saveFileDialog.Dispose();
        }

        public bool NewProject()
        {
            // With unsaved changes the save dialog is shown first. Cancel aborts and returns
            // false, while any other answer continues to clear the data panels, the VX data and
            // all layers.
            if (MustSaveEx())
            {
                using (Forms.SaveProjectForm saveProjectForm = new Forms.SaveProjectForm(this))
                {
                    if (saveProjectForm.ShowDialog() == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }
            MainForm.WinCanLayer.CloseAllDataPanels();
            VxConnector.ClearVXData(false);
            CloseAllLayers();
            return true;
        }

        public void CloseAllLayers()
        {
            // 3D is switched off and the undo history cleared before the layers are closed.
            GISViewer.View3D = false;
            MainForm.UndoManager.Clear();


            // ToList takes a snapshot, so CloseLayer can change GISViewer.Items while the loop
            // runs.
            foreach (TGIS_LayerAbstract layerAbs in GISViewer.Items.ToList())
            {
                if (layerAbs is TGIS_Layer tgisLayer)
                {
                    MainForm.WinCanLayer.CloseLayer(tgisLayer, false);
                }
            }

            GISViewer.Close();
            GISViewer.Update();
        }


        public void RemoveVXWebTiles()
        {
            // Looks the web tile layer up by its fixed name "VXWebTiles"; the overload below copes
            // with null when the layer does not exist.
            TGIS_LayerAbstract val = GISViewer.Get("VXWebTiles");
            RemoveVXWebTiles(val);
        }

        public void RemoveVXWebTiles(TGIS_LayerAbstract layer)
        {
            // The layer is deleted by name only if it was found, but the coordinate system reset,
            // the event and the redraw run in both cases.
            if (layer != null)
            {
                GISViewer.Delete("VXWebTiles");
                Update();
            }

            // The VX coordinate system is applied when its EPSG code is not 0. If
            // VxCoordinateSystem is null, the ?. yields null, which is not equal to 0, so the
            // assignment still runs.
            if (((TGIS_CSAbstract)VxLayers.VxCoordinateSystem)?.EPSG != 0)
            {
                GISViewer.CS = VxLayers.VxCoordinateSystem;
            }

            // The event carries null event arguments.
            VXWebTileLayerRemoved?.Invoke(this, null);
            GISViewer.InvalidateWholeMap();
        }

        public bool CheckProject()
        {
            // Returns true when there is nothing to save, or when the dialog ends with Yes or No;
            // any other result, such as Cancel, returns false.
            if (!MustSaveEx())
            {
                return true;
            }
            Forms.SaveProjectForm saveProjectForm = new Forms.SaveProjectForm(this);
            DialogResult dialogResult = saveProjectForm.ShowDialog();
            switch (dialogResult)
            {
                case DialogResult.Yes:
                    return true;
                case DialogResult.No:
                    return true;
            }
            return false;
        }

        public void OpenProject(string p_filename)
        {
            _logger.Info("Open project '" + p_filename + "'");
            // Panels and VX data are cleared before Open. ResolveProjectWMTSLayers runs right
            // after loading, and ClearModifiedOnLayers follows so the freshly opened project does
            // not count as changed. The extensions are applied after all layers exist, because
            // they are matched to layers by name.
            MainForm.WinCanLayer.CloseAllDataPanels();
            VxConnector.ClearVXData(false);
            GISViewer.UseRTree = true;
            GISViewer.CustomData.Clear();

            GISViewer.Open(p_filename, false);
            ResolveProjectWMTSLayers(p_filename);
            ClearModifiedOnLayers();
            GetWinCanPropertiesProject();
            AddWinCanObjectLists();
            GetWinCanPropertiesLayer();
            OpenWinCanProjectExtensions();
            AddToHistory();
        }

        public void OpenWinCanProjectExtensions()
        {
            ReadWinCanProjectExtensions();
            ApplyWinCanProjectExtensions();
        }

        private void ReadWinCanProjectExtensions()
        {
            // With no extensions file the method returns and WinCanProjectExtension keeps whatever
            // value it already had.
            string path = Classes.WinCanProjectExtensions.GetProjectExtensionsPath(GISViewer.ProjectName);
            if (!System.IO.File.Exists(path))
            {
                return;
            }
            // A file that cannot be read or parsed shows a warning and leaves the current value;
            // opening the project continues.
            try
            {
                System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Classes.WinCanProjectExtensions));
                using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(path))
                {
                    WinCanProjectExtension = (Classes.WinCanProjectExtensions)xmlSerializer.Deserialize(xmlReader);
                }
            }
            catch (Exception)
            {
                CDLAB.Core.UI.MessageDialogs.VXMessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "ReadWinProjectextensionsErrorText", "Error loading WinCan project extensions file, some user settings might be lost, but you can continue to works on this project", Array.Empty<object>()), _winCanProjectextensionsErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, null);
            }
        }

        private void ApplyWinCanProjectExtensions()
        {
            // Nothing is applied when no extensions were read or prepared.
            if (WinCanProjectExtension == null)
            {
                return;
            }
            WinCanProjectExtension.UpdateSettingsNodeTemplates(Settings.NodeTemplates);

            var layers = GISViewer.Items.Where(i => i is TGIS_Layer).ToList();

            // Each layer takes settings from the first LayersData entry with the same Name; layers
            // without an entry are left unchanged. Entries for layers that are no longer in the
            // project are ignored.
            foreach (TGIS_Layer layer in layers)
            {
                WinCanProjectExtension.LayersData.FirstOrDefault(l => l.Name == layer.Name)?.UpdateLayer(layer, 0);
            }
        }

        public void ResolveProjectWMTSLayers(string filePath)
        {
            // Only files whose extension is exactly ".ttkproject" are scanned; the comparison is
            // case-sensitive, so ".TTKPROJECT" is skipped.
            if (string.IsNullOrEmpty(filePath) || System.IO.Path.GetExtension(filePath) != ".ttkproject")                
            {
                return;
            }

            try
            {
                // Collects the Path attribute of every element named Layer (ignoring namespace)
                // whose path contains "WMTS". The query is lazy, so the file is loaded when the
                // loop starts, which is still inside the try.
                var wmtsPaths = System.Xml.Linq.XDocument.Load(filePath)
                    .Descendants()
                    .Where(d => d.Name.LocalName == "Layer")
                    .Select(d => d.Attribute("Path")?.Value)
                    .Where(d => d?.Contains("WMTS") ?? false);

                foreach (string path in wmtsPaths)
                {
                    // A WMTS layer is added only if none with the same Path is in the viewer yet.
                    // Layers added earlier in this loop count too, so a path listed twice in the
                    // file adds one layer.
                    if (!GISViewer.Items.Any(i => i is TGIS_LayerWMTS d && d.Path == path))
                    {
                        GISViewer.Add(new TGIS_LayerWMTS
                        {
                            Path = path
                        });
                    }
                }
            }
            catch (EGIS_Exception)
            {
                // A TatukGIS error shows a message, while any other exception is swallowed
                // silently; both leave without the final map update.
                string caption = CDLAB.Core.Translation.Txt(CLASS_NAME, "WMTSLayerLoadingErrorCaption", "WMTS error", Array.Empty<object>());
                CDLAB.Core.UI.MessageDialogs.VXMessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "WMTSLayerLoadingErrorText", "Error loading WMTS layers from save file", Array.Empty<object>()), caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, null);
                return;
            }
            catch (Exception)
            {
                return;
            }
            GISViewer.ControlUpdateWholeMap();
        }

        private void ClearModifiedOnLayers()
        {
            // Every item is handled as a TGIS_Layer; vector layers also have their undo commands
            // removed, so undo cannot reach back past a save or an open.
            foreach (TGIS_Layer tgis_Layer in GISViewer.Items)
            {
                tgis_Layer.ClearModified();
                if (tgis_Layer is TGIS_LayerVector tmp)
                {
                    MainForm.UndoManager.RemoveLayerCommands(tmp);
                }
            }
        }
        
        /// <summary>
        /// Unlike OpenProject, this keeps data panels, VX data and CustomData, does not re-add WMTS
        /// layers, and does not clear the modified flags; it ends by invalidating the whole map.
        /// </summary>
        public void OpenProjectWithoutClearingLayers(string p_filename)
        {
            GISViewer.UseRTree = true;
            GISViewer.Open(p_filename, false);
            GetWinCanPropertiesProject();
            AddWinCanObjectLists();
            GetWinCanPropertiesLayer();
            OpenWinCanProjectExtensions();
            AddToHistory();
            GISViewer.InvalidateWholeMap();
        }

        public void Update()
        {
            // Redraws the map when the viewer exists, and refreshes the info panel with the
            // current selection only while that panel is visible.
            if (GISViewer != null)
            {
                GISViewer.Update();
                GISViewer.InvalidateWholeMap();
            }
            if (InfoControl.Visible)
            {
                InfoControl.ShowData(Selection.SelectedShapes);
            }
        }
    }
}
