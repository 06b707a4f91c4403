namespace PeldeVex.Forms.Themes
{
    partial class LoadThemesForAllDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadThemesForAllDialog));
            groupBoxThemes = new System.Windows.Forms.GroupBox();
            lbxThemes = new System.Windows.Forms.ListBox();
            btnOk = new CDLAB.Core.UI.ButtonBase();
            btnCancel = new CDLAB.Core.UI.ButtonBase();
            btnSetAsDefault = new System.Windows.Forms.Button();
            groupBoxTools = new System.Windows.Forms.GroupBox();
            btnDelete = new System.Windows.Forms.Button();
            groupBoxThemes.SuspendLayout();
            groupBoxTools.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxThemes
            // 
            groupBoxThemes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBoxThemes.Controls.Add(lbxThemes);
            groupBoxThemes.Location = new System.Drawing.Point(12, 12);
            groupBoxThemes.Name = "groupBoxThemes";
            groupBoxThemes.Size = new System.Drawing.Size(277, 159);
            groupBoxThemes.TabIndex = 0;
            groupBoxThemes.TabStop = false;
            groupBoxThemes.Text = "groupBoxThemes";
            // 
            // lbxThemes
            // 
            lbxThemes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lbxThemes.FormattingEnabled = true;
            lbxThemes.Location = new System.Drawing.Point(6, 19);
            lbxThemes.Name = "lbxThemes";
            lbxThemes.Size = new System.Drawing.Size(265, 121);
            lbxThemes.TabIndex = 0;
            // 
            // btnOk
            // 
            btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.OK;
            btnOk.ImageAlign = Infragistics.Win.HAlign.Center;
            btnOk.Location = new System.Drawing.Point(220, 177);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(100, 40);
            btnOk.TabIndex = 1;
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.CANCEL;
            btnCancel.ImageAlign = Infragistics.Win.HAlign.Center;
            btnCancel.Location = new System.Drawing.Point(326, 177);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 40);
            btnCancel.TabIndex = 2;
            // 
            // btnSetAsDefault
            // 
            btnSetAsDefault.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnSetAsDefault.Location = new System.Drawing.Point(6, 48);
            btnSetAsDefault.Name = "btnSetAsDefault";
            btnSetAsDefault.Size = new System.Drawing.Size(119, 23);
            btnSetAsDefault.TabIndex = 3;
            btnSetAsDefault.Text = "btnSetAsDefault";
            btnSetAsDefault.UseVisualStyleBackColor = true;
            btnSetAsDefault.Click += btnSetAsDefault_Click;
            // 
            // groupBoxTools
            // 
            groupBoxTools.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            groupBoxTools.Controls.Add(btnDelete);
            groupBoxTools.Controls.Add(btnSetAsDefault);
            groupBoxTools.Location = new System.Drawing.Point(295, 12);
            groupBoxTools.Name = "groupBoxTools";
            groupBoxTools.Size = new System.Drawing.Size(131, 159);
            groupBoxTools.TabIndex = 4;
            groupBoxTools.TabStop = false;
            groupBoxTools.Text = "groupBox1";
            // 
            // btnDelete
            // 
            btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btnDelete.Location = new System.Drawing.Point(6, 19);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(119, 23);
            btnDelete.TabIndex = 4;
            btnDelete.Text = "btnDelete";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += btnDelete_Click;
            // 
            // LoadThemesForAllDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(438, 229);
            Controls.Add(groupBoxTools);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(groupBoxThemes);
            MinimumSize = new System.Drawing.Size(450, 250);
            Name = "LoadThemesForAllDialog";
            Text = "LoadThemesForAllDialog";
            groupBoxThemes.ResumeLayout(false);
            groupBoxTools.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxThemes;
        private CDLAB.Core.UI.ButtonBase btnOk;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private System.Windows.Forms.ListBox lbxThemes;
        private System.Windows.Forms.Button btnSetAsDefault;
        private System.Windows.Forms.GroupBox groupBoxTools;
        private System.Windows.Forms.Button btnDelete;
    }
}
