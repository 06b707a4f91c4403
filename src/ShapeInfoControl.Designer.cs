namespace PeldeVex
{
    partial class ShapeInfoControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.shapeDataGridView = new System.Windows.Forms.DataGridView();
            this.linkedDataGridView = new System.Windows.Forms.DataGridView();
            this.baseDataMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsDeleteShape = new System.Windows.Forms.ToolStripMenuItem();
            this.deselectToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDataShapeMode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deselectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.selectedShapesList = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageObjectData = new System.Windows.Forms.TabPage();
            this.tabPageGISData = new System.Windows.Forms.TabPage();
            this.tabPageLinkedData = new System.Windows.Forms.TabPage();
            this.dataGridViewGISData = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.XColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.YColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ZColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gisDataGridView = new System.Windows.Forms.DataGridView();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsText = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRevert = new System.Windows.Forms.ToolStripButton();
            this.btnCommit = new System.Windows.Forms.ToolStripButton();
            this.btnZoomToShape = new System.Windows.Forms.ToolStripButton();
            this.btnCenterOnShape = new System.Windows.Forms.ToolStripButton();
            this.btnFlashShape = new System.Windows.Forms.ToolStripButton();
            this.btnShowInVx = new System.Windows.Forms.ToolStripButton();
            this.btnDeselect = new System.Windows.Forms.ToolStripButton();
            this.btnRegenerateGeometry = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            ((System.ComponentModel.ISupportInitialize)(this.shapeDataGridView)).BeginInit();
            this.baseDataMenuStrip.SuspendLayout();
            this.cmDataShapeMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageObjectData.SuspendLayout();
            this.tabPageGISData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGISData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gisDataGridView)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // shapeDataGridView
            // 
            this.shapeDataGridView.AllowUserToAddRows = false;
            this.shapeDataGridView.AllowUserToDeleteRows = false;
            this.shapeDataGridView.AllowUserToResizeRows = false;
            this.shapeDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.shapeDataGridView.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.shapeDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.shapeDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.shapeDataGridView.ContextMenuStrip = this.baseDataMenuStrip;
            this.shapeDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shapeDataGridView.Location = new System.Drawing.Point(3, 3);
            this.shapeDataGridView.MultiSelect = false;
            this.shapeDataGridView.Name = "shapeDataGridView";
            this.shapeDataGridView.RowHeadersVisible = false;
            this.shapeDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.shapeDataGridView.Size = new System.Drawing.Size(908, 523);
            this.shapeDataGridView.TabIndex = 2;
            this.shapeDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataError);
            this.shapeDataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.EditingControlShowing);
            this.shapeDataGridView.CancelRowEdit += new System.Windows.Forms.QuestionEventHandler(this.dataGridView1_CancelRowEdit);
            this.shapeDataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.shapeDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.shapeDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            // 
            // linkedDataGridView
            // 
            this.linkedDataGridView.AllowUserToAddRows = false;
            this.linkedDataGridView.AllowUserToDeleteRows = false;
            this.linkedDataGridView.AllowUserToResizeRows = false;
            this.linkedDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.linkedDataGridView.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.linkedDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.linkedDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.linkedDataGridView.ContextMenuStrip = this.baseDataMenuStrip;
            this.linkedDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linkedDataGridView.Location = new System.Drawing.Point(3, 3);
            this.linkedDataGridView.MultiSelect = false;
            this.linkedDataGridView.Name = "linkedDataGridView";
            this.linkedDataGridView.RowHeadersVisible = false;
            this.linkedDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.linkedDataGridView.Size = new System.Drawing.Size(908, 523);
            this.linkedDataGridView.TabIndex = 3;
            this.linkedDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataError);
            this.linkedDataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.EditingControlShowing);
            this.linkedDataGridView.CancelRowEdit += new System.Windows.Forms.QuestionEventHandler(this.LinkedDataGridView_CancelRowEdit);
            this.linkedDataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.LinkedataGridView_CellBeginEdit);
            this.linkedDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.LinkedDataGridView_CellEndEdit);
            this.linkedDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.LinkedDataGridView_CellValueChanged);
            // 
            // baseDataMenuStrip
            // 
            this.baseDataMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsDeleteShape,
            this.deselectToolStripMenuItem1});
            this.baseDataMenuStrip.Name = "baseDataMenuStrip";
            this.baseDataMenuStrip.Size = new System.Drawing.Size(153, 48);
            // 
            // tsDeleteShape
            // 
            this.tsDeleteShape.Name = "tsDeleteShape";
            this.tsDeleteShape.Size = new System.Drawing.Size(152, 22);
            this.tsDeleteShape.Text = "Delete shape";
            this.tsDeleteShape.Click += new System.EventHandler(this.tsDeleteShape_Click);
            // 
            // deselectToolStripMenuItem1
            // 
            this.deselectToolStripMenuItem1.Name = "deselectToolStripMenuItem1";
            this.deselectToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.deselectToolStripMenuItem1.Text = "Deselect shape";
            this.deselectToolStripMenuItem1.Click += new System.EventHandler(this.DeselectShapeClick);
            // 
            // cmDataShapeMode
            // 
            this.cmDataShapeMode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deselectToolStripMenuItem});
            this.cmDataShapeMode.Name = "cmDataShapeMode";
            this.cmDataShapeMode.Size = new System.Drawing.Size(153, 26);
            // 
            // deselectToolStripMenuItem
            // 
            this.deselectToolStripMenuItem.Name = "deselectToolStripMenuItem";
            this.deselectToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.deselectToolStripMenuItem.Text = "Deselect shape";
            this.deselectToolStripMenuItem.Click += new System.EventHandler(this.DeselectShapeClick);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.selectedShapesList);
            this.splitContainer1.Panel1MinSize = 80;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1079, 558);
            this.splitContainer1.SplitterDistance = 153;
            this.splitContainer1.TabIndex = 7;
            // 
            // selectedShapesList
            // 
            this.selectedShapesList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.selectedShapesList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.selectedShapesList.ContextMenuStrip = this.cmDataShapeMode;
            this.selectedShapesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectedShapesList.FullRowSelect = true;
            this.selectedShapesList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.selectedShapesList.HideSelection = false;
            this.selectedShapesList.Location = new System.Drawing.Point(0, 0);
            this.selectedShapesList.MultiSelect = false;
            this.selectedShapesList.Name = "selectedShapesList";
            this.selectedShapesList.ShowGroups = false;
            this.selectedShapesList.Size = new System.Drawing.Size(153, 558);
            this.selectedShapesList.TabIndex = 6;
            this.selectedShapesList.UseCompatibleStateImageBehavior = false;
            this.selectedShapesList.View = System.Windows.Forms.View.Details;
            this.selectedShapesList.SelectedIndexChanged += new System.EventHandler(this.SelectedShapesList_SelectedIndexChanged);
            this.selectedShapesList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ListViewKeyUp);
            this.selectedShapesList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseClick);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Shape.UID";
            this.columnHeader1.Width = 118;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageObjectData);
            this.tabControl1.Controls.Add(this.tabPageGISData);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(922, 558);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPageObjectData
            // 
            this.tabPageObjectData.Controls.Add(this.shapeDataGridView);
            this.tabPageObjectData.Location = new System.Drawing.Point(4, 25);
            this.tabPageObjectData.Name = "tabPageObjectData";
            this.tabPageObjectData.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageObjectData.Size = new System.Drawing.Size(914, 529);
            this.tabPageObjectData.TabIndex = 0;
            this.tabPageObjectData.Text = "Base data";
            this.tabPageObjectData.UseVisualStyleBackColor = true;
            // 
            // tabPageGISData
            // 
            this.tabPageGISData.Controls.Add(this.dataGridViewGISData);
            this.tabPageGISData.Location = new System.Drawing.Point(4, 22);
            this.tabPageGISData.Name = "tabPageGISData";
            this.tabPageGISData.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGISData.Size = new System.Drawing.Size(914, 532);
            this.tabPageGISData.TabIndex = 1;
            this.tabPageGISData.Text = "GIS data";
            this.tabPageGISData.UseVisualStyleBackColor = true;
            // 
            // tabPageLinkedData
            // 
            this.tabPageLinkedData.Controls.Add(this.linkedDataGridView);
            this.tabPageLinkedData.Location = new System.Drawing.Point(4, 25);
            this.tabPageLinkedData.Name = "tabPageLinkedData";
            this.tabPageLinkedData.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLinkedData.Size = new System.Drawing.Size(914, 529);
            this.tabPageLinkedData.TabIndex = 2;
            this.tabPageLinkedData.Text = "Linked data";
            this.tabPageLinkedData.UseVisualStyleBackColor = true;
            // 
            // dataGridViewGISData
            // 
            this.dataGridViewGISData.AllowUserToAddRows = false;
            this.dataGridViewGISData.AllowUserToDeleteRows = false;
            this.dataGridViewGISData.AllowUserToResizeRows = false;
            this.dataGridViewGISData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewGISData.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.dataGridViewGISData.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewGISData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewGISData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.XColumn,
            this.YColumn,
            this.ZColumn,
            this.MColumn});
            this.dataGridViewGISData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewGISData.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewGISData.MultiSelect = false;
            this.dataGridViewGISData.Name = "dataGridViewGISData";
            this.dataGridViewGISData.RowHeadersVisible = false;
            this.dataGridViewGISData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewGISData.Size = new System.Drawing.Size(908, 526);
            this.dataGridViewGISData.TabIndex = 3;
            this.dataGridViewGISData.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataError);
            this.dataGridViewGISData.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.EditingControlShowing);
            this.dataGridViewGISData.CancelRowEdit += new System.Windows.Forms.QuestionEventHandler(this.dataGridView1_CancelRowEdit);
            this.dataGridViewGISData.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.dataGridViewGISData.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridViewGISData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewGISData_CellValueChanged);
            // 
            // NameColumn
            // 
            this.NameColumn.DataPropertyName = "Name";
            this.NameColumn.HeaderText = "Name";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.ReadOnly = true;
            // 
            // XColumn
            // 
            this.XColumn.DataPropertyName = "X";
            this.XColumn.HeaderText = "X";
            this.XColumn.Name = "XColumn";
            this.XColumn.ReadOnly = false;
            // 
            // YColumn
            // 
            this.YColumn.DataPropertyName = "Y";
            this.YColumn.HeaderText = "Y";
            this.YColumn.Name = "YColumn";
            this.YColumn.ReadOnly = false;
            // 
            // ZColumn
            // 
            this.ZColumn.DataPropertyName = "Z";
            this.ZColumn.HeaderText = "Z";
            this.ZColumn.Name = "ZColumn";
            this.ZColumn.ReadOnly = false;
            // 
            // MColumn
            // 
            this.MColumn.DataPropertyName = "M";
            this.MColumn.HeaderText = "M";
            this.MColumn.Name = "MColumn";
            this.MColumn.ReadOnly = true;
            this.MColumn.Visible = false;
            // 
            // gisDataGridView
            // 
            this.gisDataGridView.Location = new System.Drawing.Point(0, 0);
            this.gisDataGridView.Name = "gisDataGridView";
            this.gisDataGridView.Size = new System.Drawing.Size(240, 150);
            this.gisDataGridView.TabIndex = 0;
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(0, 0);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(120, 95);
            this.listBox1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsText,
            this.toolStripSeparator1,
            this.btnRevert,
            this.btnCommit,
            this.btnZoomToShape,
            this.btnCenterOnShape,
            this.btnFlashShape,
            this.btnShowInVx,
            this.btnDeselect,
            this.btnRegenerateGeometry});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(334, 31);
            this.toolStrip1.TabIndex = 8;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsText
            // 
            this.tsText.Name = "tsText";
            this.tsText.ReadOnly = true;
            this.tsText.Size = new System.Drawing.Size(118, 31);
            this.tsText.Text = "0 of 0";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // btnRevert
            // 
            this.btnRevert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRevert.Enabled = false;
            this.btnRevert.Image = global::PeldeVex.Properties.Resources.icon_map_general_no_24x24;
            this.btnRevert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRevert.Name = "btnRevert";
            this.btnRevert.Size = new System.Drawing.Size(28, 28);
            this.btnRevert.Text = "toolStripButton1";
            this.btnRevert.ToolTipText = "Revert";
            this.btnRevert.Click += new System.EventHandler(this.Button2_Click);
            // 
            // btnCommit
            // 
            this.btnCommit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCommit.Enabled = false;
            this.btnCommit.Image = global::PeldeVex.Properties.Resources.icon_map_general_ok_24x24;
            this.btnCommit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCommit.Name = "btnCommit";
            this.btnCommit.Size = new System.Drawing.Size(28, 28);
            this.btnCommit.Text = "toolStripButton2";
            this.btnCommit.ToolTipText = "Commit";
            this.btnCommit.Click += new System.EventHandler(this.OnCommitClick);
            // 
            // btnZoomToShape
            // 
            this.btnZoomToShape.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomToShape.Enabled = false;
            this.btnZoomToShape.Image = global::PeldeVex.Properties.Resources.icon_map_select_zoom_24x24;
            this.btnZoomToShape.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomToShape.Name = "btnZoomToShape";
            this.btnZoomToShape.Size = new System.Drawing.Size(28, 28);
            this.btnZoomToShape.Text = "Zoom to Shape";
            this.btnZoomToShape.Click += new System.EventHandler(this.tsExtent_Click);
            // 
            // btnCenterOnShape
            // 
            this.btnCenterOnShape.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCenterOnShape.Enabled = false;
            this.btnCenterOnShape.Image = global::PeldeVex.Properties.Resources.icon_map_select_24x24;
            this.btnCenterOnShape.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCenterOnShape.Name = "btnCenterOnShape";
            this.btnCenterOnShape.Size = new System.Drawing.Size(28, 28);
            this.btnCenterOnShape.Text = "Center on Shape";
            this.btnCenterOnShape.Click += new System.EventHandler(this.tsCenter_Click);
            // 
            // btnFlashShape
            // 
            this.btnFlashShape.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnFlashShape.Enabled = false;
            this.btnFlashShape.Image = global::PeldeVex.Properties.Resources.icon_map_flash_24x24;
            this.btnFlashShape.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFlashShape.Name = "btnFlashShape";
            this.btnFlashShape.Size = new System.Drawing.Size(28, 28);
            this.btnFlashShape.Text = "Flash Shape";
            this.btnFlashShape.Click += new System.EventHandler(this.tsFlash_Click);
            // 
            // btnShowInVx
            // 
            this.btnShowInVx.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnShowInVx.Enabled = false;
            this.btnShowInVx.Image = global::PeldeVex.Properties.Resources.icon_map_show_in_vx_24x24;
            this.btnShowInVx.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnShowInVx.Name = "btnShowInVx";
            this.btnShowInVx.Size = new System.Drawing.Size(28, 28);
            this.btnShowInVx.Text = "Show in VX";
            this.btnShowInVx.Click += new System.EventHandler(this.btnShowInVx_Click);
            // 
            // btnDeselect
            // 
            this.btnDeselect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDeselect.Enabled = false;
            this.btnDeselect.Image = global::PeldeVex.Properties.Resources.icon_map_select_clear_selection_24x24;
            this.btnDeselect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeselect.Name = "btnDeselect";
            this.btnDeselect.Size = new System.Drawing.Size(28, 28);
            this.btnDeselect.Text = "Deselect shape";
            this.btnDeselect.Click += new System.EventHandler(this.DeselectShapeClick);
            // 
            // btnRegenerateGeometry
            // 
            this.btnRegenerateGeometry.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRegenerateGeometry.Enabled = false;
            this.btnRegenerateGeometry.Image = global::PeldeVex.Properties.Resources.icon_map_regenerate_geometry_24x24;
            this.btnRegenerateGeometry.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRegenerateGeometry.Name = "btnRegenerateGeometry";
            this.btnRegenerateGeometry.Size = new System.Drawing.Size(28, 28);
            this.btnRegenerateGeometry.Text = "Regenerate geometry";
            this.btnRegenerateGeometry.Click += new System.EventHandler(this.RegenerateCoordinates);
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.AutoScroll = true;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(1079, 558);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(1079, 589);
            this.toolStripContainer1.TabIndex = 9;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // ShapeInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.toolStripContainer1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ShapeInfoControl";
            this.Size = new System.Drawing.Size(1079, 589);
            ((System.ComponentModel.ISupportInitialize)(this.shapeDataGridView)).EndInit();
            this.baseDataMenuStrip.ResumeLayout(false);
            this.cmDataShapeMode.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageObjectData.ResumeLayout(false);
            this.tabPageGISData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGISData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gisDataGridView)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView shapeDataGridView;
        private System.Windows.Forms.DataGridView linkedDataGridView;
        private System.Windows.Forms.ContextMenuStrip cmDataShapeMode;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView selectedShapesList;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnRevert;
        private System.Windows.Forms.ToolStripButton btnCommit;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStripTextBox tsText;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnCenterOnShape;
        private System.Windows.Forms.ToolStripButton btnFlashShape;
        private System.Windows.Forms.ToolStripButton btnZoomToShape;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageObjectData;
        private System.Windows.Forms.TabPage tabPageGISData;
        private System.Windows.Forms.TabPage tabPageLinkedData;
        private System.Windows.Forms.DataGridView dataGridViewGISData;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn XColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn YColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ZColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn MColumn;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.DataGridView gisDataGridView;
        private System.Windows.Forms.ToolStripButton btnShowInVx;
        private System.Windows.Forms.ContextMenuStrip baseDataMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsDeleteShape;
        private System.Windows.Forms.ToolStripMenuItem deselectToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deselectToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton btnDeselect;
        private System.Windows.Forms.ToolStripButton btnRegenerateGeometry;
    }
}
