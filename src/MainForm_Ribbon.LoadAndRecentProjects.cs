/*
 * Handles startup and the recently used project list for the main ribbon form, along with helpers
 * that copy docking layout, build progress dialogs and localize menus. OnLoad locks the GIS
 * viewer, opens the default project named in the settings and then applies command-line switches.
 * Opening that project adds its path to the MRU list, which is saved through
 * MainFormRibbonService. LoadRecentlyUsedProjectsList fills the list from mru.xml, and clicking an
 * MRU entry in the toolbar opens that path. The list is capped by MaxItemsToDisplay, which the
 * loader sets to 10, and the oldest entry is dropped first.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using CDLAB.Core;
using CDLAB.Core.UI.MessageDialogs;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using PeldeVex.Forms;
using PeldeVex.Integration.VX;
using PeldeVex.FormServices;
using PeldeVex.Classes;

namespace PeldeVex
{
    public partial class MainForm_Ribbon : Form
    {
        /// <summary>
        /// Copies docking placement, floating location and selected tab from dockAreaSource to
        /// dockAreaTarget, and does nothing if either is null. The target is re-docked only when
        /// its DockedLocation and its DockedState both differ from the source. Each property is
        /// written only when its value differs, so unchanged values are never reassigned.
        /// </summary>
        private void UpdateDockArea(DockAreaPane dockAreaSource, DockAreaPane dockAreaTarget)
        {

            if (dockAreaSource != null && dockAreaTarget != null)
            {
                //set docking restrictions
                if ((dockAreaSource.DockedLocation != dockAreaTarget.DockedLocation) &&
                    (dockAreaSource.DockedState != dockAreaTarget.DockedState))
                {
                    //  JAHIA 4825: das richtige Anheften von gruppierten Fenstern robuster machen
                    if (dockAreaSource.DockedState == DockedState.Floating)
                        dockAreaTarget.Float();
                    else
                    {
                        // Maps the source's docked location to the matching DockedSide. A location
                        // with no case here leaves the target where it is.
                        switch (dockAreaSource.DockedLocation)
                        {
                            case DockedLocation.DockedLeft:
                                dockAreaTarget.Dock(DockedSide.Left);
                                break;
                            case DockedLocation.DockedBottom:
                                dockAreaTarget.Dock(DockedSide.Bottom);
                                break;
                            case DockedLocation.DockedRight:
                                dockAreaTarget.Dock(DockedSide.Right);
                                break;
                            case DockedLocation.DockedTop:
                                dockAreaTarget.Dock(DockedSide.Top);
                                break;

                        }//end switch
                    }
                }

                //set floating location
                if (dockAreaSource.FloatingLocation != dockAreaTarget.FloatingLocation)
                {
                    dockAreaTarget.FloatingLocation = dockAreaSource.FloatingLocation;
                }

                //set tab location
                if (dockAreaSource.SelectedTabIndex != dockAreaTarget.SelectedTabIndex)
                {
                    dockAreaTarget.SelectedTabIndex = dockAreaSource.SelectedTabIndex;
                }
            }
        }

        //  UpdatePanes function = for updating the panes
        private void UpdatePanes(DockablePaneBase source, DockablePaneBase target)
        {
            //  try getting the objects as DockableControlPanes and update the properties
            DockableControlPane dcpSource = source as DockableControlPane;
            // The `as` casts yield null for other pane types. If the two panes are not both
            // control panes, the group-pane branch is tried instead, and a mixed pair gets nothing
            // copied.
            DockableControlPane dcpTarget = target as DockableControlPane;

            if (dcpSource != null && dcpTarget != null)
            {
                //set size on DockableControlPane
                if (dcpSource.Size != dcpTarget.Size)
                {
                    dcpTarget.Size = dcpSource.Size;
                }
                //set FlyoutSize
                if (dcpSource.FlyoutSize != dcpTarget.FlyoutSize)
                {
                    dcpTarget.FlyoutSize = dcpSource.FlyoutSize;
                }
                //set the OriginalControlBounds
                if (dcpSource.OriginalControlBounds != dcpTarget.OriginalControlBounds)
                {
                    dcpTarget.OriginalControlBounds = dcpSource.OriginalControlBounds;
                }
                //set the MdiChildIcon
                if (dcpSource.MdiChildIcon != dcpTarget.MdiChildIcon)
                {
                    dcpTarget.MdiChildIcon = dcpSource.MdiChildIcon;
                }
                //set the Pinned
                if (dcpSource.Pinned != dcpTarget.Pinned)
                {
                    dcpTarget.Pinned = dcpSource.Pinned;
                }
                //set the IsMdiChild
                if (dcpSource.IsMdiChild != dcpTarget.IsMdiChild)
                {
                    dcpTarget.IsMdiChild = dcpSource.IsMdiChild;
                }
            }
            else
            {
                //  try getting the objects as DockableGroupPanes and update the properties
                DockableGroupPane dgpSource = source as DockableGroupPane;
                DockableGroupPane dgpTarget = target as DockableGroupPane;

                // Group panes copy only size, child pane style and selected tab; the control-pane
                // properties above do not apply to them.
                if (dgpSource != null && dgpTarget != null)
                {
                    //set size on DockableGroupPane
                    if (dgpSource.Size != dgpTarget.Size)
                    {
                        dgpTarget.Size = dgpSource.Size;
                    }
                    //set ChildPaneStyle on dgpTarget
                    if (dgpSource.ChildPaneStyle != dgpTarget.ChildPaneStyle)
                    {
                        dgpTarget.ChildPaneStyle = dgpSource.ChildPaneStyle;
                    }
                    //set tab on dgpTarget
                    if (dgpSource.SelectedTabIndex != dgpTarget.SelectedTabIndex)
                    {
                        dgpTarget.SelectedTabIndex = dgpSource.SelectedTabIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the batch processing dialog and its delay timer but neither shows the dialog nor
        /// starts the timer. StartPosition Manual means the dialog opens at whatever Location it is
        /// given rather than being centered.
        /// </summary>
        private void InitializeBatchProgressDialog()
        {

            _batchProcessingDialog = new ProgressBox()
            {
                Owner = this,
                ShowTime = false,
                ShowCancelButton = false,
                ShowInTaskbar = false,
                Width = 500,
                Height = 300,
                MaximizeBox = false,
                Message = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "BatchProcessingMsg", "Processing data in WinCan VX"),
                Caption = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "BatchProcessingTitle", "Processing in WinCan"),
                Progesss = 0,
                StartPosition = FormStartPosition.Manual
            };
            _batchProcessingDialog.EnableMarquee();

            _batchProcessingDialogDelayTimer = new System.Windows.Forms.Timer()
            {
                Interval = BATCH_PROCESSING_DIALOG_DELAY
            };
            // A Windows Forms timer fires on the UI thread every Interval milliseconds until it is
            // stopped, so the show-if-pending check can run more than once.
            _batchProcessingDialogDelayTimer.Tick += (s, e) => ShowBatchProcessingDialogIfPending();


        }
        /// <summary>
        /// Builds the dialog shown while data is received from WinCan VX. Unlike the batch dialog
        /// it appears in the taskbar and is centered on its owner; it is not shown here.
        /// </summary>
        private void InitializInitPhaseDialog()
        {


            _initPhaseDialog = new ProgressBox()
            {
                Owner = this,
                ShowTime = false,
                ShowCancelButton = false,
                ShowInTaskbar = true,
                Width = 500,
                Height = 300,
                MaximizeBox = false,
                Message = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "InitPhaseMsg", "Receiving data from WinCan VX.\nThis may take a while for large projects."),
                Caption = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "InitPhaseTitle", "Receiving data from WinCan VX"),
                Progesss = 0,
                StartPosition = FormStartPosition.CenterParent
            };

            _initPhaseDialog.EnableMarquee();

        }
        /// <summary>
        /// Closes the splash screen, then loads the default project and applies command-line
        /// switches while the GIS viewer is locked.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            Activate();
            // Von hier aus Starten
            SplashScreen.CloseSplash();
            try
            {

                // Lock is paired with Unlock in the finally block, so the viewer is unlocked even
                // if loading the project or applying the arguments throws.
                GISViewer.Lock();

                //  load the default project
                LoadDefaultProject();

                // Runs after the default project is loaded, so switches such as hiding the legend
                // or maximizing act on the form with that project already open.
                ApplyCommandLineArgs();

            }
            finally
            {
                GISViewer.Unlock();
            }
        }



        /// <summary>
        /// Reacts only to vector layers that VxLayersHandler recognizes as WinCan layers, passing
        /// that layer's coordinate system on to the VX project handler. Any other layer change is
        /// ignored.
        /// </summary>
        private void OnLayerParamChange(object sender, TGIS_LayerEventArgs eventArgs)
        {
            if (eventArgs.Layer is TGIS_LayerVector vectorLayer && VxLayersHandler.IsWinCanLayer(vectorLayer))
            {
                _vxLayersHandler.UpdateCoodinateSystemForVxProject(vectorLayer.CS);
            }

        }



        /// <summary>
        /// Applies each command-line switch on its own, so any combination may be given.
        /// </summary>
        private void ApplyCommandLineArgs()
        {
            var commandLineArgs = new CommandLineArgs();

            if (commandLineArgs.HideLegend)
            {
                // Closes the dock pane that hosts the legend control.
                dockManager.PaneFromControl(GISLegend).Close();
            }

            if (commandLineArgs.Maximize)
            {
                this.WindowState = FormWindowState.Maximized;
            }

            // The port is passed along only together with an IP, so a port given without an IP is
            // ignored.
            if (commandLineArgs.MQIp != null)
            {
                VxConnector.SetConnectionData(commandLineArgs.MQIp, commandLineArgs.MQPort);
                _logger?.Debug($"MQMapHandler connection data IP: {commandLineArgs.MQIp} PORT: {commandLineArgs.MQPort}");
            }


            // Turns on receiving messages and showing positions through the network control's
            // checkboxes.
            if (commandLineArgs.StartMQ)
            {
                _logger?.Info("StartMQ");
                // Setting Checked raises each checkbox's CheckedChanged event when the value
                // changes, so this starts receiving messages the same way a user click would.
                networkControl1.cbReceiveMessages.Checked = true;
                networkControl1.cbShowPosition.Checked = true;
            }
        }

        //Laden des Standardprojekts
        private void LoadDefaultProject()
        {
            //Prüft, ob die UseStartupProject-Einstellung vorhanden ist, setzt fort, wenn sie auf "true" gesetzt ist.
            if (MAPVXGisViewer.m_Settings.ContainsKey("UseStartupProject") == false)
            {
                // A missing UseStartupProject setting means no startup project is loaded.
                return;
            }
            // The comparison is exact and case-sensitive, so only the string "true" continues; a
            // value such as "True" stops here.
            if (MAPVXGisViewer.m_Settings["UseStartupProject"] != "true")
            {
                return;
            }

            //Prüft, ob die StartupProjectPath-Einstellung vorhanden ist.
            if (MAPVXGisViewer.m_Settings.ContainsKey("StartupProjectPath") == false)
            {
                return;
            }

            //Prüft, ob die Projektdatei vorhanden ist und lädt sie dann.
            string SetProject = MAPVXGisViewer.m_Settings["StartupProjectPath"];
            // A configured path that no longer exists is skipped silently, with no message.
            if (File.Exists(SetProject) == false)
            {
                return;
            }

            // The project is opened first so its layers exist before snapping layers are set and
            // the legend picks a layer.
            MAPVXGisViewer.OpenProjectWithoutClearingLayers(SetProject);
            SetSnappingLayers();
            // Example: a path ending in "Town.ttkproject" gives a title of the base title followed
            // by " -  Town", with two spaces after the dash.
            this.Text = _mainFormTitle + " -  " + Path.GetFileNameWithoutExtension(SetProject);
            AddToMostRecentUsedProjects(SetProject);
            if (GISLegend.GIS_Layer == null)//Anzeige erster Layer im Legendenfenster
            {
                if (GISViewer.Items.Count > 0)
                {
                    // Shows the last item in the viewer's list in the legend. If the viewer has no
                    // items, the legend stays empty.
                    GISLegend.GIS_Layer = GISViewer.Items[GISViewer.Items.Count - 1];
                }
            }
        }


        /// <summary>
        /// Searches every group on every ribbon tab and returns the first whose Key matches exactly
        /// with case-sensitive string equality. Returns null when no group matches.
        /// </summary>
        public RibbonGroup GetRibbonGroup(string groupKey)
        {
            foreach (RibbonTab tab in tlbrManager.Ribbon.Tabs)
            {
                foreach (RibbonGroup group in tab.Groups.All)
                {
                    if (group.Key == groupKey)
                        return group;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets menu texts through Translation.Txt, which takes a section, a key and an English
        /// default. The keys are used exactly as written and do not always match the control names,
        /// so renaming a key changes which translation is found.
        /// </summary>
        private void InitializePopupMenus()
        {
            this.puLegendremoveLayer.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendremoveLayer", "Remove Layer");
            this.puLegendshowProperties.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendShorProperties", "Show Properties");
            this.resetThemeToolStripMenuItem.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "resetThemeToolStripMenuItem", "Reset Theme");
            this.puLegendthemeToWinCan.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendthemeToWinCan", "Theme to WinCan");
            this.puLegendResetManholes.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendtShowImportedManholes", "Show Original Coordinates");
            this.puLegendSaveData.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendSaveData", "Save Data");
            this.puLegendShowData.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendShowData", "Show Data");
            this.puLegendReimportLayer.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendReimportLayer", "Reimport with correct coordinate system");
            this.puLegendLayerTop.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendLayerTop", "Layer Top");
            this.puLegendLayerUp.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendLayerUp", "Layer Up");
            this.puLegendLayerDown.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendLayerDown", "Layer Down");
            this.puLegendLayerBottom.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendLayerBottom", "Layer Bottom");
            this.saveThemeToolStripMenuItem.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "saveThemeToolStripMenuItem", "Save Theme");
            this.saveThemeForAllToolStripMenuItem.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "saveThemeForAllToolStripMenuItem", "Save Themes For All");
            this.loadThemeForAllToolStripMenuItem.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "loadThemeForAllToolStripMenuItem", "Load Themes For All");
            this.loadThemeToolStripMenuItem.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "loadThemeToolStripMenuItem", "Load Theme");
            this.puLegendSaveAsDefaultTheme.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puLegendSaveAsDefaultTheme", "Save as Default Theme");

            //Hauptmenu
            puMenuMain.Opening += PuMenuMain_Opening;
            puMenuMainselectionToWinCan.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainselectionToWinCan", "Selection to WinCan");
            puMenuMainlengthToWinCan.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainlengthToWinCan", "Send length to WinCan");
            puMenuMainpaste.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainpaste", "Paste");
            puMenuMainExplodeInspections.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainExplodeInspections", "Explode Inspections");
            puMenuMainExplodeSections.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainExplodeSections", "Explode Sections");
            puMenuMainShowSectionMeasurements.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainShowSectionMeasurements", "Show Section Measurements");
            puMenuMainJoinSections.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainJoinSections", "Join Sections");
            puMenuMainPlaceStartNode.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainPlaceStartNode", "Place start node");
            puMenuMainRotateAll.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainRotateAll", "Rotate All");
            puMenuMainShiftAll.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainShiftAll", "Shift All");
            puMenuMainScaleImage.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainScaleImage", "Scale image layer");
            puMenuMaincopy.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMaincopy", "Copy");
            puMenuMainFilterInWinCan.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "puMenuMainFilterInWinCan", "Filter in WinCan");

            //Current Editing Shape
            contextMenuRevertShape.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabCancelEdit", "Cancel Edit");
            contextMenuEndEdit.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeEndEdit", "End Edit");
            contextMenuAddPart.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeAddPart", "Add Part");
            contextMenuDeletePart.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeDeletePart", "Delete Part");
            contextMenuUndo.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeundo", "Undo Edit");
            contextMenuRedo.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeRedo", "Redo Edit");


            //  JAHIA-4570
            translateLatToObsToolStripMenuItem.Text = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "translateLatToObsItem",
                                                                   "Move to connection");

            // Loads the TatukGIS library's own localized strings from GisTranslation.ini under the
            // application root, using the language code from MainFormRibbonService.
            TGIS_Utils.GisLocalizedStringsFromFile(Path.Combine(VXRootPathsProvider.ApplicationRootPath, "WinCanMapVX", "GisTranslation.ini"), MainFormRibbonService.GetTatukLanguageCode(), "");
            // The check mark mirrors the ShowOriginalManholeLayer setting.
            this.puLegendResetManholes.Checked = m_WinCanSettings["ShowOriginalManholeLayer", false];
        }

        private void PuMenuMain_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Visibility is recomputed every time the main menu opens, so it follows the current
            // selection.
            SetTranslateLatToObsItemVisibility();
        }

        private void SetTranslateLatToObsItemVisibility()
        {
            var selShape = MAPVXGisViewer.Selection?.GetFirstSelected();
            // The item is visible only when exactly one shape is selected, the selection layer is
            // named "WinCan_Sections" and that shape's TagPointer is a lateral Section. If
            // Selection is null, the lifted comparison `null == 1` is false and the && chain stops
            // before selShape is used.
            var itemIsVisible = MAPVXGisViewer.Selection?.SelectedShapes.Count() == 1 &&
                                MAPVXGisViewer.SelectionLayer?.Name == "WinCan_Sections" &&
                                selShape.TagPointer is CDLAB.WinCan.SDK.GIS.Model.Section section && section.IsLateralType;
            translateLatToObsToolStripMenuItem.Visible = itemIsVisible;
        }

        private void GISViewer_MouseWheel(object sender, MouseEventArgs e)
        {
            //  redirect the mouse whell events to the MapView on it's own
            if (MAPVXGisViewer != null)
            {
                // Wheel events are forwarded to the map view's own handler, and only when that
                // view exists.
                MAPVXGisViewer.gis_MouseWheel(sender, e);
            }
        }

        /// <summary>
        /// Adds a project path to the MRU list unless an item with exactly the same text, compared
        /// case-sensitively, is already present. An existing entry is neither duplicated nor moved.
        /// The list is saved only when something was added.
        /// </summary>
        private void AddToMostRecentUsedProjects(string l_filename)
        {
            bool tmp_already_existing = false;
            foreach (ListToolItem item in _mruList.ListToolItems)
            {
                if (item.Text == l_filename)
                    tmp_already_existing = true;
            }
            if (tmp_already_existing == false)
            {
                // New entries are appended at the end, so index 0 holds the oldest.
                _mruList.ListToolItems.Add("", l_filename);

                // if more list items then visible -> remove last entry of the list
                if (_mruList.ListToolItems.Count > _mruList.MaxItemsToDisplay)
                    _mruList.ListToolItems.RemoveAt(0);

                //write MRU-List to an XML-File
                SaveRecentlyUsedProjectsList();
            }
        }

        /// <summary>
        /// Save list of recently used projects.
        /// </summary>
        private void SaveRecentlyUsedProjectsList()
        {
            // An empty list is never written.
            if (_mruList.ListToolItems.Count == 0) { return; }

            try
            {
                // Passes only each item's Text, which is the full project path. Any exception is
                // caught and reported in a message box and is not rethrown, so the in-memory list
                // stays as it is.
                MainFormRibbonService.SaveMruList(_mruList.ListToolItems.Cast<ListToolItem>().Select(item => item.Text));
            }
            catch
            {
                VXMessageBox.Show(Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "FailedToUpdateMRU", "Failed to update recently used projects list"));
            }
        }

        /// <summary>
        /// Load list of recently used projects.
        /// </summary>
        private void LoadRecentlyUsedProjectsList()
        {
            // Clears the list and sets the cap to 10 before reading, so reloading never duplicates
            // entries.
            _mruList.ListToolItems.Clear();
            _mruList.MaxItemsToDisplay = 10;

            // The path is the shared Common Documents folder followed by
            // TORLATIX\PeldeVex\mru.xml. If the file is missing, the list stays empty.
            string xmlFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "TORLATIX", "PeldeVex", "mru.xml");
            if (File.Exists(xmlFileName))
            {
                // The file is opened read-only with FileShare.Read, so other readers are allowed
                // while it is parsed.
                using (FileStream fs = new FileStream(xmlFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read))
                {
                    ParseMRU(fs);
                }
            }
        }

        /// <summary>
        /// Loads MRU list.
        /// </summary>
        /// <param name="xmlstream"></param>
        private void ParseMRU(System.IO.Stream xmlstream)
        {
            // Appends each parsed file name in the order the service returns it, with no duplicate
            // check and no cap applied here.
            foreach (var filename in MainFormRibbonService.ParseMruStream(xmlstream))
            {
                _mruList.ListToolItems.Add("", filename);
            }
        }

        /// <summary>
        /// Lets ButtonStateClicked consume the click first; if it does, nothing else runs.
        /// Otherwise the general ToolClick dispatch runs for every key, and an MRU_LIST click then
        /// also opens the chosen project.
        /// </summary>
        private void TlbrManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (ButtonStateClicked(sender, e))
            {
                return;
            }

            ToolClick(e.Tool.Key);
            if (e.Tool.Key == "MRU_LIST")
            {
                // The project is opened only if CheckProject returns true, and the path comes from
                // the clicked item's Text exactly as it was stored when added.
                if (MAPVXGisViewer.CheckProject())
                {
                    //  the key is the file name
                    OpenProjectFile(e.ListToolItem.Text);
                }
            }
        }
    }
}
