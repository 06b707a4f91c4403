namespace PeldeVex.Forms
{
    partial class TransferToWinCanForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferToWinCanForm));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSectionsLayer = new System.Windows.Forms.Label();
            this.cbSelectionOnly = new System.Windows.Forms.CheckBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.cbSections = new System.Windows.Forms.ComboBox();
            this.gbOptions = new System.Windows.Forms.GroupBox();
            this.cbSkipLogged = new System.Windows.Forms.CheckBox();
            this.tbLogString = new System.Windows.Forms.TextBox();
            this.lblLogString = new System.Windows.Forms.Label();
            this.cbLogField = new System.Windows.Forms.ComboBox();
            this.lblLogField = new System.Windows.Forms.Label();
            this.cbLogTransfer = new System.Windows.Forms.CheckBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.gdCoordinates = new System.Windows.Forms.GroupBox();
            this.cbManholes = new System.Windows.Forms.ComboBox();
            this.gbSections = new System.Windows.Forms.GroupBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.rbFromManholes = new System.Windows.Forms.RadioButton();
            this.rbFromSectionShape = new System.Windows.Forms.RadioButton();
            this.gbOptions.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.gdCoordinates.SuspendLayout();
            this.gbSections.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(118, 451);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(96, 25);
            this.btnOk.TabIndex = 16;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.okButton_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(229, 451);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(91, 25);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblSectionsLayer
            // 
            this.lblSectionsLayer.AutoSize = true;
            this.lblSectionsLayer.Location = new System.Drawing.Point(36, 31);
            this.lblSectionsLayer.Name = "lblSectionsLayer";
            this.lblSectionsLayer.Size = new System.Drawing.Size(80, 13);
            this.lblSectionsLayer.TabIndex = 18;
            this.lblSectionsLayer.Text = "Sections layer:";
            // 
            // cbSelectionOnly
            // 
            this.cbSelectionOnly.AutoSize = true;
            this.cbSelectionOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbSelectionOnly.Location = new System.Drawing.Point(169, 60);
            this.cbSelectionOnly.Name = "cbSelectionOnly";
            this.cbSelectionOnly.Size = new System.Drawing.Size(136, 17);
            this.cbSelectionOnly.TabIndex = 21;
            this.cbSelectionOnly.Text = "Selection only";
            this.cbSelectionOnly.UseVisualStyleBackColor = true;
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(12, 350);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(430, 95);
            this.listBox1.TabIndex = 22;
            // 
            // cbSections
            // 
            this.cbSections.FormattingEnabled = true;
            this.cbSections.Location = new System.Drawing.Point(169, 23);
            this.cbSections.Name = "cbSections";
            this.cbSections.Size = new System.Drawing.Size(171, 21);
            this.cbSections.TabIndex = 23;
            this.cbSections.SelectedIndexChanged += new System.EventHandler(this.cbSections_SelectedIndexChanged);
            // 
            // gbOptions
            // 
            this.gbOptions.Controls.Add(this.cbSkipLogged);
            this.gbOptions.Controls.Add(this.tbLogString);
            this.gbOptions.Controls.Add(this.lblLogString);
            this.gbOptions.Controls.Add(this.cbLogField);
            this.gbOptions.Controls.Add(this.lblLogField);
            this.gbOptions.Controls.Add(this.cbLogTransfer);
            this.gbOptions.Location = new System.Drawing.Point(12, 211);
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.Size = new System.Drawing.Size(430, 134);
            this.gbOptions.TabIndex = 25;
            this.gbOptions.TabStop = false;
            this.gbOptions.Text = "Options";
            // 
            // cbSkipLogged
            // 
            this.cbSkipLogged.AutoSize = true;
            this.cbSkipLogged.Location = new System.Drawing.Point(17, 104);
            this.cbSkipLogged.Name = "cbSkipLogged";
            this.cbSkipLogged.Size = new System.Drawing.Size(161, 17);
            this.cbSkipLogged.TabIndex = 5;
            this.cbSkipLogged.Text = "Skip logged";
            this.cbSkipLogged.UseVisualStyleBackColor = true;
            // 
            // tbLogString
            // 
            this.tbLogString.Location = new System.Drawing.Point(169, 68);
            this.tbLogString.Name = "tbLogString";
            this.tbLogString.Size = new System.Drawing.Size(181, 20);
            this.tbLogString.TabIndex = 4;
            // 
            // lblLogString
            // 
            this.lblLogString.AutoSize = true;
            this.lblLogString.Location = new System.Drawing.Point(36, 71);
            this.lblLogString.Name = "lblLogString";
            this.lblLogString.Size = new System.Drawing.Size(61, 13);
            this.lblLogString.TabIndex = 3;
            this.lblLogString.Text = "Log value:";
            // 
            // cbLogField
            // 
            this.cbLogField.FormattingEnabled = true;
            this.cbLogField.Location = new System.Drawing.Point(169, 37);
            this.cbLogField.Name = "cbLogField";
            this.cbLogField.Size = new System.Drawing.Size(181, 21);
            this.cbLogField.TabIndex = 2;
            // 
            // lblLogField
            // 
            this.lblLogField.AutoSize = true;
            this.lblLogField.Location = new System.Drawing.Point(44, 40);
            this.lblLogField.Name = "lblLogField";
            this.lblLogField.Size = new System.Drawing.Size(53, 13);
            this.lblLogField.TabIndex = 1;
            this.lblLogField.Text = "Log field:";
            // 
            // cbLogTransfer
            // 
            this.cbLogTransfer.AutoSize = true;
            this.cbLogTransfer.Location = new System.Drawing.Point(17, 19);
            this.cbLogTransfer.Name = "cbLogTransfer";
            this.cbLogTransfer.Size = new System.Drawing.Size(170, 17);
            this.cbLogTransfer.TabIndex = 0;
            this.cbLogTransfer.Text = "Log transfers";
            this.cbLogTransfer.UseVisualStyleBackColor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 490);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(454, 22);
            this.statusStrip1.TabIndex = 26;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(432, 16);
            // 
            // gdCoordinates
            // 
            this.gdCoordinates.Controls.Add(this.rbFromSectionShape);
            this.gdCoordinates.Controls.Add(this.rbFromManholes);
            this.gdCoordinates.Controls.Add(this.cbManholes);
            this.gdCoordinates.Location = new System.Drawing.Point(12, 101);
            this.gdCoordinates.Name = "gdCoordinates";
            this.gdCoordinates.Size = new System.Drawing.Size(430, 104);
            this.gdCoordinates.TabIndex = 27;
            this.gdCoordinates.TabStop = false;
            this.gdCoordinates.Text = "Coordinates";
            // 
            // cbManholes
            // 
            this.cbManholes.FormattingEnabled = true;
            this.cbManholes.Location = new System.Drawing.Point(169, 26);
            this.cbManholes.Name = "cbManholes";
            this.cbManholes.Size = new System.Drawing.Size(171, 21);
            this.cbManholes.TabIndex = 26;
            // 
            // gbSections
            // 
            this.gbSections.Controls.Add(this.lblSectionsLayer);
            this.gbSections.Controls.Add(this.cbSelectionOnly);
            this.gbSections.Controls.Add(this.cbSections);
            this.gbSections.Location = new System.Drawing.Point(12, 12);
            this.gbSections.Name = "gbSections";
            this.gbSections.Size = new System.Drawing.Size(428, 83);
            this.gbSections.TabIndex = 28;
            this.gbSections.TabStop = false;
            this.gbSections.Text = "Sections";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // rbFromManholes
            // 
            this.rbFromManholes.AutoSize = true;
            this.rbFromManholes.Checked = true;
            this.rbFromManholes.Location = new System.Drawing.Point(17, 30);
            this.rbFromManholes.Name = "rbFromManholes";
            this.rbFromManholes.Size = new System.Drawing.Size(132, 17);
            this.rbFromManholes.TabIndex = 27;
            this.rbFromManholes.TabStop = true;
            this.rbFromManholes.Text = "From manholes layer";
            this.rbFromManholes.UseVisualStyleBackColor = true;
            // 
            // rbFromSectionShape
            // 
            this.rbFromSectionShape.AutoSize = true;
            this.rbFromSectionShape.Location = new System.Drawing.Point(17, 62);
            this.rbFromSectionShape.Name = "rbFromSectionShape";
            this.rbFromSectionShape.Size = new System.Drawing.Size(121, 17);
            this.rbFromSectionShape.TabIndex = 28;
            this.rbFromSectionShape.Text = "From section shape";
            this.rbFromSectionShape.UseVisualStyleBackColor = true;
            // 
            // TransferToWinCanForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(454, 512);
            this.Controls.Add(this.gbSections);
            this.Controls.Add(this.gdCoordinates);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.gbOptions);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransferToWinCanForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Transfer to WinCan";
            this.gbOptions.ResumeLayout(false);
            this.gbOptions.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.gdCoordinates.ResumeLayout(false);
            this.gdCoordinates.PerformLayout();
            this.gbSections.ResumeLayout(false);
            this.gbSections.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblSectionsLayer;
        private System.Windows.Forms.CheckBox cbSelectionOnly;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.ComboBox cbSections;
        private System.Windows.Forms.GroupBox gbOptions;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.TextBox tbLogString;
        private System.Windows.Forms.Label lblLogString;
        private System.Windows.Forms.ComboBox cbLogField;
        private System.Windows.Forms.Label lblLogField;
        private System.Windows.Forms.CheckBox cbLogTransfer;
        private System.Windows.Forms.CheckBox cbSkipLogged;
        private System.Windows.Forms.GroupBox gdCoordinates;
        private System.Windows.Forms.RadioButton rbFromSectionShape;
        private System.Windows.Forms.RadioButton rbFromManholes;
        private System.Windows.Forms.ComboBox cbManholes;
        private System.Windows.Forms.GroupBox gbSections;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
