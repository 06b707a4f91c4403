using CDLAB.Core;
using Infragistics.Win.UltraWinToolbars;
using System.Linq;
using System.Windows.Forms;

namespace PeldeVex
{
    public partial class MainForm_Ribbon : Form
    {
        /// <summary>
        /// Updates ribbon control's translations
        /// </summary>
        private void UpdateRibbonTranslations()
        {
            UpdateTabsAndGroupsTranslations();

            var tools = tlbrManager.Tools.All.Cast<ToolBase>().ToDictionary(t => t.Key, t => t);
            UpdateToolText(tools, "FILE_NEW_PROJECT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonFileNewProject", "New Project"));
            UpdateToolText(tools, "FILE_OPEN_PROJECT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonFileOpenProject", "Open Project"));
            UpdateToolText(tools, "FILE_SAVE_PROJECT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonFileSaveProject", "Save Project"));
            UpdateToolText(tools, "FILE_SAVE_PROJECT_AS", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonFileSaveProjectAs", "Save Project As"));
            UpdateToolText(tools, "FILE_SETTINGS", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "FileSettings", "Settings"));
            UpdateToolText(tools, "FILE_PRINT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonFilePrint", "Print"));
            UpdateToolText(tools, "FILE_PROJECTION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonFileProjection", "Projection System"));
            UpdateToolText(tools, "FILE_EXIT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonFileExit", "Exit"));

            UpdateToolText(tools, "HOME_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupLayerlayer", "Layer"));
            UpdateToolText(tools, "LAYER_TOP", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTablayerTop", "Top"));
            UpdateToolText(tools, "LAYER_UP", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTablayerUp", "Up"));
            UpdateToolText(tools, "LAYER_DOWN", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTablayerDown", "Down"));
            UpdateToolText(tools, "LAYER_BOTTOM", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTablayerBottom", "Bottom"));
            UpdateToolText(tools, "LAYER_ADD", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabLayerAdd", "Add Layer"));
            UpdateToolText(tools, "LAYER_REMOVE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabLayerRemove", "Remove Layer"));
            UpdateToolText(tools, "LAYER_ADD_VIVAX_CSV", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabLayerAddVivaxCSV", "Add Layer Vivax CSV"));
            UpdateToolText(tools, "LAYER_SAVE_PROPERTIES", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabLayerSaveProperties", "Save Layer Properties"));
            UpdateToolText(tools, "LAYER_LOAD_PROPERTIES", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabLayerLoadProperties", "Load Layer Properties"));
            UpdateToolText(tools, "LAYER_ADD_FROM_INTERNET", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabLayerAddFromInteret", "Add Layer from Internet"));
            
            UpdateToolText(tools, "LAYER_SHOW_PROPERTIES", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabLayerShowProperties", "Show Layer Properties"));
            UpdateToolText(tools, "LAYER_SHOW_DATA", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabLayerShowData", "Show Layer Data"));
            UpdateToolText(tools, "LAYER_BULK_UPDATE_FIELD", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabLayerBulkUpdateField", "Bulk Update Field"));

            UpdateToolText(tools, "NEW_POINT_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabNewPointLayer", "New point Layer"));
            UpdateToolText(tools, "NEW_LINE_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabNewLineLayer", "New line Layer"));
            UpdateToolText(tools, "NEW_POLYGON_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabNewPolygonLayer", "New polygon Layer"));
            UpdateToolText(tools, "RESTRUCTURE_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabRestructureLayer", "Restructure Layer"));
            UpdateToolText(tools, "IMPORT_GEODATABASE_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonImportGeoDatabase", "Import GeoDatabase"));
            UpdateToolText(tools, "IMPORT_SHAPES_TO_VXMAP", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonImportShapesToVxMap", "Import Shapes"));

            UpdateToolText(tools, "SAVE_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabSaveLayer", "Save Layer"));
            UpdateToolText(tools, "REVERT_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabRevertLayer", "Revert All"));
            UpdateToolText(tools, "EXPORT_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabExportLayer", "Export"));
            UpdateToolText(tools, "EXPORT_LAYER_DXF", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabExportLayerDXF", "Export DXF"));
            UpdateToolText(tools, "EXPORT_TO_GEODATABASE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabExportToGeoDatabase", "Export GeoDatabase"));
            UpdateToolText(tools, "EXPORT_V8", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabExportV8", "Export to V8"));
            UpdateToolText(tools, "NEW_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabNewLayer", "New Layer"));
            
            UpdateToolText(tools, "HOME_VIEW", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigateView", "View"));
            UpdateToolText(tools, "NAVIGATE_ZOOM", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigateZoom", "Zoom"));
            UpdateToolText(tools, "NAVIGATE_PAN", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigatePan", "Pan"));
            UpdateToolText(tools, "NAVIGATE_NEXT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigateNext", "Next"));
            UpdateToolText(tools, "NAVIGATE_PREVIOUS", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigatePrevious", "Previous"));
            UpdateToolText(tools, "NAVIGATE_LOCATION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigateFindLocation", "Find"));
            UpdateToolText(tools, "NAVIGATE_FULLEXTENT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigateFullExtent", "Full"));
            UpdateToolText(tools, "NAVIGATE_SELECTEDEXTENT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigateSelectedExtent", "Selected"));
            UpdateToolText(tools, "NAVIGATE_LAYEREXTENT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigateLayerExtent", "Layer"));
            UpdateToolText(tools, "NAVIGATE_GOTO_XY", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabNavigateGotoXY", "Goto XY"));

            UpdateToolText(tools, "SELECT_AND_ZOOM", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigateSelectAndZoom", "Select && Zoom"));
            UpdateToolText(tools, "SELECT_SHAPE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigateSelectShape", "Select"));
            UpdateToolText(tools, "FLASH_SHAPE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupNavigateFlashShape", "Flash Shape"));
            
            UpdateToolText(tools, "SELECT_INFO", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectInfo", "Select"));
            UpdateToolText(tools, "SELECT_BY_ATTRIBUTE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectSelectAttribute", "Select by Attribute"));
            UpdateToolText(tools, "SELECT_INVERSE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectSelectInverse", "Invert Selection"));
            UpdateToolText(tools, "SELECT_HIDE_SELECTION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelecthideselection", "Hide Selection"));
            UpdateToolText(tools, "SELECT_UNHIDE_ALL", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectUnhideAll1", "Unhide All"));
            UpdateToolText(tools, "SELECT_REVERTSELECTION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabRevertSelection", "Revert Selection"));
            UpdateToolText(tools, "SELECT_LOCALIZE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectSelectLocalize", "Localize"));
            UpdateToolText(tools, "SELECT_POINT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectSelectPoint", "Object"));
            UpdateToolText(tools, "SELECT_CIRCLE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectSelectCircle", "Circle"));
            UpdateToolText(tools, "SELECT_RECTANGLE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectSelectRectangle", "Rectangle"));
            UpdateToolText(tools, "SELECT_POLYGON", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectSelectpolygon", "Polygon"));


            UpdateToolText(tools, "DELETE_SELECTION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabDeleteSelection", "Delete Selection"));
            UpdateToolText(tools, "SHOW_IN_VX_BUTTON", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanShowinVX", "Show in VX"));
            UpdateToolText(tools, "SELECT_ALL", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectSelectAll", "Select All"));
            UpdateToolText(tools, "SELECT_DESELECTALL", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupSelectSelectDeselectAll", "Deselect All"));
            
            UpdateToolText(tools, "GPS_CONNECT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonGpsGPSSettings", "GPS Settings"));

            UpdateToolText(tools, "BEEP", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsBeep", "Beep"));
            
            UpdateToolText(tools, "SHOW_GPS_POSITION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabtoolsShowGPSPosition", "Show Position"));

            UpdateToolText(tools, "NETWORK", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsNetwork", "Network"));
            #if !LM
            UpdateToolText(tools, "RECEIVE_MESSAGES", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsConnectWinCanVXMessages", "Connect WinCan VX"));
            #endif
            UpdateToolText(tools, "READ_REMEDIATION_LAYER_MESSAGES", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsShowRemediationData", "Show remediation data"));
            UpdateToolText(tools, "SHOW_MESSAGE_POSITION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsShowPositionMessage", "Show Position"));

            UpdateToolText(tools, "OUTPUT_EXTENT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsOutput", "Extent"));
            UpdateToolText(tools, "SHOW_ZPROFILE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsZProfile", "Z-Profile"));
            UpdateToolText(tools, "SHOW_OUTPUT_EXTENT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsShowOutputExtent", "Show Output Extent"));

            UpdateToolText(tools, "DRAW", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupDraw", "Draw"));
            UpdateToolText(tools, "EDIT_SHAPE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditShape", "Edit Shape"));
            UpdateToolText(tools, "DRAW_POINT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditDrawPoint", "Draw Point"));
            UpdateToolText(tools, "DRAW_LINE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditDrawLine", "Draw Line"));
            UpdateToolText(tools, "DRAW_POLYGON", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditDrawPolygon", "Draw Polygon"));
            UpdateToolText(tools, "DRAW_CIRCLE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditDrawCircle", "Draw Circle"));
            UpdateToolText(tools, "DRAW_RECTANGLE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditDrawRectangle", "Draw Rectangle"));
            UpdateToolText(tools, "SPLIT_BY_LINE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditSplitByLine", "Split by Line"));
            UpdateToolText(tools, "SNAP_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditSnapLayer", "Snap to"));
            UpdateToolText(tools, "SNAP_NODE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditSnapNode", "Snap to Nodes"));
            UpdateToolText(tools, "SNAP_LINE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupEditSnapLine", "Snap to Lines"));

            UpdateToolText(tools, "SHAPE_END_EDIT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeEndEdit", "End Edit"));
            UpdateToolText(tools, "SHAPE_ADD_PART", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeAddPart", "Add Part"));
            UpdateToolText(tools, "SHAPE_DELETE_PART", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeDeletePart", "Delete Part"));
            UpdateToolText(tools, "SHAPE_UNDO", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeundo", "Undo Edit"));
            UpdateToolText(tools, "SHAPE_REDO", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeRedo", "Redo Edit"));
            UpdateToolText(tools, "SHAPE_REVERT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabCancelEdit", "Cancel Edit"));
            UpdateToolText(tools, "SHAPE_DELETE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeDelete", "Delete Shape"));
            UpdateToolText(tools, "SHAPE_UNION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeunion", "Union Shapes"));
            UpdateToolText(tools, "SHAPE_BUFFER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabShapeBuffer", "Buffer Shapes"));

            UpdateToolText(tools, "TILES", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsTiles", "Tiles"));

            UpdateToolText(tools, "SAVE_LAYOUT_PROJECT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWindowSaveLayout", "Save Layout in Project"));
            UpdateToolText(tools, "SAVE_LAYOUT_FILE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWindowSaveLayoutFile", "Save Layout"));
            UpdateToolText(tools, "LOAD_LAYOUT_FILE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWindowLoadLayoutFile", "Load Layout"));
            UpdateToolText(tools, "OUTPUT_SCREENSHOT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWindowOutputScreenshot", "Screenshot"));

            UpdateToolText(tools, "WINCANMAP", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabHomeGroupWinCan", "WinCan"));
            UpdateToolText(tools, "WINCAN_SHIFT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanShift", "Shift"));
            UpdateToolText(tools, "WINCAN_ROTATE_SIMPLE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanRotateSimple", "Rotate"));
            UpdateToolText(tools, "WINCAN_ROTATE_AND_SCALE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanRotateAndScale", "Rotate & Scale"));
            UpdateToolText(tools, "WINCAN_SENDMAPPOSITION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanSendMapPosition", "Send Map Position"));
            UpdateToolText(tools, "FILTER_IN_WINCAN", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanFilterInWinCan", "Filter in WinCan"));
            UpdateToolText(tools, "FILTER_FROM_WINCAN", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanFilterFromWinCan", "Filter from WinCan"));
            UpdateToolText(tools, "FILTER_SHOW_ALL", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanFilterShowAll", "Clear WinCan Filter"));
            UpdateToolText(tools, "CREATE_HEATMAP", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanHeatmap", "Heat Map"));
            UpdateToolText(tools, "DELETE_OBJECT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabDeleteObject", "Delete Object"));
            UpdateToolText(tools, "WINCAN_ROTATE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanRotate", "RotateEx"));
            UpdateToolText(tools, "WINCAN_ROTATE_BEND", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanRotateBend", "Rotate Bend"));
            UpdateToolText(tools, "INVERT_SHAPE_DIRECTION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanInvertDirection", "Invert Direction"));
            UpdateToolText(tools, "WINCAN_MAPPING", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanMapping", "Edit Mapping"));
            UpdateToolText(tools, "WINCAN_TRANSFER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanTransfer", "Transfer to WinCan"));
            #if !LM
            UpdateToolText(tools, "ENTERPRISE_CREATE_WORK_ORDER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabEnterpriseCreateWorkOrder", "Enterprise - Create Work Order")); 
            UpdateToolText(tools, "ENTERPRISE_PANEL", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabEnterprisePanel", "Enterprise panel")); 
            #endif
            UpdateToolText(tools, "WINCAN_RESET_TRANSFORMATION", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanResetTransformation", "Reset Transformation"));
            UpdateToolText(tools, "WINCAN_RESET_MANHOLES", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabWinCanResetManholes", "Reset Original Coordinates"));

            UpdateToolText(tools, "TOOLS_RULER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsRuler", "Ruler"));
            UpdateToolText(tools, "TOOLS_RULER_MEASURE_RECTANGLE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsMeasureRectangle", "Measure rectangle"));
            UpdateToolText(tools, "TOOLS_RULER_MEASURE_CIRCLE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsMeasureCircle", "Measure circle"));
            UpdateToolText(tools, "TOOLS_RULER_MEASURE_POLYGON", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "RibbonTabToolsMeasurePolygon", "Measure polygon"));

            UpdateToolText(tools, "DDMS_LINK_DATA", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "DDMSLinkData", "Link data"));
            UpdateToolText(tools, "DDMS_CLEANUP_ADD_HE_LAYER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "DDMSToggleHELayer", "Toggle HE Layer"));
            UpdateToolText(tools, "DDMS_CLEANUP_SPLIT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "DDMSSplit", "Split"));
            UpdateToolText(tools, "DDMS_CLEANUP_TRANSFER", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "DDMSTransferDocuments", "Transfer documents"));
            UpdateToolText(tools, "DDMS_VALIDATE", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "DDMSValidateData", "Validate Data"));
            UpdateToolText(tools, "DDMS_CLEANUP_EXPORT", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "DDMSExport", "Export"));

            UpdateToolText(tools, "PRILAVEX_EXPORT_DIALOG", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "PrilavexExportTitle", "PrilaVex Export"));

            UpdateToolText(tools, "UNDO", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "Undo", "Undo"));
            UpdateToolText(tools, "REDO", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "Redo", "Redo"));

            UpdateToolTipText(tools, "MRU_LIST", Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "MRU_LIST", "Recently opened projects"));

            var toolbars = tlbrManager.Toolbars;
            if (toolbars.Exists("SELECT"))
            {
                toolbars["SELECT"].Text = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "Toolbar_Select", "Select");
            }

            if (toolbars.Exists("NAVIGATE"))
            {
                toolbars["NAVIGATE"].Text = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "Toolbar_Navigate", "Navigate");
            }

            if (toolbars.Exists("LAYER"))
            {
                toolbars["LAYER"].Text = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "Toolbar_Layer", "Layer");
            }
        }
    }
}
