/*
 * Shows and edits the map application's settings in a modal dialog with four tabs. The constructor
 * translates the captions and reads the selection style and background from the live GIS viewer.
 * It then loads every other value from the shared settings store through UpdateSettingsForm. On
 * OK, btnOk_Click checks the two integer boxes. SaveSettings then empties the store, rebuilds
 * every key from the controls and persists it. After that, UpdateUI pushes colors, transparency,
 * tile timeout and renderer to the viewer, and the project extensions are saved. The
 * coordinate-system buttons write the default at once, whether or not the dialog ends with OK or
 * Cancel.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using TatukGIS.NDK;
using CDLAB.Core;
using CDLAB.Net.Enums;
using CDLAB.TatukWrapper.CoordinateSystem;
using CDLAB.Core.UI;
using TatukGIS.NDK.WinForms;
using PeldeVex.Classes;
using PeldeVex.Classes.CoordinateSystem;

namespace PeldeVex.Forms
{
    public class OptionsForm : Form
    {
        /// <summary>
        /// Namespace key for every Translation.Txt lookup here; changing it changes every
        /// translation key the form asks for.
        /// </summary>
        private const string CLASS_NAME = "CDLAB.App.WinCanMap.VX.OptionsForm";
        /// <summary>
        /// Supplies the current selection color, transparency and background on load, and receives
        /// them again in UpdateUI.
        /// </summary>
        private readonly MAPVXGisViewer m_MapVXGisviewer;                                       //Reference to main MapVXGisviewer class 
        /// <summary>
        /// The settings store that is read on load and, on OK, cleared and rebuilt in full by
        /// SaveSettings.
        /// </summary>
        private readonly WinCan_Settings m_WinCanSettings;                                      // Reference to WinCan Settings object

        #region OptionsForm

        /// <summary>
        /// Controls must exist before the translations set their captions. The fields must be
        /// assigned before the viewer and settings values are read.
        /// </summary>
        public OptionsForm(WinCan_Settings p_settings, MAPVXGisViewer p_viewer)
        {
            InitializeComponent();

            // Reuses the icon associated with the running executable, so the dialog matches the
            // main program's icon.
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            //Translations
            InitializeTranslations();

            m_WinCanSettings = p_settings;
            m_MapVXGisviewer = p_viewer;

            //Selection Color 
            pnlColor.BackColor = m_MapVXGisviewer.GISViewer.SelectionColor;

            //Transparency
            tbTranparency.Text = m_MapVXGisviewer.GISViewer.SelectionTransparency.ToString();

            //Map background
            pnlBKcolor.BackColor = m_MapVXGisviewer.GISViewer.BackColor;

            // Loads every value that comes from the settings store; it reads m_WinCanSettings, so
            // it must follow the assignments above.
            UpdateSettingsForm();
        }

        #endregion

        #region Translations 

        /// <summary>
        /// Overwrites the designer captions with translated text; the third argument is the
        /// fallback text. The "Select" and "Color:" strings are looked up once and shared by the
        /// selection and background rows.
        /// </summary>
        private void InitializeTranslations()
        {
            //Translation buttonSelectText
            string buttonSelectText = Translation.Txt(CLASS_NAME, "buttonSelectText", "Select");
            //Translation labelColorText
            string labelColorText = Translation.Txt(CLASS_NAME, "labelColorText", "Color:");

            //Translation
            Text = Translation.Txt(CLASS_NAME, "SettingsFormCaption", "WinCanMap Settings");

            // translate tab page captions
            tabMap.Text = Translation.Txt(CLASS_NAME, "tabMap", "Map");
            tabNodeTamplates.Text = Translation.Txt(CLASS_NAME, "tabNodeTamplates", "Node Templates");
            tabStartup.Text = Translation.Txt(CLASS_NAME, "tabStartup", "Startup");
            // The General tab is looked up under the key "tabGeneral", not under its control name.
            tabWinCan.Text = Translation.Txt(CLASS_NAME, "tabGeneral", "General");

            #region WinCan

            //Translation
            gbRendering.Text = Translation.Txt(CLASS_NAME, "gbRendering", "Rendering Settings");
            lbManholeRadius.Text = Translation.Txt(CLASS_NAME, "lbManholeRadius", "Manhole Radius");
            cbIgnoreBends.Text = Translation.Txt(CLASS_NAME, "cbIgnoreBends", "Ignore Bends on Main Sewer");

            //Translation
            gbCoordinate.Text = Translation.Txt(CLASS_NAME, "gbCoordinate", "Coordinate System Options");
            lblDefaultEpsg.Text = Translation.Txt(CLASS_NAME, "lblDefaultEpsg", "Default");
            btnSelectDefaultEpsg.Text = Translation.Txt(CLASS_NAME, "btnSelectDefaultEpsg", "Change");
            btnClearDefaultEpsg.Text = Translation.Txt(CLASS_NAME, "btnClearDefaultEpsg", "Clear");
            cbxShowWizard.Text = Translation.Txt(CLASS_NAME, "cbxShowWizard", "Display wizard on VX project first open.");

            //Others
            cbInvertMouse.Text = Translation.Txt(CLASS_NAME, "cbInvertMouse", "Invert mouse wheel zoom");

            #endregion

            #region  Map

            //Translation
            gbSelectionStyle.Text = Translation.Txt(CLASS_NAME, "gbSelectionStyle", "Selection Style");
            lblSelectionColor.Text = labelColorText;
            lblSelectionOpacity.Text = Translation.Txt(CLASS_NAME, "lblSelectionOpacity", "Opacity (%):");
            btnSelectSelectionColor.Text = buttonSelectText;

            //Translation
            gbMapBackground.Text = Translation.Txt(CLASS_NAME, "gbMapBackground", "Map Background");
            lbBKcolor.Text = labelColorText;
            btnSelectBKcolor.Text = buttonSelectText;

            #endregion

            #region Startup

            //Translation
            cbUseStartupproject.Text = Translation.Txt(CLASS_NAME, "cbUseStartupproject", "Use Startup Project");
            lbStartupProjectPath.Text = Translation.Txt(CLASS_NAME, "lbStartupProjectPath", "Startup Project");
            lblMapTilesTimeout.Text = Translation.Txt(CLASS_NAME, "lblMapTilesTimeout", "Timeout");

            // Common settings
            groupBoxCommonSettings.Text = Translation.Txt(CLASS_NAME, "groupBoxCommonSettings", "Common settings");
            cbxAutoReconnect.Text = Translation.Txt(CLASS_NAME, "cbxAutoReconnect", "Automatically reconnect to VX after GIS project opening");
            cbxAutoConnectLateral.Text = Translation.Txt(CLASS_NAME, "cbxAutoConnectLateral", "Automatically connect Laterals on snapping");

            // Paths to project file
            lblDefaultFileDialogPath.Text = Translation.Txt(CLASS_NAME, "lblDefaultFileDialogPath", "Project files path");
            
            gbMapTiles.Text = Translation.Txt(CLASS_NAME, "tabMapTiles", "Map Tiles");

            gbOptions.Text = Translation.Txt(CLASS_NAME, "gbOptions", "Options");
            cbShowMHDetailLayers.Text = Translation.Txt(CLASS_NAME, "cbShowNodeDetailLayers", "Show the node detail layers");
            cbShow3DMeasurementLayer.Text = Translation.Txt(CLASS_NAME, "cbShow3DMeasurementLayer", "Show 3D measurement layer");
            cbShowOriginalManholesLayer.Text = Translation.Txt(CLASS_NAME, "cbShowOriginalManholesLayer", "Show Original Coordinates Layer");
            cbCacheTilesInVxProject.Text = Translation.Txt(CLASS_NAME, "cbCacheTilesInVxProject", "Use VX project as tiles cache location");
            lblTgisRenderer.Text = Translation.Txt(CLASS_NAME, "lblTgisRenderer", "Renderer");
            gbTgisRenderer.Text = Translation.Txt(CLASS_NAME, "gbTgisRenderer", "Map Renderer");

            #endregion
        }
        #endregion

        #region UpdateSettingsForm

        /// <summary>
        /// Called once from the constructor; calling it again would add the three renderer names to
        /// the combo box a second time. Each indexer call passes a default that is shown when the
        /// key is absent.
        /// </summary>
        private void UpdateSettingsForm()
        {
            //node templates
            NodeTemplatesGrid.UpdateGridData(m_WinCanSettings.NodeTemplates);

            // manhole radius
            tbManholeRadius.Text = m_WinCanSettings["ManholeRadius", "0"];

            //Bends for main sewer
            cbIgnoreBends.Checked = m_WinCanSettings["IgnoreBendsForMainSewers", false];

            //TGIS_CSCoordinateSystem
            TGIS_CSCoordinateSystem cs = CoordinateSystemHelper.GetDefaultCoordinateSystem();
            // With no default coordinate system the read-only box keeps its empty designer text.
            if (cs != null) tbDefaultEpsg.Text = cs.FriendlyName;

            //Missing EPSG wizard
            cbxShowWizard.Checked = m_WinCanSettings["ShowMissingEPSG", true];

            //Startup Project & ProjectFiles
            cbUseStartupproject.Checked = m_WinCanSettings["UseStartupProject", false];
            tbStartupProjectPath.Text = m_WinCanSettings["StartupProjectPath", string.Empty];
            tbDefaultFileDialogPath.Text = m_WinCanSettings["ProjectFilesPath", string.Empty];

            //Invert Zoom.
            cbInvertMouse.Checked = m_WinCanSettings["InvertMouseWheelZoom", false];

            // show manhole detail layers
            cbShowMHDetailLayers.Checked = m_WinCanSettings["ShowManholeDetailLayers", false];

            // show measurement layers (3D)
            cbShow3DMeasurementLayer.Checked = (m_WinCanSettings["Show3DMeasurementLayer", false]) && WinCan_MapLicence.HaveLiceseFor(Modules.S3DMap);
            // Without a licence for the S3DMap module the box is unchecked and disabled, so saving
            // writes false regardless of the stored value.
            cbShow3DMeasurementLayer.Enabled = WinCan_MapLicence.HaveLiceseFor(Modules.S3DMap);

            // show original manhole layer
            cbShowOriginalManholesLayer.Checked = m_WinCanSettings["ShowOriginalManholeLayer", false];

            cbxAutoReconnect.Checked = m_WinCanSettings["AutoReconnect", false];

            // When the key is missing the timeout shows 10, the same as the designer default.
            tbTimeout.Text = m_WinCanSettings["TileTimeout", "10"];
            cbxAutoConnectLateral.Checked = m_WinCanSettings["AutoConnectLateralOnCONSnapping", true];
            cbCacheTilesInVxProject.Checked = m_WinCanSettings["CacheTilesInVxProject", true];

            // Only these three renderer names can be chosen, because the drop-down list style
            // blocks free text.
            cbTgisRenderer.Items.AddRange(new object[] { "TGIS_RendererSharpDX", "TGIS_RendererWinForms", "TGIS_RendererSkiaSharp" });
            // The stored string must match one of the three names exactly to be selected.
            cbTgisRenderer.SelectedItem = m_WinCanSettings["TGIS_Renderer", "TGIS_RendererSharpDX"];
        }
        #endregion

        #region btnOk_Click

        /// <summary>
        /// OK closes nothing by itself, because the button's DialogResult is None; the dialog
        /// closes only when SaveSettings calls Close.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Only checks that both boxes parse; the parsed values are discarded and converted
            // again in UpdateUI. For example, "50%" fails, the message is shown, and nothing is
            // saved or applied.
            if (!int.TryParse(tbTranparency.Text, out _) || !int.TryParse(tbTimeout.Text, out _))
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "ErrorInvalidIntegerValue", "Please enter whole numbers for opacity and timeout."));
                return;
            }

            //save the settings
            SaveSettings();

            //update the GIS-Viewer with changed Settings
            UpdateUI();

            // save WinCan project extensions
            m_MapVXGisviewer.SaveWinCanProjectExtensions();
        }
        #endregion

        #region SaveSettings

        /// <summary>
        /// Rebuilds the store from the controls, fires layer visibility callbacks for changed
        /// layers, persists the store and closes the dialog with OK.
        /// </summary>
        private void SaveSettings()
        {
            #region NodeTemplates
            // Save node templates.
            if (!NodeTemplatesGrid.SaveSettings(m_WinCanSettings.NodeTemplates))
            {
                // Returning here skips the Clear and the save, so the store keeps its earlier
                // contents and the dialog stays open.
                MessageBox.Show(Translation.Txt(CLASS_NAME, "ErrorInvaliNodeTemplateData", "Please correct node template data."));
                return;
            }
            #endregion

            // save original layers visibility states
            var detailLayersVisible = (bool)m_WinCanSettings["ShowManholeDetailLayers", false];
            // These previous values are read before the Clear below, because afterwards they can
            // no longer be compared with the new choices.
            var measurementLayersVisible = (bool)m_WinCanSettings["Show3DMeasurementLayer", false];
            var originalNodeLayersVisible = (bool)m_WinCanSettings["ShowOriginalManholeLayer", false];

            // Keep network message action
            var emailClient = (string)m_WinCanSettings["NetworkMessageAction", string.Empty];

            // Every key not added again below is lost. The network message action is the one value
            // kept from before, and only when it is non-empty.
            m_WinCanSettings.Clear();

            if (!string.IsNullOrEmpty(emailClient))
            {
                m_WinCanSettings.Add("NetworkMessageAction", emailClient);
            }
            //ManholeRadius
            if (double.TryParse(tbManholeRadius.Text.Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture, out double radius))
            {
                // Commas become dots before parsing with the invariant culture, so "0,5" is
                // stored as 0.5. Text that does not parse leaves the key out, and
                // the form shows the "0" default next time.
                m_WinCanSettings.Add("ManholeRadius", radius.ToString());
            }

            // These two flags and the three layer flags are stored as bool, while the other
            // switches are stored as "true"/"false" strings.
            m_WinCanSettings.Add("AutoReconnect", cbxAutoReconnect.Checked);
            m_WinCanSettings.Add("AutoConnectLateralOnCONSnapping", cbxAutoConnectLateral.Checked);

            //IgnoreBendsForMainSewers
            if (cbIgnoreBends.Checked) { m_WinCanSettings.Add("IgnoreBendsForMainSewers", "true"); }
            else { m_WinCanSettings.Add("IgnoreBendsForMainSewers", "false"); }

            //ShowMissingEPSG
            m_WinCanSettings.Add("ShowMissingEPSG", cbxShowWizard.Checked.ToString());

            //SelectionColor
            m_WinCanSettings.Add("Selectioncolor", pnlColor.BackColor.ToArgb().ToString());

            //SelectionTransparency
            m_WinCanSettings.Add("Selectiontransparency", tbTranparency.Text);

            //Backcolor
            m_WinCanSettings.Add("Backcolor", pnlBKcolor.BackColor.ToArgb().ToString());

            //TGIS_Renderer
            m_WinCanSettings.Add("TGIS_Renderer", (cbTgisRenderer.SelectedItem ?? "TGIS_RendererSharpDX").ToString());

            //Startup Project
            if (cbUseStartupproject.Checked) m_WinCanSettings.Add("UseStartupProject", "true");
            else m_WinCanSettings.Add("UseStartupProject", "false");
            m_WinCanSettings.Add("StartupProjectPath", tbStartupProjectPath.Text);

            //ProjectFilesPath
            m_WinCanSettings.Add("ProjectFilesPath", tbDefaultFileDialogPath.Text);

            //invert mouse way
            if (cbInvertMouse.Checked) m_WinCanSettings.Add("InvertMouseWheelZoom", "true");
            else m_WinCanSettings.Add("InvertMouseWheelZoom", "false");

            // show manhole detail layers
            m_WinCanSettings.Add("ShowManholeDetailLayers", cbShowMHDetailLayers.Checked);
            // The callback fires only when the choice changed. When no handler is attached, the
            // null-conditional call does nothing.
            if (detailLayersVisible != cbShowMHDetailLayers.Checked)
                m_WinCanSettings.UpdateLayersVisibility?.Invoke(LayerVisibility.NodeDetailLayers, cbShowMHDetailLayers.Checked);

            // show measurement layers
            m_WinCanSettings.Add("Show3DMeasurementLayer", cbShow3DMeasurementLayer.Checked);
            if (measurementLayersVisible != cbShow3DMeasurementLayer.Checked)
                m_WinCanSettings.UpdateLayersVisibility?.Invoke(LayerVisibility.MeasurementLayers, cbShow3DMeasurementLayer.Checked);

            // show original manhole layers
            m_WinCanSettings.Add("ShowOriginalManholeLayer", cbShowOriginalManholesLayer.Checked);
            if (originalNodeLayersVisible != cbShowOriginalManholesLayer.Checked)
                m_WinCanSettings.UpdateLayersVisibility?.Invoke(LayerVisibility.OriginalManholesLayer, cbShowOriginalManholesLayer.Checked);

            // Tile loading timeout
            m_WinCanSettings.Add("TileTimeout", tbTimeout.Text);

            // Only this call writes the store out; everything above changed it in memory.
            m_WinCanSettings.Add("CacheTilesInVxProject", cbCacheTilesInVxProject.Checked);

            //Save the Settings
            m_WinCanSettings.SaveSettings();

            //Set result
            DialogResult = DialogResult.OK;
            // DialogResult is set before Close, so ShowDialog returns OK to the caller.
            Close();
        }
        #endregion

        #region UpdateUI

        /// <summary>
        /// Applies the new values to the live viewer. Convert.ToInt32 relies on the TryParse check
        /// in btnOk_Click having passed for both boxes.
        /// </summary>
        private void UpdateUI()
        {
            //Selection Color
            m_MapVXGisviewer.GISViewer.SelectionColor = pnlColor.BackColor;

            //Selection Transparency
            m_MapVXGisviewer.GISViewer.SelectionTransparency = Convert.ToInt32(tbTranparency.Text);

            //Map Background
            m_MapVXGisviewer.GISViewer.BackColor = pnlBKcolor.BackColor;

            // Map tile loading timeout.
            m_MapVXGisviewer.MainForm.mapTileControl.SetTileLoadingTimeout(Convert.ToInt32(tbTimeout.Text));

            // Runs last, after SaveSettings has written the chosen renderer name to the store.
            m_MapVXGisviewer.ChangeRenderer();
        }
        #endregion

        #region btnSelectSelectionColor_Click

        /// <summary>
        /// The panel's BackColor holds the pending selection color until OK; Cancel leaves the
        /// viewer untouched.
        /// </summary>
        private void btnSelectSelectionColor_Click(object sender, EventArgs e)
        {
            // colorDialog1 is shared with the background button. The dialog opens on the last
            // color picked in either row, not on the panel's current color.
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                pnlColor.BackColor = colorDialog1.Color;
            }
        }
        #endregion

        #region btnSelectBKcolor_Click

        /// <summary>
        /// Same pattern as the selection color. The color is stored later as an ARGB integer
        /// string, for example DarkRed becomes "-7667712".
        /// </summary>
        private void btnSelectBKcolor_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                pnlBKcolor.BackColor = colorDialog1.Color;
            }
        }
        #endregion

        #region btnSelectStartupProject_Click

        /// <summary>
        /// Lets the user choose a .ttkgp or .ttkproject file as the startup project.
        /// </summary>
        private void btnSelectStartupProject_Click(object sender, EventArgs e)
        {
            //Translation
            string fileFilterprojectFiles = Translation.Txt(CLASS_NAME, "OpenFileDialogFilterProjectFile", "Project File");

            OpenFileDialog custFileOpenDlg = new OpenFileDialog
            {
                Filter = fileFilterprojectFiles + " (*.ttkgp)|*.ttkgp|" + fileFilterprojectFiles + " (*.ttkproject)|*.ttkproject",
                Multiselect = false,
                Title = Translation.Txt(CLASS_NAME, "DialogCaptionSelectStartupProject", "Open Project file")
            };

            if (custFileOpenDlg.ShowDialog() == DialogResult.OK)
            {
                tbStartupProjectPath.Text = custFileOpenDlg.FileName;
                // Choosing a file also ticks the checkbox, so the picked path is used without a
                // second step.
                cbUseStartupproject.Checked = true;
            }
        }

        #endregion

        #region btnSelectDefaultEpsg_Click

        /// <summary>
        /// Opens the coordinate system picker preselected on the current default.
        /// </summary>
        private void btnSelectDefaultEpsg_Click(object sender, EventArgs e)
        {
            var currentCoordinateSystem = CoordinateSystemHelper.GetDefaultCoordinateSystem();

            TGIS_ControlCSSystem csSys = new TGIS_ControlCSSystem
            {
                StartPosition = FormStartPosition.CenterParent
            };

            if (csSys.Execute(currentCoordinateSystem, null) == DialogResult.OK)
            {
                tbDefaultEpsg.Text = csSys.CS.FriendlyName;
                // Takes effect at once through the helper; Cancel on this dialog does not undo it.
                CoordinateSystemHelper.SetDefaultCoordinateSystem(csSys.CS);
            }
        }
        #endregion

        #region btnClearDefaultEpsg_Click

        private void btnClearDefaultEpsg_Click(object sender, EventArgs e)
        {
            // Clears the stored default at once; on the next load the text box then stays empty.
            CoordinateSystemHelper.SetDefaultCoordinateSystem(null);
            tbDefaultEpsg.Text = string.Empty;
        }

        #endregion

        #region btnDefaultFileDialogPath_Click

        /// <summary>
        /// Picks the folder that project file dialogs start in.
        /// </summary>
        private void btnDefaultFileDialogPath_Click(object sender, EventArgs e)
        {
            using (var selectFolderDialog = new FolderBrowserDialog())
            {
                // Starts in the typed folder if it exists, otherwise in the user's personal
                // documents folder.
                selectFolderDialog.SelectedPath = Directory.Exists(tbDefaultFileDialogPath.Text)
                    ? tbDefaultFileDialogPath.Text
                    : Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                // Cancel leaves the typed path unchanged.
                if (selectFolderDialog.ShowDialog(this) != DialogResult.OK)
                    return;

                tbDefaultFileDialogPath.Text = selectFolderDialog.SelectedPath;
            }
        }

        #endregion

        #region Designer generated code

        private System.ComponentModel.IContainer components;
        private ImageList imagelist_16;
        private ImageList imagelist_32;
        private TabControl TabControl;
        private TabPage tabWinCan;
        /// <summary>
        /// Its Click handler alone saves and closes, because the designer sets its DialogResult to
        /// None.
        /// </summary>
        private CDLAB.Core.UI.ButtonBase btnOk;
        /// <summary>
        /// Closes the dialog with Cancel through its DialogResult, without running any save code.
        /// </summary>
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private Label lbManholeRadius;
        private TextBox tbManholeRadius;
        private CheckBox cbIgnoreBends;
        private TabPage tabMap;
        private ColorDialog colorDialog1;
        private GroupBox gbMapBackground;
        private Label lbBKcolor;
        private Panel pnlBKcolor;
        private Button btnSelectBKcolor;
        private TabPage tabStartup;
        private Button btnSelectStartupProject;
        private Label lbStartupProjectPath;
        private TextBox tbStartupProjectPath;
        private CheckBox cbUseStartupproject;
        private GroupBox gbCoordinate;
        private GroupBox gbRendering;
        private GroupBox gbSelectionStyle;
        private TextBox tbTranparency;
        private Label lblSelectionOpacity;
        private Label lblSelectionColor;
        private Panel pnlColor;
        private Button btnSelectSelectionColor;
        private TabPage tabNodeTamplates;
        private NodeTemplatesGridControl NodeTemplatesGrid;
        private CheckBox cbxShowWizard;
        public CheckBox cbInvertMouse;
        public CheckBox cbShowMHDetailLayers;
        private Button btnClearDefaultEpsg;
        private Button btnSelectDefaultEpsg;
        private Label lblDefaultEpsg;
        private TextBox tbDefaultEpsg;
        private GroupBox groupBoxCommonSettings;
        private CheckBox cbxAutoReconnect;
        private CheckBox cbxAutoConnectLateral;
        private Button btnDefaultFileDialogPath;
        private Label lblDefaultFileDialogPath;
        private TextBox tbDefaultFileDialogPath;
        private GroupBox gbMapTiles;
        private CheckBox cbCacheTilesInVxProject;
        private Label lblMapTilesTimeout;
        private TextBox tbTimeout;
        private GroupBox gbOptions;
        public CheckBox cbShow3DMeasurementLayer;
        public CheckBox cbShowOriginalManholesLayer;
        private GroupBox gbTgisRenderer;
        private ComboBox cbTgisRenderer;
        private Label lblTgisRenderer;

        /// <summary>
        /// Disposing the container also frees the two image lists created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tab layout and wires the click handlers. The designer texts, such as "100"
        /// for opacity and "10" for timeout, are overwritten by the constructor and
        /// UpdateSettingsForm. The auto-reconnect checkbox is hidden here, but its value is still
        /// loaded and saved.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            imagelist_32 = new ImageList(components);
            imagelist_16 = new ImageList(components);
            TabControl = new TabControl();
            tabWinCan = new TabPage();
            gbMapTiles = new GroupBox();
            cbCacheTilesInVxProject = new CheckBox();
            lblMapTilesTimeout = new Label();
            tbTimeout = new TextBox();
            gbCoordinate = new GroupBox();
            btnClearDefaultEpsg = new Button();
            btnSelectDefaultEpsg = new Button();
            lblDefaultEpsg = new Label();
            tbDefaultEpsg = new TextBox();
            cbxShowWizard = new CheckBox();
            gbRendering = new GroupBox();
            lbManholeRadius = new Label();
            cbIgnoreBends = new CheckBox();
            tbManholeRadius = new TextBox();
            gbOptions = new GroupBox();
            cbShow3DMeasurementLayer = new CheckBox();
            cbShowOriginalManholesLayer = new CheckBox();
            cbInvertMouse = new CheckBox();
            cbShowMHDetailLayers = new CheckBox();
            tabMap = new TabPage();
            gbTgisRenderer = new GroupBox();
            cbTgisRenderer = new ComboBox();
            lblTgisRenderer = new Label();
            groupBoxCommonSettings = new GroupBox();
            btnDefaultFileDialogPath = new Button();
            lblDefaultFileDialogPath = new Label();
            tbDefaultFileDialogPath = new TextBox();
            cbxAutoConnectLateral = new CheckBox();
            cbxAutoReconnect = new CheckBox();
            gbSelectionStyle = new GroupBox();
            tbTranparency = new TextBox();
            lblSelectionOpacity = new Label();
            lblSelectionColor = new Label();
            pnlColor = new Panel();
            btnSelectSelectionColor = new Button();
            gbMapBackground = new GroupBox();
            lbBKcolor = new Label();
            pnlBKcolor = new Panel();
            btnSelectBKcolor = new Button();
            tabStartup = new TabPage();
            btnSelectStartupProject = new Button();
            lbStartupProjectPath = new Label();
            tbStartupProjectPath = new TextBox();
            cbUseStartupproject = new CheckBox();
            tabNodeTamplates = new TabPage();
            NodeTemplatesGrid = new NodeTemplatesGridControl();
            btnOk = new CDLAB.Core.UI.ButtonBase();
            btnCancel = new CDLAB.Core.UI.ButtonBase();
            colorDialog1 = new ColorDialog();
            TabControl.SuspendLayout();
            tabWinCan.SuspendLayout();
            gbMapTiles.SuspendLayout();
            gbCoordinate.SuspendLayout();
            gbRendering.SuspendLayout();
            gbOptions.SuspendLayout();
            tabMap.SuspendLayout();
            gbTgisRenderer.SuspendLayout();
            groupBoxCommonSettings.SuspendLayout();
            gbSelectionStyle.SuspendLayout();
            gbMapBackground.SuspendLayout();
            tabStartup.SuspendLayout();
            tabNodeTamplates.SuspendLayout();
            SuspendLayout();
            // 
            // imagelist_32
            // 
            imagelist_32.ImageStream = (ImageListStreamer)resources.GetObject("imagelist_32.ImageStream");
            imagelist_32.TransparentColor = Color.Transparent;
            imagelist_32.Images.SetKeyName(0, "Selection 32 n i32.ico");
            imagelist_32.Images.SetKeyName(1, "Edit Record 24 n i32.ico");
            imagelist_32.Images.SetKeyName(2, "Options 2 32 n i32.ico");
            imagelist_32.Images.SetKeyName(3, "Printer 32 n i32.ico");
            // 
            // imagelist_16
            // 
            imagelist_16.ImageStream = (ImageListStreamer)resources.GetObject("imagelist_16.ImageStream");
            imagelist_16.TransparentColor = Color.Transparent;
            imagelist_16.Images.SetKeyName(0, "Selection 16 n i32.ico");
            imagelist_16.Images.SetKeyName(1, "Edit Record 16 n i32.ico");
            imagelist_16.Images.SetKeyName(2, "Options 2 16 n i32.ico");
            imagelist_16.Images.SetKeyName(3, "Printer 16 n i32.ico");
            // 
            // TabControl
            // 
            TabControl.Controls.Add(tabWinCan);
            TabControl.Controls.Add(tabMap);
            TabControl.Controls.Add(tabStartup);
            TabControl.Controls.Add(tabNodeTamplates);
            TabControl.Location = new Point(12, 12);
            TabControl.Multiline = true;
            TabControl.Name = "TabControl";
            TabControl.SelectedIndex = 0;
            TabControl.Size = new Size(453, 414);
            TabControl.TabIndex = 1;
            // 
            // tabWinCan
            // 
            tabWinCan.Controls.Add(gbMapTiles);
            tabWinCan.Controls.Add(gbCoordinate);
            tabWinCan.Controls.Add(gbRendering);
            tabWinCan.Controls.Add(gbOptions);
            tabWinCan.Location = new Point(4, 22);
            tabWinCan.Name = "tabWinCan";
            tabWinCan.Padding = new Padding(3);
            tabWinCan.Size = new Size(445, 360);
            tabWinCan.TabIndex = 0;
            tabWinCan.Text = "WinCan";
            tabWinCan.UseVisualStyleBackColor = true;
            // 
            // gbMapTiles
            // 
            gbMapTiles.Controls.Add(cbCacheTilesInVxProject);
            gbMapTiles.Controls.Add(lblMapTilesTimeout);
            gbMapTiles.Controls.Add(tbTimeout);
            gbMapTiles.Location = new Point(22, 178);
            gbMapTiles.Name = "gbMapTiles";
            gbMapTiles.Size = new Size(404, 74);
            gbMapTiles.TabIndex = 8;
            gbMapTiles.TabStop = false;
            gbMapTiles.Text = "Map Tiles";
            // 
            // cbCacheTilesInVxProject
            // 
            cbCacheTilesInVxProject.AutoSize = true;
            cbCacheTilesInVxProject.Location = new Point(10, 45);
            cbCacheTilesInVxProject.MaximumSize = new Size(300, 0);
            cbCacheTilesInVxProject.Name = "cbCacheTilesInVxProject";
            cbCacheTilesInVxProject.Size = new Size(205, 17);
            cbCacheTilesInVxProject.TabIndex = 11;
            cbCacheTilesInVxProject.Text = "Use VX project as tiles cache location";
            cbCacheTilesInVxProject.UseVisualStyleBackColor = true;
            // 
            // lblMapTilesTimeout
            // 
            lblMapTilesTimeout.AutoSize = true;
            lblMapTilesTimeout.Location = new Point(6, 22);
            lblMapTilesTimeout.Name = "lblMapTilesTimeout";
            lblMapTilesTimeout.Size = new Size(45, 13);
            lblMapTilesTimeout.TabIndex = 10;
            lblMapTilesTimeout.Text = "Timeout";
            // 
            // tbTimeout
            // 
            tbTimeout.Location = new Point(72, 19);
            tbTimeout.Name = "tbTimeout";
            tbTimeout.Size = new Size(201, 20);
            tbTimeout.TabIndex = 9;
            tbTimeout.Text = "10";
            // 
            // gbCoordinate
            // 
            gbCoordinate.Controls.Add(btnClearDefaultEpsg);
            gbCoordinate.Controls.Add(btnSelectDefaultEpsg);
            gbCoordinate.Controls.Add(lblDefaultEpsg);
            gbCoordinate.Controls.Add(tbDefaultEpsg);
            gbCoordinate.Controls.Add(cbxShowWizard);
            gbCoordinate.Location = new Point(22, 94);
            gbCoordinate.Name = "gbCoordinate";
            gbCoordinate.Size = new Size(404, 74);
            gbCoordinate.TabIndex = 6;
            gbCoordinate.TabStop = false;
            gbCoordinate.Text = "Coordinate System Options";
            // 
            // btnClearDefaultEpsg
            // 
            btnClearDefaultEpsg.Location = new Point(342, 21);
            btnClearDefaultEpsg.Name = "btnClearDefaultEpsg";
            btnClearDefaultEpsg.Size = new Size(54, 24);
            btnClearDefaultEpsg.TabIndex = 5;
            btnClearDefaultEpsg.Text = "Clear";
            btnClearDefaultEpsg.UseVisualStyleBackColor = true;
            btnClearDefaultEpsg.Click += btnClearDefaultEpsg_Click;
            // 
            // btnSelectDefaultEpsg
            // 
            btnSelectDefaultEpsg.Location = new Point(279, 21);
            btnSelectDefaultEpsg.Name = "btnSelectDefaultEpsg";
            btnSelectDefaultEpsg.Size = new Size(57, 24);
            btnSelectDefaultEpsg.TabIndex = 4;
            btnSelectDefaultEpsg.Text = "Select";
            btnSelectDefaultEpsg.UseVisualStyleBackColor = true;
            btnSelectDefaultEpsg.Click += btnSelectDefaultEpsg_Click;
            // 
            // lblDefaultEpsg
            // 
            lblDefaultEpsg.AutoSize = true;
            lblDefaultEpsg.Location = new Point(6, 25);
            lblDefaultEpsg.Name = "lblDefaultEpsg";
            lblDefaultEpsg.Size = new Size(41, 13);
            lblDefaultEpsg.TabIndex = 3;
            lblDefaultEpsg.Text = "Default";
            // 
            // tbDefaultEpsg
            // 
            tbDefaultEpsg.Location = new Point(72, 22);
            tbDefaultEpsg.Name = "tbDefaultEpsg";
            tbDefaultEpsg.ReadOnly = true;
            tbDefaultEpsg.Size = new Size(201, 20);
            tbDefaultEpsg.TabIndex = 3;
            // 
            // cbxShowWizard
            // 
            cbxShowWizard.AutoSize = true;
            cbxShowWizard.Location = new Point(10, 48);
            cbxShowWizard.Name = "cbxShowWizard";
            cbxShowWizard.Size = new Size(282, 17);
            cbxShowWizard.TabIndex = 0;
            cbxShowWizard.Text = "Display 'Missing EPSG' message for WinCan VX layers";
            cbxShowWizard.UseVisualStyleBackColor = true;
            // 
            // gbRendering
            // 
            gbRendering.Controls.Add(lbManholeRadius);
            gbRendering.Controls.Add(cbIgnoreBends);
            gbRendering.Controls.Add(tbManholeRadius);
            gbRendering.Location = new Point(22, 18);
            gbRendering.Name = "gbRendering";
            gbRendering.Size = new Size(404, 66);
            gbRendering.TabIndex = 5;
            gbRendering.TabStop = false;
            gbRendering.Text = "Rendering Settings";
            // 
            // lbManholeRadius
            // 
            lbManholeRadius.AutoSize = true;
            lbManholeRadius.Location = new Point(6, 19);
            lbManholeRadius.Name = "lbManholeRadius";
            lbManholeRadius.Size = new Size(84, 13);
            lbManholeRadius.TabIndex = 2;
            lbManholeRadius.Text = "Manhole Radius";
            // 
            // cbIgnoreBends
            // 
            cbIgnoreBends.AutoSize = true;
            cbIgnoreBends.Location = new Point(10, 42);
            cbIgnoreBends.Name = "cbIgnoreBends";
            cbIgnoreBends.Size = new Size(163, 17);
            cbIgnoreBends.TabIndex = 0;
            cbIgnoreBends.Text = "Ignore Bends on Main Sewer";
            cbIgnoreBends.UseVisualStyleBackColor = true;
            // 
            // tbManholeRadius
            // 
            tbManholeRadius.Location = new Point(107, 16);
            tbManholeRadius.Name = "tbManholeRadius";
            tbManholeRadius.Size = new Size(123, 20);
            tbManholeRadius.TabIndex = 1;
            // 
            // gbOptions
            // 
            gbOptions.Controls.Add(cbShowOriginalManholesLayer);
            gbOptions.Controls.Add(cbShow3DMeasurementLayer);
            gbOptions.Controls.Add(cbInvertMouse);
            gbOptions.Controls.Add(cbShowMHDetailLayers);
            gbOptions.Location = new Point(22, 260);
            gbOptions.Name = "gbOptions";
            gbOptions.Size = new Size(404, 115);
            gbOptions.TabIndex = 7;
            gbOptions.TabStop = false;
            gbOptions.Text = "Node detail layers";
            // 
            // cbShowOriginalManholesLayer
            // 
            cbShowOriginalManholesLayer.AutoSize = true;
            cbShowOriginalManholesLayer.Location = new Point(10, 89);
            cbShowOriginalManholesLayer.Name = "cbShowOriginalManholesLayer";
            cbShowOriginalManholesLayer.Size = new Size(179, 17);
            cbShowOriginalManholesLayer.TabIndex = 2;
            cbShowOriginalManholesLayer.Text = "Show Original Coordinates layer";
            cbShowOriginalManholesLayer.UseVisualStyleBackColor = true;
            // 
            // cbShow3DMeasurementLayer
            // 
            cbShow3DMeasurementLayer.AutoSize = true;
            cbShow3DMeasurementLayer.Location = new Point(10, 66);
            cbShow3DMeasurementLayer.Name = "cbShow3DMeasurementLayer";
            cbShow3DMeasurementLayer.Size = new Size(179, 17);
            cbShow3DMeasurementLayer.TabIndex = 2;
            cbShow3DMeasurementLayer.Text = "Show 3D measurement layer";
            cbShow3DMeasurementLayer.UseVisualStyleBackColor = true;
            // 
            // cbInvertMouse
            // 
            cbInvertMouse.AutoSize = true;
            cbInvertMouse.Location = new Point(10, 20);
            cbInvertMouse.Name = "cbInvertMouse";
            cbInvertMouse.Size = new Size(146, 17);
            cbInvertMouse.TabIndex = 1;
            cbInvertMouse.Text = "Invert mouse wheel zoom";
            cbInvertMouse.UseVisualStyleBackColor = true;
            // 
            // cbShowMHDetailLayers
            // 
            cbShowMHDetailLayers.AutoSize = true;
            cbShowMHDetailLayers.Location = new Point(10, 43);
            cbShowMHDetailLayers.Name = "cbShowMHDetailLayers";
            cbShowMHDetailLayers.Size = new Size(156, 17);
            cbShowMHDetailLayers.TabIndex = 1;
            cbShowMHDetailLayers.Text = "Show the node detail layers";
            cbShowMHDetailLayers.UseVisualStyleBackColor = true;
            // 
            // tabMap
            // 
            tabMap.Controls.Add(gbTgisRenderer);
            tabMap.Controls.Add(groupBoxCommonSettings);
            tabMap.Controls.Add(gbSelectionStyle);
            tabMap.Controls.Add(gbMapBackground);
            tabMap.Location = new Point(4, 22);
            tabMap.Name = "tabMap";
            tabMap.Padding = new Padding(3);
            tabMap.Size = new Size(445, 360);
            tabMap.TabIndex = 1;
            tabMap.Text = "Map";
            tabMap.UseVisualStyleBackColor = true;
            // 
            // gbTgisRenderer
            // 
            gbTgisRenderer.Controls.Add(cbTgisRenderer);
            gbTgisRenderer.Controls.Add(lblTgisRenderer);
            gbTgisRenderer.Location = new Point(23, 178);
            gbTgisRenderer.Name = "gbTgisRenderer";
            gbTgisRenderer.Size = new Size(404, 51);
            gbTgisRenderer.TabIndex = 6;
            gbTgisRenderer.TabStop = false;
            gbTgisRenderer.Text = "Map Renderer";
            // 
            // cbTgisRenderer
            // 
            cbTgisRenderer.DropDownStyle = ComboBoxStyle.DropDownList;
            cbTgisRenderer.FormattingEnabled = true;
            cbTgisRenderer.Location = new Point(150, 19);
            cbTgisRenderer.Name = "cbTgisRenderer";
            cbTgisRenderer.Size = new Size(155, 21);
            cbTgisRenderer.TabIndex = 7;
            // 
            // lblTgisRenderer
            // 
            lblTgisRenderer.AutoSize = true;
            lblTgisRenderer.Location = new Point(37, 22);
            lblTgisRenderer.Name = "lblTgisRenderer";
            lblTgisRenderer.Size = new Size(54, 13);
            lblTgisRenderer.TabIndex = 6;
            lblTgisRenderer.Text = "Renderer:";
            // 
            // groupBoxCommonSettings
            // 
            groupBoxCommonSettings.Controls.Add(btnDefaultFileDialogPath);
            groupBoxCommonSettings.Controls.Add(lblDefaultFileDialogPath);
            groupBoxCommonSettings.Controls.Add(tbDefaultFileDialogPath);
            groupBoxCommonSettings.Controls.Add(cbxAutoConnectLateral);
            groupBoxCommonSettings.Controls.Add(cbxAutoReconnect);
            groupBoxCommonSettings.Location = new Point(23, 235);
            groupBoxCommonSettings.Name = "groupBoxCommonSettings";
            groupBoxCommonSettings.Size = new Size(404, 110);
            groupBoxCommonSettings.TabIndex = 2;
            groupBoxCommonSettings.TabStop = false;
            groupBoxCommonSettings.Text = "Common settings";
            // 
            // btnDefaultFileDialogPath
            // 
            btnDefaultFileDialogPath.Location = new Point(345, 51);
            btnDefaultFileDialogPath.Name = "btnDefaultFileDialogPath";
            btnDefaultFileDialogPath.Size = new Size(45, 23);
            btnDefaultFileDialogPath.TabIndex = 9;
            btnDefaultFileDialogPath.Text = "...";
            btnDefaultFileDialogPath.UseVisualStyleBackColor = true;
            btnDefaultFileDialogPath.Click += btnDefaultFileDialogPath_Click;
            // 
            // lblDefaultFileDialogPath
            // 
            lblDefaultFileDialogPath.AutoSize = true;
            lblDefaultFileDialogPath.Location = new Point(35, 56);
            lblDefaultFileDialogPath.Name = "lblDefaultFileDialogPath";
            lblDefaultFileDialogPath.Size = new Size(85, 13);
            lblDefaultFileDialogPath.TabIndex = 8;
            lblDefaultFileDialogPath.Text = "Project files path";
            // 
            // tbDefaultFileDialogPath
            // 
            tbDefaultFileDialogPath.Location = new Point(183, 53);
            tbDefaultFileDialogPath.Name = "tbDefaultFileDialogPath";
            tbDefaultFileDialogPath.Size = new Size(156, 20);
            tbDefaultFileDialogPath.TabIndex = 7;
            // 
            // cbxAutoConnectLateral
            // 
            cbxAutoConnectLateral.AutoSize = true;
            cbxAutoConnectLateral.Location = new Point(19, 30);
            cbxAutoConnectLateral.Name = "cbxAutoConnectLateral";
            cbxAutoConnectLateral.Size = new Size(231, 17);
            cbxAutoConnectLateral.TabIndex = 1;
            cbxAutoConnectLateral.Text = "Automatically connect Laterals on snapping";
            cbxAutoConnectLateral.UseVisualStyleBackColor = true;
            // 
            // cbxAutoReconnect
            // 
            cbxAutoReconnect.AutoSize = true;
            cbxAutoReconnect.Location = new Point(16, 79);
            cbxAutoReconnect.MaximumSize = new Size(300, 0);
            cbxAutoReconnect.Name = "cbxAutoReconnect";
            cbxAutoReconnect.Size = new Size(289, 17);
            cbxAutoReconnect.TabIndex = 0;
            cbxAutoReconnect.Text = "Automatically reconnect to VX after GIS project opening";
            cbxAutoReconnect.UseVisualStyleBackColor = true;
            cbxAutoReconnect.Visible = false;
            // 
            // gbSelectionStyle
            // 
            gbSelectionStyle.Controls.Add(tbTranparency);
            gbSelectionStyle.Controls.Add(lblSelectionOpacity);
            gbSelectionStyle.Controls.Add(lblSelectionColor);
            gbSelectionStyle.Controls.Add(pnlColor);
            gbSelectionStyle.Controls.Add(btnSelectSelectionColor);
            gbSelectionStyle.Location = new Point(23, 6);
            gbSelectionStyle.Name = "gbSelectionStyle";
            gbSelectionStyle.Size = new Size(404, 109);
            gbSelectionStyle.TabIndex = 0;
            gbSelectionStyle.TabStop = false;
            gbSelectionStyle.Text = "Selection Style";
            // 
            // tbTranparency
            // 
            tbTranparency.Location = new Point(150, 77);
            tbTranparency.Name = "tbTranparency";
            tbTranparency.Size = new Size(50, 20);
            tbTranparency.TabIndex = 4;
            tbTranparency.Text = "100";
            // 
            // lblSelectionOpacity
            // 
            lblSelectionOpacity.AutoSize = true;
            lblSelectionOpacity.Location = new Point(37, 77);
            lblSelectionOpacity.Name = "lblSelectionOpacity";
            lblSelectionOpacity.Size = new Size(63, 13);
            lblSelectionOpacity.TabIndex = 3;
            lblSelectionOpacity.Text = "Opacity (%):";
            // 
            // lblSelectionColor
            // 
            lblSelectionColor.AutoSize = true;
            lblSelectionColor.Location = new Point(37, 36);
            lblSelectionColor.Name = "lblSelectionColor";
            lblSelectionColor.Size = new Size(34, 13);
            lblSelectionColor.TabIndex = 2;
            lblSelectionColor.Text = "Color:";
            // 
            // pnlColor
            // 
            pnlColor.BackColor = Color.DarkRed;
            pnlColor.BorderStyle = BorderStyle.FixedSingle;
            pnlColor.ForeColor = SystemColors.ControlDarkDark;
            pnlColor.Location = new Point(150, 30);
            pnlColor.Name = "pnlColor";
            pnlColor.Size = new Size(50, 24);
            pnlColor.TabIndex = 1;
            // 
            // btnSelectSelectionColor
            // 
            btnSelectSelectionColor.Location = new Point(206, 30);
            btnSelectSelectionColor.Name = "btnSelectSelectionColor";
            btnSelectSelectionColor.Size = new Size(99, 24);
            btnSelectSelectionColor.TabIndex = 0;
            btnSelectSelectionColor.Text = "Select...";
            btnSelectSelectionColor.UseVisualStyleBackColor = true;
            btnSelectSelectionColor.Click += btnSelectSelectionColor_Click;
            // 
            // gbMapBackground
            // 
            gbMapBackground.Controls.Add(lbBKcolor);
            gbMapBackground.Controls.Add(pnlBKcolor);
            gbMapBackground.Controls.Add(btnSelectBKcolor);
            gbMapBackground.Location = new Point(23, 121);
            gbMapBackground.Name = "gbMapBackground";
            gbMapBackground.Size = new Size(404, 51);
            gbMapBackground.TabIndex = 1;
            gbMapBackground.TabStop = false;
            gbMapBackground.Text = "Map Background";
            // 
            // lbBKcolor
            // 
            lbBKcolor.AutoSize = true;
            lbBKcolor.Location = new Point(37, 25);
            lbBKcolor.Name = "lbBKcolor";
            lbBKcolor.Size = new Size(34, 13);
            lbBKcolor.TabIndex = 5;
            lbBKcolor.Text = "Color:";
            // 
            // pnlBKcolor
            // 
            pnlBKcolor.BackColor = Color.DarkRed;
            pnlBKcolor.BorderStyle = BorderStyle.FixedSingle;
            pnlBKcolor.ForeColor = SystemColors.ControlDarkDark;
            pnlBKcolor.Location = new Point(150, 19);
            pnlBKcolor.Name = "pnlBKcolor";
            pnlBKcolor.Size = new Size(50, 24);
            pnlBKcolor.TabIndex = 4;
            // 
            // btnSelectBKcolor
            // 
            btnSelectBKcolor.Location = new Point(206, 19);
            btnSelectBKcolor.Name = "btnSelectBKcolor";
            btnSelectBKcolor.Size = new Size(99, 24);
            btnSelectBKcolor.TabIndex = 3;
            btnSelectBKcolor.Text = "Select...";
            btnSelectBKcolor.UseVisualStyleBackColor = true;
            btnSelectBKcolor.Click += btnSelectBKcolor_Click;
            // 
            // tabStartup
            // 
            tabStartup.Controls.Add(btnSelectStartupProject);
            tabStartup.Controls.Add(lbStartupProjectPath);
            tabStartup.Controls.Add(tbStartupProjectPath);
            tabStartup.Controls.Add(cbUseStartupproject);
            tabStartup.Location = new Point(4, 22);
            tabStartup.Name = "tabStartup";
            tabStartup.Padding = new Padding(3);
            tabStartup.Size = new Size(445, 360);
            tabStartup.TabIndex = 2;
            tabStartup.Text = "Startup";
            tabStartup.UseVisualStyleBackColor = true;
            // 
            // btnSelectStartupProject
            // 
            btnSelectStartupProject.Location = new Point(385, 57);
            btnSelectStartupProject.Name = "btnSelectStartupProject";
            btnSelectStartupProject.Size = new Size(45, 23);
            btnSelectStartupProject.TabIndex = 6;
            btnSelectStartupProject.Text = "...";
            btnSelectStartupProject.UseVisualStyleBackColor = true;
            btnSelectStartupProject.Click += btnSelectStartupProject_Click;
            // 
            // lbStartupProjectPath
            // 
            lbStartupProjectPath.AutoSize = true;
            lbStartupProjectPath.Location = new Point(26, 62);
            lbStartupProjectPath.Name = "lbStartupProjectPath";
            lbStartupProjectPath.Size = new Size(77, 13);
            lbStartupProjectPath.TabIndex = 5;
            lbStartupProjectPath.Text = "Startup Project";
            // 
            // tbStartupProjectPath
            // 
            tbStartupProjectPath.Location = new Point(109, 59);
            tbStartupProjectPath.Name = "tbStartupProjectPath";
            tbStartupProjectPath.Size = new Size(270, 20);
            tbStartupProjectPath.TabIndex = 4;
            // 
            // cbUseStartupproject
            // 
            cbUseStartupproject.AutoSize = true;
            cbUseStartupproject.Location = new Point(29, 29);
            cbUseStartupproject.Name = "cbUseStartupproject";
            cbUseStartupproject.Size = new Size(118, 17);
            cbUseStartupproject.TabIndex = 3;
            cbUseStartupproject.Text = "Use Startup Project";
            cbUseStartupproject.UseVisualStyleBackColor = true;
            // 
            // tabNodeTamplates
            // 
            tabNodeTamplates.Controls.Add(NodeTemplatesGrid);
            tabNodeTamplates.Location = new Point(4, 22);
            tabNodeTamplates.Name = "tabNodeTamplates";
            tabNodeTamplates.Padding = new Padding(3);
            tabNodeTamplates.Size = new Size(445, 360);
            tabNodeTamplates.TabIndex = 5;
            tabNodeTamplates.Text = "Node Templates";
            tabNodeTamplates.UseVisualStyleBackColor = true;
            // 
            // NodeTemplatesGrid
            // 
            NodeTemplatesGrid.AllowDrop = true;
            NodeTemplatesGrid.Dock = DockStyle.Fill;
            NodeTemplatesGrid.Location = new Point(3, 3);
            NodeTemplatesGrid.Name = "NodeTemplatesGrid";
            NodeTemplatesGrid.Size = new Size(439, 354);
            NodeTemplatesGrid.TabIndex = 0;
            // 
            // btnOk
            // 
            appearance1.Image = (object)resources.GetObject("appearance1.Image");
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnOk.Appearance = appearance1;
            this.btnOk.DialogResult = DialogResult.None;
            this.btnOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.OK;
            this.btnOk.ImageSize = new Size(32, 32);
            this.btnOk.Location = new Point(255, 430);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(100, 44);
            this.btnOk.TabIndex = 2;
            this.btnOk.TooltipText = "OK/Yes";
            this.btnOk.TooltipTitle = null;
            this.btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            appearance2.Image = (object)resources.GetObject("appearance2.Image");
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnCancel.Appearance = appearance2;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.btnCancel.ImageSize = new Size(32, 32);
            this.btnCancel.Location = new Point(361, 430);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(100, 44);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.TooltipText = "Cancel";
            this.btnCancel.TooltipTitle = null;
            // 
            // OptionsForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(469, 480);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(TabControl);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OptionsForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "WinCanMap Settings";
            TabControl.ResumeLayout(false);
            tabWinCan.ResumeLayout(false);
            gbMapTiles.ResumeLayout(false);
            gbMapTiles.PerformLayout();
            gbCoordinate.ResumeLayout(false);
            gbCoordinate.PerformLayout();
            gbRendering.ResumeLayout(false);
            gbRendering.PerformLayout();
            gbOptions.ResumeLayout(false);
            gbOptions.PerformLayout();
            tabMap.ResumeLayout(false);
            gbTgisRenderer.ResumeLayout(false);
            gbTgisRenderer.PerformLayout();
            groupBoxCommonSettings.ResumeLayout(false);
            groupBoxCommonSettings.PerformLayout();
            gbSelectionStyle.ResumeLayout(false);
            gbSelectionStyle.PerformLayout();
            gbMapBackground.ResumeLayout(false);
            gbMapBackground.PerformLayout();
            tabStartup.ResumeLayout(false);
            tabStartup.PerformLayout();
            tabNodeTamplates.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}
