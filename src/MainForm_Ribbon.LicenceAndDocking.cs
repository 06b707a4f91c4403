/*
 * Applies licence-dependent ribbon tools, localized dock pane captions and selection-dependent
 * menu and ribbon states to the main form, and restores the saved dock layout at start-up.
 * Initialize builds the form and then calls RestoreDockPositions, which reads a binary-serialized
 * UltraDockManager and copies its areas and panes onto the live dockManager by index through
 * UpdateTargetDockManager. When the viewer's selection layer changes, OnViewerSelectedLayerChanged
 * runs the menu, button-state, rotate-bend and snapping updates in that order. The shared state is
 * tlbrManager, dockManager, the snap tool keys and _previousCS, which remembers the last
 * coordinate system seen after a render.
 */
using CDLAB.Core;
using CDLAB.Core.UI;
using CDLAB.Net.Enums;
using CDLAB.WinCan;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using TatukGIS.NDK;
using WinCan;
using PeldeVex.Classes;
using PeldeVex.Forms;
using PeldeVex.Integration.VX;

namespace PeldeVex
{
    public partial class MainForm_Ribbon
    {
        /// <summary>
        /// Builds the Edit group with point drawing, snap layer selection and node/line snapping
        /// only in the EntryFromVxAdvanceOrOffice licence mode. In every other mode it removes the
        /// option set, the four tools and the group, and each removal is guarded by Exists so
        /// nothing fails when they were never added.
        /// </summary>
        private void ManageLicensedRibbonTools()
        {
            // Manage Entry Edit Tools based on App Mode Licence
            if (_applicationLicence == ApplicationLicenceType.EntryFromVxAdvanceOrOffice)
            {
                // Without a "Tools" tab nothing is built, even in the licensed mode.
                if (this.tlbrManager.Ribbon.Tabs.Exists("Tools"))
                {
                    // With AllowAllUp false, the set cannot have all of its buttons up at once, so
                    // one snap mode stays selected.
                    OptionSet snapOptionSet = new OptionSet(SnapOptionSetAdvKey)
                    {
                        AllowAllUp = false,
                    };

                    StateButtonTool pointButton = new StateButtonTool(DrawPointAdvKey)
                    {
                        SharedPropsInternal =
                        {
                            AppearancesSmall =
                            {
                                Appearance = new Infragistics.Win.Appearance { Image = Properties.Resources.icon_map_draw_point_16x16 }
                            }
                        },
                        SharedProps =
                        {
                            Caption = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditDrawPoint", "Draw Point"),
                        },
                    };

                    ComboBoxTool snappingLayerBox = new ComboBoxTool(SnapLayerAdvKey)
                    {
                        SharedProps =
                        {
                            Caption = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditSnapLayer", "Snap to"),
                        },
                    };

                    // The second constructor argument puts this button into the snap option set,
                    // so node snapping and line snapping exclude each other.
                    StateButtonTool snapNodeButton = new StateButtonTool(SnapNodeAdvKey, SnapOptionSetAdvKey)
                    {
                        SharedPropsInternal =
                        {
                            ToolTipText = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditSnapNode", "Snap to Nodes"),
                            AppearancesSmall =
                            {
                                Appearance = new Infragistics.Win.Appearance { Image = Properties.Resources.icon_map_snap_to_point_16x16 }
                            }
                        },
                        InstanceProps =
                        {
                            ButtonGroup = SnapOptionSetAdvKey
                        }
                    };

                    StateButtonTool snapLineButton = new StateButtonTool(SnapLineAdvKey, SnapOptionSetAdvKey)
                    {
                        SharedPropsInternal =
                        {
                            ToolTipText = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditSnapLine", "Snap to Lines"),
                            AppearancesSmall =
                            {
                                Appearance = new Infragistics.Win.Appearance { Image = Properties.Resources.icon_map_snap_to_line_16x16 }
                            }
                        },
                        InstanceProps =
                        {
                            ButtonGroup = SnapOptionSetAdvKey
                        }
                    };

                    // The two snap buttons name this set by key, and it is registered here before
                    // they reach the manager through the group below.
                    tlbrManager.OptionSets.Add(snapOptionSet);

                    // Any earlier Edit group is dropped first, so the freshly built group replaces
                    // it rather than sitting beside it.
                    if (this.tlbrManager.Ribbon.Tabs["Tools"].Groups.Exists(EditAdvKey))
                        this.tlbrManager.Ribbon.Tabs["Tools"].Groups.Remove(EditAdvKey);

                    var editGroup = new RibbonGroup(EditAdvKey)
                    {
                        Caption = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEdit", "Edit"),
                        LayoutDirection = RibbonGroupToolLayoutDirection.Horizontal,
                        LayoutAlignment = RibbonGroupLayoutAlignment.Far,
                    };

                    // The array order is the left-to-right order of the tools inside the group.
                    editGroup.Tools.AddRange(new ToolBase[] { pointButton, snappingLayerBox, snapNodeButton, snapLineButton });
                    this.tlbrManager.Ribbon.Tabs["Tools"].Groups.Add(editGroup);
                }
            }
            else
            {
                //remove Entry edit tools
                if (this.tlbrManager.OptionSets.Exists(SnapOptionSetAdvKey))
                    this.tlbrManager.OptionSets.RemoveAt(this.tlbrManager.OptionSets.IndexOf(SnapOptionSetAdvKey));

                if (this.tlbrManager.Tools.Exists(DrawPointAdvKey))
                    this.tlbrManager.Tools.RemoveAt(this.tlbrManager.Tools.IndexOf(DrawPointAdvKey));

                if (this.tlbrManager.Tools.Exists(SnapLayerAdvKey))
                    this.tlbrManager.Tools.RemoveAt(this.tlbrManager.Tools.IndexOf(SnapLayerAdvKey));

                if (this.tlbrManager.Tools.Exists(SnapNodeAdvKey))
                    this.tlbrManager.Tools.RemoveAt(this.tlbrManager.Tools.IndexOf(SnapNodeAdvKey));

                if (this.tlbrManager.Tools.Exists(SnapLineAdvKey))
                    this.tlbrManager.Tools.RemoveAt(this.tlbrManager.Tools.IndexOf(SnapLineAdvKey));

                if (this.tlbrManager.Ribbon.Tabs["Tools"].Groups.Exists(EditAdvKey))
                    this.tlbrManager.Ribbon.Tabs["Tools"].Groups.Remove(EditAdvKey);
            }
        }

