using CDLAB.WinCan;
using CDLAB.WinCan.MapAnd3DSharedUI;
using Infragistics.Win.Misc;
using Infragistics.Win.SupportDialogs.RibbonCustomizationProvider;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;
using PeldeVex.Forms;

namespace PeldeVex
{
    partial class MainForm_Ribbon
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            OptionSet optionSet1 = new OptionSet("ViewerMode");
            OptionSet optionSet2 = new OptionSet("snapbuttons");
            RibbonTab ribbonTab1 = new RibbonTab("Home");
            RibbonTab ribbonTab2 = new RibbonTab("Tools");
            RibbonTab ribbonTab3 = new RibbonTab("Window");
            RibbonTab ribbonTab4 = new RibbonTab("Measurement3D");
            RibbonTab ribbonTab5 = new RibbonTab("DDMS");
            RibbonTab ribbonTab6 = new RibbonTab("HatagAnalysis");
            RibbonGroup ribbonGroup1 = new RibbonGroup("Layer");
            RibbonGroup ribbonGroup2 = new RibbonGroup("Export");
            RibbonGroup ribbonGroup3 = new RibbonGroup("Navigate");
            RibbonGroup ribbonGroup4 = new RibbonGroup("Select");
            RibbonGroup ribbonGroup5 = new RibbonGroup("Edit");
            RibbonGroup ribbonGroup6 = new RibbonGroup("WinCan");
            RibbonGroup ribbonGroup7 = new RibbonGroup("ValvaRia");
            RibbonGroup ribbonGroup8 = new RibbonGroup("Gps");
            RibbonGroup ribbonGroup9 = new RibbonGroup("Network");
            RibbonGroup ribbonGroup10 = new RibbonGroup("OUTPUT");
            RibbonGroup ribbonGroup11 = new RibbonGroup("RULER");
            RibbonGroup ribbonGroup12 = new RibbonGroup("Measure");
            RibbonGroup ribbonGroup13 = new RibbonGroup("Tiles");
            RibbonGroup ribbonGroup14 = new RibbonGroup("Window");
            RibbonGroup ribbonGroup15 = new RibbonGroup("DDMS");
            PopupMenuTool popupMenuTool1 = new PopupMenuTool("HOME_LAYER");
            PopupMenuTool popupMenuTool2 = new PopupMenuTool("NEW_LAYER");
            PopupMenuTool popupMenuTool3 = new PopupMenuTool("HOME_VIEW");
            PopupMenuTool popupMenuTool4 = new PopupMenuTool("SELECT_INFO");
            PopupMenuTool popupMenuTool5 = new PopupMenuTool("DRAW");
            PopupMenuTool popupMenuTool6 = new PopupMenuTool("WINCANMAP");
            ComboBoxTool comboBoxTool1 = new ComboBoxTool("SNAP_LAYER");
            ListTool listTool1 = new ListTool("MRU_LIST");
            DockAreaPane dockAreaPane1 = new DockAreaPane(DockedLocation.DockedLeft, "LeftArea");
            DockAreaPane dockAreaPane2 = new DockAreaPane(DockedLocation.DockedRight, "RightArea");
            DockAreaPane dockAreaPane3 = new DockAreaPane(DockedLocation.DockedBottom, "BottomArea");
            UltraStatusPanel ultraStatusPanel1 = new UltraStatusPanel();
            UltraStatusPanel ultraStatusPanel2 = new UltraStatusPanel();
            ToolStripMenuItem puMenuMainUndo = new ToolStripMenuItem();
            ToolStripMenuItem puMenuMainRedo = new ToolStripMenuItem();
            this.tlbrManager = new UltraToolbarsManager(this.components);
            this.tlbrManagerTemp = new UltraToolbarsManager(this.components);
            this._Form1_Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            this._Form1_Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            this._Form1_Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            this._Form1_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            this.ultraRibbonCustomizationProvider = new UltraRibbonCustomizationProvider(this.components);
            this.ultraPopupControlContainer1 = new UltraPopupControlContainer(this.components);
            this.dockManager = new UltraDockManager(this.components);
            this._MainForm_RibbonUnpinnedTabAreaLeft = new UnpinnedTabArea();
            this._MainForm_RibbonUnpinnedTabAreaRight = new UnpinnedTabArea();
            this._MainForm_RibbonUnpinnedTabAreaTop = new UnpinnedTabArea();
            this._MainForm_RibbonUnpinnedTabAreaBottom = new UnpinnedTabArea();
            this._MainForm_RibbonAutoHideControl = new AutoHideControl();
            this.windowDockingArea2 = new WindowDockingArea();
            this.windowDockingArea3 = new WindowDockingArea();
            this.windowDockingArea4 = new WindowDockingArea();
            this.windowDockingArea5 = new WindowDockingArea();
            this.windowDockingArea6 = new WindowDockingArea();
            this.windowDockingArea7 = new WindowDockingArea();
            this.windowDockingArea8 = new WindowDockingArea();
            this.windowDockingArea9 = new WindowDockingArea();
            this.dockableWindow1 = new DockableWindow();
            this.dockableWindow2 = new DockableWindow();
            this.dockableWindow3 = new DockableWindow();
            this.dockableWindow4 = new DockableWindow();
            this.dockableWindow5 = new DockableWindow();
            this.dockableWindow6 = new DockableWindow();
            this.dockableWindow7 = new DockableWindow();
            this.dockableWindow8 = new DockableWindow();
            this.dockableWindow9 = new DockableWindow();
            this.GISLegend = new TatukGIS.NDK.WinForms.TGIS_ControlLegend();
            this.miniMapControl1 = new MiniMapControl();
            this.shapeInfoControl1 = new ShapeInfoControl();
            this.networkControl1 = new NetworkControl();
            this.gpsControl1 = new GPSControl();
            this.outputExtentControl1 = new OutputExtentControl();
            this.mapTileControl = new MapTileControl();
            this.winCanDrawControl1 = new WinCanDrawControl();
            this.inclinationPlot = new InclinationPlot();
            this.measurementManager = SectionMeasurementsDialog.Instance;
            this.GISViewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
            this.tgiS_ControlScale1 = new TatukGIS.NDK.WinForms.TGIS_ControlScale();
            this.ultraStatusBar = new UltraStatusBar();
            this.statusBarMenuStrip = new ContextMenuStrip(this.components);
            this.tsmCopyLength = new ToolStripMenuItem();
            this.tsmCopyArea = new ToolStripMenuItem();
            this.puMenuEdit = new ContextMenuStrip(this.components);
            this.contextMenuEndEdit = new ToolStripMenuItem();
            this.toolStripSeparator16 = new ToolStripSeparator();
            this.contextMenuAddPart = new ToolStripMenuItem();
            this.contextMenuDeletePart = new ToolStripMenuItem();
            this.toolStripSeparator17 = new ToolStripSeparator();
            this.contextMenuRevertShape = new ToolStripMenuItem();
            this.contextMenuUndo = new ToolStripMenuItem();
            this.contextMenuRedo = new ToolStripMenuItem();
            this.puMenuMain = new ContextMenuStrip(this.components);
            this.puMenuMaincopy = new ToolStripMenuItem();
            this.puMenuMainpaste = new ToolStripMenuItem();
            this.toolStripSeparator15 = new ToolStripSeparator();
            this.puMenuMainselectionToWinCan = new ToolStripMenuItem();
            this.puMenuMainlengthToWinCan = new ToolStripMenuItem();
            this.puMenuMainFilterInWinCan = new ToolStripMenuItem();
            this.puMenuMainInspectParcelInWinCan = new ToolStripMenuItem();
            this.toolStripSeparator19 = new ToolStripSeparator();
            this.puMenuMainExplodeInspections = new ToolStripMenuItem();
            this.puMenuMainExplodeSections = new ToolStripMenuItem();
            this.puMenuMainJoinSections = new ToolStripMenuItem();
            this.puMenuMainShowSectionMeasurements = new ToolStripMenuItem();
            this.translateLatToObsToolStripMenuItem = new ToolStripMenuItem();
            this.puMenuMainPlaceStartNode = new ToolStripMenuItem();
            this.toolStripSeparator21 = new ToolStripSeparator();
            this.puMenuMainRotateAll = new ToolStripMenuItem();
            this.puMenuMainShiftAll = new ToolStripMenuItem();
            this.puMenuMainScaleImage = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.puLegend = new ContextMenuStrip(this.components);
            this.puLegendshowProperties = new ToolStripMenuItem();
            this.puLegendShowData = new ToolStripMenuItem();
            this.puLegendResetManholes = new ToolStripMenuItem();
            this.puLegendSaveData = new ToolStripMenuItem();
            this.puLegendReimportLayer = new ToolStripMenuItem();
            this.puLegendLayerTop = new ToolStripMenuItem();
            this.puLegendLayerUp = new ToolStripMenuItem();
            this.puLegendLayerDown = new ToolStripMenuItem();
            this.puLegendLayerBottom = new ToolStripMenuItem();
            this.puLegendremoveLayer = new ToolStripMenuItem();
            this.setJoinsToolStripMenuItem = new ToolStripMenuItem();
            this.puLegendthemeToWinCan = new ToolStripMenuItem();
            this.resetThemeToolStripMenuItem = new ToolStripMenuItem();
            this.saveThemeToolStripMenuItem = new ToolStripMenuItem();
            this.saveThemeForAllToolStripMenuItem = new ToolStripMenuItem();
            this.loadThemeToolStripMenuItem = new ToolStripMenuItem();
            this.loadThemeForAllToolStripMenuItem = new ToolStripMenuItem();
            this.puLegendSaveAsDefaultTheme = new ToolStripMenuItem();
            this.puMenuCalibration = new ContextMenuStrip(this.components);
            this.resetCalibrationToolStripMenuItem = new ToolStripMenuItem();
            this.cancelCalibrationToolStripMenuItem = new ToolStripMenuItem();
            this.openFileDialog1 = new OpenFileDialog();
            this.saveFileDialog1 = new SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.tlbrManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            this.statusBarMenuStrip.SuspendLayout();
            this.puMenuEdit.SuspendLayout();
            this.puMenuMain.SuspendLayout();
            this.puLegend.SuspendLayout();
            this.puMenuCalibration.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlbrManager
            // 
            this.tlbrManager.DockWithinContainer = this;
            optionSet1.AllowAllUp = true;
            optionSet2.AllowAllUp = true;
            this.tlbrManager.OptionSets.Add(optionSet1);
            this.tlbrManager.OptionSets.Add(optionSet2);
            this.tlbrManager.Ribbon.ApplicationMenu.ToolAreaLeft.NonInheritedTools.AddRange(new ToolBase[] {
                new ButtonTool("FILE_NEW_PROJECT"), new ButtonTool("FILE_OPEN_PROJECT"), new ButtonTool("FILE_SAVE_PROJECT"),
                new ButtonTool("FILE_SAVE_PROJECT_AS"), new ButtonTool("FILE_PROJECTION"), new ButtonTool("FILE_PRINT"),
                new ButtonTool("FILE_SETTINGS"), new ButtonTool("FILE_EXIT")});
            this.tlbrManager.Ribbon.ApplicationMenu.ToolAreaRight.NonInheritedTools.AddRange(new ToolBase[] {
                new ListTool("MRU_LIST")});
            ribbonGroup1.Caption = "Layer";
            ribbonGroup1.Tools.AddRange(new ToolBase[] {
                new PopupMenuTool("HOME_LAYER"), new ButtonTool("LAYER_ADD"), new ButtonTool("LAYER_ADD_FROM_INTERNET"),
                new ButtonTool("LAYER_ADD_VIVAX_CSV"), new ButtonTool("LAYER_ADD_VIVAX_API"), new ButtonTool("LAYER_ADD_FROM_ISYBAU_2006"),
                new ButtonTool("LAYER_ADD_FROM_ISYBAU_2013"), new ButtonTool("LAYER_REMOVE"), new PopupMenuTool("NEW_LAYER"),
                new ButtonTool("LAYER_SHOW_DATA"), new ButtonTool("LAYER_BULK_UPDATE_FIELD"), new ButtonTool("RESTRUCTURE_LAYER"),
                new ButtonTool("SAVE_LAYER"), new ButtonTool("REVERT_LAYER"), new ButtonTool("IMPORT_GEODATABASE_LAYER"),
                new ButtonTool("IMPORT_SHAPES_TO_VXMAP")});
            ribbonGroup2.Caption = "Export";
            ribbonGroup2.Tools.AddRange(new ToolBase[] {
                new ButtonTool("EXPORT_LAYER"), new ButtonTool("EXPORT_LAYER_DXF"), new ButtonTool("EXPORT_TO_GEODATABASE"),
                new ButtonTool("EXPORT_V8"), new ButtonTool("PRILAVEX_EXPORT_DIALOG")});
            ribbonGroup3.Caption = "Navigate";
            ribbonGroup3.Tools.AddRange(new ToolBase[] {
                new PopupMenuTool("HOME_VIEW"), new StateButtonTool("NAVIGATE_PAN", ""), new StateButtonTool("NAVIGATE_ZOOM", ""),
                new ButtonTool("NAVIGATE_PREVIOUS"), new ButtonTool("NAVIGATE_NEXT"), new ButtonTool("NAVIGATE_LOCATION"),
                new ButtonTool("NAVIGATE_GOTO_XY")});
            ribbonGroup4.Caption = "Select";
            ribbonGroup4.Tools.AddRange(new ToolBase[] {
                new PopupMenuTool("SELECT_INFO"), new StateButtonTool("SELECT_LOCALIZE", ""), new StateButtonTool("SELECT_POINT", ""),
                new StateButtonTool("SELECT_CIRCLE", ""), new StateButtonTool("SELECT_RECTANGLE", ""), new StateButtonTool("SELECT_POLYGON", ""),
                new ButtonTool("SELECT_ALL"), new ButtonTool("SELECT_DESELECTALL"), new ButtonTool("SELECT_INVERSE"),
                new ButtonTool("SELECT_REVERTSELECTION"), new ButtonTool("DELETE_SELECTION")});
            ribbonGroup5.Caption = "Edit";
            ribbonGroup5.Tools.AddRange(new ToolBase[] {
                new PopupMenuTool("DRAW"), new StateButtonTool("EDIT_SHAPE", ""), new StateButtonTool("SPLIT_BY_LINE", ""),
                new ComboBoxTool("SNAP_LAYER"), new StateButtonTool("SNAP_NODE", ""), new StateButtonTool("SNAP_LINE", ""),
                new ButtonTool("SHAPE_END_EDIT"), new ButtonTool("SHAPE_UNDO"), new ButtonTool("SHAPE_REDO"),
                new ButtonTool("SHAPE_ADD_PART"), new ButtonTool("SHAPE_DELETE_PART"), new ButtonTool("SHAPE_REVERT"),
                new ButtonTool("SHAPE_DELETE"), new ButtonTool("SHAPE_UNION"), new ButtonTool("SHAPE_BUFFER"),
                new ButtonTool("EDIT_COPY"), new ButtonTool("EDIT_PASTE"), new ButtonTool("UNDO"), new ButtonTool("REDO")});
            ribbonGroup6.Caption = "WinCan";
            ribbonGroup6.Tools.AddRange(new ToolBase[] {
                new PopupMenuTool("WINCANMAP"), new StateButtonTool("SHOW_IN_VX_BUTTON", ""), new ButtonTool("FILTER_IN_WINCAN"),
                new ButtonTool("FILTER_FROM_WINCAN"), new ButtonTool("FILTER_SHOW_ALL"), new ButtonTool("INSPECT_PARCEL_IN_WINCAN"),
                new ButtonTool("LENGTH_TO_WINCAN")});
            ribbonTab1.Caption = "Home";
            ribbonTab1.Groups.AddRange(new RibbonGroup[] { ribbonGroup1, ribbonGroup2, ribbonGroup3, ribbonGroup4, ribbonGroup5, ribbonGroup6 });
            ribbonGroup7.Caption = "ValvaRia";
            ribbonGroup7.Tools.AddRange(new ToolBase[] {
                new ButtonTool("WINCAN_MAPPING"), new ButtonTool("WINCAN_TRANSFER"), new StateButtonTool("WINCAN_SENDMAPPOSITION", ""),
                new StateButtonTool("WINCAN_SHIFT", ""), new StateButtonTool("WINCAN_ROTATE", ""), new StateButtonTool("WINCAN_ROTATE_BEND", ""),
                new StateButtonTool("WINCAN_ROTATE_SIMPLE", ""), new StateButtonTool("WINCAN_ROTATE_AND_SCALE", ""),
                new ButtonTool("WINCAN_RESET_TRANSFORMATION"), new ButtonTool("WINCAN_RESET_MANHOLES"),
                new ButtonTool("INVERT_SHAPE_DIRECTION"), new ButtonTool("DELETE_OBJECT"), new ButtonTool("CREATE_HEATMAP")});
            ribbonGroup8.Caption = "GPS";
            ribbonGroup8.Tools.AddRange(new ToolBase[] {
                new StateButtonTool("GPS_CONNECT", ""), new StateButtonTool("SHOW_GPS_POSITION", ""), new StateButtonTool("BEEP", "")});
            ribbonGroup9.Caption = "Network";
            ribbonGroup9.Tools.AddRange(new ToolBase[] {
                new StateButtonTool("NETWORK", ""), new StateButtonTool("RECEIVE_MESSAGES", ""),
                new StateButtonTool("READ_REMEDIATION_LAYER_MESSAGES", ""), new StateButtonTool("SHOW_MESSAGE_POSITION", ""),
                new StateButtonTool("SELECT_AND_ZOOM", ""), new StateButtonTool("SELECT_SHAPE", ""), new StateButtonTool("FLASH_SHAPE", "")});
            ribbonGroup10.Caption = "Output";
            ribbonGroup10.Tools.AddRange(new ToolBase[] {
                new StateButtonTool("OUTPUT_EXTENT", ""), new StateButtonTool("SHOW_OUTPUT_EXTENT", "")});
            ribbonGroup11.Caption = "Measure";
            ribbonGroup11.Tools.AddRange(new ToolBase[] {
                new StateButtonTool("TOOLS_RULER", ""), new StateButtonTool("TOOLS_RULER_MEASURE_RECTANGLE", ""),
                new StateButtonTool("TOOLS_RULER_MEASURE_CIRCLE", ""), new StateButtonTool("TOOLS_RULER_MEASURE_POLYGON", "")});
            ribbonGroup12.Caption = "Z-Profile";
            ribbonGroup12.Tools.AddRange(new ToolBase[] { new StateButtonTool("SHOW_ZPROFILE", "") });
            ribbonGroup13.Caption = "Background Tiles";
            ribbonGroup13.Tools.AddRange(new ToolBase[] { new StateButtonTool("TILES", "") });
            ribbonTab2.Caption = "Tools";
            ribbonTab2.Groups.AddRange(new RibbonGroup[] { ribbonGroup7, ribbonGroup8, ribbonGroup9, ribbonGroup10, ribbonGroup11, ribbonGroup12, ribbonGroup13 });
            ribbonGroup14.Caption = "Window";
            ribbonGroup14.Tools.AddRange(new ToolBase[] {
                new ButtonTool("SAVE_LAYOUT_PROJECT"), new ButtonTool("SAVE_LAYOUT_FILE"), new ButtonTool("LOAD_LAYOUT_FILE"),
                new ButtonTool("OUTPUT_SCREENSHOT"), new ButtonTool("GPS_PANEL")});
            ribbonTab3.Caption = "Window";
            ribbonTab3.Groups.AddRange(new RibbonGroup[] { ribbonGroup14 });
            ribbonGroup15.Caption = "DMS";
            ribbonGroup15.Tools.AddRange(new ToolBase[] {
                new ButtonTool("DDMS_LINK_DATA"), new ButtonTool("DDMS_CLEANUP_ADD_HE_LAYER"), new StateButtonTool("DDMS_CLEANUP_SPLIT", ""),
                new StateButtonTool("DDMS_CLEANUP_TRANSFER", ""), new ButtonTool("DDMS_VALIDATE"), new ButtonTool("DDMS_CLEANUP_EXPORT")});
            ribbonTab4.Caption = "3D Measurement";
            ribbonTab5.Caption = "DMS";
            ribbonTab5.Groups.AddRange(new RibbonGroup[] { ribbonGroup15 });
            ribbonTab6.Caption = "Hatag Analysis";
            this.tlbrManager.Ribbon.NonInheritedRibbonTabs.AddRange(new RibbonTab[] { ribbonTab1, ribbonTab2, ribbonTab3, ribbonTab4, ribbonTab5, ribbonTab6 });
            this.tlbrManager.Ribbon.Visible = true;
            popupMenuTool1.DropDownArrowStyle = DropDownArrowStyle.Segmented;
            popupMenuTool1.SharedProps.Caption = "Layer";
            popupMenuTool1.Tools.AddRange(new ToolBase[] {
                new ButtonTool("LAYER_TOP"), new ButtonTool("LAYER_UP"), new ButtonTool("LAYER_DOWN"), new ButtonTool("LAYER_BOTTOM"),
                new ButtonTool("LAYER_SHOW_PROPERTIES"), new ButtonTool("LAYER_LOAD_PROPERTIES"), new ButtonTool("LAYER_SAVE_PROPERTIES")});
            popupMenuTool2.SharedProps.Caption = "New Layer";
            popupMenuTool2.Tools.AddRange(new ToolBase[] {
                new ButtonTool("NEW_POINT_LAYER"), new ButtonTool("NEW_LINE_LAYER"), new ButtonTool("NEW_POLYGON_LAYER")});
            popupMenuTool3.DropDownArrowStyle = DropDownArrowStyle.Segmented;
            popupMenuTool3.SharedProps.Caption = "View";
            popupMenuTool3.Tools.AddRange(new ToolBase[] {
                new ButtonTool("NAVIGATE_FULLEXTENT"), new ButtonTool("NAVIGATE_SELECTEDEXTENT"), new ButtonTool("NAVIGATE_LAYEREXTENT")});
            popupMenuTool4.DropDownArrowStyle = DropDownArrowStyle.Segmented;
            popupMenuTool4.SharedProps.Caption = "Select";
            popupMenuTool4.Tools.AddRange(new ToolBase[] {
                new ButtonTool("SELECT_BY_ATTRIBUTE"), new ButtonTool("SELECT_HIDE_SELECTION"), new ButtonTool("SELECT_UNHIDE_ALL")});
            popupMenuTool5.DropDownArrowStyle = DropDownArrowStyle.Segmented;
            popupMenuTool5.SharedProps.Caption = "Draw";
            popupMenuTool5.Tools.AddRange(new ToolBase[] {
                new StateButtonTool("DRAW_POINT", ""), new StateButtonTool("DRAW_LINE", ""), new StateButtonTool("DRAW_POLYGON", ""),
                new StateButtonTool("DRAW_RECTANGLE", ""), new StateButtonTool("DRAW_CIRCLE", "")});
            popupMenuTool6.DropDownArrowStyle = DropDownArrowStyle.Segmented;
            popupMenuTool6.SharedProps.Caption = "WinCan";
#if !LM
            popupMenuTool6.Tools.AddRange(new ToolBase[] {
                new ButtonTool("ENTERPRISE_CREATE_WORK_ORDER"), new ButtonTool("ENTERPRISE_PANEL")});
#endif
            comboBoxTool1.SharedProps.Caption = "Snap to";
            listTool1.SharedProps.Caption = "Recently opened projects";
            this.tlbrManager.Tools.AddRange(new ToolBase[] {
                new ButtonTool("FILE_NEW_PROJECT") { SharedProps = { Caption = "New Project" } },
                new ButtonTool("FILE_OPEN_PROJECT") { SharedProps = { Caption = "Open Project" } },
                new ButtonTool("FILE_SAVE_PROJECT") { SharedProps = { Caption = "Save Project" } },
                new ButtonTool("FILE_SAVE_PROJECT_AS") { SharedProps = { Caption = "Save Project As" } },
                new ButtonTool("FILE_SETTINGS") { SharedProps = { Caption = "Settings" } },
                new ButtonTool("FILE_PRINT") { SharedProps = { Caption = "Print" } },
                new ButtonTool("FILE_PROJECTION") { SharedProps = { Caption = "Projection System" } },
                new ButtonTool("FILE_EXIT") { SharedProps = { Caption = "Exit" } },
                listTool1,
                popupMenuTool1,
                new ButtonTool("LAYER_ADD") { SharedProps = { Caption = "Add Layer" } },
                new ButtonTool("LAYER_ADD_FROM_INTERNET") { SharedProps = { Caption = "Add Layer from Internet" } },
                new ButtonTool("LAYER_ADD_VIVAX_CSV") { SharedProps = { Caption = "Add Layer Vivax CSV" } },
                new ButtonTool("LAYER_ADD_VIVAX_API") { SharedProps = { Caption = "Add Layer Vivax API" } },
                new ButtonTool("LAYER_ADD_FROM_ISYBAU_2006") { SharedProps = { Caption = "Add ISYBAU 2006 Layer" } },
                new ButtonTool("LAYER_ADD_FROM_ISYBAU_2013") { SharedProps = { Caption = "Add ISYBAU 2013 Layer" } },
                new ButtonTool("LAYER_REMOVE") { SharedProps = { Caption = "Remove Layer" } },
                popupMenuTool2,
                new ButtonTool("NEW_POINT_LAYER") { SharedProps = { Caption = "New point Layer" } },
                new ButtonTool("NEW_LINE_LAYER") { SharedProps = { Caption = "New line Layer" } },
                new ButtonTool("NEW_POLYGON_LAYER") { SharedProps = { Caption = "New polygon Layer" } },
                new ButtonTool("LAYER_TOP") { SharedProps = { Caption = "Top" } },
                new ButtonTool("LAYER_UP") { SharedProps = { Caption = "Up" } },
                new ButtonTool("LAYER_DOWN") { SharedProps = { Caption = "Down" } },
                new ButtonTool("LAYER_BOTTOM") { SharedProps = { Caption = "Bottom" } },
                new ButtonTool("LAYER_SHOW_PROPERTIES") { SharedProps = { Caption = "Show Layer Properties" } },
                new ButtonTool("LAYER_LOAD_PROPERTIES") { SharedProps = { Caption = "Load Layer Properties" } },
                new ButtonTool("LAYER_SAVE_PROPERTIES") { SharedProps = { Caption = "Save Layer Properties" } },
                new ButtonTool("LAYER_SHOW_DATA") { SharedProps = { Caption = "Show Layer Data" } },
                new ButtonTool("LAYER_BULK_UPDATE_FIELD") { SharedProps = { Caption = "Bulk Update Field" } },
                new ButtonTool("RESTRUCTURE_LAYER") { SharedProps = { Caption = "Restructure Layer" } },
                new ButtonTool("SAVE_LAYER") { SharedProps = { Caption = "Save Layer" } },
                new ButtonTool("REVERT_LAYER") { SharedProps = { Caption = "Revert All" } },
                new ButtonTool("IMPORT_GEODATABASE_LAYER") { SharedProps = { Caption = "Import GeoDatabase" } },
                new ButtonTool("IMPORT_SHAPES_TO_VXMAP") { SharedProps = { Caption = "Import Shapes" } },
                new ButtonTool("EXPORT_LAYER") { SharedProps = { Caption = "Export" } },
                new ButtonTool("EXPORT_LAYER_DXF") { SharedProps = { Caption = "Export DXF" } },
                new ButtonTool("EXPORT_TO_GEODATABASE") { SharedProps = { Caption = "Export GeoDatabase" } },
                new ButtonTool("EXPORT_V8") { SharedProps = { Caption = "Export to V8" } },
                new ButtonTool("PRILAVEX_EXPORT_DIALOG") { SharedProps = { Caption = "PrilaVex Export" } },
                popupMenuTool3,
                new ButtonTool("NAVIGATE_FULLEXTENT") { SharedProps = { Caption = "Full" } },
                new ButtonTool("NAVIGATE_SELECTEDEXTENT") { SharedProps = { Caption = "Selected" } },
                new ButtonTool("NAVIGATE_LAYEREXTENT") { SharedProps = { Caption = "Layer" } },
                new StateButtonTool("NAVIGATE_PAN", "ViewerMode") { SharedProps = { Caption = "Pan" } },
                new StateButtonTool("NAVIGATE_ZOOM", "ViewerMode") { SharedProps = { Caption = "Zoom" } },
                new ButtonTool("NAVIGATE_PREVIOUS") { SharedProps = { Caption = "Previous" } },
                new ButtonTool("NAVIGATE_NEXT") { SharedProps = { Caption = "Next" } },
                new ButtonTool("NAVIGATE_LOCATION") { SharedProps = { Caption = "Find" } },
                new ButtonTool("NAVIGATE_GOTO_XY") { SharedProps = { Caption = "Goto XY" } },
                popupMenuTool4,
                new StateButtonTool("SELECT_LOCALIZE", "ViewerMode") { SharedProps = { Caption = "Localize" } },
                new StateButtonTool("SELECT_POINT", "ViewerMode") { SharedProps = { Caption = "Object" } },
                new StateButtonTool("SELECT_CIRCLE", "ViewerMode") { SharedProps = { Caption = "Circle" } },
                new StateButtonTool("SELECT_RECTANGLE", "ViewerMode") { SharedProps = { Caption = "Rectangle" } },
                new StateButtonTool("SELECT_POLYGON", "ViewerMode") { SharedProps = { Caption = "Polygon" } },
                new ButtonTool("SELECT_ALL") { SharedProps = { Caption = "Select All" } },
                new ButtonTool("SELECT_DESELECTALL") { SharedProps = { Caption = "Deselect All" } },
                new ButtonTool("SELECT_INVERSE") { SharedProps = { Caption = "Invert Selection" } },
                new ButtonTool("SELECT_REVERTSELECTION") { SharedProps = { Caption = "Revert Selection" } },
                new ButtonTool("SELECT_BY_ATTRIBUTE") { SharedProps = { Caption = "Select by Attribute" } },
                new ButtonTool("SELECT_HIDE_SELECTION") { SharedProps = { Caption = "Hide Selection" } },
                new ButtonTool("SELECT_UNHIDE_ALL") { SharedProps = { Caption = "Unhide All" } },
                new ButtonTool("DELETE_SELECTION") { SharedProps = { Caption = "Delete Selection", Enabled = false } },
                popupMenuTool5,
                new StateButtonTool("EDIT_SHAPE", "ViewerMode") { SharedProps = { Caption = "Edit Shape" } },
                new StateButtonTool("DRAW_POINT", "ViewerMode") { SharedProps = { Caption = "Draw Point" } },
                new StateButtonTool("DRAW_LINE", "ViewerMode") { SharedProps = { Caption = "Draw Line" } },
                new StateButtonTool("DRAW_POLYGON", "ViewerMode") { SharedProps = { Caption = "Draw Polygon" } },
                new StateButtonTool("DRAW_RECTANGLE", "ViewerMode") { SharedProps = { Caption = "Draw Rectangle" } },
                new StateButtonTool("DRAW_CIRCLE", "ViewerMode") { SharedProps = { Caption = "Draw Circle" } },
                new StateButtonTool("SPLIT_BY_LINE", "ViewerMode") { SharedProps = { Caption = "Split by Line" } },
                comboBoxTool1,
                new StateButtonTool("SNAP_NODE", "snapbuttons") { SharedProps = { Caption = "Snap to Nodes" } },
                new StateButtonTool("SNAP_LINE", "snapbuttons") { SharedProps = { Caption = "Snap to Lines" } },
                new ButtonTool("SHAPE_END_EDIT") { SharedProps = { Caption = "End Edit" } },
                new ButtonTool("SHAPE_UNDO") { SharedProps = { Caption = "Undo Edit" } },
                new ButtonTool("SHAPE_REDO") { SharedProps = { Caption = "Redo Edit" } },
                new ButtonTool("SHAPE_ADD_PART") { SharedProps = { Caption = "Add Part" } },
                new ButtonTool("SHAPE_DELETE_PART") { SharedProps = { Caption = "Delete Part" } },
                new ButtonTool("SHAPE_REVERT") { SharedProps = { Caption = "Cancel Edit" } },
                new ButtonTool("SHAPE_DELETE") { SharedProps = { Caption = "Delete Shape" } },
                new ButtonTool("SHAPE_UNION") { SharedProps = { Caption = "Union Shapes" } },
                new ButtonTool("SHAPE_BUFFER") { SharedProps = { Caption = "Buffer Shapes" } },
                new ButtonTool("EDIT_COPY") { SharedProps = { Caption = "Copy" } },
                new ButtonTool("EDIT_PASTE") { SharedProps = { Caption = "Paste" } },
                new ButtonTool("UNDO") { SharedProps = { Caption = "Undo", Enabled = false } },
                new ButtonTool("REDO") { SharedProps = { Caption = "Redo", Enabled = false } },
                popupMenuTool6,
#if !LM
                new ButtonTool("ENTERPRISE_CREATE_WORK_ORDER") { SharedProps = { Caption = "Enterprise - Create Work Order" } },
                new ButtonTool("ENTERPRISE_PANEL") { SharedProps = { Caption = "Enterprise panel" } },
#endif
                new StateButtonTool("SHOW_IN_VX_BUTTON", "ViewerMode") { SharedProps = { Caption = "Show in VX" } },
                new ButtonTool("FILTER_IN_WINCAN") { SharedProps = { Caption = "Filter in WinCan" } },
                new ButtonTool("FILTER_FROM_WINCAN") { SharedProps = { Caption = "Filter from WinCan" } },
                new ButtonTool("FILTER_SHOW_ALL") { SharedProps = { Caption = "Clear WinCan Filter" } },
                new ButtonTool("INSPECT_PARCEL_IN_WINCAN") { SharedProps = { Caption = "Inspect Parcel in WinCan" } },
                new ButtonTool("LENGTH_TO_WINCAN") { SharedProps = { Caption = "Send length to WinCan" } },
                new ButtonTool("WINCAN_MAPPING") { SharedProps = { Caption = "Edit Mapping" } },
                new ButtonTool("WINCAN_TRANSFER") { SharedProps = { Caption = "Transfer to WinCan" } },
                new StateButtonTool("WINCAN_SENDMAPPOSITION", "ViewerMode") { SharedProps = { Caption = "Send Map Position" } },
                new StateButtonTool("WINCAN_SHIFT", "ViewerMode") { SharedProps = { Caption = "Shift" } },
                new StateButtonTool("WINCAN_ROTATE", "ViewerMode") { SharedProps = { Caption = "RotateEx" } },
                new StateButtonTool("WINCAN_ROTATE_BEND", "ViewerMode") { SharedProps = { Caption = "Rotate Bend", Enabled = false } },
                new StateButtonTool("WINCAN_ROTATE_SIMPLE", "ViewerMode") { SharedProps = { Caption = "Rotate" } },
                new StateButtonTool("WINCAN_ROTATE_AND_SCALE", "ViewerMode") { SharedProps = { Caption = "Rotate & Scale" } },
                new ButtonTool("WINCAN_RESET_TRANSFORMATION") { SharedProps = { Caption = "Reset Transformation" } },
                new ButtonTool("WINCAN_RESET_MANHOLES") { SharedProps = { Caption = "Reset Original Coordinates" } },
                new ButtonTool("INVERT_SHAPE_DIRECTION") { SharedProps = { Caption = "Invert Direction" } },
                new ButtonTool("DELETE_OBJECT") { SharedProps = { Caption = "Delete Object", Enabled = false } },
                new ButtonTool("CREATE_HEATMAP") { SharedProps = { Caption = "Heat Map" } },
                new StateButtonTool("GPS_CONNECT", "") { SharedProps = { Caption = "GPS Settings" } },
                new StateButtonTool("SHOW_GPS_POSITION", "") { SharedProps = { Caption = "Show Position" } },
                new StateButtonTool("BEEP", "") { SharedProps = { Caption = "Beep" } },
                new StateButtonTool("NETWORK", "") { SharedProps = { Caption = "Network" } },
                new StateButtonTool("RECEIVE_MESSAGES", "") { SharedProps = { Caption = "Connect WinCan VX" } },
                new StateButtonTool("READ_REMEDIATION_LAYER_MESSAGES", "") { SharedProps = { Caption = "Show remediation data" } },
                new StateButtonTool("SHOW_MESSAGE_POSITION", "") { SharedProps = { Caption = "Show Position" } },
                new StateButtonTool("SELECT_AND_ZOOM", "") { SharedProps = { Caption = "Select && Zoom" } },
                new StateButtonTool("SELECT_SHAPE", "") { SharedProps = { Caption = "Select" } },
                new StateButtonTool("FLASH_SHAPE", "") { SharedProps = { Caption = "Flash Shape" } },
                new StateButtonTool("OUTPUT_EXTENT", "") { SharedProps = { Caption = "Extent" } },
                new StateButtonTool("SHOW_OUTPUT_EXTENT", "") { SharedProps = { Caption = "Show Output Extent" } },
                new StateButtonTool("TOOLS_RULER", "ViewerMode") { SharedProps = { Caption = "Ruler" } },
                new StateButtonTool("TOOLS_RULER_MEASURE_RECTANGLE", "ViewerMode") { SharedProps = { Caption = "Measure rectangle" } },
                new StateButtonTool("TOOLS_RULER_MEASURE_CIRCLE", "ViewerMode") { SharedProps = { Caption = "Measure circle" } },
                new StateButtonTool("TOOLS_RULER_MEASURE_POLYGON", "ViewerMode") { SharedProps = { Caption = "Measure polygon" } },
                new StateButtonTool("SHOW_ZPROFILE", "") { SharedProps = { Caption = "Z-Profile" } },
                new StateButtonTool("TILES", "") { SharedProps = { Caption = "Tiles" } },
                new ButtonTool("SAVE_LAYOUT_PROJECT") { SharedProps = { Caption = "Save Layout in Project" } },
                new ButtonTool("SAVE_LAYOUT_FILE") { SharedProps = { Caption = "Save Layout" } },
                new ButtonTool("LOAD_LAYOUT_FILE") { SharedProps = { Caption = "Load Layout" } },
                new ButtonTool("OUTPUT_SCREENSHOT") { SharedProps = { Caption = "Screenshot" } },
                new ButtonTool("GPS_PANEL") { SharedProps = { Caption = "GPS" } },
                new ButtonTool("DDMS_LINK_DATA") { SharedProps = { Caption = "Link data", Enabled = false } },
                new ButtonTool("DDMS_CLEANUP_ADD_HE_LAYER") { SharedProps = { Caption = "Toggle HE Layer" } },
                new StateButtonTool("DDMS_CLEANUP_SPLIT", "ViewerMode") { SharedProps = { Caption = "Split", Enabled = false } },
                new StateButtonTool("DDMS_CLEANUP_TRANSFER", "ViewerMode") { SharedProps = { Caption = "Transfer documents", Enabled = false } },
                new ButtonTool("DDMS_VALIDATE") { SharedProps = { Caption = "Validate Data", Enabled = false } },
                new ButtonTool("DDMS_CLEANUP_EXPORT") { SharedProps = { Caption = "Export", Enabled = false } }});
            this.tlbrManager.ToolClick += new ToolClickEventHandler(this.TlbrManager_ToolClick);
            this.tlbrManager.ToolValueChanged += new ToolEventHandler(this.TlbrManager_ToolValueChanged);
            // 
            // _Form1_Toolbars_Dock_Area_Left
            // 
            this._Form1_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._Form1_Toolbars_Dock_Area_Left.Name = "_Form1_Toolbars_Dock_Area_Left";
            this._Form1_Toolbars_Dock_Area_Left.ToolbarsManager = this.tlbrManager;
            // 
            // _Form1_Toolbars_Dock_Area_Right
            // 
            this._Form1_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._Form1_Toolbars_Dock_Area_Right.Name = "_Form1_Toolbars_Dock_Area_Right";
            this._Form1_Toolbars_Dock_Area_Right.ToolbarsManager = this.tlbrManager;
            // 
            // _Form1_Toolbars_Dock_Area_Bottom
            // 
            this._Form1_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._Form1_Toolbars_Dock_Area_Bottom.Name = "_Form1_Toolbars_Dock_Area_Bottom";
            this._Form1_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tlbrManager;
            // 
            // _Form1_Toolbars_Dock_Area_Top
            // 
            this._Form1_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._Form1_Toolbars_Dock_Area_Top.Name = "_Form1_Toolbars_Dock_Area_Top";
            this._Form1_Toolbars_Dock_Area_Top.ToolbarsManager = this.tlbrManager;
            // 
            // ultraRibbonCustomizationProvider
            // 
            this.ultraRibbonCustomizationProvider.ToolbarsManager = this.tlbrManager;
            this.ultraRibbonCustomizationProvider.AfterRibbonCustomizationDialogClosed += new AfterRibbonCustomizationDialogClosedEventHandler(this.RibbonCustomizationsAfterCustomizationDialogClosed);
            // 
            // dockManager
            // 
            DockableControlPane dockableControlPane1 = new DockableControlPane("Legend", "Legend", this.GISLegend);
            DockableControlPane dockableControlPane2 = new DockableControlPane("Overview", "Overview", this.miniMapControl1);
            DockableControlPane dockableControlPane3 = new DockableControlPane("Info", "Info", this.shapeInfoControl1);
            DockableControlPane dockableControlPane4 = new DockableControlPane("Network", "Network", this.networkControl1);
            DockableControlPane dockableControlPane5 = new DockableControlPane("GPS", "GPS", this.gpsControl1);
            DockableControlPane dockableControlPane6 = new DockableControlPane("OutputExtent", "Output Extent", this.outputExtentControl1);
            DockableControlPane dockableControlPane7 = new DockableControlPane("MapTiles", "Map Tiles", this.mapTileControl);
            DockableControlPane dockableControlPane8 = new DockableControlPane("Drawing", "Drawing", this.winCanDrawControl1);
            DockableControlPane dockableControlPane9 = new DockableControlPane("ZProfile", "Z-Profile", this.inclinationPlot);
            DockableControlPane dockableControlPane10 = new DockableControlPane("Measurements3D", "3D Measurements", this.measurementManager);
            dockableControlPane3.Closed = true;
            dockAreaPane1.ChildPaneStyle = ChildPaneStyle.TabGroup;
            dockAreaPane1.Panes.AddRange(new DockablePaneBase[] { dockableControlPane1, dockableControlPane2, dockableControlPane3 });
            dockAreaPane1.Size = new System.Drawing.Size(260, 600);
            dockableControlPane4.Closed = true;
            dockableControlPane5.Closed = true;
            dockableControlPane6.Closed = true;
            dockableControlPane7.Closed = true;
            dockableControlPane8.Closed = true;
            dockAreaPane2.ChildPaneStyle = ChildPaneStyle.TabGroup;
            dockAreaPane2.Panes.AddRange(new DockablePaneBase[] { dockableControlPane4, dockableControlPane5, dockableControlPane6, dockableControlPane7, dockableControlPane8 });
            dockAreaPane2.Size = new System.Drawing.Size(300, 600);
            dockableControlPane9.Closed = true;
            dockableControlPane10.Closed = true;
            dockAreaPane3.ChildPaneStyle = ChildPaneStyle.TabGroup;
            dockAreaPane3.Panes.AddRange(new DockablePaneBase[] { dockableControlPane9, dockableControlPane10 });
            dockAreaPane3.Size = new System.Drawing.Size(800, 220);
            this.dockManager.DockAreas.AddRange(new DockAreaPane[] { dockAreaPane1, dockAreaPane2, dockAreaPane3 });
            this.dockManager.HostControl = this;
            this.dockManager.PaneHidden += new PaneHiddenEventHandler(this.ultraDockManager1_PaneHidden);
            // 
            // GISLegend
            // 
            this.GISLegend.ContextMenuStrip = this.puLegend;
            this.GISLegend.GIS_Viewer = this.GISViewer;
            this.GISLegend.Name = "GISLegend";
            this.GISLegend.LayerSelectEvent += new System.EventHandler<TatukGIS.NDK.TGIS_LayerEventArgs>(this.GISLegend_LayerSelect);
            // 
            // pane controls, each in its dockable window
            // 
            this.miniMapControl1.Name = "miniMapControl1";
            this.shapeInfoControl1.Name = "shapeInfoControl1";
            this.networkControl1.Name = "networkControl1";
            this.gpsControl1.Name = "gpsControl1";
            this.outputExtentControl1.Name = "outputExtentControl1";
            this.mapTileControl.Name = "mapTileControl";
            this.winCanDrawControl1.Name = "winCanDrawControl1";
            this.inclinationPlot.Name = "inclinationPlot";
            this.measurementManager.Name = "measurementManager";
            this.dockableWindow1.Controls.Add(this.GISLegend);
            this.dockableWindow2.Controls.Add(this.miniMapControl1);
            this.dockableWindow3.Controls.Add(this.shapeInfoControl1);
            this.dockableWindow4.Controls.Add(this.measurementManager);
            this.dockableWindow5.Controls.Add(this.networkControl1);
            this.dockableWindow6.Controls.Add(this.gpsControl1);
            this.dockableWindow7.Controls.Add(this.outputExtentControl1);
            this.dockableWindow8.Controls.Add(this.mapTileControl);
            this.dockableWindow9.Controls.Add(this.winCanDrawControl1);
            // 
            // GISViewer
            // 
            this.GISViewer.BackColor = System.Drawing.SystemColors.Window;
            this.GISViewer.ContextMenuStrip = this.puMenuMain;
            this.GISViewer.Controls.Add(this.tgiS_ControlScale1);
            this.GISViewer.Dock = DockStyle.Fill;
            this.GISViewer.Name = "GISViewer";
            this.GISViewer.Size = new System.Drawing.Size(720, 560);
            this.GISViewer.TabIndex = 0;
            this.GISViewer.KeyPressEvent += new KeyPressEventHandler(this.GISViewer_KeyPressEx);
            // 
            // tgiS_ControlScale1
            // 
            this.tgiS_ControlScale1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.tgiS_ControlScale1.BackColor = System.Drawing.SystemColors.Window;
            this.tgiS_ControlScale1.GIS_Viewer = this.GISViewer;
            this.tgiS_ControlScale1.Location = new System.Drawing.Point(8, 512);
            this.tgiS_ControlScale1.Name = "tgiS_ControlScale1";
            this.tgiS_ControlScale1.Size = new System.Drawing.Size(200, 40);
            // 
            // ultraStatusBar
            // 
            this.ultraStatusBar.ContextMenuStrip = this.statusBarMenuStrip;
            this.ultraStatusBar.Dock = DockStyle.Bottom;
            this.ultraStatusBar.Name = "ultraStatusBar";
            ultraStatusPanel1.Key = "Coordinates";
            ultraStatusPanel2.Key = "MeasurementResult";
            this.ultraStatusBar.Panels.AddRange(new UltraStatusPanel[] { ultraStatusPanel1, ultraStatusPanel2 });
            // 
            // statusBarMenuStrip
            // 
            this.statusBarMenuStrip.Items.AddRange(new ToolStripItem[] { this.tsmCopyLength, this.tsmCopyArea });
            this.statusBarMenuStrip.Name = "statusBarMenuStrip";
            this.statusBarMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.statusBarMenuStrip_Opening);
            this.statusBarMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.statusBarMenuStrip_ItemClicked);
            this.tsmCopyLength.Name = "tsmCopyLength";
            this.tsmCopyLength.Text = "Copy length";
            this.tsmCopyArea.Name = "tsmCopyArea";
            this.tsmCopyArea.Text = "Copy area";
            // 
            // puMenuEdit
            // 
            this.puMenuEdit.Items.AddRange(new ToolStripItem[] {
                this.contextMenuEndEdit, this.toolStripSeparator16, this.contextMenuAddPart, this.contextMenuDeletePart,
                this.toolStripSeparator17, this.contextMenuRevertShape, this.contextMenuUndo, this.contextMenuRedo});
            this.puMenuEdit.Name = "puMenuEdit";
            this.contextMenuEndEdit.Name = "contextMenuEndEdit";
            this.contextMenuEndEdit.Text = "End Edit";
            this.contextMenuEndEdit.Click += new System.EventHandler(this.ShapeEndEditClick);
            this.contextMenuAddPart.Name = "contextMenuAddPart";
            this.contextMenuAddPart.Text = "Add Part";
            this.contextMenuAddPart.Click += new System.EventHandler(this.ShapeAddPartClick);
            this.contextMenuDeletePart.Name = "contextMenuDeletePart";
            this.contextMenuDeletePart.Text = "Delete Part";
            this.contextMenuDeletePart.Click += new System.EventHandler(this.ShapeDeletePartClick);
            this.contextMenuRevertShape.Name = "contextMenuRevertShape";
            this.contextMenuRevertShape.Text = "Cancel Edit";
            this.contextMenuRevertShape.Click += new System.EventHandler(this.ShapeRevertClick);
            this.contextMenuUndo.Name = "contextMenuUndo";
            this.contextMenuUndo.Text = "Undo Edit";
            this.contextMenuUndo.Click += new System.EventHandler(this.ShapeUndoClick);
            this.contextMenuRedo.Name = "contextMenuRedo";
            this.contextMenuRedo.Text = "Redo Edit";
            this.contextMenuRedo.Click += new System.EventHandler(this.ShapeRedoClick);
            // 
            // puMenuMain
            // 
            this.puMenuMain.Items.AddRange(new ToolStripItem[] {
                this.puMenuMaincopy, this.puMenuMainpaste, this.toolStripSeparator15, this.puMenuMainselectionToWinCan,
                this.puMenuMainlengthToWinCan, this.puMenuMainFilterInWinCan, this.puMenuMainInspectParcelInWinCan, this.toolStripSeparator19,
                this.puMenuMainExplodeInspections, this.puMenuMainExplodeSections, this.puMenuMainJoinSections,
                this.puMenuMainShowSectionMeasurements, this.translateLatToObsToolStripMenuItem, this.puMenuMainPlaceStartNode,
                this.toolStripSeparator21, this.puMenuMainRotateAll, this.puMenuMainShiftAll, this.puMenuMainScaleImage,
                this.toolStripMenuItem1, puMenuMainUndo, puMenuMainRedo});
            this.puMenuMain.Name = "puMenuMain";
            this.puMenuMaincopy.Name = "puMenuMaincopy";
            this.puMenuMaincopy.Text = "Copy";
            this.puMenuMaincopy.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            this.puMenuMainpaste.Name = "puMenuMainpaste";
            this.puMenuMainpaste.Text = "Paste";
            this.puMenuMainpaste.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            this.puMenuMainselectionToWinCan.Name = "puMenuMainselectionToWinCan";
            this.puMenuMainselectionToWinCan.Text = "Selection to WinCan";
            this.puMenuMainselectionToWinCan.Click += new System.EventHandler(this.selectionToWinCanToolStripMenuItem_Click);
            this.puMenuMainlengthToWinCan.Name = "puMenuMainlengthToWinCan";
            this.puMenuMainlengthToWinCan.Text = "Send length to WinCan";
            this.puMenuMainlengthToWinCan.Click += new System.EventHandler(this.lengthToWinCanToolStripMenuItem_Click);
            this.puMenuMainFilterInWinCan.Name = "puMenuMainFilterInWinCan";
            this.puMenuMainFilterInWinCan.Text = "Filter in WinCan";
            this.puMenuMainFilterInWinCan.Click += new System.EventHandler(this.puMenuMainFilterinWinCan_Click);
            this.puMenuMainInspectParcelInWinCan.Name = "puMenuMainInspectParcelInWinCan";
            this.puMenuMainInspectParcelInWinCan.Text = "Inspect Parcel in WinCan";
            this.puMenuMainInspectParcelInWinCan.Visible = false;
            this.puMenuMainInspectParcelInWinCan.Click += new System.EventHandler(this.inspectParcelInWinCanToolStripMenuItem_Click);
            this.puMenuMainExplodeInspections.Name = "puMenuMainExplodeInspections";
            this.puMenuMainExplodeInspections.Text = "Explode Inspections";
            this.puMenuMainExplodeInspections.Click += new System.EventHandler(this.puMenuMainExplodeInspections_Click);
            this.puMenuMainExplodeSections.Name = "puMenuMainExplodeSections";
            this.puMenuMainExplodeSections.Text = "Explode Sections";
            this.puMenuMainExplodeSections.Click += new System.EventHandler(this.puMenuMainExplodeSections_Click);
            this.puMenuMainJoinSections.Name = "puMenuMainJoinSections";
            this.puMenuMainJoinSections.Text = "Join Sections";
            this.puMenuMainJoinSections.Click += new System.EventHandler(this.PuMenuMainJoinSections_Click);
            this.puMenuMainShowSectionMeasurements.Name = "puMenuMainShowSectionMeasurements";
            this.puMenuMainShowSectionMeasurements.Text = "Show Section Measurements";
            this.puMenuMainShowSectionMeasurements.Click += new System.EventHandler(this.showSectionMeasurementsToolStripMenuItem_Click);
            this.translateLatToObsToolStripMenuItem.Name = "translateLatToObsToolStripMenuItem";
            this.translateLatToObsToolStripMenuItem.Text = "Move to connection";
            this.translateLatToObsToolStripMenuItem.Click += new System.EventHandler(this.TranslateLateralToConnection);
            this.puMenuMainPlaceStartNode.Name = "puMenuMainPlaceStartNode";
            this.puMenuMainPlaceStartNode.Text = "Place start node";
            this.puMenuMainPlaceStartNode.Click += new System.EventHandler(this.PuMenuMainPlaceStartNode_Click);
            this.puMenuMainRotateAll.Name = "puMenuMainRotateAll";
            this.puMenuMainRotateAll.Text = "Rotate All";
            this.puMenuMainRotateAll.Click += new System.EventHandler(this.PuMenuMainRotateAll_Click);
            this.puMenuMainShiftAll.Name = "puMenuMainShiftAll";
            this.puMenuMainShiftAll.Text = "Shift All";
            this.puMenuMainShiftAll.Click += new System.EventHandler(this.PuMenuMainShiftAll_Click);
            this.puMenuMainScaleImage.Name = "puMenuMainScaleImage";
            this.puMenuMainScaleImage.Text = "Scale image layer";
            this.puMenuMainScaleImage.Click += new System.EventHandler(this.PuMenuMainScaleImage_Click);
            puMenuMainUndo.Name = "puMenuMainUndo";
            puMenuMainUndo.Text = "Undo";
            puMenuMainUndo.Click += new System.EventHandler(this.UndoClick);
            puMenuMainRedo.Name = "puMenuMainRedo";
            puMenuMainRedo.Text = "Redo";
            puMenuMainRedo.Click += new System.EventHandler(this.RedoClick);
            // 
            // puLegend
            // 
            this.puLegend.Items.AddRange(new ToolStripItem[] {
                this.puLegendshowProperties, this.puLegendShowData, this.puLegendResetManholes, this.puLegendSaveData,
                this.puLegendReimportLayer, this.puLegendLayerTop, this.puLegendLayerUp, this.puLegendLayerDown,
                this.puLegendLayerBottom, this.puLegendremoveLayer, this.setJoinsToolStripMenuItem, this.puLegendthemeToWinCan,
                this.resetThemeToolStripMenuItem, this.saveThemeToolStripMenuItem, this.saveThemeForAllToolStripMenuItem,
                this.loadThemeToolStripMenuItem, this.loadThemeForAllToolStripMenuItem, this.puLegendSaveAsDefaultTheme});
            this.puLegend.Name = "puLegend";
            this.puLegend.Opening += new System.ComponentModel.CancelEventHandler(this.LegendContextMenuOpening);
            this.puLegendshowProperties.Name = "puLegendshowProperties";
            this.puLegendshowProperties.Text = "Show Properties";
            this.puLegendshowProperties.Click += new System.EventHandler(this.MenuLayerShowProps_Click);
            this.puLegendShowData.Name = "puLegendShowData";
            this.puLegendShowData.Text = "Show Data";
            this.puLegendShowData.Click += new System.EventHandler(this.MenuLayerData_Click);
            this.puLegendResetManholes.CheckOnClick = true;
            this.puLegendResetManholes.Name = "puLegendResetManholes";
            this.puLegendResetManholes.Text = "Show Original Coordinates";
            this.puLegendResetManholes.Click += new System.EventHandler(this.resetManholesToolStripMenuItem_Click);
            this.puLegendSaveData.Name = "puLegendSaveData";
            this.puLegendSaveData.Text = "Save Data";
            this.puLegendSaveData.Click += new System.EventHandler(this.PuLegendSaveData_Click);
            this.puLegendReimportLayer.Name = "puLegendReimportLayer";
            this.puLegendReimportLayer.Text = "Reimport with correct coordinate system";
            this.puLegendReimportLayer.Click += new System.EventHandler(this.PuLegendReimportLayer_Click);
            this.puLegendLayerTop.Name = "puLegendLayerTop";
            this.puLegendLayerTop.Text = "Layer Top";
            this.puLegendLayerTop.Click += new System.EventHandler(this.MenuLayerTop_Click);
            this.puLegendLayerUp.Name = "puLegendLayerUp";
            this.puLegendLayerUp.Text = "Layer Up";
            this.puLegendLayerUp.Click += new System.EventHandler(this.MenuLayerUp_Click);
            this.puLegendLayerDown.Name = "puLegendLayerDown";
            this.puLegendLayerDown.Text = "Layer Down";
            this.puLegendLayerDown.Click += new System.EventHandler(this.MenuLayerDown_Click);
            this.puLegendLayerBottom.Name = "puLegendLayerBottom";
            this.puLegendLayerBottom.Text = "Layer Bottom";
            this.puLegendLayerBottom.Click += new System.EventHandler(this.MenuLayerBottom_Click);
            this.puLegendremoveLayer.Name = "puLegendremoveLayer";
            this.puLegendremoveLayer.Text = "Remove Layer";
            this.puLegendremoveLayer.Click += new System.EventHandler(this.RemoveLayerClick);
            this.setJoinsToolStripMenuItem.Name = "setJoinsToolStripMenuItem";
            this.setJoinsToolStripMenuItem.Text = "Set Joins";
            this.setJoinsToolStripMenuItem.Click += new System.EventHandler(this.MenuLayerShowJoins_Click);
            this.puLegendthemeToWinCan.Name = "puLegendthemeToWinCan";
            this.puLegendthemeToWinCan.Text = "Theme to WinCan";
            this.puLegendthemeToWinCan.Click += new System.EventHandler(this.themeToWinCanToolStripMenuItem_Click);
            this.resetThemeToolStripMenuItem.Name = "resetThemeToolStripMenuItem";
            this.resetThemeToolStripMenuItem.Text = "Reset Theme";
            this.resetThemeToolStripMenuItem.Click += new System.EventHandler(this.ResetThemeToolStripMenuItem_Click);
            this.saveThemeToolStripMenuItem.Name = "saveThemeToolStripMenuItem";
            this.saveThemeToolStripMenuItem.Text = "Save Theme";
            this.saveThemeToolStripMenuItem.Click += new System.EventHandler(this.saveThemeToolStripMenuItem_Click);
            this.saveThemeForAllToolStripMenuItem.Name = "saveThemeForAllToolStripMenuItem";
            this.saveThemeForAllToolStripMenuItem.Text = "Save Themes For All";
            this.saveThemeForAllToolStripMenuItem.Click += new System.EventHandler(this.saveThemeForAllToolStripMenuItem_Click);
            this.loadThemeToolStripMenuItem.Name = "loadThemeToolStripMenuItem";
            this.loadThemeToolStripMenuItem.Text = "Load Theme";
            this.loadThemeToolStripMenuItem.Click += new System.EventHandler(this.loadThemeToolStripMenuItem_Click);
            this.loadThemeForAllToolStripMenuItem.Name = "loadThemeForAllToolStripMenuItem";
            this.loadThemeForAllToolStripMenuItem.Text = "Load Themes For All";
            this.loadThemeForAllToolStripMenuItem.Click += new System.EventHandler(this.loadThemeForAllToolStripMenuItem_Click);
            this.puLegendSaveAsDefaultTheme.Name = "puLegendSaveAsDefaultTheme";
            this.puLegendSaveAsDefaultTheme.Text = "Save as Default Theme";
            this.puLegendSaveAsDefaultTheme.Click += new System.EventHandler(this.saveAsDefaultThemeToolStripMenuItem_Click);
            // 
            // puMenuCalibration
            // 
            this.puMenuCalibration.Items.AddRange(new ToolStripItem[] { this.resetCalibrationToolStripMenuItem, this.cancelCalibrationToolStripMenuItem });
            this.puMenuCalibration.Name = "puMenuCalibration";
            this.resetCalibrationToolStripMenuItem.Name = "resetCalibrationToolStripMenuItem";
            this.resetCalibrationToolStripMenuItem.Text = "Reset Calibration";
            this.resetCalibrationToolStripMenuItem.Click += new System.EventHandler(this.ResetCalibrationClick);
            this.cancelCalibrationToolStripMenuItem.Name = "cancelCalibrationToolStripMenuItem";
            this.cancelCalibrationToolStripMenuItem.Text = "Cancel Calibration";
            this.cancelCalibrationToolStripMenuItem.Click += new System.EventHandler(this.CancelCalibrationClick);
            // 
            // MainForm_Ribbon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.GISViewer);
            this.Controls.Add(this._Form1_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._Form1_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._Form1_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this.ultraStatusBar);
            this.Controls.Add(this._Form1_Toolbars_Dock_Area_Top);
            this.Name = "MainForm_Ribbon";
            this.Text = "ValvaRia Map";
            this.Activated += new System.EventHandler(this.MainForm_Ribbon_Activated);
            this.FormClosing += new FormClosingEventHandler(this.RibbonFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.tlbrManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            this.statusBarMenuStrip.ResumeLayout(false);
            this.puMenuEdit.ResumeLayout(false);
            this.puMenuMain.ResumeLayout(false);
            this.puLegend.ResumeLayout(false);
            this.puMenuCalibration.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
