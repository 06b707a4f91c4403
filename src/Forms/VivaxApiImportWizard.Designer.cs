namespace PeldeVex.Forms
{
    partial class VivaxApiImportWizard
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
            this.sourceBaseAddressTextBox = new System.Windows.Forms.TextBox();
            this.sourceLoginTextBox = new System.Windows.Forms.TextBox();
            this.sourcePasswordTextBox = new System.Windows.Forms.TextBox();
            this.sourceBaseAddressLabel = new System.Windows.Forms.Label();
            this.sourceLoginLabel = new System.Windows.Forms.Label();
            this.sourcePasswordLabel = new System.Windows.Forms.Label();
            this.panSource = new System.Windows.Forms.TableLayoutPanel();
            this.surveysListBox = new System.Windows.Forms.ListBox();
            this.panSurveys = new System.Windows.Forms.Panel();
            this.btnClearTiffSelection = new System.Windows.Forms.Button();
            this.lblGeoTiffFilePath = new System.Windows.Forms.Label();
            this.btnGeoTiffSelection = new System.Windows.Forms.Button();
            this.surveysTodateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.surveysFromDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.panSummary = new System.Windows.Forms.Panel();
            this.panContent.SuspendLayout();
            this.panSource.SuspendLayout();
            this.panSurveys.SuspendLayout();
            this.SuspendLayout();
            // 
            // panContent
            // 
            this.panContent.Controls.Add(this.panSurveys);
            this.panContent.Controls.Add(this.panSummary);
            this.panContent.Controls.Add(this.panSource);
            this.panContent.Size = new System.Drawing.Size(600, 323);
            this.panContent.Controls.SetChildIndex(this.panSource, 0);
            this.panContent.Controls.SetChildIndex(this.panSummary, 0);
            this.panContent.Controls.SetChildIndex(this.panSurveys, 0);
            // 
            // sourceBaseAddressTextBox
            // 
            this.sourceBaseAddressTextBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.sourceBaseAddressTextBox.Location = new System.Drawing.Point(169, 3);
            this.sourceBaseAddressTextBox.Name = "sourceBaseAddressTextBox";
            this.sourceBaseAddressTextBox.Size = new System.Drawing.Size(161, 20);
            this.sourceBaseAddressTextBox.TabIndex = 0;
            // 
            // sourceLoginTextBox
            // 
            this.sourceLoginTextBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.sourceLoginTextBox.Location = new System.Drawing.Point(169, 31);
            this.sourceLoginTextBox.Name = "sourceLoginTextBox";
            this.sourceLoginTextBox.Size = new System.Drawing.Size(161, 20);
            this.sourceLoginTextBox.TabIndex = 1;
            // 
            // sourcePasswordTextBox
            // 
            this.sourcePasswordTextBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.sourcePasswordTextBox.Location = new System.Drawing.Point(169, 59);
            this.sourcePasswordTextBox.Name = "sourcePasswordTextBox";
            this.sourcePasswordTextBox.Size = new System.Drawing.Size(161, 20);
            this.sourcePasswordTextBox.TabIndex = 2;
            this.sourcePasswordTextBox.UseSystemPasswordChar = true;
            // 
            // sourceBaseAddressLabel
            // 
            this.sourceBaseAddressLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.sourceBaseAddressLabel.Location = new System.Drawing.Point(3, 0);
            this.sourceBaseAddressLabel.Name = "sourceBaseAddressLabel";
            this.sourceBaseAddressLabel.Size = new System.Drawing.Size(100, 28);
            this.sourceBaseAddressLabel.TabIndex = 3;
            this.sourceBaseAddressLabel.Text = "Vivax API Address";
            this.sourceBaseAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sourceLoginLabel
            // 
            this.sourceLoginLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.sourceLoginLabel.Location = new System.Drawing.Point(3, 28);
            this.sourceLoginLabel.Name = "sourceLoginLabel";
            this.sourceLoginLabel.Size = new System.Drawing.Size(75, 28);
            this.sourceLoginLabel.TabIndex = 4;
            this.sourceLoginLabel.Text = "Login";
            this.sourceLoginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sourcePasswordLabel
            // 
            this.sourcePasswordLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.sourcePasswordLabel.Location = new System.Drawing.Point(3, 56);
            this.sourcePasswordLabel.Name = "sourcePasswordLabel";
            this.sourcePasswordLabel.Size = new System.Drawing.Size(160, 28);
            this.sourcePasswordLabel.TabIndex = 5;
            this.sourcePasswordLabel.Text = "Password";
            this.sourcePasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panSource
            // 
            this.panSource.AutoSize = true;
            this.panSource.ColumnCount = 2;
            this.panSource.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 166F));
            this.panSource.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 634F));
            this.panSource.Controls.Add(this.sourceBaseAddressLabel);
            this.panSource.Controls.Add(this.sourceBaseAddressTextBox);
            this.panSource.Controls.Add(this.sourceLoginLabel);
            this.panSource.Controls.Add(this.sourceLoginTextBox);
            this.panSource.Controls.Add(this.sourcePasswordLabel);
            this.panSource.Controls.Add(this.sourcePasswordTextBox);
            this.panSource.Dock = System.Windows.Forms.DockStyle.Top;
            this.panSource.Location = new System.Drawing.Point(0, 25);
            this.panSource.Name = "panSource";
            this.panSource.RowCount = 2;
            this.panSource.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.panSource.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.panSource.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.panSource.Size = new System.Drawing.Size(784, 84);
            this.panSource.TabIndex = 4;
            this.panSource.Visible = false;
            // 
            // surveysListBox
            // 
            this.surveysListBox.FormattingEnabled = true;
            this.surveysListBox.Location = new System.Drawing.Point(20, 46);
            this.surveysListBox.Name = "surveysListBox";
            this.surveysListBox.Size = new System.Drawing.Size(405, 121);
            this.surveysListBox.TabIndex = 5;
            this.surveysListBox.SelectedIndexChanged += new System.EventHandler(this.SurveysListBox_SelectedIndexChanged);
            // 
            // panSurveys
            // 
            this.panSurveys.Controls.Add(this.btnClearTiffSelection);
            this.panSurveys.Controls.Add(this.lblGeoTiffFilePath);
            this.panSurveys.Controls.Add(this.btnGeoTiffSelection);
            this.panSurveys.Controls.Add(this.surveysTodateTimePicker);
            this.panSurveys.Controls.Add(this.surveysFromDateTimePicker);
            this.panSurveys.Controls.Add(this.surveysListBox);
            this.panSurveys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panSurveys.Location = new System.Drawing.Point(0, 109);
            this.panSurveys.Name = "panSurveys";
            this.panSurveys.Size = new System.Drawing.Size(784, 368);
            this.panSurveys.TabIndex = 6;
            // 
            // btnClearTiffSelection
            // 
            this.btnClearTiffSelection.Image = PeldeVex.Properties.Resources.icon_map_general_no_16x16;
            this.btnClearTiffSelection.Location = new System.Drawing.Point(179, 188);
            this.btnClearTiffSelection.Margin = new System.Windows.Forms.Padding(0);
            this.btnClearTiffSelection.Name = "btnClearTiffSelection";
            this.btnClearTiffSelection.Size = new System.Drawing.Size(20, 20);
            this.btnClearTiffSelection.TabIndex = 10;
            this.btnClearTiffSelection.UseVisualStyleBackColor = true;
            this.btnClearTiffSelection.Visible = false;
            this.btnClearTiffSelection.Click += new System.EventHandler(this.btnClearTiffSelection_Click);
            // 
            // lblGeoTiffFilePath
            // 
            this.lblGeoTiffFilePath.AutoSize = true;
            this.lblGeoTiffFilePath.Location = new System.Drawing.Point(84, 192);
            this.lblGeoTiffFilePath.Name = "lblGeoTiffFilePath";
            this.lblGeoTiffFilePath.Size = new System.Drawing.Size(96, 13);
            this.lblGeoTiffFilePath.TabIndex = 9;
            this.lblGeoTiffFilePath.Text = "No geotiff selected";
            // 
            // btnGeoTiffSelection
            // 
            this.btnGeoTiffSelection.Image = PeldeVex.Properties.Resources.icon_map_open_folder_32x32;
            this.btnGeoTiffSelection.Location = new System.Drawing.Point(20, 173);
            this.btnGeoTiffSelection.Name = "btnGeoTiffSelection";
            this.btnGeoTiffSelection.Size = new System.Drawing.Size(58, 51);
            this.btnGeoTiffSelection.TabIndex = 8;
            this.btnGeoTiffSelection.UseVisualStyleBackColor = true;
            this.btnGeoTiffSelection.Click += new System.EventHandler(this.btnGeoTiffSelection_Click);
            // 
            // surveysTodateTimePicker
            // 
            this.surveysTodateTimePicker.Location = new System.Drawing.Point(225, 20);
            this.surveysTodateTimePicker.Name = "surveysTodateTimePicker";
            this.surveysTodateTimePicker.Size = new System.Drawing.Size(200, 20);
            this.surveysTodateTimePicker.TabIndex = 7;
            this.surveysTodateTimePicker.Value = new System.DateTime(2026, 1, 21, 15, 15, 49, 839);
            this.surveysTodateTimePicker.ValueChanged += new System.EventHandler(this.SurveysDateTimePicker_ValueChanged);
            // 
            // surveysFromDateTimePicker
            // 
            this.surveysFromDateTimePicker.Location = new System.Drawing.Point(19, 20);
            this.surveysFromDateTimePicker.Name = "surveysFromDateTimePicker";
            this.surveysFromDateTimePicker.Size = new System.Drawing.Size(200, 20);
            this.surveysFromDateTimePicker.TabIndex = 6;
            this.surveysFromDateTimePicker.ValueChanged += new System.EventHandler(this.SurveysDateTimePicker_ValueChanged);
            // 
            // panSummary
            // 
            this.panSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panSummary.Location = new System.Drawing.Point(0, 109);
            this.panSummary.Name = "panSummary";
            this.panSummary.Size = new System.Drawing.Size(784, 368);
            this.panSummary.TabIndex = 7;
            // 
            // VivaxApiImportWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Name = "VivaxApiImportWizard";
            this.Text = "VivaxApiImportWizard";
            this.panContent.ResumeLayout(false);
            this.panContent.PerformLayout();
            this.panSource.ResumeLayout(false);
            this.panSource.PerformLayout();
            this.panSurveys.ResumeLayout(false);
            this.panSurveys.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TextBox sourceBaseAddressTextBox;
        private System.Windows.Forms.TextBox sourceLoginTextBox;
        private System.Windows.Forms.TextBox sourcePasswordTextBox;
        private System.Windows.Forms.Label sourceBaseAddressLabel;
        private System.Windows.Forms.Label sourceLoginLabel;
        private System.Windows.Forms.Label sourcePasswordLabel;
        private System.Windows.Forms.TableLayoutPanel panSource;
        private System.Windows.Forms.ListBox surveysListBox;
        private System.Windows.Forms.Panel panSurveys;
        private System.Windows.Forms.DateTimePicker surveysTodateTimePicker;
        private System.Windows.Forms.DateTimePicker surveysFromDateTimePicker;
        private System.Windows.Forms.Panel panSummary;
        private System.Windows.Forms.Label lblGeoTiffFilePath;
        private System.Windows.Forms.Button btnGeoTiffSelection;
        private System.Windows.Forms.Button btnClearTiffSelection;
    }
}