        /// <summary>
        /// Compares by reference, not by value, so a new CS object with identical content still
        /// counts as a change and raises OnCsChanged once; the same instance on later renders does
        /// not.
        /// </summary>
        private void GISViewer_AfterUpdateEvent(object _sender, TGIS_RendererEventArgs _e)
        {
            // Invoke only if cs has actually changed
            if (!ReferenceEquals(_previousCS, GISViewer.CS))
            {
                _previousCS = GISViewer.CS;

                OnCsChanged();
            }

            return;
        }

        /// <summary>
        /// Sets the translated caption (Text) and tab label (TextTab) of each docked pane, looking
        /// each pane up from the control it hosts, with the English defaults used when no
        /// translation is found.
        /// </summary>
        private void UpdateDockPanels()
        {
            // Layout is suspended so the dock manager does not re-layout after every single
            // caption change; ResumeLayout at the end applies them together.
            this.dockManager.SuspendLayout();

            DockableControlPane networkPane = this.dockManager.PaneFromControl(this.networkControl1);
            networkPane.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelNetwork", "Network");
            networkPane.TextTab = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelNetworkTextTab", "Network");

            DockableControlPane gpsPane = this.dockManager.PaneFromControl(this.gpsControl1);
            gpsPane.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelGPS", "GPS");
            gpsPane.TextTab = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelGPSTextTab", "GPS");

            DockableControlPane outputExtentPane = this.dockManager.PaneFromControl(this.outputExtentControl1);
            outputExtentPane.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelOutputExtent", "Output Extent");
            // The tab label here is shorter than the pane caption, unlike most other panes, where
            // both texts are the same.
            outputExtentPane.TextTab = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelOutputExtentTextTab", "Extent");

            DockableControlPane overviewPane = this.dockManager.PaneFromControl(this.miniMapControl1);
            overviewPane.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelOverview", "Overview");
            overviewPane.TextTab = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelOverviewTextTab", "Overview");

            DockableControlPane infoPane = this.dockManager.PaneFromControl(this.shapeInfoControl1);
            infoPane.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelInfo", "Info");
            infoPane.TextTab = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelInfoTextTab", "Info");

            DockableControlPane legendPane = this.dockManager.PaneFromControl(this.GISLegend);
            legendPane.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelLegend", "Legend");
            legendPane.TextTab = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelLegendTextTab", "Legend");

            DockableControlPane mapTilesPane = this.dockManager.PaneFromControl(this.mapTileControl);
            mapTilesPane.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelMapTiles", "Map Tiles");
            mapTilesPane.TextTab = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelMapTilesTextTab", "Map Tiles");

            DockableControlPane drawingPane = this.dockManager.PaneFromControl(this.winCanDrawControl1);
            drawingPane.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelDrawing", "Drawing");
            drawingPane.TextTab = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelDrawingTextTab", "Drawing");

            DockableControlPane inclinationPlotPane = this.dockManager.PaneFromControl(this.inclinationPlot);
            inclinationPlotPane.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelInclinationPlot", "Z-Profile");
            inclinationPlotPane.TextTab = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanelInclinationPlotTextTab", "Z-Profile");

            DockableControlPane measurementManagerPane = this.dockManager.PaneFromControl(this.measurementManager);
            measurementManagerPane.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanel3DMeasurements", "3D Measurements");
            measurementManagerPane.TextTab = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "DockPanel3DMeasurementsTextTab", "3D Measurements");

