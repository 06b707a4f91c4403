/*
 * Builds the main map window: it creates the connector to the VX system and the GIS viewer
 * wrapper, sets up the ribbon with translations, saved customizations and licence-based enabled
 * states, and wires the docked controls to the viewer. The licence-type constructor does the work
 * in a fixed order: connector, viewer, ribbon, layer handler, event subscriptions, then docked
 * controls. After setup, selection changes re-evaluate which delete buttons are enabled. Dock pane
 * open/closed states are mirrored onto ribbon toggle buttons, and floating toolbars that land
 * outside the form are moved back over it.
 */
using CDLAB.Core;
using CDLAB.Core.Integrity;
using CDLAB.Core.Logs;
using CDLAB.Core.UI.RibbonBar;
using CDLAB.Net;
using CDLAB.TatukWrapper.CoordinateSystem;
using CDLAB.WinCan;
using CDLAB.WinCan.MapAnd3DSharedUI;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.MQ.Model;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.UI;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using System.IO;
using TileCacheBuilder.Model;
using PeldeVex.Classes;
using PeldeVex.Classes.CoordinateSystem;
using PeldeVex.Features.LinkData;
using PeldeVex.Features.Measurement;
using PeldeVex.Features.MenuTools;
using PeldeVex.Features.ReversibleCommands;
using PeldeVex.Features.ShapeData;
using PeldeVex.Forms;
using PeldeVex.Forms.RibbonBar;
using PeldeVex.Integration.VX;

