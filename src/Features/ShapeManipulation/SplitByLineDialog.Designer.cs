namespace PeldeVex.Features.ShapeManipulation
{
    partial class SplitByLineDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplitByLineDialog));
            this.buttonOK1 = new CDLAB.Core.UI.ButtonBase();
            this.buttonCancel1 = new CDLAB.Core.UI.ButtonBase();
            this.SectionsToSplit = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.SectionsToSplit)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK1
            // 
            this.buttonOK1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK1.Function = CDLAB.Core.UI.ButtonBase.FunctionType.OK;
            this.buttonOK1.ImageAlign = Infragistics.Win.HAlign.Center;
            this.buttonOK1.Location = new System.Drawing.Point(241, 164);
            this.buttonOK1.Name = "buttonOK1";
            this.buttonOK1.Size = new System.Drawing.Size(100, 45);
            this.buttonOK1.TabIndex = 0;
            // 
            // buttonCancel1
            // 
            this.buttonCancel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel1.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.buttonCancel1.ImageAlign = Infragistics.Win.HAlign.Center;
            this.buttonCancel1.Location = new System.Drawing.Point(347, 164);
            this.buttonCancel1.Name = "buttonCancel1";
            this.buttonCancel1.Size = new System.Drawing.Size(100, 45);
            this.buttonCancel1.TabIndex = 1;
            // 
            // SectionsToSplit
            // 
            this.SectionsToSplit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SectionsToSplit.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.SectionsToSplit.DisplayLayout.MaxColScrollRegions = 1;
            this.SectionsToSplit.DisplayLayout.MaxRowScrollRegions = 1;
            this.SectionsToSplit.DisplayLayout.RowSelectorImages.DataChangedImage = null;
            this.SectionsToSplit.Location = new System.Drawing.Point(13, 13);
            this.SectionsToSplit.Name = "SectionsToSplit";
            this.SectionsToSplit.Size = new System.Drawing.Size(434, 145);
            this.SectionsToSplit.TabIndex = 2;
            // 
            // SplitByLineDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(459, 221);
            this.Controls.Add(this.SectionsToSplit);
            this.Controls.Add(this.buttonCancel1);
            this.Controls.Add(this.buttonOK1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(475, 260);
            this.Name = "SplitByLineDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SplitByLineDialog";
            ((System.ComponentModel.ISupportInitialize)(this.SectionsToSplit)).EndInit();
            this.ResumeLayout(false);

        }

        private CDLAB.Core.UI.ButtonBase buttonOK1;
        private CDLAB.Core.UI.ButtonBase buttonCancel1;
        private Infragistics.Win.UltraWinGrid.UltraGrid SectionsToSplit;
    }
}
