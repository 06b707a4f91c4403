namespace PeldeVex.Forms
{
    partial class SectionWizardDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionWizardDialog));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.obj_typeComboBox = new System.Windows.Forms.ComboBox();
            this.obj_keyOrGroupTextBox = new System.Windows.Forms.TextBox();
            this.obj_keyOrGroupLabel = new System.Windows.Forms.Label();
            this.obj_assetNumberTextBox = new System.Windows.Forms.TextBox();
            this.obj_assetNumberLabel = new System.Windows.Forms.Label();
            this.obj_typeLabel = new System.Windows.Forms.Label();
            this.btnOK = new CDLAB.Core.UI.ButtonBase();
            this.btnCancel = new CDLAB.Core.UI.ButtonBase();
            this.SuspendLayout();
            // 
            // obj_typeComboBox
            // 
            this.obj_typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.obj_typeComboBox.FormattingEnabled = true;
            this.obj_typeComboBox.Location = new System.Drawing.Point(138, 64);
            this.obj_typeComboBox.Name = "obj_typeComboBox";
            this.obj_typeComboBox.Size = new System.Drawing.Size(156, 21);
            this.obj_typeComboBox.TabIndex = 1;
            // 
            // obj_keyOrGroupTextBox
            // 
            this.obj_keyOrGroupTextBox.Location = new System.Drawing.Point(138, 12);
            this.obj_keyOrGroupTextBox.Name = "obj_keyOrGroupTextBox";
            this.obj_keyOrGroupTextBox.Size = new System.Drawing.Size(156, 20);
            this.obj_keyOrGroupTextBox.TabIndex = 0;
            // 
            // obj_keyOrGroupLabel
            // 
            this.obj_keyOrGroupLabel.AutoSize = true;
            this.obj_keyOrGroupLabel.Location = new System.Drawing.Point(12, 15);
            this.obj_keyOrGroupLabel.Name = "obj_keyOrGroupLabel";
            this.obj_keyOrGroupLabel.Size = new System.Drawing.Size(51, 13);
            this.obj_keyOrGroupLabel.TabIndex = 3;
            this.obj_keyOrGroupLabel.Text = "OBJ_Key";
            // 
            // obj_assetNumberTextBox
            // 
            this.obj_assetNumberTextBox.Location = new System.Drawing.Point(138, 38);
            this.obj_assetNumberTextBox.Name = "obj_assetNumberTextBox";
            this.obj_assetNumberTextBox.Size = new System.Drawing.Size(156, 20);
            this.obj_assetNumberTextBox.TabIndex = 2;
            // 
            // obj_assetNumberLabel
            // 
            this.obj_assetNumberLabel.AutoSize = true;
            this.obj_assetNumberLabel.Location = new System.Drawing.Point(12, 41);
            this.obj_assetNumberLabel.Name = "obj_assetNumberLabel";
            this.obj_assetNumberLabel.Size = new System.Drawing.Size(96, 13);
            this.obj_assetNumberLabel.TabIndex = 4;
            this.obj_assetNumberLabel.Text = "OBJ_AssetNumber";
            // 
            // obj_typeLabel
            // 
            this.obj_typeLabel.AutoSize = true;
            this.obj_typeLabel.Location = new System.Drawing.Point(12, 67);
            this.obj_typeLabel.Name = "obj_typeLabel";
            this.obj_typeLabel.Size = new System.Drawing.Size(57, 13);
            this.obj_typeLabel.TabIndex = 5;
            this.obj_typeLabel.Text = "OBJ_Type";
            // 
            // btnOK
            // 
            appearance1.Image = resources.GetObject("appearance1.Image");
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnOK.Appearance = appearance1;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Function = CDLAB.Core.UI.ButtonBase.FunctionType.OK;
            this.btnOK.ImageSize = new System.Drawing.Size(32, 32);
            this.btnOK.Location = new System.Drawing.Point(94, 110);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 44);
            this.btnOK.TabIndex = 6;
            this.btnOK.TooltipText = "OK/Yes";
            this.btnOK.TooltipTitle = null;
            // 
            // btnCancel
            // 
            appearance2.Image = resources.GetObject("appearance2.Image");
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnCancel.Appearance = appearance2;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.btnCancel.ImageSize = new System.Drawing.Size(32, 32);
            this.btnCancel.Location = new System.Drawing.Point(200, 110);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 44);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.TooltipText = "Cancel";
            this.btnCancel.TooltipTitle = null;
            // 
            // SectionWizardDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(306, 175);
            this.Controls.Add(this.obj_typeLabel);
            this.Controls.Add(this.obj_keyOrGroupLabel);
            this.Controls.Add(this.obj_keyOrGroupTextBox);
            this.Controls.Add(this.obj_assetNumberLabel);
            this.Controls.Add(this.obj_assetNumberTextBox);
            this.Controls.Add(this.obj_typeComboBox);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "SectionWizardDialog";
            this.Text = "Section Wizard";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CDLAB.Core.UI.ButtonBase btnOK;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private System.Windows.Forms.ComboBox obj_typeComboBox;
        private System.Windows.Forms.TextBox obj_keyOrGroupTextBox;
        private System.Windows.Forms.TextBox obj_assetNumberTextBox;
        private System.Windows.Forms.Label obj_assetNumberLabel;
        private System.Windows.Forms.Label obj_keyOrGroupLabel;
        private System.Windows.Forms.Label obj_typeLabel;
    }
}