            this.dockManager.ResumeLayout();
        }

        /// <summary>
        /// The parcel inspection menu item follows the availability of the work orders layer.
        /// </summary>
        private void OnWorkOrdersLayerAvailabilityChanged(object sender, bool available)
        {
            this.puMenuMainInspectParcelInWinCan.Visible = available;
        }

        /// <summary>
        /// Keeps the legend's reset-manholes check mark in step with the visibility of the original
        /// manholes layer.
        /// </summary>
        private void OnOriginalManholesLayerVisibilityChanged(object sender, bool visible)
        {
            this.puLegendResetManholes.Checked = visible;
        }

        /// <summary>
        /// this brach configures selection specific menu entries
        /// based on current state of the MAPVXViewer
        /// </summary>
        private void UpdateLayerMenuOptions()
        {
            // True only when a selection layer exists and VxLayersHandler does not class it as a
            // WinCan layer; a null selection layer gives false.
            var isSelectionLayerVectorLayer = MAPVXGisViewer.SelectionLayer != null && !VxLayersHandler.IsWinCanLayer(MAPVXGisViewer.SelectionLayer);

            this.contextMenuDeletePart.Visible = isSelectionLayerVectorLayer;
            this.contextMenuAddPart.Visible = isSelectionLayerVectorLayer;

            // Copy/paste availability uses the same test as the vector-layer check, so both flags
            // always agree.
            bool isCopyPasteAvailableForSelecterLayer = isSelectionLayerVectorLayer;

            this.puMenuMaincopy.Visible = isCopyPasteAvailableForSelecterLayer;
            this.puMenuMainpaste.Visible = isCopyPasteAvailableForSelecterLayer;
            this.toolStripSeparator17.Visible = isCopyPasteAvailableForSelecterLayer;

            // The null-conditional name lookups give null for a missing selection layer, which
            // matches no layer name, so these items are hidden then.
            puMenuMainExplodeInspections.Visible = MAPVXGisViewer.SelectionLayer?.Name == WinCanMAPLayerNames.Sections || MAPVXGisViewer.SelectionLayer?.Name == WinCanMAPLayerNames.Inspections;
            puMenuMainExplodeSections.Visible = MAPVXGisViewer.SelectionLayer?.Name == WinCanMAPLayerNames.Sections;
            puMenuMainShowSectionMeasurements.Visible = MAPVXGisViewer.SelectionLayer?.Name == WinCanMAPLayerNames.Sections;
            puMenuMainJoinSections.Visible = MAPVXGisViewer.SelectionLayer?.Name == WinCanMAPLayerNames.Sections;
            puMenuMainPlaceStartNode.Visible = true;

            // Rotate-all and shift-all (below) need both the Manholes layer and the
            // WincanAddinManage_Extend module licence.
            puMenuMainRotateAll.Visible = MAPVXGisViewer.SelectionLayer?.Name == WinCanMAPLayerNames.Manholes && WinCan_MapLicence.HaveLiceseFor(Modules.WincanAddinManage_Extend);
            // A type test; a null selection layer is not a TGIS_LayerPixel, so image scaling is
            // hidden.
            puMenuMainScaleImage.Visible = MAPVXGisViewer.SelectionLayer is TGIS_LayerPixel;
            puMenuMainShiftAll.Visible = MAPVXGisViewer.SelectionLayer?.Name == WinCanMAPLayerNames.Manholes && WinCan_MapLicence.HaveLiceseFor(Modules.WincanAddinManage_Extend);

            // RIBBON SPECIFIC BLOCK:
            tlbrManager.Tools[CommandNames.AddPart].SharedProps.Visible = isCopyPasteAvailableForSelecterLayer;
            tlbrManager.Tools[CommandNames.DeletePart].SharedProps.Visible = isCopyPasteAvailableForSelecterLayer;
            tlbrManager.Tools[CommandNames.Union].SharedProps.Visible = isCopyPasteAvailableForSelecterLayer;
            tlbrManager.Tools[CommandNames.Buffer].SharedProps.Visible = isCopyPasteAvailableForSelecterLayer;
            tlbrManager.Tools[CommandNames.RevertLayer].SharedProps.Visible = isCopyPasteAvailableForSelecterLayer;
            tlbrManager.Tools[CommandNames.AddPart].SharedProps.Visible = isCopyPasteAvailableForSelecterLayer;
            tlbrManager.Tools[CommandNames.RevertSelection].SharedProps.Visible = isCopyPasteAvailableForSelecterLayer;


            // Delete is shown for any non-WinCan layer and also for the Manholes and Sections
            // layers; for example, with Sections selected the first flag is false but the name
            // test makes it visible.
            tlbrManager.Tools[CommandNames.Delete].SharedProps.Visible = isCopyPasteAvailableForSelecterLayer || (MAPVXGisViewer.SelectionLayer?.Name == WinCanMAPLayerNames.Manholes || MAPVXGisViewer.SelectionLayer?.Name == WinCanMAPLayerNames.Sections);
            // Only a vector layer whose default shape type is Arc counts as a polyline layer; the
            // chained assignment gives all three rotate tools that same Enabled value.
            var isSelectionPolyLineLayer = MAPVXGisViewer.SelectionLayer is TGIS_LayerVector layerVector && layerVector.DefaultShapeType == TGIS_ShapeType.Arc;
            tlbrManager.Tools[CommandNames.RotateAllSimple].SharedProps.Enabled =
            tlbrManager.Tools[CommandNames.RotateAllAndScaleHeight].SharedProps.Enabled =
            tlbrManager.Tools[CommandNames.RotateAllSimpleNoScale].SharedProps.Enabled = isSelectionPolyLineLayer;

            // END OF RIBBON SPECIFIC BLOCK
            return;
        }

