/*
 * Holds part of the ribbon-based main window: string keys for ribbon tools, fields for dialogs,
 * helpers and layout controls, and small helpers that change ribbon tools by key. The three static
 * helpers take the tool dictionary from the caller and look up one tool each. They do nothing when
 * the key is absent or the tool is disposed, so callers need not check first.
 * UpdateRibbonCustomizationSettings only ever switches ribbon and Quick Access Toolbar
 * customization on, and only when the licence allows it.
 */
using CDLAB.Core;
using CDLAB.Core.Helpers;
using CDLAB.Core.Logs;
using CDLAB.Core.UI;
using CDLAB.GISValidator;
using CDLAB.Net.Enums;
using CDLAB.WinCan;
using CDLAB.WinCan.Database;
using CDLAB.WinCan.MapAnd3DSharedUI;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Extensions;
using CDLAB.WinCan.VivaxApiClient;
using ExportDwgModels;
using Infragistics.Shared;
using Infragistics.Win.Misc;
using Infragistics.Win.SupportDialogs.RibbonCustomizationProvider;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Win32;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Compression;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using TatukGIS.NDK;
using TileCacheBuilder;
using WinCan.Backup;
using PeldeVex.Classes;
using PeldeVex.Forms;
using PeldeVex.Forms.RibbonBar;
using PeldeVex.Integration.VX;

namespace PeldeVex
{
    public partial class MainForm_Ribbon : Form
    {
        /// <summary>
        /// Fully qualified class identifier kept as a string constant, so any code in this partial
        /// class can refer to it by name.
        /// </summary>
        private const string CLASS_NAME = "CDLAB.App.WinCanMap.VX.MainForm_Ribbon";

        /// <summary>
        /// Holds the same string as CLASS_NAME, so either name gives one identifier for this class.
        /// </summary>
        private const string CLASS_NAME_ribbon = CLASS_NAME;

        /// <summary>
        /// File-name suffix kept in one place, so every use builds names the same way.
        /// </summary>
        private const string binaryPostfix = ".bin";

        /// <summary>
        /// Key for the set of advanced snap option buttons; it must match the key the ribbon tool
        /// was created with, or lookups by key find nothing.
        /// </summary>
        private const string SnapOptionSetAdvKey = "snapbuttonsadv";

        /// <summary>
        /// Keys for the advanced edit and snap tools; they are compared as exact strings, so their
        /// case matters.
        /// </summary>
        private const string EditAdvKey = "EditAdv";
        private const string SnapLayerAdvKey = "SNAP_LAYER_ADV";
        private const string SnapNodeAdvKey = "SNAP_NODE_ADV";
        private const string SnapLineAdvKey = "SNAP_LINE_ADV";

        /// <summary>
        /// Key for the advanced point-drawing tool.
        /// </summary>
        private const string DrawPointAdvKey = "DRAW_POINT_ADV";

        /// <summary>
        /// Starts as null and stays null until something assigns it, so code that uses it must
        /// allow for the unset case.
        /// </summary>
        private WinCan_Isybau m_WinCan_Isybau = null;
        private AboutForm m_AboutDialog = null;
        /// <summary>
        /// Progress dialog for batch work; the delay timer and delay constant below go with it.
        /// </summary>
        private ProgressBox _batchProcessingDialog;
        private const int MS_PER_ENTITY_TIMEOUT = 50;
        private const int BATCH_PROCESSING_DIALOG_DELAY = 500;
        /// <summary>
        /// Timer from the Windows Forms namespace, whose Tick event runs on the UI thread, so its
        /// handler may touch controls directly.
        /// </summary>
        private System.Windows.Forms.Timer _batchProcessingDialogDelayTimer;
        /// <summary>
        /// A second progress dialog, kept apart from the batch one, for the start-up phase.
        /// </summary>
        private ProgressBox _initPhaseDialog;

        /// <summary>
        /// Public, so code outside this class can read or replace the settings object.
        /// </summary>
        public WinCan_Settings m_WinCanSettings;

        /// <summary>
        /// Ribbon customization object; UpdateRibbonCustomizationSettings sets its show/hide
        /// permission when the licence allows it.
        /// </summary>
        private MapRibbonBarCustomization ribbonCustomization;

        /// <summary>
        /// List tool for most-recently-used entries; null until it is assigned.
        /// </summary>
        private ListTool _mruList = null;

        private VxLayersHandler _vxLayersHandler = null;

        private InclinationUpdater _inclinationUpdater = null;
        private InspectionDirectionApproveHandler _inspectionDirectionApproveHandler = null;

