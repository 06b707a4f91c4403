namespace PeldeVex.Forms
{
partial class LayerAddInternetAdvancedForm
{
	private System.ComponentModel.IContainer components = null;

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	private void InitializeComponent()
	{
    	Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
    	Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
    	Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
    	Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
    	Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
    	Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
    	Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
    	Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
    	Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
    	Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
    	Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
    	Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
    	Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
    	Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
    	Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
    	Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
    	Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
    	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerAddInternetAdvancedForm));
    	Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
    	this.tabChooseService = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
    	this.cbxServiceVersion = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
    	this.cbxServiceType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
    	this.cbxUrl = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
    	this.grpConnection = new Infragistics.Win.Misc.UltraGroupBox();
    	this.txtConnProxyUrl = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
    	this.txtConnPassword = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
    	this.txtConnUsername = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
    	this.btnConnect = new Infragistics.Win.Misc.UltraButton();
    	this.tabChooseLayer = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
    	this.grpLayerOptions = new Infragistics.Win.Misc.UltraGroupBox();
    	this.cbxOpCoordSystem = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
    	this.cbxOpOutputFormat = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
    	this.txtLayerInfo = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
    	this.treeLayers = new Infragistics.Win.UltraWinTree.UltraTree();
    	this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
    	this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
    	this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
    	this.btnOk = new CDLAB.Core.UI.ButtonBase();
    	this.btnCancel = new CDLAB.Core.UI.ButtonBase();
    	this.chbOpInvertAxix = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
    	this.chbOpIgnoreAxis = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
    	this.lblUrl = new Infragistics.Win.Misc.UltraLabel();
    	this.lblServiceType = new Infragistics.Win.Misc.UltraLabel();
    	this.lblServiceVersion = new Infragistics.Win.Misc.UltraLabel();
    	this.lblConnUsername = new Infragistics.Win.Misc.UltraLabel();
    	this.lblConnPassword = new Infragistics.Win.Misc.UltraLabel();
    	this.lblConnProxyUrl = new Infragistics.Win.Misc.UltraLabel();
    	this.lblOpOutputFormat = new Infragistics.Win.Misc.UltraLabel();
    	this.lblOpCoordSystem = new Infragistics.Win.Misc.UltraLabel();
    	this.tabChooseService.SuspendLayout();
    	((System.ComponentModel.ISupportInitialize)(this.cbxServiceVersion)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.cbxServiceType)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.cbxUrl)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.grpConnection)).BeginInit();
    	this.grpConnection.SuspendLayout();
    	((System.ComponentModel.ISupportInitialize)(this.txtConnProxyUrl)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.txtConnPassword)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.txtConnUsername)).BeginInit();
    	this.tabChooseLayer.SuspendLayout();
    	((System.ComponentModel.ISupportInitialize)(this.grpLayerOptions)).BeginInit();
    	this.grpLayerOptions.SuspendLayout();
    	((System.ComponentModel.ISupportInitialize)(this.cbxOpCoordSystem)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.cbxOpOutputFormat)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.txtLayerInfo)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.treeLayers)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
    	this.ultraTabControl1.SuspendLayout();
    	this.ultraPanel1.ClientArea.SuspendLayout();
    	this.ultraPanel1.SuspendLayout();
    	((System.ComponentModel.ISupportInitialize)(this.chbOpInvertAxix)).BeginInit();
    	((System.ComponentModel.ISupportInitialize)(this.chbOpIgnoreAxis)).BeginInit();
    	this.SuspendLayout();
    	// 
    	// lblUrl
    	// 
    	appearance1.TextHAlignAsString = "Right";
    	appearance1.TextVAlignAsString = "Middle";
    	this.lblUrl.Appearance = appearance1;
    	this.lblUrl.Location = new System.Drawing.Point(13, 13);
    	this.lblUrl.Name = "lblUrl";
    	this.lblUrl.Size = new System.Drawing.Size(80, 23);
    	this.lblUrl.TabIndex = 5;
    	this.lblUrl.Text = "URL  :";
    	// 
    	// lblServiceType
    	// 
    	appearance2.TextHAlignAsString = "Right";
    	appearance2.TextVAlignAsString = "Middle";
    	this.lblServiceType.Appearance = appearance2;
    	this.lblServiceType.Location = new System.Drawing.Point(13, 51);
    	this.lblServiceType.Name = "lblServiceType";
    	this.lblServiceType.Size = new System.Drawing.Size(80, 23);
    	this.lblServiceType.TabIndex = 6;
    	this.lblServiceType.Text = "Service type  :";
    	// 
    	// lblServiceVersion
    	// 
    	appearance3.TextHAlignAsString = "Right";
    	appearance3.TextVAlignAsString = "Middle";
    	this.lblServiceVersion.Appearance = appearance3;
    	this.lblServiceVersion.Location = new System.Drawing.Point(230, 49);
    	this.lblServiceVersion.Name = "lblServiceVersion";
    	this.lblServiceVersion.Size = new System.Drawing.Size(80, 23);
    	this.lblServiceVersion.TabIndex = 7;
    	this.lblServiceVersion.Text = "Version  :";
    	// 
    	// lblConnUsername
    	// 
    	appearance4.TextHAlignAsString = "Right";
    	appearance4.TextVAlignAsString = "Middle";
    	this.lblConnUsername.Appearance = appearance4;
    	this.lblConnUsername.Location = new System.Drawing.Point(6, 30);
    	this.lblConnUsername.Name = "lblConnUsername";
    	this.lblConnUsername.Size = new System.Drawing.Size(99, 23);
    	this.lblConnUsername.TabIndex = 8;
    	this.lblConnUsername.Text = "User name  :";
    	// 
    	// lblConnPassword
    	// 
    	appearance5.TextHAlignAsString = "Right";
    	appearance5.TextVAlignAsString = "Middle";
    	this.lblConnPassword.Appearance = appearance5;
    	this.lblConnPassword.Location = new System.Drawing.Point(6, 55);
    	this.lblConnPassword.Name = "lblConnPassword";
    	this.lblConnPassword.Size = new System.Drawing.Size(99, 23);
    	this.lblConnPassword.TabIndex = 9;
    	this.lblConnPassword.Text = "Password  :";
    	// 
    	// lblConnProxyUrl
    	// 
    	appearance6.TextHAlignAsString = "Right";
    	appearance6.TextVAlignAsString = "Middle";
    	this.lblConnProxyUrl.Appearance = appearance6;
    	this.lblConnProxyUrl.Location = new System.Drawing.Point(6, 84);
    	this.lblConnProxyUrl.Name = "lblConnProxyUrl";
    	this.lblConnProxyUrl.Size = new System.Drawing.Size(99, 23);
    	this.lblConnProxyUrl.TabIndex = 11;
    	this.lblConnProxyUrl.Text = "Proxy Url  :";
    	// 
    	// lblOpOutputFormat
    	// 
    	appearance7.TextHAlignAsString = "Right";
    	appearance7.TextVAlignAsString = "Middle";
    	this.lblOpOutputFormat.Appearance = appearance7;
    	this.lblOpOutputFormat.Location = new System.Drawing.Point(7, 28);
    	this.lblOpOutputFormat.Name = "lblOpOutputFormat";
    	this.lblOpOutputFormat.Size = new System.Drawing.Size(139, 23);
    	this.lblOpOutputFormat.TabIndex = 9;
    	this.lblOpOutputFormat.Text = "Output format  :";
    	// 
    	// lblOpCoordSystem
    	// 
    	appearance8.TextHAlignAsString = "Right";
    	appearance8.TextVAlignAsString = "Middle";
    	this.lblOpCoordSystem.Appearance = appearance8;
    	this.lblOpCoordSystem.Location = new System.Drawing.Point(7, 56);
    	this.lblOpCoordSystem.Name = "lblOpCoordSystem";
    	this.lblOpCoordSystem.Size = new System.Drawing.Size(139, 23);
    	this.lblOpCoordSystem.TabIndex = 10;
    	this.lblOpCoordSystem.Text = "Coordinate System  :";
    	// 
    	// tabChooseService
    	// 
    	this.tabChooseService.Controls.Add(this.lblServiceVersion);
    	this.tabChooseService.Controls.Add(this.lblServiceType);
    	this.tabChooseService.Controls.Add(this.lblUrl);
    	this.tabChooseService.Controls.Add(this.cbxServiceVersion);
    	this.tabChooseService.Controls.Add(this.cbxServiceType);
    	this.tabChooseService.Controls.Add(this.cbxUrl);
    	this.tabChooseService.Controls.Add(this.grpConnection);
    	this.tabChooseService.Controls.Add(this.btnConnect);
    	this.tabChooseService.Location = new System.Drawing.Point(1, 23);
    	this.tabChooseService.Name = "tabChooseService";
    	this.tabChooseService.Size = new System.Drawing.Size(587, 286);
    	// 
    	// cbxServiceVersion
    	// 
    	this.cbxServiceVersion.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
    	this.cbxServiceVersion.Location = new System.Drawing.Point(316, 51);
    	this.cbxServiceVersion.Name = "cbxServiceVersion";
    	this.cbxServiceVersion.Size = new System.Drawing.Size(109, 21);
    	this.cbxServiceVersion.TabIndex = 2;
    	// 
    	// cbxServiceType
    	// 
    	this.cbxServiceType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
    	this.cbxServiceType.Location = new System.Drawing.Point(97, 51);
    	this.cbxServiceType.Name = "cbxServiceType";
    	this.cbxServiceType.Size = new System.Drawing.Size(104, 21);
    	this.cbxServiceType.TabIndex = 1;
    	this.cbxServiceType.SelectionChanged += new System.EventHandler(this.CbxServiceType_SelectionChanged);
    	// 
    	// cbxUrl
    	// 
    	this.cbxUrl.Location = new System.Drawing.Point(97, 15);
    	this.cbxUrl.Name = "cbxUrl";
    	this.cbxUrl.Size = new System.Drawing.Size(467, 21);
    	this.cbxUrl.TabIndex = 0;
    	// 
    	// grpConnection
    	// 
    	appearance9.BackColor = System.Drawing.Color.Transparent;
    	this.grpConnection.Appearance = appearance9;
    	this.grpConnection.Controls.Add(this.lblConnProxyUrl);
    	this.grpConnection.Controls.Add(this.lblConnPassword);
    	this.grpConnection.Controls.Add(this.lblConnUsername);
    	this.grpConnection.Controls.Add(this.txtConnProxyUrl);
    	this.grpConnection.Controls.Add(this.txtConnPassword);
    	this.grpConnection.Controls.Add(this.txtConnUsername);
    	this.grpConnection.Location = new System.Drawing.Point(11, 87);
    	this.grpConnection.Name = "grpConnection";
    	this.grpConnection.Size = new System.Drawing.Size(556, 129);
    	this.grpConnection.TabIndex = 3;
    	this.grpConnection.Text = "Connection (optional)";
    	// 
    	// txtConnProxyUrl
    	// 
    	this.txtConnProxyUrl.Location = new System.Drawing.Point(111, 86);
    	this.txtConnProxyUrl.Name = "txtConnProxyUrl";
    	this.txtConnProxyUrl.Size = new System.Drawing.Size(258, 21);
    	this.txtConnProxyUrl.TabIndex = 3;
    	// 
    	// txtConnPassword
    	// 
    	this.txtConnPassword.Location = new System.Drawing.Point(111, 57);
    	this.txtConnPassword.Name = "txtConnPassword";
    	this.txtConnPassword.PasswordChar = '●';
    	this.txtConnPassword.Size = new System.Drawing.Size(119, 21);
    	this.txtConnPassword.TabIndex = 1;
    	// 
    	// txtConnUsername
    	// 
    	this.txtConnUsername.Location = new System.Drawing.Point(111, 30);
    	this.txtConnUsername.Name = "txtConnUsername";
    	this.txtConnUsername.Size = new System.Drawing.Size(119, 21);
    	this.txtConnUsername.TabIndex = 0;
    	// 
    	// btnConnect
    	// 
    	this.btnConnect.Location = new System.Drawing.Point(479, 238);
    	this.btnConnect.Name = "btnConnect";
    	this.btnConnect.Size = new System.Drawing.Size(85, 26);
    	this.btnConnect.TabIndex = 4;
    	this.btnConnect.Text = "Connect";
    	this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
    	// 
    	// tabChooseLayer
    	// 
    	this.tabChooseLayer.Controls.Add(this.grpLayerOptions);
    	this.tabChooseLayer.Controls.Add(this.txtLayerInfo);
    	this.tabChooseLayer.Controls.Add(this.treeLayers);
    	this.tabChooseLayer.Location = new System.Drawing.Point(-10000, -10000);
    	this.tabChooseLayer.Name = "tabChooseLayer";
    	this.tabChooseLayer.Size = new System.Drawing.Size(587, 286);
    	// 
    	// grpLayerOptions
    	// 
    	appearance10.BackColor = System.Drawing.Color.Transparent;
    	this.grpLayerOptions.Appearance = appearance10;
    	this.grpLayerOptions.Controls.Add(this.lblOpCoordSystem);
    	this.grpLayerOptions.Controls.Add(this.lblOpOutputFormat);
    	this.grpLayerOptions.Controls.Add(this.chbOpIgnoreAxis);
    	this.grpLayerOptions.Controls.Add(this.chbOpInvertAxix);
    	this.grpLayerOptions.Controls.Add(this.cbxOpCoordSystem);
    	this.grpLayerOptions.Controls.Add(this.cbxOpOutputFormat);
    	this.grpLayerOptions.Location = new System.Drawing.Point(253, 131);
    	this.grpLayerOptions.Name = "grpLayerOptions";
    	this.grpLayerOptions.Size = new System.Drawing.Size(323, 146);
    	this.grpLayerOptions.TabIndex = 2;
    	this.grpLayerOptions.Text = "Options";
    	// 
    	// cbxOpCoordSystem
    	// 
    	this.cbxOpCoordSystem.Location = new System.Drawing.Point(152, 56);
    	this.cbxOpCoordSystem.Name = "cbxOpCoordSystem";
    	this.cbxOpCoordSystem.Size = new System.Drawing.Size(165, 21);
    	this.cbxOpCoordSystem.TabIndex = 1;
    	// 
    	// cbxOpOutputFormat
    	// 
    	this.cbxOpOutputFormat.Location = new System.Drawing.Point(152, 28);
    	this.cbxOpOutputFormat.Name = "cbxOpOutputFormat";
    	this.cbxOpOutputFormat.Size = new System.Drawing.Size(165, 21);
    	this.cbxOpOutputFormat.TabIndex = 0;
    	// 
    	// txtLayerInfo
    	// 
    	this.txtLayerInfo.Location = new System.Drawing.Point(253, 12);
    	this.txtLayerInfo.Multiline = true;
    	this.txtLayerInfo.Name = "txtLayerInfo";
    	this.txtLayerInfo.ReadOnly = true;
    	this.txtLayerInfo.Scrollbars = System.Windows.Forms.ScrollBars.Both;
    	this.txtLayerInfo.Size = new System.Drawing.Size(323, 113);
    	this.txtLayerInfo.TabIndex = 1;
    	// 
    	// treeLayers
    	// 
    	appearance11.BackColor = System.Drawing.Color.White;
    	this.treeLayers.Appearance = appearance11;
    	this.treeLayers.HideSelection = false;
    	this.treeLayers.Location = new System.Drawing.Point(3, 12);
    	this.treeLayers.Name = "treeLayers";
    	appearance12.BackColor = System.Drawing.Color.Silver;
    	override1.SelectedNodeAppearance = appearance12;
    	this.treeLayers.Override = override1;
    	this.treeLayers.Scrollable = Infragistics.Win.UltraWinTree.Scrollbar.ShowIfNeeded;
    	this.treeLayers.Size = new System.Drawing.Size(244, 265);
    	this.treeLayers.TabIndex = 0;
    	this.treeLayers.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeLayers_AfterSelect);
    	// 
    	// ultraTabControl1
    	// 
    	this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
    	this.ultraTabControl1.Controls.Add(this.tabChooseService);
    	this.ultraTabControl1.Controls.Add(this.tabChooseLayer);
    	this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
    	this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
    	this.ultraTabControl1.Name = "ultraTabControl1";
    	this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
    	this.ultraTabControl1.Size = new System.Drawing.Size(591, 312);
    	this.ultraTabControl1.TabIndex = 0;
    	appearance13.BackColor = System.Drawing.Color.White;
    	ultraTab1.Appearance = appearance13;
    	ultraTab1.TabPage = this.tabChooseService;
    	ultraTab1.Text = "Choose a service";
    	ultraTab2.TabPage = this.tabChooseLayer;
    	ultraTab2.Text = "Choose a layer";
    	ultraTab2.Visible = false;
    	this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
				ultraTab1,
				ultraTab2});
    	// 
    	// ultraTabSharedControlsPage1
    	// 
    	this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
    	this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
    	this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(587, 286);
    	// 
    	// ultraPanel1
    	// 
    	// 
    	// ultraPanel1.ClientArea
    	// 
    	this.ultraPanel1.ClientArea.Controls.Add(this.btnCancel);
    	this.ultraPanel1.ClientArea.Controls.Add(this.btnOk);
    	this.ultraPanel1.Dock = System.Windows.Forms.DockStyle.Right;
    	this.ultraPanel1.Location = new System.Drawing.Point(591, 0);
    	this.ultraPanel1.Name = "ultraPanel1";
    	this.ultraPanel1.Size = new System.Drawing.Size(120, 312);
    	this.ultraPanel1.TabIndex = 0;
    	// 
    	// btnOk
    	// 
    	appearance15.Image = resources.GetObject("appearance15.Image");
    	appearance15.ImageHAlign = Infragistics.Win.HAlign.Center;
    	this.btnOk.Appearance = appearance15;
    	this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
    	this.btnOk.Enabled = false;
    	this.btnOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Ok;
    	this.btnOk.ImageSize = new System.Drawing.Size(32, 32);
    	this.btnOk.Location = new System.Drawing.Point(8, 20);
    	this.btnOk.Name = "btnOk";
    	this.btnOk.Size = new System.Drawing.Size(100, 44);
    	this.btnOk.TabIndex = 6;
    	this.btnOk.Tag = "";
    	this.btnOk.TooltipText = "OK/Yes";
    	this.btnOk.TooltipTitle = null;
    	this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
    	// 
    	// btnCancel
    	// 
    	appearance14.Image = resources.GetObject("appearance14.Image");
    	appearance14.ImageHAlign = Infragistics.Win.HAlign.Center;
    	this.btnCancel.Appearance = appearance14;
    	this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
    	this.btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
    	this.btnCancel.ImageSize = new System.Drawing.Size(32, 32);
    	this.btnCancel.Location = new System.Drawing.Point(8, 70);
    	this.btnCancel.Name = "btnCancel";
    	this.btnCancel.Size = new System.Drawing.Size(100, 44);
    	this.btnCancel.TabIndex = 7;
    	this.btnCancel.Tag = "";
    	this.btnCancel.TooltipText = "Cancel";
    	this.btnCancel.TooltipTitle = null;
    	// 
    	// chbOpInvertAxix
    	// 
    	this.chbOpInvertAxix.Location = new System.Drawing.Point(11, 87);
    	this.chbOpInvertAxix.Name = "chbOpInvertAxix";
    	this.chbOpInvertAxix.Size = new System.Drawing.Size(225, 20);
    	this.chbOpInvertAxix.TabIndex = 2;
    	this.chbOpInvertAxix.Text = "Invert axis orientation";
    	// 
    	// chbOpIgnoreAxis
    	// 
    	this.chbOpIgnoreAxis.Location = new System.Drawing.Point(11, 113);
    	this.chbOpIgnoreAxis.Name = "chbOpIgnoreAxis";
    	this.chbOpIgnoreAxis.Size = new System.Drawing.Size(225, 20);
    	this.chbOpIgnoreAxis.TabIndex = 3;
    	this.chbOpIgnoreAxis.Text = "Ignore axis orientation";
    	// 
    	// LayerAddInternetAdvancedForm
    	// 
    	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    	this.ClientSize = new System.Drawing.Size(711, 312);
    	this.Controls.Add(this.ultraTabControl1);
    	this.Controls.Add(this.ultraPanel1);
    	this.MaximizeBox = false;
    	this.MinimizeBox = false;
    	this.Name = "LayerAddInternetAdvancedForm";
    	this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
    	this.Text = "Add layer from internet - Advanced";
    	this.tabChooseService.ResumeLayout(false);
    	this.tabChooseService.PerformLayout();
    	((System.ComponentModel.ISupportInitialize)(this.cbxServiceVersion)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.cbxServiceType)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.cbxUrl)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.grpConnection)).EndInit();
    	this.grpConnection.ResumeLayout(false);
    	this.grpConnection.PerformLayout();
    	((System.ComponentModel.ISupportInitialize)(this.txtConnProxyUrl)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.txtConnPassword)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.txtConnUsername)).EndInit();
    	this.tabChooseLayer.ResumeLayout(false);
    	this.tabChooseLayer.PerformLayout();
    	((System.ComponentModel.ISupportInitialize)(this.grpLayerOptions)).EndInit();
    	this.grpLayerOptions.ResumeLayout(false);
    	this.grpLayerOptions.PerformLayout();
    	((System.ComponentModel.ISupportInitialize)(this.cbxOpCoordSystem)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.cbxOpOutputFormat)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.txtLayerInfo)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.treeLayers)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
    	this.ultraTabControl1.ResumeLayout(false);
    	this.ultraPanel1.ClientArea.ResumeLayout(false);
    	this.ultraPanel1.ResumeLayout(false);
    	((System.ComponentModel.ISupportInitialize)(this.chbOpInvertAxix)).EndInit();
    	((System.ComponentModel.ISupportInitialize)(this.chbOpIgnoreAxis)).EndInit();
    	this.ResumeLayout(false);
	}

	#endregion
	private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
	private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
	private Infragistics.Win.Misc.UltraPanel ultraPanel1;
	private CDLAB.Core.UI.ButtonBase btnOk;
	private CDLAB.Core.UI.ButtonBase btnCancel;
	private Infragistics.Win.UltraWinEditors.UltraComboEditor cbxUrl;
	private Infragistics.Win.UltraWinEditors.UltraComboEditor cbxServiceVersion;
	private Infragistics.Win.UltraWinEditors.UltraComboEditor cbxServiceType;
	private Infragistics.Win.Misc.UltraGroupBox grpConnection;
	private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabChooseService;
	private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabChooseLayer;
	private Infragistics.Win.Misc.UltraButton btnConnect;
	private Infragistics.Win.UltraWinEditors.UltraTextEditor txtLayerInfo;
	private Infragistics.Win.UltraWinTree.UltraTree treeLayers;
	private Infragistics.Win.Misc.UltraGroupBox grpLayerOptions;
	private Infragistics.Win.Misc.UltraLabel lblUrl;
	private Infragistics.Win.Misc.UltraLabel lblServiceType;
	private Infragistics.Win.Misc.UltraLabel lblServiceVersion;
	private Infragistics.Win.UltraWinEditors.UltraTextEditor txtConnProxyUrl;
	private Infragistics.Win.UltraWinEditors.UltraTextEditor txtConnPassword;
	private Infragistics.Win.UltraWinEditors.UltraTextEditor txtConnUsername;
	private Infragistics.Win.Misc.UltraLabel lblConnUsername;
	private Infragistics.Win.Misc.UltraLabel lblConnPassword;
	private Infragistics.Win.Misc.UltraLabel lblConnProxyUrl;
	private Infragistics.Win.UltraWinEditors.UltraCheckEditor chbOpIgnoreAxis;
	private Infragistics.Win.UltraWinEditors.UltraCheckEditor chbOpInvertAxix;
	private Infragistics.Win.UltraWinEditors.UltraComboEditor cbxOpCoordSystem;
	private Infragistics.Win.UltraWinEditors.UltraComboEditor cbxOpOutputFormat;
	private Infragistics.Win.Misc.UltraLabel lblOpCoordSystem;
	private Infragistics.Win.Misc.UltraLabel lblOpOutputFormat;
}
}
