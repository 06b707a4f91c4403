namespace PeldeVex.Forms
{
    partial class WinCanDrawControl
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
            this.pointStylesListView = new System.Windows.Forms.ListView();
            this.styleImagesList = new System.Windows.Forms.ImageList(this.components);
            this.addDrawLayerFileBtn = new System.Windows.Forms.Button();
            this.StyleOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.stylesTabControl = new System.Windows.Forms.TabControl();
            this.pointStylesTab = new System.Windows.Forms.TabPage();
            this.lineStylesTab = new System.Windows.Forms.TabPage();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.drawTab = new System.Windows.Forms.TabPage();
            this.manholeTab = new System.Windows.Forms.TabPage();
            this.lbManholes = new System.Windows.Forms.ListBox();
            this.sectionTab = new System.Windows.Forms.TabPage();
            this.lbsections = new System.Windows.Forms.ListBox();
            this.StyleOptionsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.stylesTabControl.SuspendLayout();
            this.pointStylesTab.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.drawTab.SuspendLayout();
            this.manholeTab.SuspendLayout();
            this.sectionTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // pointStylesListView
            // 
            this.pointStylesListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pointStylesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointStylesListView.FullRowSelect = true;
            this.pointStylesListView.LargeImageList = this.styleImagesList;
            this.pointStylesListView.Location = new System.Drawing.Point(0, 0);
            this.pointStylesListView.Margin = new System.Windows.Forms.Padding(0);
            this.pointStylesListView.MultiSelect = false;
            this.pointStylesListView.Name = "pointStylesListView";
            this.pointStylesListView.Size = new System.Drawing.Size(201, 316);
            this.pointStylesListView.SmallImageList = this.styleImagesList;
            this.pointStylesListView.TabIndex = 0;
            this.pointStylesListView.UseCompatibleStateImageBehavior = false;
            this.pointStylesListView.View = System.Windows.Forms.View.SmallIcon;
            this.pointStylesListView.Click += new System.EventHandler(this.PointStylesListView_Click);
            // 
            // styleImagesList
            // 
            this.styleImagesList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.styleImagesList.ImageSize = new System.Drawing.Size(32, 32);
            this.styleImagesList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // addDrawLayerFileBtn
            // 
            this.addDrawLayerFileBtn.Location = new System.Drawing.Point(24, 15);
            this.addDrawLayerFileBtn.Name = "addDrawLayerFileBtn";
            this.addDrawLayerFileBtn.Size = new System.Drawing.Size(212, 26);
            this.addDrawLayerFileBtn.TabIndex = 1;
            this.addDrawLayerFileBtn.Text = "Add New Draw Layer File";
            this.addDrawLayerFileBtn.UseVisualStyleBackColor = true;
            this.addDrawLayerFileBtn.Click += new System.EventHandler(this.BtnAddDrawLayer_Click);
            // 
            // StyleOptionsGroupBox
            // 
            this.StyleOptionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.StyleOptionsGroupBox.Controls.Add(this.label1);
            this.StyleOptionsGroupBox.Controls.Add(this.pictureBox1);
            this.StyleOptionsGroupBox.Controls.Add(this.stylesTabControl);
            this.StyleOptionsGroupBox.Location = new System.Drawing.Point(6, 47);
            this.StyleOptionsGroupBox.Name = "StyleOptionsGroupBox";
            this.StyleOptionsGroupBox.Size = new System.Drawing.Size(246, 426);
            this.StyleOptionsGroupBox.TabIndex = 3;
            this.StyleOptionsGroupBox.TabStop = false;
            this.StyleOptionsGroupBox.Text = "Style Options";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(58, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 6;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(18, 27);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // stylesTabControl
            // 
            this.stylesTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.stylesTabControl.Controls.Add(this.pointStylesTab);
            this.stylesTabControl.Controls.Add(this.lineStylesTab);
            this.stylesTabControl.Location = new System.Drawing.Point(18, 66);
            this.stylesTabControl.Margin = new System.Windows.Forms.Padding(0);
            this.stylesTabControl.Name = "stylesTabControl";
            this.stylesTabControl.SelectedIndex = 0;
            this.stylesTabControl.Size = new System.Drawing.Size(209, 342);
            this.stylesTabControl.TabIndex = 4;
            // 
            // pointStylesTab
            // 
            this.pointStylesTab.Controls.Add(this.pointStylesListView);
            this.pointStylesTab.Location = new System.Drawing.Point(4, 22);
            this.pointStylesTab.Margin = new System.Windows.Forms.Padding(0);
            this.pointStylesTab.Name = "pointStylesTab";
            this.pointStylesTab.Size = new System.Drawing.Size(201, 316);
            this.pointStylesTab.TabIndex = 0;
            this.pointStylesTab.Text = "Point Styles";
            this.pointStylesTab.UseVisualStyleBackColor = true;
            // 
            // lineStylesTab
            // 
            this.lineStylesTab.Location = new System.Drawing.Point(4, 22);
            this.lineStylesTab.Name = "lineStylesTab";
            this.lineStylesTab.Padding = new System.Windows.Forms.Padding(3);
            this.lineStylesTab.Size = new System.Drawing.Size(201, 316);
            this.lineStylesTab.TabIndex = 1;
            this.lineStylesTab.Text = "Line Styles";
            this.lineStylesTab.UseVisualStyleBackColor = true;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "TAB File|*.tab";
            // 
            // mainTabControl
            // 
            this.mainTabControl.Controls.Add(this.drawTab);
            this.mainTabControl.Controls.Add(this.manholeTab);
            this.mainTabControl.Controls.Add(this.sectionTab);
            this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControl.Location = new System.Drawing.Point(0, 0);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new System.Drawing.Size(271, 505);
            this.mainTabControl.TabIndex = 4;
            this.mainTabControl.SelectedIndexChanged += new System.EventHandler(this.MainTabControl_TabIndexChanged);
            // 
            // drawTab
            // 
            this.drawTab.Controls.Add(this.addDrawLayerFileBtn);
            this.drawTab.Controls.Add(this.StyleOptionsGroupBox);
            this.drawTab.Location = new System.Drawing.Point(4, 22);
            this.drawTab.Name = "drawTab";
            this.drawTab.Padding = new System.Windows.Forms.Padding(3);
            this.drawTab.Size = new System.Drawing.Size(263, 479);
            this.drawTab.TabIndex = 0;
            this.drawTab.Text = "Draw";
            this.drawTab.UseVisualStyleBackColor = true;
            // 
            // manholeTab
            // 
            this.manholeTab.Controls.Add(this.lbManholes);
            this.manholeTab.Location = new System.Drawing.Point(4, 22);
            this.manholeTab.Name = "manholeTab";
            this.manholeTab.Padding = new System.Windows.Forms.Padding(3);
            this.manholeTab.Size = new System.Drawing.Size(263, 479);
            this.manholeTab.TabIndex = 1;
            this.manholeTab.Text = "Manholes";
            this.manholeTab.UseVisualStyleBackColor = true;
            // 
            // lbManholes
            // 
            this.lbManholes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbManholes.FormattingEnabled = true;
            this.lbManholes.Location = new System.Drawing.Point(3, 3);
            this.lbManholes.Name = "lbManholes";
            this.lbManholes.Size = new System.Drawing.Size(257, 473);
            this.lbManholes.Sorted = true;
            this.lbManholes.TabIndex = 0;
            this.lbManholes.Click += new System.EventHandler(this.lbManholes_Click);
            this.lbManholes.SelectedValueChanged += new System.EventHandler(this.LbManholes_SelectedValueChanged);
            this.lbManholes.DataSourceChanged += new System.EventHandler(this.LbManholes_SelectedValueChanged);
            // 
            // sectionTab
            // 
            this.sectionTab.Controls.Add(this.lbsections);
            this.sectionTab.Location = new System.Drawing.Point(4, 22);
            this.sectionTab.Name = "sectionTab";
            this.sectionTab.Padding = new System.Windows.Forms.Padding(3);
            this.sectionTab.Size = new System.Drawing.Size(263, 479);
            this.sectionTab.TabIndex = 2;
            this.sectionTab.Text = "Sections";
            this.sectionTab.UseVisualStyleBackColor = true;
            // 
            // lbsections
            // 
            this.lbsections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbsections.FormattingEnabled = true;
            this.lbsections.Location = new System.Drawing.Point(3, 3);
            this.lbsections.Name = "lbsections";
            this.lbsections.Size = new System.Drawing.Size(257, 473);
            this.lbsections.Sorted = true;
            this.lbsections.TabIndex = 1;
            this.lbsections.Click += new System.EventHandler(this.Lbsections_Click);
            this.lbsections.SelectedIndexChanged += new System.EventHandler(this.LbSections_SelectedValueChanged);
            this.lbsections.DataSourceChanged += new System.EventHandler(this.LbSections_SelectedValueChanged);
            // 
            // ValvaRiaDrawControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTabControl);
            this.Name = "ValvaRiaDrawControl";
            this.Size = new System.Drawing.Size(271, 505);
            this.StyleOptionsGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.stylesTabControl.ResumeLayout(false);
            this.pointStylesTab.ResumeLayout(false);
            this.mainTabControl.ResumeLayout(false);
            this.drawTab.ResumeLayout(false);
            this.manholeTab.ResumeLayout(false);
            this.sectionTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button addDrawLayerFileBtn;
        private System.Windows.Forms.GroupBox StyleOptionsGroupBox;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        public System.Windows.Forms.ListView pointStylesListView;
        public System.Windows.Forms.ImageList styleImagesList;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TabControl stylesTabControl;
        private System.Windows.Forms.TabPage pointStylesTab;
        private System.Windows.Forms.TabPage lineStylesTab;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage drawTab;
        private System.Windows.Forms.TabPage manholeTab;
        public System.Windows.Forms.ListBox lbManholes;
        private System.Windows.Forms.TabPage sectionTab;
        public System.Windows.Forms.ListBox lbsections;
    }
}
