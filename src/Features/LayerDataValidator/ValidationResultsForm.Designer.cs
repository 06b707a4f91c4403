namespace PeldeVex.Features.LayerDataValidator
{
    partial class ValidationResultsForm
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

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ValidationResultsForm));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.ValidationResultGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.buttonExport = new CDLAB.Core.UI.ButtonBase();
            this.buttonCancel = new CDLAB.Core.UI.ButtonBase();
            this.buttonRefresh = new CDLAB.Core.UI.ButtonBase();
            this.btnExportToCsv = new CDLAB.Core.UI.ButtonBase();
            this.panelCounters = new System.Windows.Forms.Panel();
            this.labelWarningsCount = new System.Windows.Forms.Label();
            this.labelErrorsCount = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.ValidationResultGrid)).BeginInit();
            this.panelCounters.SuspendLayout();
            this.SuspendLayout();
            // 
            // ValidationResultGrid
            // 
            this.ValidationResultGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ValidationResultGrid.Location = new System.Drawing.Point(13, 13);
            this.ValidationResultGrid.Name = "ValidationResultGrid";
            this.ValidationResultGrid.Size = new System.Drawing.Size(1430, 706);
            this.ValidationResultGrid.TabIndex = 0;
            this.ValidationResultGrid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ValidationResultGrid_InitializeRow);
            this.ValidationResultGrid.InitializeGroupByRow += new Infragistics.Win.UltraWinGrid.InitializeGroupByRowEventHandler(this.ValidationResultGrid_InitializeGroupByRow);
            this.ValidationResultGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ultraGrid1_MouseDoubleClick);
            // 
            // buttonExport
            // 
            this.buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = global::PeldeVex.Properties.Resources.icon_ZIP_export_32x32;
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.buttonExport.Appearance = appearance1;
            this.buttonExport.ImageSize = new System.Drawing.Size(32, 32);
            this.buttonExport.Location = new System.Drawing.Point(1237, 725);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(100, 44);
            this.buttonExport.TabIndex = 1;
            this.buttonExport.TooltipText = "Export";
            this.buttonExport.TooltipTitle = null;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.Image = resources.GetObject("appearance2.Image");
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.buttonCancel.Appearance = appearance2;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.buttonCancel.ImageSize = new System.Drawing.Size(32, 32);
            this.buttonCancel.Location = new System.Drawing.Point(1343, 725);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 44);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.TooltipText = "Cancel";
            this.buttonCancel.TooltipTitle = null;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.Image = global::PeldeVex.Properties.Resources.icon_map_general_refresh_green_32x32;
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.buttonRefresh.Appearance = appearance3;
            this.buttonRefresh.ImageSize = new System.Drawing.Size(32, 32);
            this.buttonRefresh.Location = new System.Drawing.Point(1131, 725);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(100, 44);
            this.buttonRefresh.TabIndex = 3;
            this.buttonRefresh.TooltipText = null;
            this.buttonRefresh.TooltipTitle = null;
            this.buttonRefresh.Click += new System.EventHandler(this.ButtonRefresh_Click);
            // 
            // btnExportToCsv
            // 
            this.btnExportToCsv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance4.Image = global::PeldeVex.Properties.Resources.icon_map_export_32x32;
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnExportToCsv.Appearance = appearance4;
            this.btnExportToCsv.ImageSize = new System.Drawing.Size(32, 32);
            this.btnExportToCsv.Location = new System.Drawing.Point(1025, 725);
            this.btnExportToCsv.Name = "btnExportToCsv";
            this.btnExportToCsv.Size = new System.Drawing.Size(100, 44);
            this.btnExportToCsv.TabIndex = 4;
            this.btnExportToCsv.TooltipText = null;
            this.btnExportToCsv.TooltipTitle = null;
            this.btnExportToCsv.Click += new System.EventHandler(this.BtnExportToCsv_Click);
            // 
            // panelCounters
            // 
            this.panelCounters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelCounters.Controls.Add(this.labelWarningsCount);
            this.panelCounters.Controls.Add(this.labelErrorsCount);
            this.panelCounters.Location = new System.Drawing.Point(13, 725);
            this.panelCounters.Name = "panelCounters";
            this.panelCounters.Size = new System.Drawing.Size(447, 44);
            this.panelCounters.TabIndex = 1;
            // 
            // labelWarningsCount
            // 
            this.labelWarningsCount.AutoSize = true;
            this.labelWarningsCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.2F);
            this.labelWarningsCount.Location = new System.Drawing.Point(0, 24);
            this.labelWarningsCount.Name = "labelWarningsCount";
            this.labelWarningsCount.Size = new System.Drawing.Size(80, 20);
            this.labelWarningsCount.TabIndex = 1;
            this.labelWarningsCount.Text = "Warnings:";
            // 
            // labelErrorsCount
            // 
            this.labelErrorsCount.AutoSize = true;
            this.labelErrorsCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.2F);
            this.labelErrorsCount.Location = new System.Drawing.Point(0, 0);
            this.labelErrorsCount.Name = "labelErrorsCount";
            this.labelErrorsCount.Size = new System.Drawing.Size(56, 20);
            this.labelErrorsCount.TabIndex = 0;
            this.labelErrorsCount.Text = "Errors:";
            // 
            // ValidationResultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1453, 778);
            this.Controls.Add(this.btnExportToCsv);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.ValidationResultGrid);
            this.Controls.Add(this.panelCounters);
            this.MinimumSize = new System.Drawing.Size(884, 460);
            this.Name = "ValidationResultsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ValidationResultsDialog";
            ((System.ComponentModel.ISupportInitialize)(this.ValidationResultGrid)).EndInit();
            this.panelCounters.ResumeLayout(false);
            this.panelCounters.PerformLayout();
            this.ResumeLayout(false);

        }

        private Infragistics.Win.UltraWinGrid.UltraGrid ValidationResultGrid;
        private CDLAB.Core.UI.ButtonBase buttonExport;
        private CDLAB.Core.UI.ButtonBase buttonRefresh;
        private CDLAB.Core.UI.ButtonBase buttonCancel;
        private CDLAB.Core.UI.ButtonBase btnExportToCsv;
        private System.Windows.Forms.Panel panelCounters;
        private System.Windows.Forms.Label labelWarningsCount;
        private System.Windows.Forms.Label labelErrorsCount;
    }
}