namespace PeldeVex
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    public partial class MainForm_Ribbon : Form
    {
        public WinCan_Layer WinCanLayer { get; set; }

        /// <summary>
        /// Forwards to the layers handler's theme path. Until _vxLayersHandler is assigned, reads
        /// return null and writes are silently dropped.
        /// </summary>
        public string ProjectTheme
        {
            get { return _vxLayersHandler?.ProjectThemePath; }
            set
            {
                if (_vxLayersHandler != null)
                    _vxLayersHandler.ProjectThemePath = value;
            }
        }

        /// <summary>
        /// A get-only auto property can only be set in a constructor, so the parameterless
        /// constructor leaves this and VxConnector null.
        /// </summary>
        internal MAPVXGisViewer MAPVXGisViewer { get; }

        internal VxConnector VxConnector { get; }

        /// <summary>
        /// Created inline, so it exists before the constructor body subscribes to its empty-state
        /// events.
        /// </summary>
        internal UndoManager UndoManager { get; } = new UndoManager();

        /// <summary>
        /// Initialized inline so the same linker instance can be passed to the viewer and to the
        /// shape info control in the constructor.
        /// </summary>
        internal GisDataLinker GISDataLinker { get; } = new GisDataLinker();

        /// <summary>
        /// One Windows Forms timer per batch Guid. The two sets below are keyed by the same Guid
        /// type.
        /// </summary>
        Dictionary<Guid, System.Windows.Forms.Timer> batchProcessingTimeouts = new Dictionary<Guid, System.Windows.Forms.Timer>();
        private readonly HashSet<Guid> _pendingBatchIds = new HashSet<Guid>();
        private readonly HashSet<Guid> _completedBatchIds = new HashSet<Guid>();
        /// <summary>
        /// Public and mutable. The constructor copies it into the window title once, so later
        /// changes do not retitle the form by themselves.
        /// </summary>
        public string _mainFormTitle = "ValvaRia Map";
        /// <summary>
        /// Read by UpdateMenuItems, which lets each registered tool update its own ribbon items.
        /// </summary>
        private List<PeldeVex.Features.MenuTools.ICustomMenuTool> _customMenuTools = new List<PeldeVex.Features.MenuTools.ICustomMenuTool>();

        #region Translations
        /// <summary>
        /// Matches ribbon tab and group keys against two lookup tables. Items whose key is not
        /// listed keep their current caption. "Window" appears in both tables, so a tab and a group
        /// with that key are translated separately.
        /// </summary>
        private void UpdateTabsAndGroupsTranslations()
        {
            // Rebuilt on every call, so each call applies whatever text Translation.Txt returns at
            // that moment.
            var translatableGroups = new Dictionary<string, string>
            {
                { "Layer", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupLayer", "Layer") },
                { "Export", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupExport", "Export") },
                { "Navigate", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigate", "Navigate") },
                { "Select", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelect", "Select") },
                { "Gps", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabToolsGroupGPS", "GPS") },
                { "Network", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabToolsGroupNetwork", "Network") },
                { "Output", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabToolsGroupOutput", "Output") },
                { "Edit", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEdit", "Edit") },
                { "Tiles", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabToolsTilesTab", "Background Tiles") },
                { "Window", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabWindowGroupWindow", "Window") },
                { "ValvaRia", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabValvaRia", "ValvaRia") },
                { "RULER", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabToolsGroupRULER", "Measure") }
            };

            var translatableTabs = new Dictionary<string, string>
            {
                { "Home", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabHome", "Home") },
                { "Tools", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabTools", "Tools") },
                { "Window", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabWindow", "Window") },
                { "Measurement3D", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTab3DMeasurement", "3D Measurement") },
                { "DDMS", CDLAB.Core.Translation.Txt("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", "RibbonTabDMS", "DMS") }
            };

            // Only top-level tabs and their direct groups are visited; tools inside the groups are
            // not touched here.
            foreach (RibbonTab tab in tlbrManager.Ribbon.Tabs)
            {
                if (translatableTabs.TryGetValue(tab.Key, out var tabTranslation))
                {
                    tab.Caption = tabTranslation;
                }
                foreach (RibbonGroup group in tab.Groups)
                {
                    if (translatableGroups.TryGetValue(group.Key, out var translation))
                    {
                        group.Caption = translation;
                    }
                }
            }
        }
        #endregion

        public MainForm_Ribbon()
        {
            Initialize();
        }

        /// <summary>
        /// Full setup path. The logger is assigned before Initialize so it is already set when the
        /// later steps run.
        /// </summary>
        public MainForm_Ribbon(ApplicationLicenceType licenceType)
        {
            _applicationLicence = licenceType;
            _logger = Logger.Get("TORLATIX.App.ValvaRiaMap.VX.MainForm_Ribbon", VXComponent.GIS);
            Initialize();

            // A fresh Guid is appended to the name, so each window instance gets a distinct
            // connector name. Both viewer-only licence types put the connector in viewer mode.
            VxConnector = new UIVxConnector($"ValvaRia Map{Guid.NewGuid()}", ConnectedApplicationType.ValvaRiaMap)
            {
                IsViewerMode = licenceType == ApplicationLicenceType.ViewerNoLicense || licenceType == ApplicationLicenceType.EntryViewer
            };
            // Needs the connector created just above, so these two lines cannot be swapped.
            MAPVXGisViewer = new MAPVXGisViewer(this, GISLegend, GISViewer, m_WinCanSettings, VxConnector, GISDataLinker);

            // Reads the setting with true as the default when it is absent.
            VxConnector.GeneratorOptions.FixReversedPipeShape = m_WinCanSettings["FixReversedPipeShapes", true];
            TemplateCatalogProvider.TemplateDirectory = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "Common",
                "Templates");
            SettingsProvider.Instance.SettingsPath = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "Common",
                "Config");

            // Animations and progressive or delayed redraw are switched off, so the viewer redraws
            // in one pass.
            GISViewer.CS = CoordinateSystemHelper.GetDefaultCoordinateSystem();
            GISViewer.UseAnimations = false;
            GISViewer.ProgressiveUpdate = 0;
            GISViewer.DelayedUpdate = 0;

            // The snapshot and restore point are taken before custom tools and saved customization
            // are applied, so they capture the designer's original ribbon.
            ribbonCustomization = new MapRibbonBarCustomization(VxConnector.IsViewerMode, tlbrManager);
            RibbonBarModel.StoreInitialStatus(tlbrManager);
            tlbrManager.CreateRestorePoint();
            RegisterCustomMenuTools();
            LoadRibbonCustomization();
            UpdateRibbonAfterCustomization();
            UpdateRibbonCustomizationSettings();

            // Created only after the ribbon is set up. ProjectTheme stays a no-op until this line.
            _vxLayersHandler = new VxLayersHandler(MAPVXGisViewer);
            _inclinationUpdater = new InclinationUpdater(VxConnector, inclinationPlot);
            _inspectionDirectionApproveHandler = new InspectionDirectionApproveHandler(MAPVXGisViewer, this);

            // The selection event gets three handlers in this form: this one, the rotate-bend
            // lambda below, and SelectionChanged through RegisterEvents.
            MAPVXGisViewer.Selection.SelectionChanged += OnSelectionChanged;
            _vxLayersHandler.WorkOrdersLayerAvailabilityChanged += OnWorkOrdersLayerAvailabilityChanged;
            _vxLayersHandler.OriginalManholesLayerVisibilityChanged += OnOriginalManholesLayerVisibilityChanged;
            this.MAPVXGisViewer.VxLayers = _vxLayersHandler;

            this.Text = _mainFormTitle;

            VxConnector.UpdateReady += UpdateDrawPanel;
            VxConnector.BatchProcessing += HandleBatchProcessing;

            VxConnector.InitPhaseStarted += OnInitPhaseStarted;
            VxConnector.InitPhaseCompleted += OnInitPhaseCompleted;
            VxConnector.MessageReceivingPhaseStarted += OnMessagingPhaseStarted;
            VxConnector.MessageReceivingPhaseCompleted += OnMessagingPhaseCompleted;

            // Reuses the same handler as UpdateReady, so the draw panel also refreshes whenever
            // its visibility changes.
            winCanDrawControl1.VisibleChanged += UpdateDrawPanel;
            UpdateDockPanels();

            winCanDrawControl1.Gis = MAPVXGisViewer;

            // Removes any designer-time entries so that image indexes start at 0 and match the
            // list view items added below.
            winCanDrawControl1.styleImagesList.Images.Clear();
            winCanDrawControl1.pointStylesListView.Items.Clear();

            var symbolsPath = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "PeldeVex", "Symbols");
            // If the Symbols folder is missing, no styles are loaded and both lists stay empty.
            var styleFiles = Directory.Exists(symbolsPath) ? Directory.GetFiles(symbolsPath, "*.svg") : null;
            var i = 0;
            if (styleFiles != null)
                foreach (var styleFile in styleFiles)
                {
                    var styleBaseName = Path.GetFileNameWithoutExtension(styleFile);
                    // A style without a matching PNG falls back to noimage.png. For example, for
                    // pump.svg with no pump.png, the fallback image is added and the item "pump"
                    // still points at its own index.
                    var img = Path.Combine(symbolsPath, styleBaseName + ".png");
                    if (!File.Exists(img))
                        img = Path.Combine(symbolsPath, "noimage.png");
                    winCanDrawControl1.styleImagesList.Images.Add(Image.FromFile(img));
                    // i is the index of the image just added, which keeps each list item paired
                    // with its image.
                    winCanDrawControl1.pointStylesListView.Items.Add(styleBaseName, i);
                    ++i;
                }

            MAPVXGisViewer.MiniMap = miniMapControl1;
            miniMapControl1.GisViewer = MAPVXGisViewer;

            // Coordinates are written to the first status bar panel, so that panel's position
            // matters.
            MAPVXGisViewer.m_StatusCoord = ultraStatusBar.Panels[0];

            shapeInfoControl1.m_gisDataLinker = GISDataLinker;
            shapeInfoControl1.m_MAPVXGisViewer = MAPVXGisViewer;
            shapeInfoControl1.VxConnector = VxConnector;

            MAPVXGisViewer.InfoControl = shapeInfoControl1;
            MAPVXGisViewer.ToolbarManager = tlbrManager;

            gpsControl1.gis = MAPVXGisViewer;
            gpsControl1.m_TlbrManager = tlbrManager;
            networkControl1.SetGISViewer(MAPVXGisViewer);
            networkControl1.m_ParentForm = this;
            networkControl1.ToolbarsManager = tlbrManager;
            networkControl1.SetVxConnector(VxConnector);
            // The setting is read as a string with "5000" as the default. For example, "7500"
            // gives a 7.5 second timeout. Text that is not a number only logs an error and leaves
            // the control's timeout unchanged.
            if(int.TryParse(m_WinCanSettings["ConnectionInitializationTimeoutMilliseconds", "5000"], out int msValue))
                networkControl1.ConnectionInitializationTimeout = TimeSpan.FromMilliseconds(msValue);
			else
                _logger.Error("Cannot parse value of option ConnectionInitializationTimeoutMilliseconds to int. Using 5 seconds as default");
            MAPVXGisViewer.OutputExtentControl = outputExtentControl1;
            outputExtentControl1.m_MAPVXGISViewer = MAPVXGisViewer;
            outputExtentControl1.m_currentextent = MAPVXGisViewer.m_OutputExtent;
            outputExtentControl1.m_TlbrManager = tlbrManager;

            MAPVXGisViewer.m_ContexMenuStripEdit = puMenuEdit;
            MAPVXGisViewer.m_ContexMenuStripMain = puMenuMain;
            GISViewer.ContextMenuStrip = puMenuMain;
            MAPVXGisViewer.m_ContextMenuCalibration = puMenuCalibration;

            // WinCan_Layer must exist before the Isybau helper that is built from it on the next
            // lines.
            WinCanLayer = new WinCan_Layer(GISLegend, MAPVXGisViewer, dockManager);
            _vxLayersHandler.SectionMeasurementAdded += _vxLayersHandler_SectionMeasurementAdded;
            m_WinCan_Isybau = new PeldeVex.Classes.WinCan_Isybau(WinCanLayer);
            mapTileControl.Initialize(m_WinCanSettings, MAPVXGisViewer, TileProviderFactory.GetTileProviders());

            ActiveControl = GISViewer;

            // Form-level wheel events are routed to the map's wheel handler.
            MouseWheel += GISViewer_MouseWheel;

            InitializePopupMenus();

            MAPVXGisViewer.SelectedLayerChanged += OnViewerSelectedLayerChanged;
            MAPVXGisViewer.GISViewer.AfterUpdateEvent += GISViewer_AfterUpdateEvent;
            MAPVXGisViewer.Selection.SelectionChanged += (s, e) =>
            {
                UpdateRotateBendButton();
            };
            GISLegend.LayerParamsChangeEvent += OnLayerParamChange;

            SetSnappingLayers();

            // These keep the ribbon's undo and redo buttons in step with whether each stack is
            // empty.
            UndoManager.EmptyUndoStateChanged += UndoManagerUndoEmptyStateChanged;
            UndoManager.EmptyRedoStateChanged += UndoManagerRedoEmptyStateChanged;
        }

        /// <summary>
        /// Applies only to tools tagged with a ButtonToolTag that is not marked for custom
        /// handling. NotDefined means the tool fits any layer. Otherwise the tag's layer flags are
        /// ANDed with the selection layer's type. For example, flags for two layer types with one
        /// of them selected give a nonzero result, so the tool is enabled.
        /// </summary>
        private void UpdateRibbonButtonsEnabledState()
        {
            LayerType selectedLayerType = VxLayersHandler.ToLayerType(MAPVXGisViewer.SelectionLayer);
            foreach (var tool in tlbrManager.Tools.All)
            {
                if (tool.SharedProps.Tag is ButtonToolTag buttonToolTag && !buttonToolTag.CustomHandling)
                {
                    bool enabled = (buttonToolTag.MatchingLayers == LayerType.NotDefined) || (buttonToolTag.MatchingLayers & selectedLayerType) > 0;
                    // Tools that fit the layer but need a licence slot take their state from the
                    // licence alone. A state button that ends up disabled is unchecked.
                    if (enabled && buttonToolTag.LicenseSlotRequired)
                    {
                        tool.SharedProps.Enabled = buttonToolTag.EnabledByLicense;
                        if (!tool.SharedProps.Enabled && tool is StateButtonTool stateButtonTool)
                        {
                            if (stateButtonTool.Checked)
                                stateButtonTool.Checked = false;
                        }
                    }
                    else
                    {
                        // Here the layer match decides, and any checked state button is unchecked
                        // whether or not it stays enabled.
                        tool.SharedProps.Enabled = enabled;
                        if (tool is StateButtonTool stateButtonTool2)
                        {
                            if (stateButtonTool2.Checked)
                                stateButtonTool2.Checked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All steps run between BeginUpdate and EndUpdate. The finally block resumes ribbon
        /// updates even if a step throws.
        /// </summary>
        private void UpdateRibbonAfterCustomization()
        {
            try
            {
                tlbrManager.BeginUpdate();

                tlbrManager.Toolbars.SubObjectPropChanged += Toolbars_SubObjectPropChanged;

                // The as cast leaves _mruList null if the tool is missing or is not a ListTool.
                _mruList = tlbrManager.Tools["MRU_LIST"] as ListTool;

                LoadRecentlyUsedProjectsList();
                UpdateMenuItems();
                UpdateRibbonTranslations();
                // Tags are assigned before the enabled-state pass, which reads them, and before
                // RegisterEvents, whose handler casts them.
                SetTagsForRibbonItems();
                UpdateRibbonButtonsEnabledState();
                UpdateStateButtons();
                RegisterEvents();

                OnCsChanged();
                ManageLicensedRibbonTools();
            }
            finally
            {
                tlbrManager.EndUpdate();
            }
        }

        private void UpdateMenuItems()
        {
            foreach (var tool in _customMenuTools)
            {
                tool.UpdateMenuItems(tlbrManager);
            }

            // Runs after the custom tools, so measurement tab visibility is decided on the updated
            // items.
            MeasurementTab.UpdateTabVisibility(tlbrManager);
        }

        /// <summary>
        /// The two message toggles copy the network control's checkbox states. The as casts yield
        /// null, and assigning Checked then throws, if either tool is missing or is not a
        /// StateButtonTool.
        /// </summary>
        private void UpdateStateButtons()
        {
            (tlbrManager.Tools["RECEIVE_MESSAGES"] as StateButtonTool).Checked = networkControl1.cbReceiveMessages.Checked;
            (tlbrManager.Tools["READ_REMEDIATION_LAYER_MESSAGES"] as StateButtonTool).Checked = networkControl1.cbReadRemediationMessages.Checked;

            foreach(var dockPane in dockManager.ControlPanes.All)
            {
                UpdatePaneStateButton(dockPane);
            }
        }

        /// <summary>
        /// Maps each pane's control type to its ribbon tool, checked when the pane is open. Layer
        /// data panes instead have their layer data TagPointer cleared. Panes whose control type is
        /// not listed are ignored.
        /// </summary>
        private void UpdatePaneStateButton(DockableControlPane dockPane)
        {
            var tools = tlbrManager.Tools;
            if (dockPane.Control is LayerDataControl)
            {
                ((LayerDataControl)dockPane.Control)._layerData.TagPointer = null;
            }
            else if (dockPane.Control is TGIS_ControlLegend)
            {
                (tools["HOME_LAYER"] as PopupMenuTool).InitializeChecked(!dockPane.Closed);
            }
            else if (dockPane.Control is MiniMapControl)
            {
                (tools["HOME_VIEW"] as PopupMenuTool).InitializeChecked(!dockPane.Closed);
            }
            else if (dockPane.Control is ShapeInfoControl)
            {
                (tools["SELECT_INFO"] as PopupMenuTool).InitializeChecked(!dockPane.Closed);
            }
            else if (dockPane.Control is GPSControl)
            {
                (tools["GPS_CONNECT"] as StateButtonTool).InitializeChecked(!dockPane.Closed);
            }
            else if (dockPane.Control is NetworkControl)
            {
                (tools["NETWORK"] as StateButtonTool).InitializeChecked(!dockPane.Closed);
            }
            else if (dockPane.Control is OutputExtentControl)
            {
                (tools["OUTPUT_EXTENT"] as StateButtonTool).InitializeChecked(!dockPane.Closed);
            }
            else if (dockPane.Control is WinCanDrawControl)
            {
                (tools["DRAW"] as PopupMenuTool).InitializeChecked(!dockPane.Closed);
            }
            else if (dockPane.Control is MapTileControl)
            {
                (tools["TILES"] as StateButtonTool).InitializeChecked(!dockPane.Closed);
            }
            else if(dockPane.Control is InclinationPlot)
            {
                (tools["SHOW_ZPROFILE"] as StateButtonTool).InitializeChecked(!dockPane.Closed);
            }
        }

        /// <summary>
        /// Only visible floating toolbars are handled. A toolbar is re-centred over the form when
        /// its floating location is not inside the form's client rectangle.
        /// </summary>
        private void Toolbars_SubObjectPropChanged(PropChangeInfo propChange)
        {
            var toolbar = (UltraToolbar)propChange.Trigger.Source;
            if (toolbar.DockedPosition != DockedPosition.Floating || !toolbar.Visible)
                return;
            if(!this.ClientRectangle.Contains(toolbar.FloatingLocation))
            {
                Point newLocation = new Point();
                // Centres the toolbar but never left of or above the form's origin. For example, a
                // form at X=100 that is 800 wide with a 300-wide toolbar gives max(100, 350) =
                // 350. A toolbar wider than the form is aligned to X=100.
                newLocation.X = Math.Max(this.Location.X, this.Location.X + (this.Width - toolbar.Width) / 2);
                newLocation.Y = Math.Max(this.Location.Y, this.Location.Y + (this.Height - toolbar.Height) / 2);
                toolbar.FloatingLocation = newLocation;
            }
        }

        private void RegisterEvents()
        {
            MAPVXGisViewer.Selection.SelectionChanged += SelectionChanged;
        }

        /// <summary>
        /// Both casts to ButtonToolTag throw unless these tools carry that tag type.
        /// </summary>
        private void SelectionChanged(object sender, EventArgs e)
        {
            ToolBase toolDelete = tlbrManager.Tools["DELETE_SELECTION"];
            ButtonToolTag tag = (ButtonToolTag)toolDelete.SharedProps.Tag;
            // Delete selection needs a licence and at least one selected item.
            toolDelete.SharedProps.Enabled = tag.EnabledByLicense && MAPVXGisViewer.Selection.Count > 0;

            LayerType selectedLayerType = VxLayersHandler.ToLayerType(MAPVXGisViewer.SelectionLayer);
            ToolBase toolDeleteObject = tlbrManager.Tools["DELETE_OBJECT"];
            tag = (ButtonToolTag)toolDeleteObject.SharedProps.Tag;
            // Delete object also requires the selection layer's type to share a flag with the
            // tool's matching layers.
            toolDeleteObject.SharedProps.Enabled = tag.EnabledByLicense && MAPVXGisViewer.Selection.Count > 0 && (tag.MatchingLayers & selectedLayerType) > 0;
        }
    }
}