        /// <summary>
        /// Runs the four updates in sequence, each reading the viewer's current selection layer.
        /// </summary>
        private void OnViewerSelectedLayerChanged(object sender, EventArgs e)
        {
            UpdateLayerMenuOptions();
            UpdateRibbonButtonsEnabledState();
            UpdateRotateBendButton();
            UpdateSnappingLayer();
        }

        /// <summary>
        /// Returns at once when the snap layer combo is not in the manager, which is the case
        /// outside the licensed entry mode.
        /// </summary>
        private void UpdateSnappingLayer()
        {
            /* Change to the first entry in case the snap layer's CS
             * differs from the selection layer's CS
             */
            if (tlbrManager.Tools.IndexOf(SnapLayerAdvKey) == -1) return;
            var cmbSnapLayer = ((ComboBoxTool)tlbrManager.Tools[SnapLayerAdvKey]);
            // The combo value is taken as a layer caption; a null value gives a null caption
            // before the lookup.
            var comboSnapLayer = (TGIS_LayerVector)MAPVXGisViewer.GetLayerFromCaption((string)(cmbSnapLayer.Value)?.ToString());
            // The reset happens only when the snap layer has a CS, the selection layer is a WinCan
            // layer and the two CSs differ; then the combo falls back to its first entry.
            if (comboSnapLayer?.CS != null && VxLayersHandler.IsWinCanLayer(MAPVXGisViewer.SelectionLayer) && !comboSnapLayer.CS.IsSame(MAPVXGisViewer.SelectionLayer.CS))
            {
                cmbSnapLayer.SelectedIndex = 0;
            }
        }

