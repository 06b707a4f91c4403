/*
 * Builds the main map window and links its parts together when it is constructed. The constructor
 * creates the shared settings object and the GIS viewer wrapper. It then gives that wrapper
 * references to the minimap, shape-info, GPS, network and output-extent controls, the status strip
 * items and the context menus, and gives several controls a reference back to the wrapper. After
 * that it applies command-line switches, closes the splash screen, starts the timer and sets every
 * menu, toolbar and status caption through CDLAB.Core.Translation.Txt. The order matters: controls
 * exist only after InitializeComponent, and the viewer wrapper must exist before anything is given
 * a reference to it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using CDLAB.MapExport.Plugin;
using Infragistics.Win.UltraWinDock;

namespace PeldeVex {
    public partial class MainForm : Form {
        /// <summary>
        /// Public, so other classes holding this form can reach the viewer wrapper. It is assigned
        /// once in the constructor and stays null until then.
        /// </summary>
        public MAPVXGisViewer       m_MAPVXGISViewer;

        /// <summary>
        /// Created last in the wiring block, after the viewer wrapper and its context menus are in
        /// place, because its constructor receives the legend, the viewer wrapper and the dock
        /// manager.
        /// </summary>
        private WinCan_Layer        m_WinCan_Layer;
        /// <summary>
        /// The constructor sets this to null explicitly and never assigns a server object, so any
        /// code that uses it must handle null.
        /// </summary>
        private WinCan_InterprocessServer       m_Server;
        /// <summary>
        /// One settings instance is shared: it is created before the controls and passed into the
        /// viewer wrapper, so both work from the same object.
        /// </summary>
        private WinCan_Settings     m_WinCanSettings;
        
        /// <summary>
        /// Order inside the constructor: settings first, then the designer controls, then the pane
        /// closing, the viewer wiring, the command-line switches, the splash and focus handling,
        /// the timer, and finally the captions.
        /// </summary>
        public MainForm() {
            m_Server = null;
            m_WinCanSettings = new WinCan_Settings();
            
            // Every statement below refers to designer-created controls, so this call has to come
            // first; moving any of them above it would dereference null fields.
            InitializeComponent();

            // Closing these five panes makes them start hidden, but the controls are still created
            // and are wired to the viewer below. Only their panes are closed, so they can be shown
            // again without rebuilding any links.
            ultraDockManager1.PaneFromControl(networkControl1).Close();
            ultraDockManager1.PaneFromControl(gpsControl1).Close();
            ultraDockManager1.PaneFromControl(outputExtentControl1).Close();
            ultraDockManager1.PaneFromControl(miniMapControl1).Close();
            ultraDockManager1.PaneFromControl(shapeInfoControl1).Close();

            // The wrapper gets the form, the legend control, the map control and the shared
            // settings. The assignments after it add further links, some one-way and some two-way,
            // so both sides of a pair must be set before either one is used.
            m_MAPVXGISViewer = new MAPVXGisViewer(this, GISLegend, GISViewer, m_WinCanSettings);
            // The minimap and the viewer wrapper each hold a reference to the other; this line and
            // the next set both directions.
            m_MAPVXGISViewer.m_MiniMap = miniMapControl1;
            miniMapControl1.m_GisViewer = m_MAPVXGISViewer;
            // The three status strip items and the toolbar text box are handed to the wrapper. The
            // captions set at the end of the constructor are therefore only the initial texts of
            // objects the wrapper also holds.
            m_MAPVXGISViewer.m_StatusLabel = statusLabel;
            m_MAPVXGISViewer.m_StatusCoord = statusCoord;
            m_MAPVXGISViewer.m_StatusMode = statusMode;
            m_MAPVXGISViewer.m_MeasurementTextContainer = toolStripTextBox1;

            // The shape-info control and the wrapper are linked in both directions. The GPS
            // control receives only a one-way reference, through its gis field.
            shapeInfoControl1.m_MAPVXGisViewer = m_MAPVXGISViewer;
            m_MAPVXGISViewer.m_InfoControl = shapeInfoControl1;
            gpsControl1.gis = m_MAPVXGISViewer;

            // The network control gets both the wrapper and this form, so it can reach form
            // members as well as the map.
            networkControl1.m_MAPVXGisViewer = m_MAPVXGISViewer;
            networkControl1.m_ParentForm = this;

            m_MAPVXGISViewer.m_OutputExtentControl = outputExtentControl1;
            outputExtentControl1.m_MAPVXGISViewer = m_MAPVXGISViewer;
            // m_OutputExtent is read only after the wrapper is constructed. Placing this line
            // before the wrapper is created would fail, because the wrapper field would still be
            // null.
            outputExtentControl1.m_currentextent = m_MAPVXGISViewer.m_OutputExtent;

            

            // The edit, main and split popup menus are given to the wrapper so it holds them for
            // the map.
            m_MAPVXGISViewer.m_ContexMenuStripEdit = puMenuEdit;
            m_MAPVXGISViewer.m_ContexMenuStripMain = puMenuMain;
            m_MAPVXGISViewer.m_ContexMenuStripSplit = puMenuSplit;
            m_WinCan_Layer = new WinCan_Layer(GISLegend, m_MAPVXGISViewer, ultraDockManager1);

            // This must come after the wiring and before the wheel hookup below.
            this.ActiveControl = GISViewer; // important! Align mouse wheel with form focus
            
            // The wheel handler is attached to the form, not to the map control. Together with the
            // focus set just above, this sends wheel input on the form to GISViewer_MouseWheel.
            this.MouseWheel += new MouseEventHandler(GISViewer_MouseWheel); // wheel event

            // Element 0 of GetCommandLineArgs is the program path, so the array always has at
            // least one entry.
            string[] parameters = Environment.GetCommandLineArgs();

            #region ### Command line parameters

            // The check for more than one entry skips the loop when only the program path is
            // present. Inside the loop the path is also visited and falls through to the default
            // case. Matching is exact and case-sensitive. For example, "app.exe /M /L" maximizes
            // the window and hides the legend, while "/m" is ignored. A repeated switch simply
            // repeats the same assignment.
            if (parameters.Count() > 1) {
                foreach (string parameter in parameters) {
                    switch (parameter) {
                        case "/N":
                            // Ticking the checkbox in code has the same effect as a user ticking
                            // it, including any handler bound to it.
                            networkControl1.cbReceiveMessages.Checked = true;
                            break;
                        case "/M":
                            this.WindowState = FormWindowState.Maximized;
                            break;
                        case "/L":
                            // do not load/display legend at startup
                            ultraDockManager1.PaneFromControl(GISLegend).Close();
                            break;
                        default:
                            break;
                    }
                }
            }
            #endregion

            // The splash is closed only after all wiring and command-line handling are done, so
            // the window is fully set up before it is activated, raised and focused on the next
            // lines.
            PeldeVex.Forms.SplashScreen.CloseSplash();
            this.Activate();
            this.BringToFront();
            this.Focus();

            // The timer is started before the captions are assigned. The Tick handler is not part
            // of this constructor.
            timer1.Start();

            //setting context menue
            showPropertiesToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "Open_properties", "Properties");
            // Each caption comes from Translation.Txt with the section "Map", a key and a literal
            // text. Items that share a key always show the same text. For example, "MI_Select" is
            // used for the Select toolbar, selectToolStripMenuItem and menuSelect, and
            // "Layer_Remove" for three remove entries.
            puLegendShowData.Text = CDLAB.Core.Translation.Txt("Map", "Show_info", "info");
            puLegendSaveData.Text = CDLAB.Core.Translation.Txt("Map", "Save_layer", "save");
            puLegendLayerUp.Text = CDLAB.Core.Translation.Txt("Map", "Layer_Up", "Up");
            puLegendLayerDown.Text = CDLAB.Core.Translation.Txt("Map", "Layer_Down", "Down");
            removeLayerToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "Layer_Remove", "Delete");
            // These popup entries (accept, add, delete and reset section, undo, redo) use the same
            // keys as the matching Shape menu items further down, so both places show the same
            // wording.
            contextMenuEndEdit.Text = CDLAB.Core.Translation.Txt("Map", "End_edit", "Accept");
            contextMenuAddPart.Text = CDLAB.Core.Translation.Txt("Map", "Add_section", "Add");
            contextMenuDeletePart.Text = CDLAB.Core.Translation.Txt("Map", "Delete_section", "Delete");
            contextMenuRevertShape.Text = CDLAB.Core.Translation.Txt("Map", "Reset_section", "Reset");

            contextMenuUndo.Text = CDLAB.Core.Translation.Txt("Map", "Undo_editing", "Undo");
            contextMenuRedo.Text = CDLAB.Core.Translation.Txt("Map", "Redo_editing", "Redo");
            // From here the main menu bar is captioned in menu order: File, Edit, View, Toolbars,
            // Select, Layer, Shape, Tools and Help.
            fileToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_File", "File");
            menuNewProject.Text = CDLAB.Core.Translation.Txt("Map", "MI_New_project", "New");
            menuOpenProject.Text = CDLAB.Core.Translation.Txt("Map", "MI_Open_project", "Open");
            menuSaveProject.Text = CDLAB.Core.Translation.Txt("Map", "MI_Save_project", "Save");
            // "Save as" uses its own key, MI_Save_project_as, but its literal is "Save", the same
            // literal as the item above; the two can only differ through the key.
            menuSaveProjectAs.Text = CDLAB.Core.Translation.Txt("Map", "MI_Save_project_as", "Save");
            saveLayoutInProjectToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_add_layout_to_project", "Save layout in project");
            menuAddData.Text = CDLAB.Core.Translation.Txt("Map", "MI_Add_data", "Add data...");
            menuPrint.Text = CDLAB.Core.Translation.Txt("Map", "MI_Print", "Print");
            menuProjection.Text = CDLAB.Core.Translation.Txt("Map", "MI_Projection", "Projection");
            menuExit.Text = CDLAB.Core.Translation.Txt("Map", "MI_Exit", "Exit");
            menuCut.Text = CDLAB.Core.Translation.Txt("Map", "MI_Cut", "Cut");
            cutToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Cut_object", "Cut object");
            menuCopy.Text = CDLAB.Core.Translation.Txt("Map", "EPM_Copy", "Copy");
            menuPaste.Text = CDLAB.Core.Translation.Txt("Map", "EPM_Paste", "Paste");
            viewToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_View", "View");
            menuProjectExtent.Text = CDLAB.Core.Translation.Txt("Map", "MI_View_project_extent", "Project extent");
            menuLayerExtent.Text = CDLAB.Core.Translation.Txt("Map", "MI_View_layer_extent", "Layer extent");
            menuSelectedExtent.Text = CDLAB.Core.Translation.Txt("Map", "MI_View_selection", "Selection");
            menuPreviousExtent.Text = CDLAB.Core.Translation.Txt("Map", "MI_View_previous_extent", "Previous extent");
            menuNextExtent.Text = CDLAB.Core.Translation.Txt("Map", "See_next_position", "Next");
            menu3D.Text = CDLAB.Core.Translation.Txt("Map", "MI_3D", "3D");
            // The toolbar-visibility entries share keys with other menus; tsToolbarEdit uses the
            // EPM_Cut key and tsToolbarExtent uses MI_View.
            toolbasrsToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Toolbars", "Toolbars");
            tsToolbarMain.Text = CDLAB.Core.Translation.Txt("Map", "Main_menu", "File");
            tsToolbarSelect.Text = CDLAB.Core.Translation.Txt("Map", "MI_Select", "Select");
            tsToolbarEdit.Text = CDLAB.Core.Translation.Txt("Map", "EPM_Cut", "Cut");
            tsToolbarExtent.Text = CDLAB.Core.Translation.Txt("Map", "MI_View", "View");
            tsToolbarNavigation.Text = CDLAB.Core.Translation.Txt("Map", "TB_Tools", "Tools");
            tsToolbarMeasure.Text = CDLAB.Core.Translation.Txt("Map", "MI_Measurement", "Measurement");
            legendToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Legend", "Legend");
            selectToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Select", "Select");
            menuSelect.Text = CDLAB.Core.Translation.Txt("Map", "MI_Select", "Select");
            menuSelectbyPoint.Text = CDLAB.Core.Translation.Txt("Map", "MI_Select_by_point", "By point");
            menuSelectbyRectangle.Text = CDLAB.Core.Translation.Txt("Map", "MI_Select_rectangle", "By rectangle");
            menuSelectbyCircle.Text = CDLAB.Core.Translation.Txt("Map", "MI_Select_circle", "By circle");
            menuSelectbyPolygon.Text = CDLAB.Core.Translation.Txt("Map", "MI_Select_polygon", "By polygon");
            menuSelectByAttribute.Text = CDLAB.Core.Translation.Txt("Map", "MI_By_attribute", "By attribute...");
            menuClearSelection.Text = CDLAB.Core.Translation.Txt("Map", "MI_Clear_selection", "Clear selection");
            menuInvertSelection.Text = CDLAB.Core.Translation.Txt("Map", "MI_Invert_selection", "Invert selection");
            // Layer menu captions, including the new-memory-layer submenu with its Point, Line and
            // Polygon entries.
            layerToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Layer", "Layer");
            menuLayerAdd.Text = CDLAB.Core.Translation.Txt("Map", "Layer_add", "Add layer...");
            menuLayerRemove.Text = CDLAB.Core.Translation.Txt("Map", "Layer_Remove", "Delete");
            menuLayerInternet.Text = CDLAB.Core.Translation.Txt("Map", "Layer_vector_tiles", "Bing tiles");
            menuLayerSaveProps.Text = CDLAB.Core.Translation.Txt("Map", "Save_layer_properties_file", "Save properties");
            menuLayerLoadProps.Text = CDLAB.Core.Translation.Txt("Map", "Load_layer_properties_file", "Load properties");
            menuLayerShowProps.Text = CDLAB.Core.Translation.Txt("Map", "Show_layer_properties_file", "Show properties");
            menuLayerUp.Text = CDLAB.Core.Translation.Txt("Map", "Layer_Up", "Up");
            menuLayerDown.Text = CDLAB.Core.Translation.Txt("Map", "Layer_Down", "Down");
            menuLayerData.Text = CDLAB.Core.Translation.Txt("Map", "Layer_data", "Cable table");
            menuLayerBulk.Text = CDLAB.Core.Translation.Txt("Map", "Layer_bulk", "Edit");
            menuLayerNew.Text = CDLAB.Core.Translation.Txt("Map", "Layer_new", "New memory layer");
            pointToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "Point", "Point");
            lineToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "Line", "Line");
            polygonToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "Polygon", "Polygon");
            menuLayerRestructure.Text = CDLAB.Core.Translation.Txt("Map", "Restructure_layer", "Repair");
            revertChangesToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Revert_changes", "Revert changes");
            exportToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Export", "Export");
            menuExportDXF.Text = CDLAB.Core.Translation.Txt("Map", "MI_Export_to_dxf_and_dgn", "Export to DXF/DGN");
            // Shape menu captions, covering editing, snapping, section handling, undo and redo,
            // merge, split and buffer.
            menuShape.Text = CDLAB.Core.Translation.Txt("Map", "MI_Shape", "Shape");
            menuShapeEdit.Text = CDLAB.Core.Translation.Txt("Map", "EPM_Edit", "Edit");
            menuShapeEndEdit.Text = CDLAB.Core.Translation.Txt("Map", "End_edit", "Accept");
            menuShapeNew.Text = CDLAB.Core.Translation.Txt("Map", "Shape_new", "New");
            menuShapeOptions.Text = CDLAB.Core.Translation.Txt("Map", "MI_Shape_options", "Options");
            menuSnapToPoint.Text = CDLAB.Core.Translation.Txt("Map", "MI_Snap_to_vertex", "Snap to vertex");
            menuSnapToLine.Text = CDLAB.Core.Translation.Txt("Map", "MI_Snap_to_line", "Snap to line");
            menuAfterActivePoint.Text = CDLAB.Core.Translation.Txt("Map", "MI_New_vertex", "New vertex by icon");
            menuShapeAddPart.Text = CDLAB.Core.Translation.Txt("Map", "Add_section", "Add");
            menuShapeDeletePart.Text = CDLAB.Core.Translation.Txt("Map", "Delete_section", "Delete");
            menuShapeRevert.Text = CDLAB.Core.Translation.Txt("Map", "Reset_section", "Reset");
            menuShapeDelete.Text = CDLAB.Core.Translation.Txt("Map", "Shape_delete", "Delete");
            menuUndoEdit.Text = CDLAB.Core.Translation.Txt("Map", "Undo_editing", "Undo");
            menuRedoEdit.Text = CDLAB.Core.Translation.Txt("Map", "Redo_editing", "Redo");
            menuShapeUnion.Text = CDLAB.Core.Translation.Txt("Map", "Union_shapes", "Merge objects");
            menuShapeSplit.Text = CDLAB.Core.Translation.Txt("Map", "Split_shapes", "Split object");
            menuShapeBuffer.Text = CDLAB.Core.Translation.Txt("Map", "MI_buffer", "Buffer");
            // The Tools menu, including its WinCAN-related entries and the Help entries.
            toolsToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Tools", "Tools");
            menuOptions.Text = CDLAB.Core.Translation.Txt("Map", "MI_Options", "Options");
            unitsToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Map_unit", "Map units");
            // These two literals are in German while the surrounding ones are in English; the text
            // they produce depends on the keys WinCAN_Extras and WinCAN_FindObject.
            wincanExtrasToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "WinCAN_Extras", "Wincan projekt am aktuellen Standort entdecken");
            findObjectInWincanToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "WinCAN_FindObject", "WinCAN-Schacht am Kartenstandort finden");
            pictureModeForPipesToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "WinCAN_PictureMode", "Picture Mode");
            startWincanServerToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "StartWincanServer", "Start WinCAN Server");
            findSectionsToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "WinCAN_FindSections", "Find all sections within current extent");
            attributeMappingToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Attribute_mapping", "Attribute mapping");
            transferToWinCanToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "MI_Transfer_changes_to_WinCAN", "Transfer changes to WinCAN");
            helpToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "TT_Manual", "Manual");
            manualToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "TT_Manual", "Manual");
            menuAbout.Text = CDLAB.Core.Translation.Txt("Map", "MI_About_WinCan", "About");
            tsCustomShortcuts.Text = CDLAB.Core.Translation.Txt("Map", "MI_Assign_customized_shortcuts", "Assign shortcuts");
            tsSetWincanPosition.Text = CDLAB.Core.Translation.Txt("Map", "MI_Set_WinCAN_Position", "Set medium position within WinCAN-Start project");
            // statusLabel and statusMode are the same objects given to the viewer wrapper earlier,
            // so these texts are only their starting values.
            statusBar1.Text = CDLAB.Core.Translation.Txt("Map", "Status", "Status");
            statusLabel.Text = CDLAB.Core.Translation.Txt("Map", "M_ready", "Ready");
            statusMode.Text = CDLAB.Core.Translation.Txt("Map", "Sketching", "Select");
            // Toolbar button captions. Several reuse menu keys, for example MI_New_project,
            // MI_Open_project and MI_Add_data, with different literals.
            tbNewProject.Text = CDLAB.Core.Translation.Txt("Map", "MI_New_project", "New project");
            tbOpenProject.Text = CDLAB.Core.Translation.Txt("Map", "MI_Open_project", "Open");
            tbAddLayer.Text = CDLAB.Core.Translation.Txt("Map", "MI_Add_data", "Add layer");
            tbRemoveLayer.Text = CDLAB.Core.Translation.Txt("Map", "Layer_Remove", "Delete");
            menuSaveData.Text = CDLAB.Core.Translation.Txt("Map", "Save_as", "Save");
            // The open-file dialog gets its title here, not a Text property.
            openFileDialog1.Title = CDLAB.Core.Translation.Txt("Map", "M_OpenProject", "Open a project file");
            tbFullExtent.Text = CDLAB.Core.Translation.Txt("Map", "TI_FullExtent", "Full extent");
            tbLayerExtent.Text = CDLAB.Core.Translation.Txt("Map", "TI_LayerExtent", "Layer extent");
            tbSelectedExtent.Text = CDLAB.Core.Translation.Txt("Map", "TI_SelectedExtent", "Selection");
            tbGotoXY.Text = CDLAB.Core.Translation.Txt("Map", "WinCAN_Gotoxy", "Goto");
            tbSelect.Text = CDLAB.Core.Translation.Txt("Map", "TI_Select", "Select");
            tbSelectLocalize.Text = CDLAB.Core.Translation.Txt("Map", "TT_By_point", "Select");
            tbSelectPoint.Text = CDLAB.Core.Translation.Txt("Map", "TT_Draw_a_point", "By point");
            tbSelectRectangle.Text = CDLAB.Core.Translation.Txt("Map", "TI_Select_rectangle", "By rectangle");
            tbSelectCircle.Text = CDLAB.Core.Translation.Txt("Map", "MI_By_circle", "By circle");
            tbSelectPolygon.Text = CDLAB.Core.Translation.Txt("Map", "TI_Select_polygon", "By polygon");
            tbClearSelection.Text = CDLAB.Core.Translation.Txt("Map", "TI_ClearSelection", "Clear selection");
            tbIdentify.Text = CDLAB.Core.Translation.Txt("Map", "TI_Identify", "Identify");
            tbGPS.Text = CDLAB.Core.Translation.Txt("Map", "GPS_Position", "GPS");
            tbWinCanNetwork.Text = CDLAB.Core.Translation.Txt("Map", "Title", "Communication with other program instances");
            // The literal for the measure button is German while its neighbours are English.
            tbMeasureLine.Text = CDLAB.Core.Translation.Txt("Map", "TI_Measurement", "Strecke messen");
            tsOutputExtent.Text = CDLAB.Core.Translation.Txt("Map", "Output_extend_Control", "Output extent control");
            toolStripButton1.Text = CDLAB.Core.Translation.Txt("Map", "TT_Show_map_in_Google_teraserver", "Show in google");
            copyToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "EPM_Copy", "Copy");
            pasteToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "EPM_Paste", "Paste");
            splitShapesToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "Split", "Split object");
            cancelToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "Cancel", "Cancel");
            continueDrawingToolStripMenuItem.Text = CDLAB.Core.Translation.Txt("Map", "Continue_drawing", "Continue drawing");
            tbZoom.Text = CDLAB.Core.Translation.Txt("Map", "MI_Zoom", "Zoom");
            tbPan.Text = CDLAB.Core.Translation.Txt("Map", "MI_Pan", "Pan");
            tbRotate.Text = CDLAB.Core.Translation.Txt("Map", "MI_Rotate", "Rotate");
            tbPreviousExtent.Text = CDLAB.Core.Translation.Txt("Map", "MI_View_previous_extent", "Previous extent");
            tbNextExtent.Text = CDLAB.Core.Translation.Txt("Map", "See_next_position", "Next");
            tbDraw.Text = CDLAB.Core.Translation.Txt("Map", "TI_Draw", "Draw");
            tbEditShape.Text = CDLAB.Core.Translation.Txt("Map", "EPM_Edit", "Edit");
            tbDrawPoint.Text = CDLAB.Core.Translation.Txt("Map", "TI_DrawPoints", "Point");
            tbDrawLine.Text = CDLAB.Core.Translation.Txt("Map", "TI_DrawLine", "Line");
            tbDrawPolygon.Text = CDLAB.Core.Translation.Txt("Map", "TI_DrawPolygon", "Polygon");
            // tbSplitByLine uses the same "Polygon" key as the Polygon entries of the new-layer
            // menu, so it shows that same caption.
            tbSplitByLine.Text = CDLAB.Core.Translation.Txt("Map", "Polygon", "Polygon");
            // For the snap-layer combo box only the tooltip is set, because the box's own text
            // area is used for its selection rather than for a caption.
            tsComboSnapLayers.ToolTipText = CDLAB.Core.Translation.Txt("Map", "MI_Snap_to_specific_layer", "Snap to vertex to lines in specific layer");
            // This is the last caption. Any new control that needs a caption has to be added to
            // this block by hand.
            tsRotateSection.Text = CDLAB.Core.Translation.Txt("Map", "TI_RotateSection", "Rotation");
        }
    }
}
