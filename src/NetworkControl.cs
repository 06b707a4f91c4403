/*
 * A side panel that connects the map viewer to a VX connector and keeps its check boxes,
 * message-action radio buttons and toolbar state tools in step. The host must call SetGISViewer
 * before any handler touches the viewer, and SetVxConnector before the connect or remediation
 * boxes are toggled. The check boxes are the single switch for the connector: their CheckedChanged
 * handlers start and stop it, and ReinitializeConnection and CloseConnection only flip the boxes.
 * The chosen message action is stored in the viewer settings as the checked radio button's Name
 * and restored from there.
 */
using CDLAB.Core;
using CDLAB.Net;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Visualisation;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PeldeVex {
    /// <summary>
    /// Holds a name and four coordinate values X, Y, Z and M, with no behaviour of its own.
    /// </summary>
    internal class GisDataRowItem {
        public string Name { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double M { get; set; }

        public GisDataRowItem() {

        }
    }

    public class NetworkControl : UserControl {
        /// <summary>
        /// Scope key passed to every Translation.Txt call in this class.
        /// </summary>
        private const string CLASS_NAME = "TORLATIX.App.WinCanMap.VX.NetworkControl";

        /// <summary>
        /// Connection initialization timeout. Time before considering the connection initialization failed
        /// </summary>
        public TimeSpan ConnectionInitializationTimeout { get; internal set; }

        public Form m_ParentForm;

        private MAPVXGisViewer m_MAPVXGisViewer;

        public UltraToolbarsManager m_TlbrManager;

        private CDLAB.WinCan.SDK.GIS.VxConnector _vxConnector;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        public Infragistics.Win.UltraWinEditors.UltraCheckEditor cbReceiveMessages;
        public Infragistics.Win.UltraWinEditors.UltraCheckEditor cbReadRemediationMessages;
        public Infragistics.Win.UltraWinEditors.UltraCheckEditor cbShowPosition;
        public System.Windows.Forms.ListBox lbMessages;
        private System.Windows.Forms.Panel panel3;
        public System.Windows.Forms.RadioButton rbSelectZoom;
        public System.Windows.Forms.RadioButton rbSelect;
        private System.Windows.Forms.GroupBox gbMsgAction;
        public System.Windows.Forms.RadioButton rbNone;
        public System.Windows.Forms.RadioButton rbFlash;
        public Infragistics.Win.UltraWinEditors.UltraCheckEditor btnReinitialize;
        private CDLAB.WinCan.SDK.GIS.UI.DateRangeSelector visibleInspectionRange;
        private CDLAB.WinCan.SDK.GIS.UI.InspectionFilter inspectionFilter;

        /// <summary>
        /// Because AddListboxLine removes one item only when the count already exceeds this, the
        /// list settles at 21 lines. At 21 items it removes one and adds one, leaving 21; at 20
        /// items it only adds, reaching 21.
        /// </summary>
        private int m_lbMaxLines = 20;

        /// <summary>
        /// InitializeComponent must run first because the translation calls below overwrite the
        /// designer texts of the controls it creates.
        /// </summary>
        public NetworkControl() {
            InitializeComponent();

            btnReinitialize.Text = Translation.Txt(CLASS_NAME, "btnReinitializeText", "Reinitialize");
            cbReceiveMessages.Text = Translation.Txt(CLASS_NAME, "cbReceiveMessages", "Connect WinCan VX");
            cbReadRemediationMessages.Text = Translation.Txt(CLASS_NAME, "cbReadRemediationMessages", "Show remediation data");
            cbShowPosition.Text = Translation.Txt(CLASS_NAME, "cbShowPosition", "Show WinCan Position on Map");
            gbMsgAction.Text = Translation.Txt(CLASS_NAME, "gbMsgAction", "Select MSG Action");
            rbFlash.Text = Translation.Txt(CLASS_NAME, "rbFlash", "Flash");
            rbNone.Text = Translation.Txt(CLASS_NAME, "rbNone", "None");
            rbSelect.Text = Translation.Txt(CLASS_NAME, "rbSelect", "Select");
            rbSelectZoom.Text = Translation.Txt(CLASS_NAME, "rbSelectZoom", "Select & Zoom");
            visibleInspectionRange.SetLabel(Translation.Txt(CLASS_NAME, "lblShownInspectionRange", "Shown inspection range"));
            SetInspectionFilterTranslations();
        }
        
        /// <summary>
        /// Restoring the action checks a radio button, which runs MessageAction_CheckedChanged
        /// against this viewer, so the viewer is assigned first.
        /// </summary>
        public void SetGISViewer(MAPVXGisViewer viewer) {
            m_MAPVXGisViewer = viewer;
            SelectMessageAction();
        }

        public void SetVxConnector(CDLAB.WinCan.SDK.GIS.VxConnector vxConnector) {
            // The check boxes start and stop this connector; a lost connection unchecks them and
            // a reinitialize request restarts it.
            _vxConnector = vxConnector;
            _vxConnector.ConnectionLost += VxConnectorConnectionLost;
            _vxConnector.ReinitializeRequired += VxConnectorReinitializeRequired;
        }

        /// <summary>
        /// Saves pending theme changes and layer parameters, then unchecks remediation and connect
        /// so their handlers stop reading, clear the remediation layers and stop communication.
        /// Rechecking connect then starts communication again. Remediation stays unchecked
        /// afterwards.
        /// </summary>
        public void ReinitializeConnection() {

            m_MAPVXGisViewer.MainForm.WinCanLayer.AskAndSaveVxThemeChanges();
            m_MAPVXGisViewer.MainForm.WinCanLayer.ParamsManager.SaveVxLayersParamsListToTmp();

            cbReadRemediationMessages.Checked = false;
            cbReceiveMessages.Checked = false;

            cbReceiveMessages.Checked = true;
        }

        /// <summary>
        /// Same shutdown as ReinitializeConnection but without saving layer parameters and without
        /// restarting.
        /// </summary>
        public void CloseConnection() {

            m_MAPVXGisViewer.MainForm.WinCanLayer.AskAndSaveVxThemeChanges();

            cbReadRemediationMessages.Checked = false;
            cbReceiveMessages.Checked = false;
        }


        /// <summary>
        /// Each label is keyed by its FilterOptions value. RefreshList runs last so the list shows
        /// the new texts.
        /// </summary>
        private void SetInspectionFilterTranslations() {
            inspectionFilter.Caption = Translation.Txt(CLASS_NAME, "InspectionFilterCap", "Show inspections:");
            inspectionFilter[FilterOptions.All] = Translation.Txt(CLASS_NAME, "FilterOptions.All", "All");
            inspectionFilter[FilterOptions.MostRecent] = Translation.Txt(CLASS_NAME, "FilterOptions.MostRecent", "Latest");
            inspectionFilter[FilterOptions.MostRecentAndCompleted] = Translation.Txt(CLASS_NAME, "FilterOptions.MostRecentAndCompleted", "Last completed");
            inspectionFilter[FilterOptions.Abandoned] = Translation.Txt(CLASS_NAME, "FilterOptions.Abandoned", "Abandoned");
            inspectionFilter[FilterOptions.Completed] = Translation.Txt(CLASS_NAME, "FilterOptions.Completed", "Completed");
            inspectionFilter.RefreshList();
        }

        private void SelectMessageAction() {
            // Reads the stored radio button Name for the message action.
            string val = m_MAPVXGisViewer.Settings["NetworkMessageAction", rbSelect.Name];
            // Controls are looked up by Name inside the group box. For example, a stored
            // "rbSelectZoom" checks that button, while an unknown or stale value falls back to
            // None.
            if (gbMsgAction.Controls.ContainsKey(val)) {
                (gbMsgAction.Controls[val] as RadioButton).Checked = true;
            } else {
                rbNone.Checked = true;
            }
        }

        /// <summary>
        /// Only unchecks the box. Its handler stops communication if the connector still reports a
        /// connection and updates the toolbar tool.
        /// </summary>
        private void VxConnectorConnectionLost(object sender, EventArgs e) {
            cbReceiveMessages.Checked = false;
        }

        private void VxConnectorReinitializeRequired(object sender, EventArgs e) {
            ReinitializeConnection();
        }

        /// <summary>
        /// Assigning the manager immediately pushes the current radio selection onto the toolbar
        /// tools.
        /// </summary>
        public UltraToolbarsManager ToolbarsManager {
            get { return m_TlbrManager; }
            set {
                m_TlbrManager = value;
                MessageAction_CheckedChanged(null, null);
            }
        }

        public void AddListboxLine(string txtline) {
            if (lbMessages.Items.Count > m_lbMaxLines) {
                lbMessages.Items.RemoveAt(0);
            }
            lbMessages.Items.Add(txtline);
        }


        /// <summary>
        /// Redraws the map so the position display follows the box, then mirrors it on the toolbar
        /// tool.
        /// </summary>
        private void CbShowPosition_CheckedChanged(object sender, EventArgs e) {
            m_MAPVXGisViewer.m_ShowWinCanPosition = cbShowPosition.Checked;
            m_MAPVXGisViewer.Update(/* redraw map */);
            if (m_TlbrManager != null) {
                ((StateButtonTool)m_TlbrManager.Tools["SHOW_MESSAGE_POSITION"]).Checked = cbShowPosition.Checked;
            }
        }

        /// <summary>
        /// The IsConnected guards make a repeated check or uncheck do nothing except the toolbar
        /// sync. Each real start or stop logs the server name to the list box.
        /// </summary>
        private void CbReceiveMessages_CheckedChanged(object sender, EventArgs e) {
            if (cbReceiveMessages.Checked) {
                if (!_vxConnector.IsConnected) {
                    // ConnectionInitializationTimeout is passed unchanged.
                    _vxConnector.StartCommunication(ConnectionInitializationTimeout);
                    AddListboxLine("Server " + _vxConnector.ServerName + " started");
                }
            } else {
                if (_vxConnector.IsConnected) {
                    _vxConnector.StopCommunication();
                    AddListboxLine("Server " + _vxConnector.ServerName + " stopped");
                }
            }

            if (m_TlbrManager != null) {
                ((StateButtonTool)m_TlbrManager.Tools["RECEIVE_MESSAGES"]).Checked = cbReceiveMessages.Checked;
            }
        }

        /// <summary>
        /// Shared by all four radio buttons and by the ToolbarsManager setter, which passes null
        /// arguments. It reads every button rather than the sender, so each call matches the tools
        /// and the setting to whichever button is checked at that moment.
        /// </summary>
        private void MessageAction_CheckedChanged(object sender, EventArgs e) {

            // When no button is checked, None is forced on and stored before the toolbar check
            // below.
            if (!rbFlash.Checked && !rbSelect.Checked && !rbSelectZoom.Checked && !rbNone.Checked) { rbNone.Checked = true; m_MAPVXGisViewer.Settings["NetworkMessageAction"] = rbNone.Name; return; }

            // Without a toolbar manager the method stops here, so only the branches below write
            // the setting for Flash, Select or Select & Zoom.
            if (m_TlbrManager == null) return;

            StateButtonTool tlSelect = (StateButtonTool)m_TlbrManager.Tools["SELECT_SHAPE"];
            StateButtonTool tlSelectZoom = (StateButtonTool)m_TlbrManager.Tools["SELECT_AND_ZOOM"];
            StateButtonTool tlFlash = (StateButtonTool)m_TlbrManager.Tools["FLASH_SHAPE"];

            // At most one of the three tools ends up checked, and None clears all three. The
            // stored Name is what SelectMessageAction looks up later.
            if (rbFlash.Checked) {
                tlFlash.Checked = true;
                tlSelect.Checked = false;
                tlSelectZoom.Checked = false;
                m_MAPVXGisViewer.Settings["NetworkMessageAction"] = rbFlash.Name;
            } else if (rbSelect.Checked) {
                tlFlash.Checked = false;
                tlSelect.Checked = true;
                tlSelectZoom.Checked = false;
                m_MAPVXGisViewer.Settings["NetworkMessageAction"] = rbSelect.Name;
            } else if (rbSelectZoom.Checked) {
                tlFlash.Checked = false;
                tlSelect.Checked = false;
                tlSelectZoom.Checked = true;
                m_MAPVXGisViewer.Settings["NetworkMessageAction"] = rbSelectZoom.Name;
            } else {
                tlFlash.Checked = false;
                tlSelect.Checked = false;
                tlSelectZoom.Checked = false;
                m_MAPVXGisViewer.Settings["NetworkMessageAction"] = rbNone.Name;
            }
        }


        private void BtnReinitialize_Click(object sender, EventArgs e) {
            ReinitializeConnection();
        }


        /// <summary>
        /// Unchecking also clears the remediation shapes already drawn. Checking only starts
        /// reading, and the shapes come from later messages.
        /// </summary>
        private void CbReadRemediationMessages_CheckedChanged(object sender, EventArgs e) {
            if (cbReadRemediationMessages.Checked) {

                _vxConnector.ReadRemediationMessages();
            } else {

                _vxConnector.StopReadingRemediationMessages();

                // Clear remediation/rehabilitation shapes
                m_MAPVXGisViewer.VxLayers.ClearRemediationLayers();
            }

            if (m_TlbrManager != null) {
                ((StateButtonTool)m_TlbrManager.Tools["READ_REMEDIATION_LAYER_MESSAGES"]).Checked = cbReadRemediationMessages.Checked;
            }
        }

        /// <summary>
        /// The reinitialize button is a check editor in button style. Unchecking it at once keeps
        /// it from staying latched, so it behaves like a push button. The re-raised event sees
        /// Checked false and stops.
        /// </summary>
        private void BtnReinitialize_CheckedChanged(object sender, EventArgs e) {
            if (btnReinitialize.Checked) {
                btnReinitialize.Checked = false;
            }
        }

        /// <summary>
        /// Top-docked controls stack in reverse order of Controls.Add, so panel1 (y 0), panel3
        /// (138), visibleInspectionRange (278) and inspectionFilter (328) stack downward.
        /// lbMessages, added first with Fill, takes the remaining space from 385. rbSelect.Checked
        /// is set before its handler is attached, so this design-time default raises no event.
        /// </summary>
        private void InitializeComponent() {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnReinitialize = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbShowPosition = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbReadRemediationMessages = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbReceiveMessages = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lbMessages = new System.Windows.Forms.ListBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.gbMsgAction = new System.Windows.Forms.GroupBox();
            this.rbFlash = new System.Windows.Forms.RadioButton();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.rbSelect = new System.Windows.Forms.RadioButton();
            this.rbSelectZoom = new System.Windows.Forms.RadioButton();
            this.inspectionFilter = new CDLAB.WinCan.SDK.GIS.UI.InspectionFilter();
            this.visibleInspectionRange = new CDLAB.WinCan.SDK.GIS.UI.DateRangeSelector();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnReinitialize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbShowPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbReadRemediationMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbReceiveMessages)).BeginInit();
            this.panel3.SuspendLayout();
            this.gbMsgAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnReinitialize);
            this.panel1.Controls.Add(this.cbShowPosition);
            this.panel1.Controls.Add(this.cbReadRemediationMessages);
            this.panel1.Controls.Add(this.cbReceiveMessages);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(221, 138);
            this.panel1.TabIndex = 1;
            // 
            // btnReinitialize
            // 
            appearance1.Image = Properties.Resources.icon_map_VX_reinitialise_16x16;
            appearance1.TextHAlignAsString = "Left";
            this.btnReinitialize.Appearance = appearance1;
            this.btnReinitialize.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2013Button;
            this.btnReinitialize.Location = new System.Drawing.Point(10, 105);
            this.btnReinitialize.Name = "btnReinitialize";
            this.btnReinitialize.Size = new System.Drawing.Size(192, 30);
            this.btnReinitialize.Style = Infragistics.Win.EditCheckStyle.Button;
            this.btnReinitialize.TabIndex = 3;
            this.btnReinitialize.Text = "Reinitialize";
            this.btnReinitialize.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.btnReinitialize.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnReinitialize.CheckedChanged += new System.EventHandler(this.BtnReinitialize_CheckedChanged);
            this.btnReinitialize.Click += new System.EventHandler(this.BtnReinitialize_Click);
            // 
            // cbShowPosition
            // 
            appearance2.Image = Properties.Resources.icon_map_show_positon_16x16;
            appearance2.TextHAlignAsString = "Left";
            this.cbShowPosition.Appearance = appearance2;
            this.cbShowPosition.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2013Button;
            this.cbShowPosition.Location = new System.Drawing.Point(10, 73);
            this.cbShowPosition.Name = "cbShowPosition";
            this.cbShowPosition.Size = new System.Drawing.Size(192, 27);
            this.cbShowPosition.Style = Infragistics.Win.EditCheckStyle.Button;
            this.cbShowPosition.TabIndex = 2;
            this.cbShowPosition.Text = "Show WinCan Position on Map";
            this.cbShowPosition.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.cbShowPosition.CheckedChanged += new System.EventHandler(this.CbShowPosition_CheckedChanged);
            // 
            // cbReadRemediationMessages
            // 
            appearance3.Image = Properties.Resources.icon_map_show_rehab_16x16;
            appearance3.TextHAlignAsString = "Left";
            this.cbReadRemediationMessages.Appearance = appearance3;
            this.cbReadRemediationMessages.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2013Button;
            this.cbReadRemediationMessages.Location = new System.Drawing.Point(10, 41);
            this.cbReadRemediationMessages.Name = "cbReadRemediationMessages";
            this.cbReadRemediationMessages.Size = new System.Drawing.Size(192, 27);
            this.cbReadRemediationMessages.Style = Infragistics.Win.EditCheckStyle.Button;
            this.cbReadRemediationMessages.TabIndex = 1;
            this.cbReadRemediationMessages.Text = "Show Remediation Data";
            this.cbReadRemediationMessages.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.cbReadRemediationMessages.CheckedChanged += new System.EventHandler(this.CbReadRemediationMessages_CheckedChanged);
            // 
            // cbReceiveMessages
            // 
            this.cbReceiveMessages.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            appearance4.Image = Properties.Resources.icon_map_VX_connect_16x16;
            appearance4.TextHAlignAsString = "Left";
            this.cbReceiveMessages.Appearance = appearance4;
            this.cbReceiveMessages.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2013Button;
            this.cbReceiveMessages.Location = new System.Drawing.Point(10, 9);
            this.cbReceiveMessages.Name = "cbReceiveMessages";
            this.cbReceiveMessages.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cbReceiveMessages.Size = new System.Drawing.Size(192, 27);
            this.cbReceiveMessages.Style = Infragistics.Win.EditCheckStyle.Button;
            this.cbReceiveMessages.TabIndex = 0;
            this.cbReceiveMessages.Text = "Receive WinCan Requests";
            this.cbReceiveMessages.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.cbReceiveMessages.CheckedChanged += new System.EventHandler(this.CbReceiveMessages_CheckedChanged);
            // 
            // lbMessages
            // 
            this.lbMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbMessages.FormattingEnabled = true;
            this.lbMessages.Location = new System.Drawing.Point(0, 385);
            this.lbMessages.Name = "lbMessages";
            this.lbMessages.Size = new System.Drawing.Size(221, 68);
            this.lbMessages.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.gbMsgAction);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 138);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(221, 140);
            this.panel3.TabIndex = 3;
            // 
            // gbMsgAction
            // 
            this.gbMsgAction.Controls.Add(this.rbFlash);
            this.gbMsgAction.Controls.Add(this.rbNone);
            this.gbMsgAction.Controls.Add(this.rbSelect);
            this.gbMsgAction.Controls.Add(this.rbSelectZoom);
            this.gbMsgAction.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbMsgAction.Location = new System.Drawing.Point(0, 0);
            this.gbMsgAction.Name = "gbMsgAction";
            this.gbMsgAction.Size = new System.Drawing.Size(221, 137);
            this.gbMsgAction.TabIndex = 4;
            this.gbMsgAction.TabStop = false;
            this.gbMsgAction.Text = "Select MSG Action";
            // 
            // rbFlash
            // 
            this.rbFlash.AutoSize = true;
            this.rbFlash.Location = new System.Drawing.Point(13, 105);
            this.rbFlash.Name = "rbFlash";
            this.rbFlash.Size = new System.Drawing.Size(50, 17);
            this.rbFlash.TabIndex = 3;
            this.rbFlash.TabStop = true;
            this.rbFlash.Text = "Flash";
            this.rbFlash.UseVisualStyleBackColor = true;
            this.rbFlash.CheckedChanged += new System.EventHandler(this.MessageAction_CheckedChanged);
            // 
            // rbNone
            // 
            this.rbNone.AutoSize = true;
            this.rbNone.Location = new System.Drawing.Point(13, 27);
            this.rbNone.Name = "rbNone";
            this.rbNone.Size = new System.Drawing.Size(51, 17);
            this.rbNone.TabIndex = 2;
            this.rbNone.Text = "None";
            this.rbNone.UseVisualStyleBackColor = true;
            this.rbNone.CheckedChanged += new System.EventHandler(this.MessageAction_CheckedChanged);
            // 
            // rbSelect
            // 
            this.rbSelect.AutoSize = true;
            this.rbSelect.Checked = true;
            this.rbSelect.Location = new System.Drawing.Point(13, 53);
            this.rbSelect.Name = "rbSelect";
            this.rbSelect.Size = new System.Drawing.Size(55, 17);
            this.rbSelect.TabIndex = 0;
            this.rbSelect.TabStop = true;
            this.rbSelect.Text = "Select";
            this.rbSelect.UseVisualStyleBackColor = true;
            this.rbSelect.CheckedChanged += new System.EventHandler(this.MessageAction_CheckedChanged);
            // 
            // rbSelectZoom
            // 
            this.rbSelectZoom.AutoSize = true;
            this.rbSelectZoom.Location = new System.Drawing.Point(13, 78);
            this.rbSelectZoom.Name = "rbSelectZoom";
            this.rbSelectZoom.Size = new System.Drawing.Size(94, 17);
            this.rbSelectZoom.TabIndex = 1;
            this.rbSelectZoom.TabStop = true;
            this.rbSelectZoom.Text = "Select && Zoom";
            this.rbSelectZoom.UseVisualStyleBackColor = true;
            this.rbSelectZoom.CheckedChanged += new System.EventHandler(this.MessageAction_CheckedChanged);
            // 
            // inspectionFilter
            // 
            this.inspectionFilter.Caption = "Show inspections:";
            this.inspectionFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.inspectionFilter.Location = new System.Drawing.Point(0, 328);
            this.inspectionFilter.MaximumSize = new System.Drawing.Size(220, 57);
            this.inspectionFilter.MinimumSize = new System.Drawing.Size(220, 57);
            this.inspectionFilter.Name = "inspectionFilter";
            this.inspectionFilter.Size = new System.Drawing.Size(220, 57);
            this.inspectionFilter.TabIndex = 6;
            // 
            // visibleInspectionRange
            // 
            this.visibleInspectionRange.Dock = System.Windows.Forms.DockStyle.Top;
            this.visibleInspectionRange.Location = new System.Drawing.Point(0, 278);
            this.visibleInspectionRange.MaximumSize = new System.Drawing.Size(220, 50);
            this.visibleInspectionRange.MinimumSize = new System.Drawing.Size(220, 50);
            this.visibleInspectionRange.Name = "visibleInspectionRange";
            this.visibleInspectionRange.Size = new System.Drawing.Size(220, 50);
            this.visibleInspectionRange.TabIndex = 5;
            // 
            // NetworkControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbMessages);
            this.Controls.Add(this.inspectionFilter);
            this.Controls.Add(this.visibleInspectionRange);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Name = "NetworkControl";
            this.Size = new System.Drawing.Size(221, 453);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnReinitialize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbShowPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbReadRemediationMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbReceiveMessages)).EndInit();
            this.panel3.ResumeLayout(false);
            this.gbMsgAction.ResumeLayout(false);
            this.gbMsgAction.PerformLayout();
            this.ResumeLayout(false);
        }
    }

}