        /// <summary>
        /// Coordinate system kept from before a change; null means none has been stored yet.
        /// </summary>
        private TGIS_CSCoordinateSystem _previousCS = null;

        /// <summary>
        /// Logger, null until it is assigned, so calls through it must come after that assignment.
        /// </summary>
        private ILogger _logger = null;

        /// <summary>
        /// Container for components that need disposing together with the form.
        /// </summary>
        private IContainer components;
        private UltraToolbarsManager tlbrManager;
        /// <summary>
        /// A second toolbar manager held next to tlbrManager; both are of the same type.
        /// </summary>
        private UltraToolbarsManager tlbrManagerTemp;
        private UltraToolbarsDockArea _Form1_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _Form1_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _Form1_Toolbars_Dock_Area_Bottom;
        private UltraToolbarsDockArea _Form1_Toolbars_Dock_Area_Top;
        /// <summary>
        /// TatukGIS map viewer window; it is internal rather than public, so only code in this
        /// assembly can reach it.
        /// </summary>
        internal TatukGIS.NDK.WinForms.TGIS_ViewerWnd GISViewer;
        public TatukGIS.NDK.WinForms.TGIS_ControlLegend GISLegend;
        public AutoHideControl _MainForm_RibbonAutoHideControl;
        public UltraDockManager dockManager;
        public DockableWindow dockableWindow1;
        public UnpinnedTabArea _MainForm_RibbonUnpinnedTabAreaBottom;
        public UnpinnedTabArea _MainForm_RibbonUnpinnedTabAreaTop;
        public UnpinnedTabArea _MainForm_RibbonUnpinnedTabAreaRight;
        public UnpinnedTabArea _MainForm_RibbonUnpinnedTabAreaLeft;
        public DockableWindow dockableWindow2;
        public WindowDockingArea windowDockingArea6;
        public DockableWindow dockableWindow3;
        public DockableWindow dockableWindow4;
        public WindowDockingArea windowDockingArea5;
        public DockableWindow dockableWindow5;
        public NetworkControl networkControl1;
        public GPSControl gpsControl1;
        public MiniMapControl miniMapControl1;
        public OutputExtentControl outputExtentControl1;
        private ShapeInfoControl shapeInfoControl1;
        private WindowDockingArea windowDockingArea8;
        private DockableWindow dockableWindow6;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripSeparator toolStripSeparator21;
        private ContextMenuStrip puMenuEdit;
        private ToolStripMenuItem contextMenuEndEdit;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripMenuItem contextMenuAddPart;
        private ToolStripMenuItem contextMenuDeletePart;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem contextMenuRevertShape;
        private ToolStripMenuItem contextMenuUndo;
        private ToolStripMenuItem contextMenuRedo;
        private ContextMenuStrip puMenuMain;
        private WindowDockingArea windowDockingArea4;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private TatukGIS.NDK.WinForms.TGIS_ControlScale tgiS_ControlScale1;
        private ToolStripSeparator toolStripMenuItem1;
        private WindowDockingArea windowDockingArea2;
        private DockableWindow dockableWindow7;
        public MapTileControl mapTileControl;
        private WindowDockingArea windowDockingArea9;
        private WindowDockingArea windowDockingArea3;
        public ContextMenuStrip puLegend;
        public ToolStripMenuItem puLegendshowProperties;
        public ToolStripMenuItem puLegendShowData;
        public ToolStripMenuItem puLegendSaveData;
        public ToolStripMenuItem puLegendReimportLayer;
        public ToolStripMenuItem puLegendLayerUp;
        public ToolStripMenuItem puLegendLayerDown;
        public ToolStripMenuItem puLegendLayerTop;
        public ToolStripMenuItem puLegendLayerBottom;
        public ToolStripMenuItem puLegendremoveLayer;
        public ToolStripMenuItem puLegendthemeToWinCan;
        public ToolStripMenuItem puLegendResetManholes;
        public ToolStripMenuItem puMenuMaincopy;
        public ToolStripMenuItem puMenuMainlengthToWinCan;
        public ToolStripMenuItem puMenuMainpaste;
        public ToolStripMenuItem puMenuMainselectionToWinCan;
        public ToolStripMenuItem puMenuMainFilterInWinCan;
        public ToolStripMenuItem puMenuMainInspectParcelInWinCan;
        public WinCanDrawControl winCanDrawControl1;
        private DockableWindow dockableWindow8;
        private WindowDockingArea windowDockingArea7;
        private ToolStripMenuItem setJoinsToolStripMenuItem;
        private ToolStripMenuItem resetThemeToolStripMenuItem;
        private ToolStripMenuItem saveThemeToolStripMenuItem;
        private ToolStripMenuItem saveThemeForAllToolStripMenuItem;
        private ToolStripMenuItem loadThemeToolStripMenuItem;
        private ToolStripMenuItem loadThemeForAllToolStripMenuItem;
        private ToolStripMenuItem puLegendSaveAsDefaultTheme;
        private ToolStripMenuItem puMenuMainExplodeInspections;
        private ToolStripMenuItem puMenuMainExplodeSections;
        private ToolStripMenuItem puMenuMainPlaceStartNode;
        private ToolStripMenuItem puMenuMainRotateAll;
        private ToolStripMenuItem puMenuMainShiftAll;
        private ToolStripMenuItem puMenuMainScaleImage;
        private ToolStripMenuItem translateLatToObsToolStripMenuItem;
        private ContextMenuStrip puMenuCalibration;
        private ToolStripMenuItem resetCalibrationToolStripMenuItem;
        private ToolStripMenuItem cancelCalibrationToolStripMenuItem;
        private ToolStripMenuItem puMenuMainJoinSections;
        private ToolStripMenuItem puMenuMainShowSectionMeasurements;
        private UltraRibbonCustomizationProvider ultraRibbonCustomizationProvider;
        private UltraPopupControlContainer ultraPopupControlContainer1;
        internal UltraStatusBar ultraStatusBar;
        private ContextMenuStrip statusBarMenuStrip;
        private ToolStripMenuItem tsmCopyLength;
        private ToolStripMenuItem tsmCopyArea;
        private InclinationPlot inclinationPlot;
        private SectionMeasurementsDialog measurementManager;
        private DockableWindow dockableWindow9;

