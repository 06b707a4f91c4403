namespace PeldeVex
{
    partial class ShapeUnionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox cbCopyAttributes;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.PictureBox pbImage;
        private System.Windows.Forms.CheckBox cbKeepOldObjects;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private CDLAB.Core.UI.ButtonBase btnOk;
        private System.Windows.Forms.GroupBox gbSettings;
        private System.Windows.Forms.GroupBox gbOutputOptions;
        private System.Windows.Forms.Label lbNewLayerName;
        private System.Windows.Forms.TextBox tbNewLayerName;
        private System.Windows.Forms.RadioButton rbNewLayer;
        private System.Windows.Forms.RadioButton rbCurrentLayer;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShapeUnionForm));
            this.cbCopyAttributes = new System.Windows.Forms.CheckBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pbImage = new System.Windows.Forms.PictureBox();
            this.cbKeepOldObjects = new System.Windows.Forms.CheckBox();
            this.btnCancel = new CDLAB.Core.UI.ButtonBase();
            this.btnOk = new CDLAB.Core.UI.ButtonBase();
            this.gbSettings = new System.Windows.Forms.GroupBox();
            this.gbOutputOptions = new System.Windows.Forms.GroupBox();
            this.lbNewLayerName = new System.Windows.Forms.Label();
            this.tbNewLayerName = new System.Windows.Forms.TextBox();
            this.rbNewLayer = new System.Windows.Forms.RadioButton();
            this.rbCurrentLayer = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.gbSettings.SuspendLayout();
            this.gbOutputOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbCopyAttributes
            // 
            this.cbCopyAttributes.AutoSize = true;
            this.cbCopyAttributes.Checked = true;
            this.cbCopyAttributes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbCopyAttributes.Location = new System.Drawing.Point(209, 24);
            this.cbCopyAttributes.Name = "cbCopyAttributes";
            this.cbCopyAttributes.Size = new System.Drawing.Size(151, 17);
            this.cbCopyAttributes.TabIndex = 0;
            this.cbCopyAttributes.Text = "Copy fields from first object";
            this.cbCopyAttributes.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "LineLine_A_Union.bmp");
            this.imageList1.Images.SetKeyName(1, "LineLine_B_Union.bmp");
            this.imageList1.Images.SetKeyName(2, "MultiPointMultiPoint_A_Union.bmp");
            this.imageList1.Images.SetKeyName(3, "MultiPointMultiPoint_B_Union.bmp");
            this.imageList1.Images.SetKeyName(4, "MultiPointMultiPoint_Union.bmp");
            this.imageList1.Images.SetKeyName(5, "MultiPointPoint_Union.bmp");
            this.imageList1.Images.SetKeyName(6, "PointPoint_Union.bmp");
            this.imageList1.Images.SetKeyName(7, "PolygonPolygon_A_Union.bmp");
            this.imageList1.Images.SetKeyName(8, "PolygonPolygon_B_Union.bmp");
            this.imageList1.Images.SetKeyName(9, "PolygonPolygon_C_Union.bmp");
            // 
            // pbImage
            // 
            this.pbImage.Location = new System.Drawing.Point(10, 23);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(190, 151);
            this.pbImage.TabIndex = 3;
            this.pbImage.TabStop = false;
            // 
            // cbKeepOldObjects
            // 
            this.cbKeepOldObjects.AutoSize = true;
            this.cbKeepOldObjects.Location = new System.Drawing.Point(209, 47);
            this.cbKeepOldObjects.Name = "cbKeepOldObjects";
            this.cbKeepOldObjects.Size = new System.Drawing.Size(105, 17);
            this.cbKeepOldObjects.TabIndex = 4;
            this.cbKeepOldObjects.Text = "Keep old objects";
            this.cbKeepOldObjects.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;            ((CDLAB.Core.UI.ButtonBase)(this.btnCancel)).Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.btnCancel.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnCancel.Location = new System.Drawing.Point(202, 343);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 45);
            this.btnCancel.TabIndex = 6;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;            ((CDLAB.Core.UI.ButtonBase)(this.btnOk)).Function = CDLAB.Core.UI.ButtonBase.FunctionType.Ok;
            this.btnOk.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnOk.Location = new System.Drawing.Point(86, 343);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(110, 45);
            this.btnOk.TabIndex = 7;
            this.btnOk.Click += new System.EventHandler(this.okButton_Click);
            // 
            // gbSettings
            // 
            this.gbSettings.Controls.Add(this.cbKeepOldObjects);
            this.gbSettings.Controls.Add(this.pbImage);
            this.gbSettings.Controls.Add(this.cbCopyAttributes);
            this.gbSettings.Location = new System.Drawing.Point(10, 12);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.Size = new System.Drawing.Size(364, 188);
            this.gbSettings.TabIndex = 8;
            this.gbSettings.TabStop = false;
            this.gbSettings.Text = "Settings";
            // 
            // gbOutputOptions
            // 
            this.gbOutputOptions.Controls.Add(this.lbNewLayerName);
            this.gbOutputOptions.Controls.Add(this.tbNewLayerName);
            this.gbOutputOptions.Controls.Add(this.rbNewLayer);
            this.gbOutputOptions.Controls.Add(this.rbCurrentLayer);
            this.gbOutputOptions.Location = new System.Drawing.Point(10, 203);
            this.gbOutputOptions.Name = "gbOutputOptions";
            this.gbOutputOptions.Size = new System.Drawing.Size(364, 134);
            this.gbOutputOptions.TabIndex = 9;
            this.gbOutputOptions.TabStop = false;
            this.gbOutputOptions.Text = "Output Options";
            // 
            // lbNewLayerName
            // 
            this.lbNewLayerName.AutoSize = true;
            this.lbNewLayerName.Location = new System.Drawing.Point(31, 76);
            this.lbNewLayerName.Name = "lbNewLayerName";
            this.lbNewLayerName.Size = new System.Drawing.Size(95, 13);
            this.lbNewLayerName.TabIndex = 3;
            this.lbNewLayerName.Text = "New Layer Name :";
            // 
            // tbNewLayerName
            // 
            this.tbNewLayerName.Enabled = false;
            this.tbNewLayerName.Location = new System.Drawing.Point(34, 98);
            this.tbNewLayerName.Name = "tbNewLayerName";
            this.tbNewLayerName.Size = new System.Drawing.Size(300, 20);
            this.tbNewLayerName.TabIndex = 2;
            // 
            // rbNewLayer
            // 
            this.rbNewLayer.AutoSize = true;
            this.rbNewLayer.Location = new System.Drawing.Point(14, 49);
            this.rbNewLayer.Name = "rbNewLayer";
            this.rbNewLayer.Size = new System.Drawing.Size(146, 17);
            this.rbNewLayer.TabIndex = 1;
            this.rbNewLayer.Text = "Save Union in New Layer";
            this.rbNewLayer.UseVisualStyleBackColor = true;
            this.rbNewLayer.Click += new System.EventHandler(this.rbClick);
            // 
            // rbCurrentLayer
            // 
            this.rbCurrentLayer.AutoSize = true;
            this.rbCurrentLayer.Checked = true;
            this.rbCurrentLayer.Location = new System.Drawing.Point(14, 24);
            this.rbCurrentLayer.Name = "rbCurrentLayer";
            this.rbCurrentLayer.Size = new System.Drawing.Size(158, 17);
            this.rbCurrentLayer.TabIndex = 0;
            this.rbCurrentLayer.TabStop = true;
            this.rbCurrentLayer.Text = "Save Union in Current Layer";
            this.rbCurrentLayer.UseVisualStyleBackColor = true;
            this.rbCurrentLayer.Click += new System.EventHandler(this.rbClick);
            // 
            // ShapeUnionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 409);
            this.Controls.Add(this.gbOutputOptions);
            this.Controls.Add(this.gbSettings);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShapeUnionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ShapeUnionForm";
            this.Activated += new System.EventHandler(this.ShapeUnionForm_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            this.gbOutputOptions.ResumeLayout(false);
            this.gbOutputOptions.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
