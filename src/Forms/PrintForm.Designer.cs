namespace PeldeVex.Forms
{
    partial class PrintForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.PrintPreview = new TatukGIS.NDK.WinForms.TGIS_ControlPrintPreview();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnFull = new System.Windows.Forms.ToolStripButton();
            this.btnVisibleExtent = new System.Windows.Forms.ToolStripButton();
            this.btnOutputExtent = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSelectTemplate = new System.Windows.Forms.ToolStripLabel();
            this.tsTemplates = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnOutline = new System.Windows.Forms.ToolStripButton();
            this.pageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            this.btnEditText = new System.Windows.Forms.Button();
            this.tsPrint = new System.Windows.Forms.ToolStripButton();
            this.tsSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // printDialog1
            // 
            this.printDialog1.AllowPrintToFile = false;
            this.printDialog1.UseEXDialog = true;
            // 
            // PrintPreview
            // 
            this.PrintPreview.BackColor = System.Drawing.SystemColors.ControlLight;
            this.PrintPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PrintPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PrintPreview.GIS_Viewer = null;
            this.PrintPreview.Location = new System.Drawing.Point(0, 46);
            this.PrintPreview.Name = "PrintPreview";
            this.PrintPreview.Size = new System.Drawing.Size(784, 516);
            this.PrintPreview.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsPrint,
            this.tsSetup,
            this.toolStripSeparator1,
            this.btnFull,
            this.btnVisibleExtent,
            this.btnOutputExtent,
            this.toolStripSeparator3,
            this.tsSelectTemplate,
            this.tsTemplates,
            this.toolStripSeparator2,
            this.btnOutline});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(784, 46);
            this.toolStrip1.TabIndex = 8;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 46);
            // 
            // btnFull
            // 
            this.btnFull.CheckOnClick = true;
            this.btnFull.Image = global::PeldeVex.Properties.Resources.icon_map_extents_zoom_full_24x24;
            this.btnFull.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnFull.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFull.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnFull.Name = "btnFull";
            this.btnFull.Size = new System.Drawing.Size(30, 44);
            this.btnFull.Text = "Full";
            this.btnFull.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnFull.ToolTipText = "Full Extent";
            this.btnFull.Click += new System.EventHandler(this.BtnFull_Click);
            // 
            // btnVisibleExtent
            // 
            this.btnVisibleExtent.CheckOnClick = true;
            this.btnVisibleExtent.Image = global::PeldeVex.Properties.Resources.icon_map_extents_zoom_visible_24x24;
            this.btnVisibleExtent.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnVisibleExtent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnVisibleExtent.Name = "btnVisibleExtent";
            this.btnVisibleExtent.Size = new System.Drawing.Size(45, 43);
            this.btnVisibleExtent.Text = "Visible";
            this.btnVisibleExtent.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnVisibleExtent.ToolTipText = "Visible Extent";
            this.btnVisibleExtent.Click += new System.EventHandler(this.BtnVisibleExtent_Click);
            // 
            // btnOutputExtent
            // 
            this.btnOutputExtent.CheckOnClick = true;
            this.btnOutputExtent.Image = global::PeldeVex.Properties.Resources.icon_map_extents_zoom_output_24x24;
            this.btnOutputExtent.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnOutputExtent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOutputExtent.Name = "btnOutputExtent";
            this.btnOutputExtent.Size = new System.Drawing.Size(49, 43);
            this.btnOutputExtent.Text = "Output";
            this.btnOutputExtent.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnOutputExtent.ToolTipText = "Output Extent";
            this.btnOutputExtent.Click += new System.EventHandler(this.BtnOutputExtent_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 46);
            // 
            // tsSelectTemplate
            // 
            this.tsSelectTemplate.Name = "tsSelectTemplate";
            this.tsSelectTemplate.Size = new System.Drawing.Size(89, 43);
            this.tsSelectTemplate.Text = "Select Template";
            // 
            // tsTemplates
            // 
            this.tsTemplates.AutoSize = false;
            this.tsTemplates.IntegralHeight = false;
            this.tsTemplates.Margin = new System.Windows.Forms.Padding(1, 10, 1, 0);
            this.tsTemplates.Name = "tsTemplates";
            this.tsTemplates.Size = new System.Drawing.Size(121, 23);
            this.tsTemplates.TextChanged += new System.EventHandler(this.TsTemplates_TextChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 46);
            // 
            // btnOutline
            // 
            this.btnOutline.CheckOnClick = true;
            this.btnOutline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOutline.Image = global::PeldeVex.Properties.Resources.icon_map_extents_draw_24x24;
            this.btnOutline.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnOutline.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOutline.Name = "btnOutline";
            this.btnOutline.Size = new System.Drawing.Size(28, 43);
            this.btnOutline.Text = "Show/Hide Output Extent ";
            this.btnOutline.Click += new System.EventHandler(this.BtnOutline_Click);
            // 
            // btnEditText
            // 
            this.btnEditText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditText.Location = new System.Drawing.Point(636, 12);
            this.btnEditText.Name = "btnEditText";
            this.btnEditText.Size = new System.Drawing.Size(136, 23);
            this.btnEditText.TabIndex = 9;
            this.btnEditText.Text = "Edit Text";
            this.btnEditText.UseVisualStyleBackColor = true;
            this.btnEditText.Click += new System.EventHandler(this.BtnEditText_Click);
            // 
            // tsPrint
            // 
            this.tsPrint.Image = global::PeldeVex.Properties.Resources.icon_map_print_24x24;
            this.tsPrint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsPrint.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsPrint.Name = "tsPrint";
            this.tsPrint.Size = new System.Drawing.Size(36, 43);
            this.tsPrint.Text = "Print";
            this.tsPrint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.tsPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsPrint.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // tsSetup
            // 
            this.tsSetup.Image = global::PeldeVex.Properties.Resources.icon_map_settings_cog_24x24;
            this.tsSetup.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSetup.Name = "tsSetup";
            this.tsSetup.Size = new System.Drawing.Size(70, 43);
            this.tsSetup.Text = "Page Setup";
            this.tsSetup.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsSetup.Click += new System.EventHandler(this.TsSetup_Click);
            // 
            // PrintForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.btnEditText);
            this.Controls.Add(this.PrintPreview);
            this.Controls.Add(this.toolStrip1);
            this.Name = "PrintForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Print Preview";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PrintForm_FormClosed);
            this.Load += new System.EventHandler(this.PrintForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.PrintDialog printDialog1;
        private TatukGIS.NDK.WinForms.TGIS_ControlPrintPreview PrintPreview;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsPrint;
        private System.Windows.Forms.ToolStripButton tsSetup;
        private System.Windows.Forms.ToolStripComboBox tsTemplates;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog1;
        private System.Windows.Forms.ToolStripLabel tsSelectTemplate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnVisibleExtent;
        private System.Windows.Forms.ToolStripButton btnOutputExtent;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnOutline;
        private System.Windows.Forms.ToolStripButton btnFull;
        private System.Windows.Forms.Button btnEditText;


    }
}
