/*
 * Map commands of the viewer that act on the current map selection. They either write pane and
 * window layout into the TatukGIS project file or talk to WinCan VX through VxConnector. Most
 * commands first check a precondition, such as a saved project, an open VX connection, a given
 * layer name or a selection count; when it fails they show a translated message box and return.
 * Commands that need map interaction only set up state: the explode commands install a
 * ShapeManipulator, ScaleImage and SelectDrawingTool switch the extended viewer mode, and
 * PlaceStartNode records a MissingShapeItem. DeleteObject and JoinSections send messages to VX and
 * do not edit the map layers in this code.
 */
using CDLAB.Core;
using CDLAB.Core.UI.MessageDialogs;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using PeldeVex.Forms;
using TatukGIS.NDK;
using CDLAB.WinCan.MQ;
using PeldeVex.Features.ShapeManipulation;
using PeldeVex.Forms.Draw;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using TatukGIS.NDK.WinForms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;

namespace PeldeVex
{
    public partial class MAPVXGisViewer
    {
        /// <summary>
        /// Stores per-layer flags and the docking layout of the main form's panes in the project
        /// file, then saves the project. Each pane gets a visible flag and, when visible, a
        /// selected-tab flag (except the legend) and a floating flag. A float rectangle is written
        /// only for floating panes.
        /// </summary>
        public void SaveLayoutInProject()
        {
            // Without a project name there is no file to write the keys into, so nothing is
            // written or saved.
            if (this.GISViewer.ProjectName == null || this.GISViewer.ProjectName == "")
            {
                MessageBox.Show("Please Save Project First");
                return;
            }
            TGIS_Layer tgisLayer;
            TGIS_Config ProjectFile = (TGIS_Config)GISViewer.ProjectFile;
            for (int i = 0; i < GISViewer.Items.Count; i++)
            {
                // SetLayer comes before the write so that the WinCanDataPanel key is stored for
                // this layer and not for another one.
                tgisLayer = (TGIS_Layer)GISViewer.Items[i];
                ProjectFile.SetLayer(tgisLayer);
                // A layer whose TagPointer is set gets true, and every other layer gets false.
                if (tgisLayer.TagPointer != null)
                {
                    ProjectFile.WriteBoolean("WinCanDataPanel", true, false);
                }
                else
                {
                    ProjectFile.WriteBoolean("WinCanDataPanel", false, false);
                }
            }
            // The section is switched only after the layer loop, so the following window and pane
            // keys go to the map section and not to the last layer's.
            ProjectFile.Section = "WinCanMap";
            if (MainForm.WindowState == FormWindowState.Maximized)
                ProjectFile.WriteBoolean("WinCanMainformMaximized", true, false);
            else
                ProjectFile.WriteBoolean("WinCanMainformMaximized", false, false);
            ProjectFile.WriteString("ProjectTheme", MainForm.ProjectTheme, string.Empty);

            // Each pane is found through the dock manager by the control it hosts, and the result
            // is cast to DockablePaneBase to read its visibility and docking state.
            if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.GISLegend)).IsVisible)
            {
                ProjectFile.WriteBoolean("WinCanLegendVisible", true, true); //Added value to WinCanLegendVisible property. Value : true 

                if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.GISLegend)).DockedState == DockedState.Floating)
                {
                    ProjectFile.WriteBoolean("WinCanLegendIsFloating", true, false); //Added value to WinCanLegendIsFloating property. Value : true 
                    // The rectangle is saved as "X,Y,Width,Height", taken from the dock area's
                    // floating location and actual size. A pane floating at 200,150 with size 300
                    // by 400 gives "200,150,300,400"; the fallback passed is "0,0,100,100".
                    ProjectFile.WriteString("WinCanLegendFloatRect", ((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.GISLegend)).DockAreaPane.FloatingLocation.X + "," + ((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.GISLegend)).DockAreaPane.FloatingLocation.Y + "," + ((DockablePaneBase)((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.GISLegend)).DockAreaPane).ActualSize.Width + "," + ((DockablePaneBase)((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.GISLegend)).DockAreaPane).ActualSize.Height, "0,0,100,100");
                }
                else
                {
                    ProjectFile.WriteBoolean("WinCanLegendIsFloating", false, false); //Added value to WinCanLegendIsFloating property. Value : false 
                }
            }
            else
            {
                ProjectFile.WriteBoolean("WinCanLegendVisible", false, true); //Added value to WinCanLegendVisible property. Value : false 
            }


            if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.gpsControl1)).IsVisible)
            {
                ProjectFile.WriteBoolean("WinCanGPSControlVisible", true, false); //Added value to WinCanGPSControlVisible property. Value : true 
                // IsSelectedTab records whether this pane is the active tab in its group.
                if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.gpsControl1)).IsSelectedTab)
                    ProjectFile.WriteBoolean("WinCanGPSControlIsSelectedTab", true, false); //Added value to WinCanGPSControlIsSelectedTab property. Value : true 
                else
                    ProjectFile.WriteBoolean("WinCanGPSControlIsSelectedTab", false, false);
                if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.gpsControl1)).DockedState == DockedState.Floating)
                {
                    ProjectFile.WriteBoolean("WinCanGPSControlIsFloating", true, false); //Added value to WinCanGPSControlIsFloating property. Value : true 
                    ProjectFile.WriteString("WinCanGPSControlFloatRect", ((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.gpsControl1)).DockAreaPane.FloatingLocation.X + "," + ((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.gpsControl1)).DockAreaPane.FloatingLocation.Y + "," + ((DockablePaneBase)((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.gpsControl1)).DockAreaPane).ActualSize.Width + "," + ((DockablePaneBase)((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.gpsControl1)).DockAreaPane).ActualSize.Height, "0,0,100,100");
                }
                else
                {
                    ProjectFile.WriteBoolean("WinCanGPSControlIsFloating", false, false); //Added value to WinCanGPSControlIsFloating property. Value : false 
                }
            }
            else
            {
                ProjectFile.WriteBoolean("WinCanGPSControlVisible", false, false); //Added value to WinCanGPSControlVisible property. Value : false 
            }



            if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.networkControl1)).IsVisible)
            {
                ProjectFile.WriteBoolean("WinCanNetworkControlVisible", true, false); //Added value to WinCanNetworkControlVisible property. Value : true  
                if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.networkControl1)).IsSelectedTab)
                    ProjectFile.WriteBoolean("WinCanNetworkControlIsSelectedTab", true, false); //Added value to WinCanNetworkControlIsSelectedTab property. Value : true 
                else
                    ProjectFile.WriteBoolean("WinCanNetworkControlIsSelectedTab", false, false);
                if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.networkControl1)).DockedState == DockedState.Floating)
                {
                    ProjectFile.WriteBoolean("WinCanNetworkControlIsFloating", true, false); //Added value to WinCanNetworkControlIsFloating property. Value : true 
                    ProjectFile.WriteString("WinCanNetworkControlFloatRect", ((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.networkControl1)).DockAreaPane.FloatingLocation.X + "," + ((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.networkControl1)).DockAreaPane.FloatingLocation.Y + "," + ((DockablePaneBase)((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.networkControl1)).DockAreaPane).ActualSize.Width + "," + ((DockablePaneBase)((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.networkControl1)).DockAreaPane).ActualSize.Height, "0,0,100,100");
                }
                else
                {
                    ProjectFile.WriteBoolean("WinCanNetworkControlIsFloating", false, false); //Added value to WinCanNetworkControlIsFloating property. Value : false 
                }
            }
            else
            {
                ProjectFile.WriteBoolean("WinCanNetworkControlVisible", false, false); //Added value to WinCanNetworkControlVisible property. Value : false 
            }

            // For the output extent pane only visibility is stored, with no tab or floating keys.
            if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.outputExtentControl1)).IsVisible)
                ProjectFile.WriteBoolean("WinCanOutputExtentControlVisible", true, false); //Added value to WinCanOutputExtentControlVisible property. Value : true 
            else
                ProjectFile.WriteBoolean("WinCanOutputExtentControlVisible", false, false); //Added value to WinCanOutputExtentControlVisible property. Value : false 

            if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).IsVisible)
            {
                ProjectFile.WriteBoolean("WinCanMiniMapControlVisible", true, false); //Added value to WinCanMiniMapControlVisible property. Value : true 
                if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).IsSelectedTab)
                    ProjectFile.WriteBoolean("WinCanMiniMapControlIsSelectedTab", true, false); //Added value to WinCanMiniMapControlIsSelectedTab property. Value : true 
                else
                    ProjectFile.WriteBoolean("WinCanMiniMapControlIsSelectedTab", false, false);
                if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).DockedState == DockedState.Floating)
                {
                    ProjectFile.WriteBoolean("WinCanMiniMapControlIsFloating", true, false); //Added value to WinCanMiniMapControlIsFloating property. Value : true 
                    ProjectFile.WriteString("WinCanMiniMapControlFloatRect", ((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).DockAreaPane.FloatingLocation.X + "," + ((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).DockAreaPane.FloatingLocation.Y + "," + ((DockablePaneBase)((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).DockAreaPane).ActualSize.Width + "," + ((DockablePaneBase)((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).DockAreaPane).ActualSize.Height, "0,0,100,100");
                }
                else
                {
                    ProjectFile.WriteBoolean("WinCanMiniMapControlIsFloating", false, false); //Added value to WinCanMiniMapControlIsFloating property. Value : false 
                }
            }
            else
            {
                ProjectFile.WriteBoolean("WinCanMiniMapControlVisible", false, false); //Added value to WinCanMiniMapControlVisible property. Value : false 
            }

            // This writes the mini map visibility key once more with the same value computed from
            // the same pane.
            if (((DockablePaneBase)MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).IsVisible)
                ProjectFile.WriteBoolean("WinCanMiniMapControlVisible", true, false); //Added value to WinCanMiniMapControlVisible property. Value : true 
            else
                ProjectFile.WriteBoolean("WinCanMiniMapControlVisible", false, false); //Added value to WinCanMiniMapControlVisible property. Value : false 

            // The layer name shown in the mini map is stored next to its pane flags.
            ProjectFile.WriteString("WinCanMiniMapLayerName", MainForm.miniMapControl1.GetMinimapLayerName(), "");

            // All keys written above are persisted only by this save call.
            GISViewer.SaveProject();
        }

        /// <summary>
        /// Sends the current selection to VX together with the VX coordinate system; without a
        /// connection it only shows a message.
        /// </summary>
        public void SelectionToWinCan()
        {
            if (VxConnector.IsConnected)
            {
                var transfer = new TransferToWinCan(VxConnector);
                transfer.Transfer(Selection, VxLayers.VxCoordinateSystem);
            }
            else
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "MissingVXConnectionMessage", "Missing connection to WinCan VX"));
            }
        }

        /// <summary>
        /// Asks VX to delete the selected map objects after the user confirms.
        /// </summary>
        public void DeleteObject()
        {
            if (VxConnector.IsConnected == false)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "DeleteObjectMissingVXConnectionMessage", "Missing connection to WinCan VX"));
                return;
            }

            // Only shapes whose TagPointer is an IGisObject are kept, mapped from Id to
            // EntityType. A null Selection gives null here. ToDictionary throws if two kept
            // objects share an Id.
            var selectedObjects = Selection?.SelectedShapes.Select(x => x.TagPointer)
                .OfType<IGisObject>()
                .ToDictionary(x => x.Id, x => x.EntityType);
            // Both a null selection and one with no GIS objects end here.
            if (selectedObjects == null || selectedObjects.Count < 1)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "DeleteObjectsNoValidObjects", "No valid objects to delete were selected"));
                return;
            }

            var caption = Translation.Txt(CLASS_NAME_WinCan, "DeleteObjectCaption", "Delete Objects");
            // Only OK sends the deletion; Cancel or closing the box leaves everything as it is.
            if (MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "DeleteObjectMessage", "Are you sure you want to delete these objects?"),
                caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                    VxConnector.SendDeletedEntities(selectedObjects);
            }
        }

        /// <summary>
        /// True when the section has a shape whose measurement is None or includes the XY or XYZ
        /// flag; a section without a shape always gives false.
        /// </summary>
        private bool CanResetShape(Section section)
        {
            return section.Shape != null &&
                (section.Shape.Measurement == MeasurementType.None
                || section.Shape.Measurement.HasFlag(MeasurementType.XY)
                || section.Shape.Measurement.HasFlag(MeasurementType.XYZ));
        }

        /// <summary>
        /// Delegates to VxLayers with the whole current selection.
        /// </summary>
        internal void InspectParcel()
        {
            VxLayers.InspectParcel(Selection);
        }

        /// <summary>
        /// Sets up an interactive explode of the inspections of one section, starting at the
        /// section's first point.
        /// </summary>
        internal void ExplodeInspection()
        {
            TGIS_Shape selectedSectionShape = null;
            // On the inspections layer, the selected items are inspections and the section is
            // found through them. On any other layer, the single selected shape is taken as the
            // section itself.
            if (Selection.Layer.Name == "WinCan_Inspections")
            {
                if (Selection.Count < 1)
                {
                    MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "SelectInspectionToExpolde", "Please select inspections to expolde"));
                    return;
                }

                // The first selected inspection gives the SectionId that all other selected
                // inspections must match.
                SectionInspection inspection = (SectionInspection)Selection.GetFirstSelected().TagPointer;
                // If any selected inspection belongs to a different section, the command stops
                // with a message.
                if (Selection.SelectedShapes.Any(x => ((SectionInspection)x.TagPointer).SectionId != inspection.SectionId))
                {
                    MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "SelectInspectionToExpoldeSelectFromSingleSection", "Please select single section inspections"));
                    return;
                }

                // The section's map shape is reached through the VX object's ExternalItem. If VX
                // has no object or it is not a TGIS_Shape, the shape stays null and the command
                // ends without a message.
                var sectionObject = VxConnector.GetGisObject(inspection.SectionId);
                if (sectionObject is not null)
                {
                    selectedSectionShape = sectionObject.ExternalItem as TGIS_Shape;
                }
            }
            else
            {
                // Outside the inspections layer, exactly one selected shape is needed.
                if (Selection.Count != 1)
                {
                    MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "SelectSingleSectionToExpolde", "Please select single section"));
                    return;
                }

                selectedSectionShape = Selection.GetFirstSelected();
            }

            // The shape must carry a Section whose shape has at least two points, so that a
            // direction from first to last point can be formed.
            if (selectedSectionShape is not null && selectedSectionShape.TagPointer is Section section &&
                section.Shape?.Points.Count() > 1)
            {
                // All Section_Inspection objects VX holds for this section are fetched; with none,
                // no manipulator is created.
                var inspections = VxConnector.GetGisObjects(EntityType.Section_Inspection, section.Id).ToList();
                if (inspections.Count > 0)
                {
                    var start = section.Shape.Points.First();
                    var dir = section.Shape.Points.Last() - start;
                    // The direction takes the Y and X components of the first-to-last vector in
                    // that order and drops Z. For a first point (0,0) and last point (3,4), dir is
                    // (3,4), this gives (4,3,0), and normalizing gives (0.8,0.6,0).
                    var dirInPlane = new Vector3(dir.Y, dir.X, 0);
                    dirInPlane.Normalize();

                    // The manipulator is stored in ShapeManipulator and holds the start point,
                    // direction and inspection list used by the explode.
                    ShapeManipulator = new ExplodeInspections(this, VxConnector,
                        start.ToPoint3d(),
                        dirInPlane,
                        inspections);
                }
                // The top layer is redrawn whenever the section check passes, even if no
                // inspections were found.
                GISViewer.InvalidateTopmost();
            }
        }

        /// <summary>
        /// Used for placing start MH in VX, Reads data from selected section and tries to find the start MH in VX.
        /// When found user can select start MH on map and place manhole on section
        /// </summary>
        internal void PlaceStartNode()
        {
            // The section comes from VxLayers.SelectedSection when set; otherwise exactly one
            // selected shape carrying a Section is required.
            var missingSecMessage = Translation.Txt(CLASS_NAME_WinCan, "PlaceStartNodeNoSecSelected", "In order to place start manhole, please select section.");
            var SelectedSection = VxLayers.SelectedSection;
            TGIS_Shape selectedSectionShape = null;
            if (SelectedSection == null)
            {
                // In this fallback the section shape is kept so it can be passed to
                // SelectManholeLayer; when SelectedSection was already set, null is passed.
                var selectedSecs = VxLayers.GetSelectedSectionsShapes();
                if (selectedSecs.Count > 1)
                {
                    MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "PlaceStartNodeSelectSingleSec", "More than one section is selected."));
                    return;
                }
                else if (selectedSecs.Count == 0 || !(selectedSecs[0].TagPointer is Section))
                {
                    MessageBox.Show(missingSecMessage);
                    return;
                }
                selectedSectionShape = selectedSecs[0];
                SelectedSection = selectedSectionShape.TagPointer as Section; 
            }

            // The start manhole is the section's from node for a downstream inspection and its to
            // node otherwise.
            var nodeId = SelectedSection.IsDownstreamInspection ? SelectedSection.FromNodeReference : SelectedSection.ToNodeReference;
            var startNode = (Node)VxConnector.GetGisObject(nodeId, EntityType.Node);

            // A node reference that VX cannot resolve stops the command and asks the user to fill
            // in section data.
            if (startNode == null)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "PlaceStartNodeMissingNode", "Node not found, please fill Section data."));
                return;
            }
            // SelectDrawingTool runs only after the manhole layer was selected, so the tool dialog
            // is not shown when that step fails.
            if (!VxLayers.SelectManholeLayer(selectedSectionShape) || SelectDrawingTool() == false)
            {
                return;
            }
            // Recording the node's key, group and asset number marks it as the item whose shape
            // the chosen drawing tool will create.
            SelectedItemWithMissingShape = new MissingShapeItem(startNode.Key, startNode.Group, startNode.AssetNumber, EntityType.Node);
        }

        /// <summary>
        /// Switches the viewer into image scale drawing, but only once the map has a coordinate
        /// system.
        /// </summary>
        internal void ScaleImage()
        {
            // A FullWKT of "UNKNOWN" means no coordinate system is set; the user gets one chance
            // to choose a projection before the check is repeated.
            if(this.GISViewer.CS.FullWKT == "UNKNOWN")
            {
                MainForm.ShowChangeProjectionSystem();
                if(this.GISViewer.CS.FullWKT == "UNKNOWN")
                {
                    string caption = Translation.Txt(CLASS_NAME_WinCan, "ScaleImageCSMissingCaption", "Scale image");
                    VXMessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "ScaleImageCSMissingText", "Coordinate system is not set. Cannot perform operation"), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // Only the mode changes here; no drawing happens in this method.
            m_extendedMode = ExtendedViewerMode.imageScaleDraw;
        }

        /// <summary>
        /// Selects drawing tool for drawing the found MH, if not found user can select mode of placing the MH
        /// </summary>
        /// <returns></returns>
        private bool SelectDrawingTool()
        {
            // The dialog picks both the extended drawing mode and the toolbar tool key; Cancel
            // returns false and leaves mode and tool unchanged, while any other result applies
            // both.
            var DrawModeForm = new DrawToolSelectionForm();
            DrawModeForm.StartPosition = FormStartPosition.CenterParent;
            if (DrawModeForm.ShowDialog(MainForm) == DialogResult.Cancel)
                return false;

            m_ExtendedMode = DrawModeForm.DrawMode;
            ((StateButtonTool)ToolbarManager.Tools[DrawModeForm.SelectedTool]).Checked = true;
            _placeStartMHTool = DrawModeForm.SelectedTool;
            return true;
        }

        internal void CancelPlaceStartMh()
        {
            // Clearing the stored tool key ends the start manhole placement state set by
            // SelectDrawingTool.
            _placeStartMHTool = null;
        }

        /// <summary>
        /// Joins two selected sections that meet at a node into the one that ends there: its
        /// shape runs on along the other, it ends at the other's end node, and the other section
        /// is deleted in VX.
        /// </summary>
        internal void JoinSections()
        {
            // Exactly two Section objects must be selected on the sections layer; shapes without a
            // Section tag are not counted.
            var sections = Selection.SelectedShapes.Select(x => x.TagPointer).OfType<Section>().ToList();
            if (Selection.Layer?.Name != "WinCan_Sections" || sections.Count != 2)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "SelectSectionsToJoin", "Please select two sections to join"));
                return;
            }

            var first = sections[0];
            var second = sections[1];
            // The pair is reordered so that first is the upstream section. If A runs N1 to N2 and
            // B runs N2 to N3 but B comes first in the selection, then B's to node does not equal
            // A's from node, so no swap is made. The connectivity check below then fails, since B
            // ends at N3 and A starts at N1, so A must come first.
            if (second.ToNodeReference == first.FromNodeReference)
            {
                first = sections[1];
                second = sections[0];
            }
            // After ordering, the first section must end at the node where the second starts, or
            // nothing is sent.
            if (first.ToNodeReference != second.FromNodeReference)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "SectionsNotConnected", "The sections do not meet at a node"));
                return;
            }

            // The shared node point is taken once, from the first section.
            TGIS_Shape joined = ((TGIS_Shape)first.ExternalItem).CreateCopy();
            TGIS_Shape secondShape = (TGIS_Shape)second.ExternalItem;
            // Points are read from part 0 of the second shape, starting at index 1 so the shared
            // node point is not repeated. First points p0,p1,p2 and second points p2,p3 give
            // p0,p1,p2,p3.
            for (int i = 1; i < secondShape.GetNumPoints(); i++)
            {
                joined.AddPoint3D(secondShape.GetPoint3D(0, i));
            }

            // The first section keeps its key and receives the second section's end node and the
            // joined shape as WKT.
            VxConnector.SendToWinCanVX(EntityType.Section, new System.Collections.Generic.Dictionary<string, object>
            {
                ["OBJ_PK"] = first.Id,
                ["OBJ_ToNode_REF"] = second.ToNodeReference,
                ["OBJ_Shape_WKT"] = joined.ExportToWKT()
            });
            // The delete for the second section is sent after the update of the first.
            VxConnector.SendDeleteEntityMessage(second.Id, EntityType.Section);
        }

        /// <summary>
        /// Sets up an interactive explode of two or more selected sections, laid out from the first
        /// section's first point.
        /// </summary>
        internal void ExplodeSections()
        {
            if (Selection.Layer.Name != "WinCan_Sections")
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "SelectSectionsToExpolde", "Please select sections to explode"));
                return;
            }

            // Only sections whose entry type is Section take part; other selected entries are left
            // out.
            var sections = Selection.SelectedShapesEnumerator.Select(x => x.TagPointer as Section).Where(x=>x.EntryType == SectionEntryType.Section).ToList();
            if(sections.Count < 2)
            {
                // The message depends on why fewer than two remain: some selected items were
                // filtered out, exactly one section was selected, or nothing usable was selected.
                if (Selection.Count > sections.Count)
                {
                    MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "SelectSectionsToExpoldeSomeLateralsIngored", "Please select sections to explode.\nOnly sections with type 'SEC' can be exploded."));
                }
                else if (sections.Count == 1)
                {
                    MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "SelectSectionsToExpoldeOneSectionSelected", "Please select more than one section to explode.\nOnly sections with type 'SEC' can be exploded."));
                }
                else
                {
                    MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "SelectSectionsToExpolde", "Please select sections to explode"));
                }
                return;
            }

            var first = sections.First();
            var start = first.Shape.Points.First();
            var dir = first.Shape.Points.Last() - start;
            // As in ExplodeInspection, the direction uses the Y and X components in that order
            // with Z dropped and is then normalized.
            var dirInPlane = new Vector3(dir.Y, dir.X, 0);
            dirInPlane.Normalize();

            // Every kept section goes to the manipulator, which starts from the first section's
            // first point.
            ShapeManipulator = new ExplodeSections(this, VxConnector,
                start.ToPoint3d(),
                dirInPlane,
                sections);

            GISViewer.InvalidateTopmost();
        }

        /// <summary>
        /// Opens the dialog that sends section lengths to VX for the selected sections.
        /// </summary>
        internal void LengthToWinCan()
        {
            // The same predicate checks the selection and then builds the list passed to the
            // dialog, so only shapes tagged with a Section reach it.
            Func<TGIS_Shape, bool> sectionPredicate = sh => sh.TagPointer is Section;

            if (!VxConnector.IsConnected)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "MissingVXConnectionMessage", "Missing connection to WinCan VX"));
                return;
            }

            if(Selection.Layer.Name != "WinCan_Sections" || !Selection.SelectedShapes.Any(sectionPredicate))
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "PleaseSelectWinCanSection", "Please select WinCan sections"));
                return;
            }

            // The dialog receives the connector and only the selected shapes whose TagPointer is a
            // Section.
            new SendLengthForm(VxConnector, Selection.SelectedShapes.Where(sectionPredicate).ToList()).ShowDialog();
        }
    }
}
