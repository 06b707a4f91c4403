using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using CDLAB.Core.UI;
using CDLAB.Net.UI;

namespace PeldeVex.Forms
{
    partial class MappingEditorForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private DataGridView mappedGridView;
        private DataGridViewTextBoxColumn ValvaRia;
        private DataGridViewTextBoxColumn Map;
        private ListBox lbValvaRiaFields;
        private ListBox lbLayerFields;
        private GroupBox gbFieldMapping;
        private GroupBox gbAvailableFields;
        private Label lblLayerFields;
        private Label lblValvaRiaFields;
        private CDLAB.Core.UI.ButtonBase btnAdd;
        private CDLAB.Core.UI.ButtonBase btnRemove;
        private CDLAB.Core.UI.ButtonBase btnOk;
        private OpenFileDialog openFileDialog1;
        private Label lbType;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private System.Windows.Forms.ComboBox cbMappingType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.TableLayoutPanel fieldsTableLayout;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel layerFieldsPanel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private CDLAB.Net.UI.ButtonBase tsLoadMapping;
        private CDLAB.Net.UI.ButtonBase tsRevertMapping;
        private CDLAB.Net.UI.ButtonBase tsClearMapping;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MappingEditorForm));
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            this.mappedGridView = new System.Windows.Forms.DataGridView();
            this.ValvaRia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Map = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lbValvaRiaFields = new System.Windows.Forms.ListBox();
            this.lbLayerFields = new System.Windows.Forms.ListBox();
            this.gbFieldMapping = new System.Windows.Forms.GroupBox();
            this.cbMappingType = new System.Windows.Forms.ComboBox();
            this.lbType = new System.Windows.Forms.Label();
            this.gbAvailableFields = new System.Windows.Forms.GroupBox();
            this.fieldsTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblValvaRiaFields = new System.Windows.Forms.Label();
            this.layerFieldsPanel = new System.Windows.Forms.Panel();
            this.lblLayerFields = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnAdd = new CDLAB.Core.UI.ButtonBase();
            this.btnRemove = new CDLAB.Core.UI.ButtonBase();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tsLoadMapping = new CDLAB.Net.UI.ButtonBase();
            this.tsRevertMapping = new CDLAB.Net.UI.ButtonBase();
            this.tsClearMapping = new CDLAB.Net.UI.ButtonBase();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCancel = new CDLAB.Core.UI.ButtonBase();
            this.btnOk = new CDLAB.Core.UI.ButtonBase();
            ((System.ComponentModel.ISupportInitialize)(this.mappedGridView)).BeginInit();
            this.gbFieldMapping.SuspendLayout();
            this.gbAvailableFields.SuspendLayout();
            this.fieldsTableLayout.SuspendLayout();
            this.panel1.SuspendLayout();
            this.layerFieldsPanel.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mappedGridView
            // 
            this.mappedGridView.AllowUserToAddRows = false;
            this.mappedGridView.AllowUserToDeleteRows = false;
            this.mappedGridView.AllowUserToOrderColumns = true;
            this.mappedGridView.AllowUserToResizeRows = false;
            this.mappedGridView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mappedGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.mappedGridView.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.mappedGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mappedGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ValvaRia,
            this.Map});
            this.mappedGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.mappedGridView.Location = new System.Drawing.Point(16, 68);
            this.mappedGridView.MultiSelect = false;
            this.mappedGridView.Name = "mappedGridView";
            this.mappedGridView.RowHeadersVisible = false;
            this.mappedGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.mappedGridView.Size = new System.Drawing.Size(255, 316);
            this.mappedGridView.TabIndex = 0;
            this.mappedGridView.SelectionChanged += new System.EventHandler(this.CheckSelection);
            // 
            // ValvaRia
            // 
            this.ValvaRia.DataPropertyName = "VXFieldTranslation";
            this.ValvaRia.HeaderText = "ValvaRia";
            this.ValvaRia.Name = "ValvaRia";
            this.ValvaRia.ReadOnly = true;
            // 
            // Map
            // 
            this.Map.DataPropertyName = "MapField";
            this.Map.HeaderText = "Map";
            this.Map.Name = "Map";
            this.Map.ReadOnly = true;
            // 
            // lbValvaRiaFields
            // 
            this.lbValvaRiaFields.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbValvaRiaFields.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbValvaRiaFields.FormattingEnabled = true;
            this.lbValvaRiaFields.Location = new System.Drawing.Point(6, 16);
            this.lbValvaRiaFields.Name = "lbValvaRiaFields";
            this.lbValvaRiaFields.Size = new System.Drawing.Size(224, 290);
            this.lbValvaRiaFields.TabIndex = 1;
            this.lbValvaRiaFields.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ValvaRiaFieldsDrawItem);
            this.lbValvaRiaFields.SelectedIndexChanged += new System.EventHandler(this.CheckSelection);
            // 
            // lbLayerFields
            // 
            this.lbLayerFields.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbLayerFields.FormattingEnabled = true;
            this.lbLayerFields.Location = new System.Drawing.Point(6, 16);
            this.lbLayerFields.Name = "lbLayerFields";
            this.lbLayerFields.Size = new System.Drawing.Size(181, 290);
            this.lbLayerFields.TabIndex = 2;
            this.lbLayerFields.SelectedIndexChanged += new System.EventHandler(this.CheckSelection);
            // 
            // gbFieldMapping
            // 
            this.gbFieldMapping.Controls.Add(this.cbMappingType);
            this.gbFieldMapping.Controls.Add(this.lbType);
            this.gbFieldMapping.Controls.Add(this.mappedGridView);
            this.gbFieldMapping.Dock = DockStyle.Fill;
            this.gbFieldMapping.Location = new System.Drawing.Point(3, 3);
            this.gbFieldMapping.Name = "gbFieldMapping";
            this.gbFieldMapping.Size = new System.Drawing.Size(297, 396);
            this.gbFieldMapping.TabIndex = 3;
            this.gbFieldMapping.TabStop = false;
            this.gbFieldMapping.Text = "Field Mapping";
            // 
            // cbMappingType
            // 
            this.cbMappingType.FormattingEnabled = true;
            this.cbMappingType.Location = new System.Drawing.Point(59, 32);
            this.cbMappingType.Name = "cbMappingType";
            this.cbMappingType.Size = new System.Drawing.Size(212, 21);
            this.cbMappingType.TabIndex = 3;
            this.cbMappingType.SelectedIndexChanged += new EventHandler(this.MappingTypeSelectedIndexChanged);
            // 
            // lbType
            // 
            this.lbType.AutoSize = true;
            this.lbType.Location = new System.Drawing.Point(13, 35);
            this.lbType.Name = "lbType";
            this.lbType.Size = new System.Drawing.Size(40, 13);
            this.lbType.TabIndex = 1;
            this.lbType.Text = "Type : ";
            // 
            // gbAvailableFields
            // 
            this.gbAvailableFields.Controls.Add(this.fieldsTableLayout);
            this.gbAvailableFields.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbAvailableFields.Location = new System.Drawing.Point(411, 3);
            this.gbAvailableFields.Name = "gbAvailableFields";
            this.gbAvailableFields.Size = new System.Drawing.Size(450, 396);
            this.gbAvailableFields.TabIndex = 4;
            this.gbAvailableFields.TabStop = false;
            this.gbAvailableFields.Text = "Available Fields";
            // 
            // fieldsTableLayout
            // 
            this.fieldsTableLayout.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right));
            this.fieldsTableLayout.ColumnCount = 2;
            this.fieldsTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.fieldsTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.fieldsTableLayout.Controls.Add(this.panel1, 0, 0);
            this.fieldsTableLayout.Controls.Add(this.layerFieldsPanel, 1, 0);
            this.fieldsTableLayout.Location = new System.Drawing.Point(6, 53);
            this.fieldsTableLayout.Name = "fieldsTableLayout";
            this.fieldsTableLayout.RowCount = 1;
            this.fieldsTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.fieldsTableLayout.Size = new System.Drawing.Size(435, 337);
            this.fieldsTableLayout.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblValvaRiaFields);
            this.panel1.Controls.Add(this.lbValvaRiaFields);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(233, 331);
            this.panel1.TabIndex = 0;
            // 
            // lblValvaRiaFields
            // 
            this.lblValvaRiaFields.AutoSize = true;
            this.lblValvaRiaFields.Location = new System.Drawing.Point(3, 0);
            this.lblValvaRiaFields.Name = "lblValvaRiaFields";
            this.lblValvaRiaFields.Size = new System.Drawing.Size(75, 13);
            this.lblValvaRiaFields.TabIndex = 3;
            this.lblValvaRiaFields.Text = "ValvaRia Fields";
            // 
            // layerFieldsPanel
            // 
            this.layerFieldsPanel.Controls.Add(this.lblLayerFields);
            this.layerFieldsPanel.Controls.Add(this.lbLayerFields);
            this.layerFieldsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layerFieldsPanel.Location = new System.Drawing.Point(242, 3);
            this.layerFieldsPanel.Name = "layerFieldsPanel";
            this.layerFieldsPanel.Size = new System.Drawing.Size(190, 331);
            this.layerFieldsPanel.TabIndex = 0;
            // 
            // lblLayerFields
            // 
            this.lblLayerFields.AutoSize = true;
            this.lblLayerFields.Location = new System.Drawing.Point(3, 0);
            this.lblLayerFields.Name = "lblLayerFields";
            this.lblLayerFields.Size = new System.Drawing.Size(63, 13);
            this.lblLayerFields.TabIndex = 4;
            this.lblLayerFields.Text = "Layer Fields";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Mapping File|*.valvaria.xml";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 105F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel.Controls.Add(this.gbFieldMapping, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.gbAvailableFields, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.panelButtons, 1, 0);
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 52);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new System.Drawing.Size(864, 402);
            this.tableLayoutPanel.TabIndex = 12;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnAdd);
            this.panelButtons.Controls.Add(this.btnRemove);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelButtons.Location = new System.Drawing.Point(303, 0);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(105, 402);
            this.panelButtons.TabIndex = 5;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            appearance1.Image = global::PeldeVex.Properties.Resources.icon_general_go_to_first_24x24;
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnAdd.Appearance = appearance1;
            this.btnAdd.Enabled = false;
            this.btnAdd.ImageSize = new System.Drawing.Size(32, 32);
            this.btnAdd.Location = new System.Drawing.Point(10, 63);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(87, 41);
            this.btnAdd.TabIndex = 5;
            this.btnAdd.TooltipText = null;
            this.btnAdd.TooltipTitle = null;
            this.btnAdd.Click += new System.EventHandler(this.AddClick);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            appearance2.Image = global::PeldeVex.Properties.Resources.icon_general_go_to_last_24x24;
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnRemove.Appearance = appearance2;
            this.btnRemove.Enabled = false;
            this.btnRemove.ImageSize = new System.Drawing.Size(32, 32);
            this.btnRemove.Location = new System.Drawing.Point(10, 110);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(87, 41);
            this.btnRemove.TabIndex = 6;
            this.btnRemove.TooltipText = null;
            this.btnRemove.TooltipTitle = null;
            this.btnRemove.Click += new System.EventHandler(this.RemoveClick);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.tsLoadMapping);
            this.flowLayoutPanel1.Controls.Add(this.tsRevertMapping);
            this.flowLayoutPanel1.Controls.Add(this.tsClearMapping);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(861, 42);
            this.flowLayoutPanel1.TabIndex = 13;
            // 
            // tsLoadMapping
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            appearance3.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance3.BackHatchStyle = Infragistics.Win.BackHatchStyle.None;
            appearance3.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance3.Image = global::PeldeVex.Properties.Resources.icon_map_open_folder_32x32;
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance3.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.tsLoadMapping.Appearance = appearance3;
            this.tsLoadMapping.ImageSize = new System.Drawing.Size(32, 32);
            this.tsLoadMapping.Location = new System.Drawing.Point(5, 0);
            this.tsLoadMapping.Margin = new System.Windows.Forms.Padding(0);
            this.tsLoadMapping.Name = "tsLoadMapping";
            this.tsLoadMapping.Size = new System.Drawing.Size(42, 42);
            this.tsLoadMapping.TabIndex = 0;
            this.tsLoadMapping.TooltipText = null;
            this.tsLoadMapping.TooltipTitle = null;
            this.tsLoadMapping.UseAppStyling = false;
            this.tsLoadMapping.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.tsLoadMapping.Click += new System.EventHandler(this.LoadMappingFromFile);
            // 
            // tsRevertMapping
            // 
            appearance4.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance4.Image = global::PeldeVex.Properties.Resources.icon_map_general_refresh_green_32x32;
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance4.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.tsRevertMapping.Appearance = appearance4;
            this.tsRevertMapping.ImageSize = new System.Drawing.Size(32, 32);
            this.tsRevertMapping.Location = new System.Drawing.Point(47, 0);
            this.tsRevertMapping.Margin = new System.Windows.Forms.Padding(0);
            this.tsRevertMapping.Name = "tsRevertMapping";
            this.tsRevertMapping.Size = new System.Drawing.Size(42, 42);
            this.tsRevertMapping.TabIndex = 1;
            this.tsRevertMapping.TooltipText = null;
            this.tsRevertMapping.TooltipTitle = null;
            this.tsRevertMapping.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.tsRevertMapping.Click += new System.EventHandler(this.RevertMapping);
            // 
            // tsClearMapping
            // 
            appearance5.BorderAlpha = Infragistics.Win.Alpha.Transparent;
            appearance5.Image = global::PeldeVex.Properties.Resources.general_delete_32x32;
            appearance5.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance5.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.tsClearMapping.Appearance = appearance5;
            this.tsClearMapping.ImageSize = new System.Drawing.Size(32, 32);
            this.tsClearMapping.Location = new System.Drawing.Point(89, 0);
            this.tsClearMapping.Margin = new System.Windows.Forms.Padding(0);
            this.tsClearMapping.Name = "tsClearMapping";
            this.tsClearMapping.Size = new System.Drawing.Size(42, 42);
            this.tsClearMapping.TabIndex = 2;
            this.tsClearMapping.TooltipText = null;
            this.tsClearMapping.TooltipTitle = null;
            this.tsClearMapping.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.tsClearMapping.Click += new System.EventHandler(this.ClearMappingClick);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "VXFieldTranslation";
            this.dataGridViewTextBoxColumn1.HeaderText = "ValvaRia";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 126;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "MapField";
            this.dataGridViewTextBoxColumn2.HeaderText = "Map";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 126;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)(AnchorStyles.Bottom
            | AnchorStyles.Right));
            appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
            appearance6.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnCancel.Appearance = appearance6;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.StandardButton_Cancel;
            this.btnCancel.ImageSize = new System.Drawing.Size(32, 32);
            this.btnCancel.Location = new System.Drawing.Point(752, 465);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 44);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.TooltipText = "Cancel";
            this.btnCancel.TooltipTitle = null;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)(AnchorStyles.Bottom
            | AnchorStyles.Right));
            appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
            appearance7.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnOk.Appearance = appearance7;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.StandardButton_Ok;
            this.btnOk.ImageSize = new System.Drawing.Size(32, 32);
            this.btnOk.Location = new System.Drawing.Point(636, 465);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 44);
            this.btnOk.TabIndex = 8;
            this.btnOk.TooltipText = "OK/Yes";
            this.btnOk.TooltipTitle = null;
            this.btnOk.Click += new System.EventHandler(this.OkBtnClick);
            // 
            // MappingEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(864, 521);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.tableLayoutPanel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MinimumSize = new System.Drawing.Size(880, 560);
            this.Name = "MappingEditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit ValvaRia Mapping";
            ((System.ComponentModel.ISupportInitialize)(this.mappedGridView)).EndInit();
            this.gbFieldMapping.ResumeLayout(false);
            this.gbFieldMapping.PerformLayout();
            this.gbAvailableFields.ResumeLayout(false);
            this.fieldsTableLayout.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.layerFieldsPanel.ResumeLayout(false);
            this.layerFieldsPanel.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

  }
}
