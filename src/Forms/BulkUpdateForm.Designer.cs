using System.Windows.Forms;

namespace PeldeVex.Forms
{
    partial class BulkUpdateForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CDLAB.Core.UI.ButtonBase btnOk;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private GroupBox gbFieldName;
        private ComboBox comboBox1;
        private GroupBox gbValue;
        private TextBox textBox1;
        private CheckBox cbSelectionOnly;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BulkUpdateForm));
            btnOk = new CDLAB.Core.UI.ButtonBase();
            btnCancel = new CDLAB.Core.UI.ButtonBase();
            gbFieldName = new GroupBox();
            comboBox1 = new ComboBox();
            gbValue = new GroupBox();
            textBox1 = new TextBox();
            cbSelectionOnly = new CheckBox();
            gbFieldName.SuspendLayout();
            gbValue.SuspendLayout();
            SuspendLayout();
            // 
            // btnOk
            // 
            btnOk.Anchor = System.Windows.Forms.AnchorStyles.None;
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.PrimaryCommitButton;
            btnOk.ImageAlign = Infragistics.Win.HAlign.Center;
            btnOk.Location = new System.Drawing.Point(162, 124);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(100, 44);
            btnOk.TabIndex = 25;
            btnOk.Click += okButton_Click;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.SecondaryCancelButton;
            btnCancel.ImageAlign = Infragistics.Win.HAlign.Center;
            btnCancel.Location = new System.Drawing.Point(268, 124);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 44);
            btnCancel.TabIndex = 26;
            // 
            // gbFieldName
            // 
            gbFieldName.Controls.Add(comboBox1);
            gbFieldName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            gbFieldName.Location = new System.Drawing.Point(12, 12);
            gbFieldName.Name = "gbFieldName";
            gbFieldName.Size = new System.Drawing.Size(356, 50);
            gbFieldName.TabIndex = 28;
            gbFieldName.TabStop = false;
            gbFieldName.Text = "Field";
            // 
            // comboBox1
            // 
            comboBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new System.Drawing.Point(6, 19);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new System.Drawing.Size(340, 21);
            comboBox1.TabIndex = 0;
            comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
            // 
            // gbValue
            // 
            gbValue.Controls.Add(textBox1);
            gbValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            gbValue.Location = new System.Drawing.Point(12, 68);
            gbValue.Name = "gbValue";
            gbValue.Size = new System.Drawing.Size(356, 50);
            gbValue.TabIndex = 29;
            gbValue.TabStop = false;
            gbValue.Text = "New Value";
            // 
            // textBox1
            // 
            textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            textBox1.Location = new System.Drawing.Point(6, 19);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(340, 20);
            textBox1.TabIndex = 0;
            textBox1.TextChanged += textBox1_TextChanged;
            // 
            // cbSelectionOnly
            // 
            cbSelectionOnly.AutoSize = true;
            cbSelectionOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cbSelectionOnly.Location = new System.Drawing.Point(12, 139);
            cbSelectionOnly.Name = "cbSelectionOnly";
            cbSelectionOnly.Size = new System.Drawing.Size(132, 17);
            cbSelectionOnly.TabIndex = 1;
            cbSelectionOnly.Text = "Update Selection Only";
            cbSelectionOnly.UseVisualStyleBackColor = true;
            // 
            // BulkUpdateForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(381, 175);
            Controls.Add(cbSelectionOnly);
            Controls.Add(gbValue);
            Controls.Add(gbFieldName);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "BulkUpdateForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Bulk Update";
            gbFieldName.ResumeLayout(false);
            gbValue.ResumeLayout(false);
            gbValue.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
    }
}