        private void UpdateRotateBendButton()
        {
            // The bend rotation tool is enabled only for exactly one selected shape on the
            // Sections layer; zero or several selected shapes disable it.
            if (MAPVXGisViewer.SelectionLayer?.Name != WinCanMAPLayerNames.Sections || MAPVXGisViewer.Selection.SelectedShapes.Count != 1)
            {
                tlbrManager.Tools[CommandNames.RotateBend].SharedProps.Enabled = false;
                return;
            }

            // The shape's TagPointer is read as a Section with "as", so any other tag gives null
            // and the chain below yields null.
            var section = MAPVXGisViewer.Selection.SelectedShapes.FirstOrDefault()?.TagPointer as CDLAB.WinCan.SDK.GIS.Model.Section;
            // Collects the observation GIS objects of every inspection of the section through
            // VxConnector and checks whether any carries the bend code type flag.
            var containsObservation = section?.Inspections?.SelectMany(i => VxConnector.GetGisObjects(CDLAB.WinCan.MQ.EntityType.Observation, i.Id))?.Any(o => ((CDLAB.WinCan.SDK.GIS.Model.Observation)o).CodeTypeFlags.HasFlag(CDLAB.WinCan.SDK.GIS.Infrastructure.CodeTypeFlag.OBS_codeType_Bend));
            // Comparing the nullable result with true treats a missing section or inspection list
            // as "no bend".
            tlbrManager.Tools[CommandNames.RotateBend].SharedProps.Enabled = containsObservation == true;
        }