        /// <summary>
        /// Sets the text of the tool stored under key. TryGetValue avoids an exception when the key
        /// is missing, and the Disposed check skips tools already released, so a call with either
        /// case leaves the ribbon unchanged.
        /// </summary>
        private static void UpdateToolText(Dictionary<string, ToolBase> tools, string key, string text)
        {
            if (tools.TryGetValue(key, out var tool) && !tool.Disposed)
            {
                // The text is set through SharedProps, so every instance of the tool shows the new
                // text.
                tool.SharedProps.UpdateText(text);
            }
        }
        
        /// <summary>
        /// Sets a tool's tooltip text under the same rules as UpdateToolText: a missing key or a
        /// disposed tool is ignored.
        /// </summary>
        private static void UpdateToolTipText(Dictionary<string, ToolBase> tools, string key, string text)
        {
            if (tools.TryGetValue(key, out var tool) && !tool.Disposed)
            {
                tool.SharedProps.ToolTipText=text;
            }
        }

        /// <summary>
        /// Stores a tag object on a tool and, only when enable has a value, sets its Enabled state
        /// as well. Passing null leaves Enabled as it was; passing false disables the tool and also
        /// stores the tag.
        /// </summary>
        private static void UpdateToolTag(Dictionary<string, ToolBase> tools, string key, object tag, bool? enable = null)
        {
            if (tools.TryGetValue(key, out var tool) && !tool.Disposed)
            {
                tool.SharedProps.Tag = tag;
                // A nullable flag lets a caller change the tag alone without touching the tool's
                // enabled state.
                if (enable.HasValue)
                {
                    tool.SharedProps.Enabled = enable.Value;
                }
            }
        }

        /// <summary>
        /// Toggle helper from the core helpers library.
        /// </summary>
        private CDLAB.Core.Helpers.AntiBlinkToggle antiBlinkToggle;
        /// <summary>
        /// Turns on ribbon customization, Quick Access Toolbar customization and ribbon show/hide
        /// when the advanced ribbon customization licence is present. Nothing happens without the
        /// licence, so any earlier values stay as they were; the method never turns these options
        /// off.
        /// </summary>
        private void UpdateRibbonCustomizationSettings()
        {
            // The licence check decides the whole body.
            if (WinCan_MapLicence.HaveLiceseFor(Modules.ExecuteRibbonAdvancedCustomization))
            {
                ultraRibbonCustomizationProvider.AllowRibbonCustomization = true;
                ultraRibbonCustomizationProvider.AllowQATCustomization = true;
                // Show/hide is set on the customization object, not on the provider, so both
                // objects have to be updated.
                ribbonCustomization.RibbonAllowShowHide = true;
                
            }
            
        }
    }
}
