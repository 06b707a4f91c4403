namespace PeldeVex.Forms.Filter
{
    partial class QueryForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueryForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.gbControls = new System.Windows.Forms.GroupBox();
            this.queryItemsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.btnClose = new CDLAB.Core.UI.ButtonBase();
            this.QueryText = new System.Windows.Forms.RichTextBox();
            this.lbName = new System.Windows.Forms.Label();
            this.lblSelectionCount = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbVisibleExtent = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.ActionButtons = new Infragistics.Win.Misc.UltraDropDownButton();
            this.SelectionButtons = new Infragistics.Win.Misc.UltraDropDownButton();
            this.gbControls.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbControls
            // 
            this.gbControls.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbControls.Controls.Add(this.queryItemsPanel);
            this.gbControls.Location = new System.Drawing.Point(32, 39);
            this.gbControls.Name = "gbControls";
            this.gbControls.Size = new System.Drawing.Size(752, 242);
            this.gbControls.TabIndex = 11;
            this.gbControls.TabStop = false;
            this.gbControls.Text = "Query Builder";
            // 
            // queryItemsPanel
            // 
            this.queryItemsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.queryItemsPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.queryItemsPanel.Location = new System.Drawing.Point(3, 16);
            this.queryItemsPanel.Name = "queryItemsPanel";
            this.queryItemsPanel.Size = new System.Drawing.Size(746, 223);
            this.queryItemsPanel.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Close;
            this.btnClose.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnClose.Location = new System.Drawing.Point(673, 477);
            this.btnClose.Margin = new System.Windows.Forms.Padding(0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(108, 41);
            this.btnClose.TabIndex = 18;
            // 
            // QueryText
            // 
            this.QueryText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.QueryText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QueryText.Location = new System.Drawing.Point(3, 16);
            this.QueryText.Name = "QueryText";
            this.QueryText.Size = new System.Drawing.Size(743, 162);
            this.QueryText.TabIndex = 20;
            this.QueryText.Text = "";
            this.QueryText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.QueryText_MouseUp);
            // 
            // lbName
            // 
            this.lbName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lbName.Location = new System.Drawing.Point(31, 16);
            this.lbName.Name = "lbName";
            this.lbName.Size = new System.Drawing.Size(294, 20);
            this.lbName.TabIndex = 23;
            this.lbName.Text = "Layer Name : ";
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSelectionCount
            // 
            this.lblSelectionCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSelectionCount.ForeColor = System.Drawing.Color.ForestGreen;
            this.lblSelectionCount.Location = new System.Drawing.Point(307, 16);
            this.lblSelectionCount.Name = "lblSelectionCount";
            this.lblSelectionCount.Size = new System.Drawing.Size(306, 20);
            this.lblSelectionCount.TabIndex = 25;
            this.lblSelectionCount.Text = "0";
            this.lblSelectionCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.QueryText);
            this.groupBox1.Location = new System.Drawing.Point(32, 287);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(749, 181);
            this.groupBox1.TabIndex = 26;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Query";
            // 
            // cbVisibleExtent
            // 
            this.cbVisibleExtent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbVisibleExtent.AutoSize = true;
            this.cbVisibleExtent.Location = new System.Drawing.Point(35, 483);
            this.cbVisibleExtent.Name = "cbVisibleExtent";
            this.cbVisibleExtent.Size = new System.Drawing.Size(171, 17);
            this.cbVisibleExtent.TabIndex = 27;
            this.cbVisibleExtent.Text = "Select Within Visible Area Only";
            this.cbVisibleExtent.UseVisualStyleBackColor = true;
            // 
            // ActionButtons
            // 
            appearance1.Image = PeldeVex.Properties.Resources.icon_map_select_zoom_24x24;
            this.ActionButtons.Appearance = appearance1;
            this.ActionButtons.ImageSize = new System.Drawing.Size(24, 24);
            this.ActionButtons.Location = new System.Drawing.Point(259, 477);
            this.ActionButtons.Name = "ActionButtons";
            this.ActionButtons.Size = new System.Drawing.Size(205, 41);
            this.ActionButtons.TabIndex = 33;
            this.ActionButtons.Text = "Select and zoom";
            this.ActionButtons.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // SelectionButtons
            // 
            appearance2.Image = PeldeVex.Properties.Resources.icon_map_selected_24x24;
            this.SelectionButtons.Appearance = appearance2;
            this.SelectionButtons.ImageSize = new System.Drawing.Size(24, 24);
            this.SelectionButtons.Location = new System.Drawing.Point(470, 477);
            this.SelectionButtons.Name = "SelectionButtons";
            this.SelectionButtons.Size = new System.Drawing.Size(200, 41);
            this.SelectionButtons.TabIndex = 34;
            this.SelectionButtons.Text = "Select matching";
            this.SelectionButtons.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // QueryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(799, 527);
            this.Controls.Add(this.SelectionButtons);
            this.Controls.Add(this.ActionButtons);
            this.Controls.Add(this.cbVisibleExtent);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lblSelectionCount);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.gbControls);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QueryForm_FormClosing);
            this.gbControls.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.GroupBox gbControls;
        private CDLAB.Core.UI.ButtonBase btnClose;
        private System.Windows.Forms.RichTextBox QueryText;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.Label lblSelectionCount;
        private System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.CheckBox cbVisibleExtent;
        private System.Windows.Forms.FlowLayoutPanel queryItemsPanel;
        private System.Windows.Forms.ToolTip toolTip;
        private Infragistics.Win.Misc.UltraDropDownButton ActionButtons;
        private Infragistics.Win.Misc.UltraDropDownButton SelectionButtons;
    }
}