        /// <summary>
        /// Creates the about dialog and settings, registers the TatukGIS renderers ahead of
        /// InitializeComponent, which creates the form's controls, and then restores dock and
        /// screen layouts, which act on those controls.
        /// </summary>
        private void Initialize()
        {
            m_AboutDialog = new AboutForm();
            m_AboutDialog.FormClosed += new System.Windows.Forms.FormClosedEventHandler(aboutDialog_FormClosed);

            m_WinCanSettings = new WinCan_Settings();

            TatukGIS.NDK.__Global.SelfRegisterRenderers();

            this.InitializeComponent();

            // Must follow InitializeComponent, since it writes onto dockManager and calls methods
            // on the map tile and GPS controls.
            RestoreDockPositions();

            InitializeBatchProgressDialog();
            InitializInitPhaseDialog();

            clsScreenSettingsHelper.RestoreScreenSettings(this, WinCan_Settings.ScreenSettingsPath);

            this.Load += OnLoad;

            // The toggle is given delegates that raise the init phase started and completed
            // handlers with null event arguments.
            antiBlinkToggle = new CDLAB.Core.Helpers.AntiBlinkToggle(
               turnOn: () => OnInitPhaseStarted(this, null),
               turnOff: () => OnInitPhaseCompleted(this, null));
        }

        private void RestoreDockPositions()
        {
            // The layout file path is the configured dock layout path with the binary postfix
            // appended.
            string dockDataFilePath = WinCan_Settings.DockManagerLayout + binaryPostfix;

            // If no saved layout file exists, the designer layout from InitializeComponent stays
            // unchanged.
            if (File.Exists(dockDataFilePath))
            {
                _logger?.Info($"Invoke RestoreDockPositions method");

                try
                {
                    UltraDockManager savedDockManager;
                    using (var dockDataStream = new FileStream(dockDataFilePath, FileMode.Open, FileAccess.Read))
                    {
                        // Simple assembly format lets the stored types resolve by assembly name
                        // without a version match; a result that is not an UltraDockManager
                        // becomes null, and the null access that follows lands in the catch below.
                        savedDockManager = new BinaryFormatter { AssemblyFormat = FormatterAssemblyStyle.Simple }.Deserialize(dockDataStream) as UltraDockManager;
                    }

                    UpdateTargetDockManager(savedDockManager, dockManager);

                    // The map tile and GPS controls refresh their enabled state once the restored
                    // layout has been applied.
                    mapTileControl.UpdateEnabledState();
                    gpsControl1.UpdateEnabledState();
                }
                catch (Exception e)
                {
                    // Any failure while reading or applying the layout is only logged, and the
                    // form keeps whatever state the dock manager had reached.
                    _logger?.Exception(e, "RestoreDockPositions reports an exception: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Pairs dock areas and panes by position, not by key. Example: with three source areas and
        /// two target areas, areas 0 and 1 are updated and area 2 is skipped with an info log
        /// entry.
        /// </summary>
        private void UpdateTargetDockManager(UltraDockManager source, UltraDockManager target)
        {
            // BeginUpdate and EndUpdate group all area and pane changes into a single update of
            // the target.
            target.BeginUpdate();

            for (int areaIndex = 0; areaIndex < source.DockAreas.Count; areaIndex++)
            {
                if (areaIndex < target.DockAreas.Count)
                {
                    var sourceArea = source.DockAreas[areaIndex];
                    var targetArea = target.DockAreas[areaIndex];

                    // Area settings are copied even when the pane counts differ.
                    UpdateDockArea(sourceArea, targetArea);

                    // Panes are copied only when both areas have the same pane count; if the
                    // target has more panes this is logged, and if the source has more, the panes
                    // stay untouched without a log entry.
                    if (sourceArea.Panes.Count == targetArea.Panes.Count)
                    {
                        for (int paneIndex = 0; paneIndex < sourceArea.Panes.Count; paneIndex++)
                        {
                            if (paneIndex < targetArea.Panes.Count)
                                UpdatePanes(sourceArea.Panes[paneIndex], targetArea.Panes[paneIndex]);
                        }
                    }
                    else if (sourceArea.Panes.Count < targetArea.Panes.Count)
                    {
                        _logger?.Info("Target dockArea at targetDockManager has panes that are not present in sourceDockManager settings");
                    }
                }
                else
                {
                    _logger?.Info("Target targetDockManager has dockAreas that are not present in sourceDockManager settings");
                }
            }

            target.EndUpdate();
        }
    }
}
