/*
 * Translates ribbon tool keys into actions on the map viewer, its dock panes and its layers.
 * ToolClick handles command-style keys: it logs the key, ends a pending rauschCalibration, then
 * runs the action for that key in a switch, and hands any key it does not recognise to the custom
 * menu tools. ButtonStateClicked handles toggle buttons: it turns each checked state into an
 * ExtendedViewerMode on MAPVXGisViewer and turns each unchecked state back into gisUserDefined, so
 * m_ExtendedMode is the state the two methods share. SnapLogic copies the snap toolbar state onto
 * both the editor and the viewer, and ToggleDockablePane cycles a pane through hidden, visible and
 * selected. ImportShapesToTatukProject runs the shape import dialog and then offers to open the
 * project it created.
 */
using System.IO;
using System.Drawing;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;

using PeldeVex.Classes;
using CDLAB.Core;
using CDLAB.Core.UI;
using CDLAB.Core.UI.MessageDialogs;
using CDLAB.WinCan.SDK.GIS;
using PeldeVex.Features.MenuTools;
using PeldeVex.Forms;

using CDLAB.GISValidator;


namespace PeldeVex
{
    /// <summary>
    /// Ribbon-based main form for WinCanMap Viewer.
    /// </summary>
    public partial class MainForm_Ribbon : Form
    {

        #region Events

