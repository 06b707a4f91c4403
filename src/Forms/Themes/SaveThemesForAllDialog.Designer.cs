namespace PeldeVex.Forms.Themes
{
    partial class SaveThemesForAllDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveThemesForAllDialog));
            btnSave = new CDLAB.Core.UI.ButtonBase();
            btnCancel = new CDLAB.Core.UI.ButtonBase();
            groupBoxThemeName = new System.Windows.Forms.GroupBox();
            cbxMarkAsDefault = new System.Windows.Forms.CheckBox();
            tbxThemeName = new System.Windows.Forms.TextBox();
            groupBoxThemeName.SuspendLayout();
            SuspendLayout();
            // 
            // btnSave
            // 
            btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnSave.Function = CDLAB.Core.UI.ButtonBase.FunctionType.OK;
            btnSave.ImageAlign = Infragistics.Win.HAlign.Right;
            btnSave.Location = new System.Drawing.Point(156, 122);
            btnSave.Name = "btnSave";
            btnSave.Size = new System.Drawing.Size(100, 40);
            btnSave.TabIndex = 0;
            btnSave.Text = "btnSave";
            btnSave.Click += btnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.CANCEL;
            btnCancel.ImageAlign = Infragistics.Win.HAlign.Right;
            btnCancel.Location = new System.Drawing.Point(262, 122);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 40);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // groupBoxThemeName
            // 
            groupBoxThemeName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBoxThemeName.Controls.Add(cbxMarkAsDefault);
            groupBoxThemeName.Controls.Add(tbxThemeName);
            groupBoxThemeName.Location = new System.Drawing.Point(12, 12);
            groupBoxThemeName.Name = "groupBoxThemeName";
            groupBoxThemeName.Size = new System.Drawing.Size(350, 104);
            groupBoxThemeName.TabIndex = 2;
            groupBoxThemeName.TabStop = false;
            groupBoxThemeName.Text = "groupBoxThemeName";
            // 
            // cbxMarkAsDefault
            // 
            cbxMarkAsDefault.AutoSize = true;
            cbxMarkAsDefault.Location = new System.Drawing.Point(6, 64);
            cbxMarkAsDefault.Name = "cbxMarkAsDefault";
            cbxMarkAsDefault.Size = new System.Drawing.Size(113, 17);
            cbxMarkAsDefault.TabIndex = 1;
            cbxMarkAsDefault.Text = "cbxMarkAsDefault";
            cbxMarkAsDefault.UseVisualStyleBackColor = true;
            // 
            // tbxThemeName
            // 
            tbxThemeName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tbxThemeName.Location = new System.Drawing.Point(6, 23);
            tbxThemeName.Name = "tbxThemeName";
            tbxThemeName.Size = new System.Drawing.Size(338, 20);
            tbxThemeName.TabIndex = 0;
            // 
            // SaveThemesForAllDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(374, 174);
            Controls.Add(groupBoxThemeName);
            Controls.Add(btnCancel);
            Controls.Add(btnSave);
            MinimumSize = new System.Drawing.Size(350, 200);
            Name = "SaveThemesForAllDialog";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "SaveThemesForAllDialog";
            FormClosing += SaveThemesForAllDialog_FormClosing;
            groupBoxThemeName.ResumeLayout(false);
            groupBoxThemeName.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private CDLAB.Core.UI.ButtonBase btnSave;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private System.Windows.Forms.GroupBox groupBoxThemeName;
        private System.Windows.Forms.CheckBox cbxMarkAsDefault;
        private System.Windows.Forms.TextBox tbxThemeName;
    }
}