        /// <summary>
        /// Logging and the calibration check run before the switch for every key, including keys
        /// that only a custom menu tool understands. A string switch compares ordinally, so keys
        /// must match exactly, including case. Keys that match no case go to the default branch,
        /// where each entry of _customMenuTools is offered the key in order until one returns true.
        /// If none accepts the key, the click does nothing.
        /// </summary>
        private void ToolClick(string toolKey)
        {

            #region Logger
            this._logger?.Info($"Invoke tool '{toolKey}' to execute");
            #endregion

            // Any key except the six snap keys ends rauschCalibration before the new action
            // starts, so snap settings can be changed while calibration keeps running.
            CancelCalibrationIfPending(toolKey);

            switch (toolKey)
            {
                #region File

                case "FILE_NEW_PROJECT":
                    // The click handlers get null for both sender and event args, so none of them
                    // may read those arguments.
                    NewProject_Click(null, null);
                    break;

                case "FILE_OPEN_PROJECT":
                    OpenProject_Click(null, null);
                    break;

                case "FILE_SAVE_PROJECT":
                    menuSaveProject_Click(null, null);
                    break;

                case "FILE_SAVE_PROJECT_AS":
                    menuSaveProjectAs_Click(null, null);
                    break;

                case "FILE_SETTINGS":
                    MAPVXGisViewer.ShowSettings();
                    break;

                case "FILE_PRINT":
                    // When the viewer is empty, the print case does nothing and shows no message.
                    if (!MAPVXGisViewer.GISViewer.IsEmpty)
                    {
                        // The using block disposes the print form once its modal dialog has
                        // closed.
                        using (var printform = new PeldeVex.Forms.PrintForm(MAPVXGisViewer, GISLegend, tgiS_ControlScale1, miniMapControl1.MiniMap, m_WinCanSettings))
                        {
                            printform.ShowDialog();
                        }
                    }
                    break;

                case "FILE_PROJECTION":
                    menuProjection_Click(null, null);
                    break;

                case "FILE_EXIT":
                    Close();
                    break;

                #endregion

                #region Home

                case "HOME_LAYER":
                    // PaneFromControl finds the dock pane that hosts the legend, and
                    // ToggleDockablePane then moves it on by one state.
                    ToggleDockablePane(dockManager.PaneFromControl(GISLegend));
                    break;

                #endregion

                #region Layer

                case "LAYER_ADD":
                    // AddLayers reports whether anything was added. Only then are the snapping
                    // layers recomputed, the legend set to the last item in the viewer's list, and
                    // LayerExtent called.
                    if (WinCanLayer.AddLayers())
                    {
                        SetSnappingLayers();
                        // With zero items the index Count - 1 would be -1, so the legend is
                        // assigned only when at least one item exists.
                        if (GISViewer.Items.Count > 0)
                        {
                            GISLegend.GIS_Layer = (TatukGIS.NDK.TGIS_Layer)GISViewer.Items[GISViewer.Items.Count - 1];
                        }

                        WinCanLayer.LayerExtent();
                    }
                    break;

                case "LAYER_ADD_FROM_ISYBAU_2006":
                    m_WinCan_Isybau.AddIsybau2006Layer();
                    break;

                case "LAYER_ADD_FROM_ISYBAU_2013":
                    m_WinCan_Isybau.AddIsybau2013Layer();
                    break;

                case "LAYER_REMOVE":
                    // The null-conditional gives a null caption when no selection layer is set,
                    // and that null is passed to UnloadData.
                    GISDataLinker.UnloadData(this.MAPVXGisViewer.SelectionLayer?.Caption); // before removing data the data panel may look if there have been changes to the geometry
                    // CloseLayer is called on WinCanLayer.m_Layer with true. When it returns
                    // false, nothing after it runs: 3D view, snapping, legend and redraw are all
                    // left as they were.
                    if (WinCanLayer.CloseLayer(WinCanLayer.m_Layer, true))
                    {
                        GISViewer.View3D = false;
                        SetSnappingLayers();
                        // The legend falls back to the last remaining item. When no layer is left,
                        // both the legend and the selection layer are cleared so neither one
                        // points at the closed layer.
                        if (GISViewer.Items.Count > 0)
                        {
                            GISLegend.GIS_Layer = (TatukGIS.NDK.TGIS_Layer)GISViewer.Items[GISViewer.Items.Count - 1];
                        }
                        else
                        {
                            GISLegend.GIS_Layer = null;
                            this.MAPVXGisViewer.SelectionLayer = null;
                        }

                        // The whole map is invalidated because the set of layers has changed.
                        GISViewer.InvalidateWholeMap();
                    }
                    break;

                case "LAYER_ADD_VIVAX_CSV":
                    // The Vivax CSV and API imports do not report success, so snapping layers are
                    // recomputed every time, unlike LAYER_ADD.
                    WinCanLayer.AddVivaxCSVLayer();
                    SetSnappingLayers();
                    break;

                case "LAYER_ADD_VIVAX_API":
                    WinCanLayer.AddVivaxLayerFromApi();
                    SetSnappingLayers();
                    break;

                case "SAVE_LAYOUT_PROJECT":
                    MAPVXGisViewer.SaveLayoutInProject();
                    break;

                case "SAVE_LAYOUT_FILE":
                    // FileName is reset so an earlier path does not prefill the dialog, and the
                    // filter limits the choice to .lyt files.
                    saveFileDialog1.FileName = "";
                    saveFileDialog1.Filter = "Layout File (*.lyt)|*.lyt";
                    saveFileDialog1.Title = "Save Layout File";
                    // When the dialog is cancelled, the layout and data panels stay as they are.
                    // On OK, the data panels are closed first and then the dock manager writes its
                    // layout to the chosen file in binary form.
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        WinCanLayer.CloseAllDataPanels();
                        dockManager.SaveAsBinary(saveFileDialog1.FileName);
                    }
                    break;

                case "LOAD_LAYOUT_FILE":
                    openFileDialog1.FileName = "";
                    openFileDialog1.Filter = "Layout File (*.lyt)|*.lyt";
                    openFileDialog1.Title = "Open Layout File";
                    // On OK, the data panels are closed before the binary layout file replaces the
                    // current dock arrangement.
                    if (openFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        WinCanLayer.CloseAllDataPanels();
                        dockManager.LoadFromBinary(openFileDialog1.FileName);
                    }
                    break;

                case "LAYER_TOP":
                    WinCanLayer.LayerTop();
                    break;

                case "LAYER_UP":
                    WinCanLayer.LayerUp();
                    break;

                case "LAYER_DOWN":
                    WinCanLayer.LayerDown();
                    break;

                case "LAYER_BOTTOM":
                    WinCanLayer.LayerBottom();
                    break;

                case "LAYER_SHOW_PROPERTIES":
                    WinCanLayer.ShowLayerProperties();
                    break;

                case "LAYER_LOAD_PROPERTIES":
                    WinCanLayer.LoadProperties();
                    break;

                case "LAYER_SAVE_PROPERTIES":
                    WinCanLayer.SaveProperties();
                    break;

                case "LAYER_ADD_FROM_INTERNET":
                    // The internet layer dialog gets the map viewer and is shown modally.
                    new LayerAddInternetForm(MAPVXGisViewer).ShowDialog();
                    break;

                case "LAYER_SHOW_DATA":

                    // dsNone is passed as the shape mode for the data panel.
                    WinCanLayer.ShowDataPanel(DataShapeModeType.dsNone);
                    break;

                case "LAYER_BULK_UPDATE_FIELD":
                    MAPVXGisViewer.gis_BulkUpdateField();
                    break;

                case "NEW_POINT_LAYER":
                    // Each new layer type is followed by a new snapping layer computation, as
                    // LAYER_ADD and LAYER_REMOVE do.
                    WinCanLayer.NewPointLayer();
                    SetSnappingLayers();
                    break;

                case "NEW_LINE_LAYER":
                    WinCanLayer.NewLineLayer();
                    SetSnappingLayers();
                    break;

                case "NEW_POLYGON_LAYER":
                    WinCanLayer.NewPolygonLayer();
                    SetSnappingLayers();
                    break;

                case "IMPORT_GEODATABASE_LAYER":
                    ImportGeodatabase();
                    break;

                case "IMPORT_SHAPES_TO_VXMAP":
                    ImportShapesToTatukProject();
                    break;

                case "RESTRUCTURE_LAYER":
                    WinCanLayer.LayerRestructure();
                    break;

                case "SAVE_LAYER":
                    GISDataLinker.SaveData(this.MAPVXGisViewer.SelectionLayer?.Caption);
                    WinCanLayer.SaveLayer(); // before saving data the data panel may look if there have been changes to the geometry (shape)
                    break;

                case "REVERT_LAYER":
                    WinCanLayer.RevertLayer();
                    break;

                case "EXPORT_LAYER":
                    this.MAPVXGisViewer.ExportLayer();
                    break;

                case "EXPORT_LAYER_DXF":
                    this.MAPVXGisViewer.ExportDXF();
                    break;

                case "EXPORT_TO_GEODATABASE":
                    this.MAPVXGisViewer.ExportGeoDatabase();
                    break;

                case "EXPORT_V8":
                    break;

                #endregion

                #region View

                case "HOME_VIEW":
                    ToggleDockablePane(dockManager.PaneFromControl(miniMapControl1));
                    break;

                #endregion

                #region Navigate

                case "NAVIGATE_LOCATION":
                    // The viewer and a geocoding provider from TileProviderFactory are passed to
                    // Find.
                    FindGisLocationHelper.Find(this.MAPVXGisViewer, TileCacheBuilder.Model.TileProviderFactory.GetGeoCodingProvider());
                    break;

                case "NAVIGATE_PREVIOUS":
                    MAPVXGisViewer.HistoryBack();
                    break;

                case "NAVIGATE_NEXT":
                    MAPVXGisViewer.HistoryForward();
                    break;

                case "NAVIGATE_FULLEXTENT":
                    GISViewer.FullExtent();
                    break;

                case "NAVIGATE_SELECTEDEXTENT":
                    MAPVXGisViewer.SetSelectedExtent();
                    break;

                case "NAVIGATE_LAYEREXTENT":
                    WinCanLayer.LayerExtent();
                    break;

                case "NAVIGATE_GOTO_XY":
                    new GotoXYForm(this, GISViewer).ShowDialog();
                    break;

                #endregion

                #region Select

                case "SELECT_INFO":

                    // The comparison is exact, so Shift and Control must be held with no other
                    // modifier. In that case the ServiceTools dialog opens and the method returns
                    // without touching the info pane.
                    if (ModifierKeys == (Keys.Shift | Keys.Control))
                    {
                        var form = new ServiceTools(this.MAPVXGisViewer);
                        form.ShowDialog(this);
                        return;
                    }

                    // The info pane has only two states, unlike ToggleDockablePane: any pane that
                    // is open is closed, even if it is not the selected tab.
                    var pane = dockManager.PaneFromControl(shapeInfoControl1);
                    if (pane.Closed)
                    {
                        pane.Show();
                        pane.IsSelectedTab = true;

                        // On opening, the extended mode becomes gisSelectLocalize if the viewer is
                        // not in Select mode, or if it is in Select mode but has no selection
                        // layer. Otherwise the mode is left unchanged.
                        if (MAPVXGisViewer.GISViewer.Mode != TatukGIS.NDK.TGIS_ViewerMode.Select)
                        {
                            this.MAPVXGisViewer.m_ExtendedMode = ExtendedViewerMode.gisSelectLocalize;
                        }
                        else if (this.MAPVXGisViewer.SelectionLayer == null)
                        {
                            this.MAPVXGisViewer.m_ExtendedMode = ExtendedViewerMode.gisSelectLocalize;
                        }

                        // The shapes that are already selected are shown at once, so the pane does
                        // not open empty.
                        shapeInfoControl1.ShowData(MAPVXGisViewer.Selection.SelectedShapes);
                    }
                    else
                    {
                        pane.Close();
                    }
                    break;

                case "SELECT_ALL":
                    MAPVXGisViewer.SelectAll();
                    break;

                case "SELECT_DESELECTALL":
                    MAPVXGisViewer.DeselectAll();
                    break;

                case "SELECT_REVERTSELECTION":
                    MAPVXGisViewer.Selection.RevertSelection();
                    break;

                case "SELECT_INVERSE":
                    MAPVXGisViewer.InvertSelection();
                    break;

                case "SELECT_BY_ATTRIBUTE":
                    MAPVXGisViewer.GisSelectByAttributes();
                    break;

                case "DELETE_SELECTION":
                    MAPVXGisViewer.Selection.DeleteSelection();
                    break;

                case "SELECT_HIDE_SELECTION":
                    MAPVXGisViewer.HideSelection();
                    break;

                case "SELECT_UNHIDE_ALL":
                    MAPVXGisViewer.SelectionUnhideAll();
                    break;

                #endregion

                #region Draw

                case "DRAW":
                    var drawPane = dockManager.PaneFromControl(winCanDrawControl1);
                    ToggleDockablePane(drawPane);

                    // The draw control refreshes its selected item after every toggle, whether the
                    // pane was just opened or just closed.
                    winCanDrawControl1.UpdateSelectedItemWithoutShape();
                    break;

                case "SNAP_NODE":
                    // The plain snap keys share the "SNAP_LAYER" combo, and the advanced keys
                    // share SnapLayerAdvKey. The snap type is the only difference between node and
                    // line.
                    SnapLogic("SNAP_NODE", "SNAP_LAYER", TatukGIS.NDK.TGIS_EditorSnapType.Point);
                    break;

                case "SNAP_LINE":
                    SnapLogic("SNAP_LINE", "SNAP_LAYER", TatukGIS.NDK.TGIS_EditorSnapType.Arc);
                    break;

                case SnapNodeAdvKey:
                    // Advanced node and line snapping cannot both be on. Checking one unchecks the
                    // other before SnapLogic reads the state, while unchecking one leaves the
                    // other alone.
                    if (((StateButtonTool)this.tlbrManager.Tools[SnapNodeAdvKey]).Checked)
                    {
                        ((StateButtonTool)this.tlbrManager.Tools[SnapLineAdvKey]).Checked = false;
                    }
                    SnapLogic(SnapNodeAdvKey, SnapLayerAdvKey, TatukGIS.NDK.TGIS_EditorSnapType.Point);
                    break;

                case SnapLineAdvKey:
                    // This mirrors the node case: a checked line snap unchecks the advanced node
                    // button, and then SnapLogic applies Arc snapping.
                    if (((StateButtonTool)this.tlbrManager.Tools[SnapLineAdvKey]).Checked)
                    {
                        ((StateButtonTool)this.tlbrManager.Tools[SnapNodeAdvKey]).Checked = false;
                    }
                    SnapLogic(SnapLineAdvKey, SnapLayerAdvKey, TatukGIS.NDK.TGIS_EditorSnapType.Arc);
                    break;

                case "SHAPE_END_EDIT":
                    this.MAPVXGisViewer.EndEdit();
                    break;

                case "SHAPE_UNDO":
                    this.MAPVXGisViewer.UndoEdit();
                    break;

                case "SHAPE_REDO":
                    this.MAPVXGisViewer.RedoEdit();
                    break;

                case "SHAPE_ADD_PART":
                    // Only the extended mode is set here; the part itself is added later through
                    // the viewer's mouse handling in that mode.
                    this.MAPVXGisViewer.m_ExtendedMode = ExtendedViewerMode.gisAddPart;
                    break;

                case "SHAPE_DELETE_PART":
                    this.MAPVXGisViewer.DeletePart();
                    break;

                case "SHAPE_DELETE":
                    this.MAPVXGisViewer.Selection.DeleteSelection();
                    break;

                case "SHAPE_REVERT":
                    this.MAPVXGisViewer.CancelEdit();
                    break;

                case "SHAPE_UNION":
                    // With an empty selection, the method returns before the union dialog is
                    // created.
                    if (this.MAPVXGisViewer.Selection.Count == 0)
                        return;

                    ShapeUnionForm shapeUnion = new ShapeUnionForm(this.MAPVXGisViewer);
                    shapeUnion.ShowDialog(this);
                    break;

                case "SHAPE_BUFFER":
                    // As with union, the buffer dialog opens only when at least one shape is
                    // selected.
                    if (this.MAPVXGisViewer.Selection.Count == 0)
                        return;

                    var bufferForm = new BufferForm(MAPVXGisViewer);
                    bufferForm.ShowDialog(this);
                    break;

                case "EDIT_COPY":
                    this.MAPVXGisViewer.gis_Copy();
                    break;

                case "EDIT_PASTE":
                    this.MAPVXGisViewer.gis_Paste();
                    break;

                case "INSPECT_PARCEL_IN_WINCAN":
                    MAPVXGisViewer.InspectParcel();
                    break;

                case "LENGTH_TO_WINCAN":
                    this.MAPVXGisViewer.LengthToWinCan();
                    break;

                case "WINCANMAP":
                    m_AboutDialog.ShowDialog();
                    break;

                case "WINCAN_MAPPING":
                    this.MAPVXGisViewer.ShowWinCanMappingEx();
                    break;

                case "WINCAN_TRANSFER":
                    this.MAPVXGisViewer.SelectionToWinCan();
                    break;

                case "WINCAN_RESET_TRANSFORMATION":
                    this.MAPVXGisViewer.ResetTransformation();
                    break;

                case "WINCAN_RESET_MANHOLES":
                    this.MAPVXGisViewer.ReturnManholesCoodinatesToOriginal();
                    break;

                case "CREATE_HEATMAP":
                    this.MAPVXGisViewer.gis_CreateHeatmap();
                    break;

                case "DELETE_OBJECT":
                    this.MAPVXGisViewer.DeleteObject();
                    break;

                case "SHOW_ZPROFILE":
                    var panel = dockManager.PaneFromControl(inclinationPlot);
                    ToggleDockablePane(panel);
                    // The inclination is recomputed after every toggle, even when the toggle has
                    // just closed the pane.
                    _inclinationUpdater.UpdateInclination();
                    break;

                case "FILTER_IN_WINCAN":
                    _vxLayersHandler.FilterInWinCan();
                    break;

                case "FILTER_FROM_WINCAN":
                    _vxLayersHandler.FilterFromVX.FilterFromWinCan();
                    break;

                case "FILTER_SHOW_ALL":
                    _vxLayersHandler.FilterFromVX.ClearFilter();
                    break;

                case "INVERT_SHAPE_DIRECTION":
                    this.MAPVXGisViewer.InvertShapeDirectionForSelection();
                    break;

                #endregion

                #region GPS


                case "GPS_CONNECT":
                    {
                        // GPS_CONNECT and GPS_PANEL both toggle the same pane. The braces give
                        // each case its own scope, so the name gpsPane can be declared in both.
                        var gpsPane = dockManager.PaneFromControl(gpsControl1);
                        ToggleDockablePane(gpsPane);
                        break;
                    }

                case "GPS_PANEL":
                    {
                        var gpsPane = dockManager.PaneFromControl(gpsControl1);
                        ToggleDockablePane(gpsPane);
                        break;
                    }

                case "SHOW_GPS_POSITION":
                    // The ribbon state button drives this: its Checked value is copied onto the
                    // GPS control's checkbox, and the same pattern is used for the message toggles
                    // below.
                    gpsControl1.cbShowPosition.Checked = ((StateButtonTool)this.tlbrManager.Tools["SHOW_GPS_POSITION"]).Checked;
                    break;

                case "BEEP":
                    gpsControl1.cbBeep.Checked = ((StateButtonTool)this.tlbrManager.Tools["BEEP"]).Checked;
                    break;

                #endregion

                #region Messages

                case "NETWORK":
                    {
                        var networkPane = dockManager.PaneFromControl(networkControl1);
                        ToggleDockablePane(networkPane);
                        break;
                    }

                case "RECEIVE_MESSAGES":
                    // Besides copying the checkbox state, this clears the selection layer and the
                    // editor's snap layer, then recomputes which ribbon buttons are enabled now
                    // that no layer is selected.
                    networkControl1.cbReceiveMessages.Checked = ((StateButtonTool)this.tlbrManager.Tools["RECEIVE_MESSAGES"]).Checked;
                    this.MAPVXGisViewer.SelectionLayer = null;
                    this.GISViewer.Editor.SnapLayer = null;
                    UpdateRibbonButtonsEnabledState();
                    break;

                case "READ_REMEDIATION_LAYER_MESSAGES":
                    networkControl1.cbReadRemediationMessages.Checked = ((StateButtonTool)this.tlbrManager.Tools["READ_REMEDIATION_LAYER_MESSAGES"]).Checked;
                    break;

                case "SHOW_MESSAGE_POSITION":
                    networkControl1.cbShowPosition.Checked = ((StateButtonTool)this.tlbrManager.Tools["SHOW_MESSAGE_POSITION"]).Checked;
                    break;

                case "SELECT_AND_ZOOM":
                    // The select-and-zoom, select and flash buttons each set their own radio
                    // button on the network control from the ribbon's checked state.
                    networkControl1.rbSelectZoom.Checked = ((StateButtonTool)this.tlbrManager.Tools["SELECT_AND_ZOOM"]).Checked;
                    break;

                case "SELECT_SHAPE":
                    networkControl1.rbSelect.Checked = ((StateButtonTool)this.tlbrManager.Tools["SELECT_SHAPE"]).Checked;
                    break;

                case "FLASH_SHAPE":
                    networkControl1.rbFlash.Checked = ((StateButtonTool)this.tlbrManager.Tools["FLASH_SHAPE"]).Checked;
                    break;
                #endregion

                #region Output

                case "OUTPUT_EXTENT":
                    var outputExtentPane = dockManager.PaneFromControl(outputExtentControl1);
                    ToggleDockablePane(outputExtentPane);
                    break;

                case "OUTPUT_SCREENSHOT":
                    GISViewer.PrintClipboard();
                    break;

                case "SHOW_OUTPUT_EXTENT":
                    // The checkbox is updated and its click handler called directly only when it
                    // differs from the ribbon button. When the two already agree, the handler is
                    // not run again.
                    if (!(outputExtentControl1.cbShowOutputExtent.Checked == ((StateButtonTool)this.tlbrManager.Tools["SHOW_OUTPUT_EXTENT"]).Checked))
                    {
                        outputExtentControl1.cbShowOutputExtent.Checked = ((StateButtonTool)this.tlbrManager.Tools["SHOW_OUTPUT_EXTENT"]).Checked;
                        outputExtentControl1.cbShowOutputExtent_Click(null, null);
                    }
                    break;

                #endregion

                #region Utilities

                case "TILES":
                    var tilesPane = dockManager.PaneFromControl(mapTileControl);
                    ToggleDockablePane(tilesPane);
                    break;

                #endregion

                #region Undo/Redo

                case "UNDO":
                    // Undo and redo go through UndoManager rather than the viewer's shape edit
                    // undo used by SHAPE_UNDO and SHAPE_REDO.
                    UndoManager.Undo();
                    break;

                case "REDO":
                    UndoManager.Redo();
                    break;

                #endregion


                default:
                    // The loop stops at the first custom tool that claims the key, so the order of
                    // _customMenuTools decides which tool wins when two accept the same key.
                    foreach (ICustomMenuTool menuTool in _customMenuTools)
                    {
                        if (menuTool.ToolClick(toolKey))
                        {
                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Toggles the values XGisEditorControl.SnapLayer and XGisEditorControl.SnapType that are 
        /// used for snapping. 
        /// </summary>
        /// <param name="snapNodeKey">The key of the tool which sets the snapping mode. Choosing one key of 
        /// SnapNode or SnapLAdv</param>
        /// <param name="snapLayerKey">Key of the combo box tool which gives the snap layer. Choosing one key of 
        /// SnapLayer or SnapLayerAdv</param>
        /// <param name="snapType">Point for snap to node or Arc for snap to line</param>
        private void SnapLogic(string snapNodeKey, string snapLayerKey, TatukGIS.NDK.TGIS_EditorSnapType snapType)
        {

            // When the button is checked, the snap type is written to both the editor and the
            // viewer before the layer is looked at. For example, checking SNAP_NODE while the
            // combo is empty sets SnapType to Point, leaves both snap layers unchanged and
            // returns.
            if (((StateButtonTool)this.tlbrManager.Tools[snapNodeKey]).Checked)
            {
                this.MAPVXGisViewer.GISViewer.Editor.SnapType = snapType;
                this.MAPVXGisViewer.SnapType = snapType;

                if (((ComboBoxTool)this.tlbrManager.Tools[snapLayerKey]).Value == null)
                {
                    // if we enable snap for an editemode before we set the layer where we are snapping to
                    // than we are trying to set snapping in an undefined moment
                    // obtain the snapping layer first to avoid this bug behaviour
                    return;
                }

                // The combo's value is taken as a layer caption, and the layer is looked up by
                // that caption.
                var layerCaption = ((ComboBoxTool)this.tlbrManager.Tools[snapLayerKey]).Value.ToString();
                // The layer found must be a vector layer for the cast to succeed. A null lookup
                // result passes the cast and is handled just below.
                var layer = (TatukGIS.NDK.TGIS_LayerVector)this.MAPVXGisViewer.GetLayerFromCaption(layerCaption);
                if (layer == null)
                {
                    // When no layer has this caption, the viewer's SnapLayer is cleared and the
                    // method returns without calling Update.
                    this.MAPVXGisViewer.SnapLayer = null;
                    return;
                }
                
                // The editor and the viewer get the same layer, and Update is called only after
                // both are set.
                this.MAPVXGisViewer.GISViewer.Editor.SnapLayer = layer;
                this.MAPVXGisViewer.SnapLayer = layer;
                this.MAPVXGisViewer.Update();
            }
            else
            {
                // When the button is unchecked, both snap layers are cleared while SnapType keeps
                // its last value.
                this.MAPVXGisViewer.GISViewer.Editor.SnapLayer = null;
                this.MAPVXGisViewer.SnapLayer = null;
            }


        }

        /// <summary>
        /// Stops calibration mode when the user presses a button (besides the snapping mode buttons).
        /// </summary>
        /// <param name="toolKey">The key of the pressed tool</param>
        private void CancelCalibrationIfPending(string toolKey)
        {
            // This acts only in rauschCalibration mode, and it ends calibration through
            // EndCalibration(true) for any key outside the three plain and three advanced snap
            // keys.
            if (this.MAPVXGisViewer.m_ExtendedMode == ExtendedViewerMode.rauschCalibration &&
                toolKey != "SNAP_NODE" &&
                toolKey != "SNAP_LINE" &&
                toolKey != "SNAP_LAYER" &&
                toolKey != SnapNodeAdvKey &&
                toolKey != SnapLineAdvKey &&
                toolKey != SnapLayerAdvKey)
            {
                this.MAPVXGisViewer.EndCalibration(true);
            }
        }


        /// <summary>
        /// It exempts the same six snap keys as CancelCalibrationIfPending but checks no mode, so
        /// CancelPlaceStartMh runs for every other key. ButtonStateClicked calls it; ToolClick does
        /// not.
        /// </summary>
        private void CancelPlacingStartMH(string toolKey)
        {
            if (toolKey != "SNAP_NODE" &&
                toolKey != "SNAP_LINE" &&
                toolKey != "SNAP_LAYER" &&
                toolKey != SnapNodeAdvKey &&
                toolKey != SnapLineAdvKey &&
                toolKey != SnapLayerAdvKey)
            {
                this.MAPVXGisViewer.CancelPlaceStartMh();
            }
        }

        /// <summary>
        /// Toggles the the visibility of the given pane. The pane is toggled between the following states: Hidden, Visible and Selected.
        /// </summary>
        /// <param name="pane">The dockable pane to toggle</param>
        private void ToggleDockablePane(DockableControlPane pane)
        {
            // Two clicks on a hidden pane close it again: the first click shows and selects it,
            // the second closes it. A pane open behind another tab needs one click to come forward
            // and one more to close.
            if (pane.Closed) // Hidden -> Visible and Selected
            {
                pane.Show();
                pane.IsSelectedTab = true;

                // Activate is called after the pane becomes the selected tab, so the pane that was
                // just revealed also gets focus.
                pane.Activate();
            }
            else if (pane.IsSelectedTab) // Selected -> Hidden
            {
                pane.Close();
            }
            else // Visible -> Visible and Selected
            {
                pane.IsSelectedTab = true;
                pane.Activate();
            }
        }
        #endregion

        #region Button State Clicked

        /// <summary>
        /// This handles toggle buttons only. Any other tool returns false at once, without logging
        /// or cancelling anything. It returns true when a case here matches or a custom tool
        /// accepts the click. Each mode button turns its checked state into one ExtendedViewerMode:
        /// for example, checking SELECT_CIRCLE sets gisSelectCircle, and unchecking it sets
        /// gisUserDefined.
        /// </summary>
        private bool ButtonStateClicked(object sender, ToolClickEventArgs e)
        {
            if (!(e.Tool is StateButtonTool tool))
            {
                return false;
            }

            this._logger?.Info($"Button pressed: '{tool.Key}'");

            // Both cancellations run before the key is examined, so they also apply to keys that
            // only a custom menu tool handles.
            this.CancelCalibrationIfPending(e.Tool.Key);
            this.CancelPlacingStartMH(e.Tool.Key);

            switch (e.Tool.Key)
            {
                #region Select

                case "SELECT_LOCALIZE":
                    // Unchecking any mode button sets gisUserDefined, not the mode that was active
                    // before the button was checked.
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisSelectLocalize : ExtendedViewerMode.gisUserDefined;
                    break;

                case "SELECT_POINT":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisSelectPoint : ExtendedViewerMode.gisUserDefined;
                    break;

                case "SELECT_CIRCLE":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisSelectCircle : ExtendedViewerMode.gisUserDefined;
                    break;

                case "SELECT_RECTANGLE":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisSelectRectangle : ExtendedViewerMode.gisUserDefined;
                    break;

                case "SELECT_POLYGON":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisSelectPolygon : ExtendedViewerMode.gisUserDefined;
                    break;

                #endregion

                #region Edit Shapes

                case "EDIT_SHAPE":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisEditShape : ExtendedViewerMode.gisUserDefined;
                    break;

                case "DRAW_POINT":
                // The plain and advanced draw point buttons switch to the same gisDrawPointDirect
                // mode.
                case DrawPointAdvKey:
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisDrawPointDirect : ExtendedViewerMode.gisUserDefined;
                    break;

                case "DRAW_LINE":
                    // For the WinCan_Sections layer a section is created whatever the button
                    // state, and the extended mode is not changed. With no selection layer set,
                    // the extended mode is set as for any other layer.
                    if (this.MAPVXGisViewer.SelectionLayer?.Name == "WinCan_Sections")
                    {
                        this.MAPVXGisViewer.gis_CreateSection();
                    }
                    else
                    {
                        this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisDrawLine : ExtendedViewerMode.gisUserDefined;
                    }
                    break;

                case "DRAW_POLYGON":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisDrawPolygon : ExtendedViewerMode.gisUserDefined;
                    break;

                case "DRAW_RECTANGLE":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisDrawRectangle : ExtendedViewerMode.gisUserDefined;
                    break;

                case "DRAW_CIRCLE":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisDrawCircleCenter : ExtendedViewerMode.gisUserDefined;
                    break;

                case "SPLIT_BY_LINE":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisSplitByLine : ExtendedViewerMode.gisUserDefined;
                    break;

                #endregion

                #region WinCan

                case "WINCAN_SENDMAPPOSITION":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisDrawPointMessage : ExtendedViewerMode.gisUserDefined;
                    break;

                case "WINCAN_ROTATE":
                    // Each WinCan transform button turns on its own mode while checked, and
                    // switching to another mode replaces it, because m_ExtendedMode holds only one
                    // value.
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisRotateSectionVertexEx : ExtendedViewerMode.gisUserDefined;
                    break;
                case "WINCAN_ROTATE_BEND":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisRotateBend : ExtendedViewerMode.gisUserDefined;
                    break;

                case "WINCAN_SHIFT":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisMoveNodeEx : ExtendedViewerMode.gisUserDefined;
                    break;

                case "WINCAN_ROTATE_AND_SCALE":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisRotateAndScaleExSnap : ExtendedViewerMode.gisUserDefined;
                    break;

                case "WINCAN_ROTATE_SIMPLE":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisRotateSimple : ExtendedViewerMode.gisUserDefined;
                    break;

                case "SHOW_IN_VX_BUTTON":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisLocateVX : ExtendedViewerMode.gisUserDefined;
                    break;
                #endregion

                #region Tools

                case "TOOLS_RULER":
                    // The measurement buttons follow the same pattern, one measuring mode per
                    // shape.
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisMeasureLine : ExtendedViewerMode.gisUserDefined;
                    break;

                case "TOOLS_RULER_MEASURE_RECTANGLE":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisMeasureRectangle : ExtendedViewerMode.gisUserDefined;
                    break;

                case "TOOLS_RULER_MEASURE_CIRCLE":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisMeasureCircle : ExtendedViewerMode.gisUserDefined;
                    break;

                case "TOOLS_RULER_MEASURE_POLYGON":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisMeasurePolygon : ExtendedViewerMode.gisUserDefined;
                    break;


                #endregion

                #region Navigate

                case "NAVIGATE_PAN":
                    // Pan and zoom are extended modes as well, so turning one on replaces any
                    // drawing, selecting or measuring mode.
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisDrag : ExtendedViewerMode.gisUserDefined;
                    break;

                case "NAVIGATE_ZOOM":
                    this.MAPVXGisViewer.m_ExtendedMode = (tool.Checked) ? ExtendedViewerMode.gisZoom : ExtendedViewerMode.gisUserDefined;
                    break;
                #endregion

                default:
                    // A custom tool that accepts the click ends the method with true. If none
                    // accepts it, false tells the caller the click was not handled.
                    foreach (ICustomMenuTool menuTool in _customMenuTools)
                    {
                        if (menuTool.ButtonStateClicked(e))
                        {

                            return true;
                        }
                    }
                    return false;
            }

            // Every matched case breaks out of the switch to here and reports the click as
            // handled.
            return true;
        }

        #endregion

        private void ImportShapesToTatukProject()
        {
            // The path stays empty unless the dialog closes with OK. An OK result with a blank
            // path is treated the same as a cancel by the check below.
            string importedProjectPath = string.Empty;

            // The import dialog is owned by this form and centred on it, and it is disposed before
            // the user is asked whether to open the project.
            using (var importDialog = new CDLAB.TatukWrapper.ImportShape.ImportShapesDialog())
            {
                importDialog.Owner = this;
                importDialog.StartPosition = FormStartPosition.CenterParent;

                var dialogResult = importDialog.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    importedProjectPath = importDialog.ImportedProjectPath;
                }
            }

            if (string.IsNullOrWhiteSpace(importedProjectPath))
            {
                return;
            }

            // Translation.Txt takes a section, a key and default text; the literal shown is the
            // default for that key.
            var messageCaption = Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "AfterProjectImportOpenProjectQuestionCaption", "Project imported.");

            if (VXMessageBox.Show(
                Translation.Txt("TORLATIX.App.WinCanMap.VX.MainForm_Ribbon", "AfterProjectImportOpenProjectQuestion", "Project imported. Do you want to open the project."),
                messageCaption,
                MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // OpenProjectFile is called only when the user answers Yes and CheckProject
                // returns true; otherwise the current project stays open.
                if (this.MAPVXGisViewer.CheckProject())
                {
                    OpenProjectFile(importedProjectPath);
                }
            }
        }
    }
}
