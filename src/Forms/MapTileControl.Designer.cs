namespace PeldeVex.Forms
{
    partial class MapTileControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbMapStyle;
        private System.Windows.Forms.ListBox lbTileType;
        private System.Windows.Forms.PictureBox tilePreview;
        private System.Windows.Forms.ImageList tilePreviewList;
        private System.Windows.Forms.GroupBox gbTileLayer;
        private System.Windows.Forms.Button btnAddLayer;
        private System.Windows.Forms.GroupBox gbCaching;
        private System.Windows.Forms.Button btnSelectCache;
        private System.Windows.Forms.Button btnExportTiles;
        private System.Windows.Forms.TextBox tbCachePath;
        private System.Windows.Forms.Button btnFillCache;
        private System.Windows.Forms.ImageList connectionStatusImages;
        public System.Windows.Forms.CheckBox cbWorkOffline;
        public System.Windows.Forms.Label lblevel;
        private System.Windows.Forms.Button btnFind;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapTileControl));
            this.gbMapStyle = new System.Windows.Forms.GroupBox();
            this.lbTileType = new System.Windows.Forms.ListBox();
            this.tilePreview = new System.Windows.Forms.PictureBox();
            this.tilePreviewList = new System.Windows.Forms.ImageList(this.components);
            this.gbTileLayer = new System.Windows.Forms.GroupBox();
            this.btnAddLayer = new System.Windows.Forms.Button();
            this.btnFind = new System.Windows.Forms.Button();
            this.connectionStatusImages = new System.Windows.Forms.ImageList(this.components);
            this.gbCaching = new System.Windows.Forms.GroupBox();
            this.cbWorkOffline = new System.Windows.Forms.CheckBox();
            this.lblevel = new System.Windows.Forms.Label();
            this.tbCachePath = new System.Windows.Forms.TextBox();
            this.btnSelectCache = new System.Windows.Forms.Button();
            this.btnFillCache = new System.Windows.Forms.Button();
            this.btnExportTiles = new System.Windows.Forms.Button();
            this.gbMapStyle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tilePreview)).BeginInit();
            this.gbTileLayer.SuspendLayout();
            this.gbCaching.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbMapStyle
            // 
            this.gbMapStyle.Controls.Add(this.lbTileType);
            this.gbMapStyle.Controls.Add(this.tilePreview);
            this.gbMapStyle.Location = new System.Drawing.Point(12, 133);
            this.gbMapStyle.Name = "gbMapStyle";
            this.gbMapStyle.Size = new System.Drawing.Size(252, 360);
            this.gbMapStyle.TabIndex = 1;
            this.gbMapStyle.TabStop = false;
            this.gbMapStyle.Text = "Map Style";
            // 
            // lbTileType
            // 
            this.lbTileType.FormattingEnabled = true;
            this.lbTileType.Location = new System.Drawing.Point(15, 19);
            this.lbTileType.Name = "lbTileType";
            this.lbTileType.Size = new System.Drawing.Size(216, 95);
            this.lbTileType.TabIndex = 0;
            this.lbTileType.SelectedIndexChanged += new System.EventHandler(this.TileType_SelectedIndexChanged);
            // 
            // tilePreview
            // 
            this.tilePreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tilePreview.Image = ((System.Drawing.Image)(resources.GetObject("tilePreview.Image")));
            this.tilePreview.Location = new System.Drawing.Point(15, 131);
            this.tilePreview.Name = "tilePreview";
            this.tilePreview.Size = new System.Drawing.Size(216, 216);
            this.tilePreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.tilePreview.TabIndex = 4;
            this.tilePreview.TabStop = false;
            // 
            // tilePreviewList
            // 
            this.tilePreviewList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tilePreviewList.ImageStream")));
            this.tilePreviewList.TransparentColor = System.Drawing.Color.Transparent;
            this.tilePreviewList.Images.SetKeyName(0, "hyrid.png");
            this.tilePreviewList.Images.SetKeyName(2, "maptile night.png");
            this.tilePreviewList.Images.SetKeyName(1, "maptile.png");
            this.tilePreviewList.Images.SetKeyName(3, "maptile grey.png");
            // 
            // gbTileLayer
            // 
            this.gbTileLayer.Controls.Add(this.btnAddLayer);
            this.gbTileLayer.Controls.Add(this.btnFind);
            this.gbTileLayer.Location = new System.Drawing.Point(12, 11);
            this.gbTileLayer.Name = "gbTileLayer";
            this.gbTileLayer.Size = new System.Drawing.Size(252, 116);
            this.gbTileLayer.TabIndex = 0;
            this.gbTileLayer.TabStop = false;
            this.gbTileLayer.Text = "Tile Layer";
            // 
            // btnAddLayer
            // 
            this.btnAddLayer.Image = Properties.Resources.icon_map_general_ok_24x24;
            this.btnAddLayer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddLayer.Location = new System.Drawing.Point(15, 24);
            this.btnAddLayer.Name = "btnAddLayer";
            this.btnAddLayer.Size = new System.Drawing.Size(216, 31);
            this.btnAddLayer.TabIndex = 0;
            this.btnAddLayer.Text = "Add Layer";
            this.btnAddLayer.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAddLayer.UseVisualStyleBackColor = true;
            this.btnAddLayer.Click += new System.EventHandler(this.BtnAddLayer_Click);
            // 
            // btnFind
            // 
            this.btnFind.Image = Properties.Resources.icon_map_find_24x24;
            this.btnFind.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnFind.Location = new System.Drawing.Point(15, 63);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(216, 31);
            this.btnFind.TabIndex = 1;
            this.btnFind.Text = "Goto Location";
            this.btnFind.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new System.EventHandler(this.BtnFind_Click);
            // 
            // connectionStatusImages
            // 
            this.connectionStatusImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("connectionStatusImages.ImageStream")));
            this.connectionStatusImages.TransparentColor = System.Drawing.Color.Transparent;
            this.connectionStatusImages.Images.SetKeyName(0, "icon-3-ok.png");
            this.connectionStatusImages.Images.SetKeyName(1, "icon-2-abbrechen.png");
            // 
            // gbCaching
            // 
            this.gbCaching.Controls.Add(this.cbWorkOffline);
            this.gbCaching.Controls.Add(this.lblevel);
            this.gbCaching.Controls.Add(this.tbCachePath);
            this.gbCaching.Controls.Add(this.btnSelectCache);
            this.gbCaching.Controls.Add(this.btnFillCache);
            this.gbCaching.Controls.Add(this.btnExportTiles);
            this.gbCaching.Location = new System.Drawing.Point(12, 499);
            this.gbCaching.Name = "gbCaching";
            this.gbCaching.Size = new System.Drawing.Size(252, 195);
            this.gbCaching.TabIndex = 2;
            this.gbCaching.TabStop = false;
            this.gbCaching.Text = "Caching";
            // 
            // cbWorkOffline
            // 
            this.cbWorkOffline.AutoSize = true;
            this.cbWorkOffline.Location = new System.Drawing.Point(23, 21);
            this.cbWorkOffline.Name = "cbWorkOffline";
            this.cbWorkOffline.Size = new System.Drawing.Size(85, 17);
            this.cbWorkOffline.TabIndex = 1;
            this.cbWorkOffline.Text = "Work Offline";
            this.cbWorkOffline.UseVisualStyleBackColor = true;
            this.cbWorkOffline.Click += new System.EventHandler(this.CbWorkOffline_Click);
            // 
            // lblevel
            // 
            this.lblevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblevel.ForeColor = System.Drawing.Color.Green;
            this.lblevel.Location = new System.Drawing.Point(183, 27);
            this.lblevel.Name = "lblevel";
            this.lblevel.Size = new System.Drawing.Size(44, 17);
            this.lblevel.TabIndex = 5;
            this.lblevel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbCachePath
            // 
            this.tbCachePath.Location = new System.Drawing.Point(23, 47);
            this.tbCachePath.Name = "tbCachePath";
            this.tbCachePath.ReadOnly = true;
            this.tbCachePath.Size = new System.Drawing.Size(207, 20);
            this.tbCachePath.TabIndex = 0;
            // 
            // btnSelectCache
            // 
            this.btnSelectCache.Image = Properties.Resources.icon_map_open_folder_24x24;
            this.btnSelectCache.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectCache.Location = new System.Drawing.Point(23, 78);
            this.btnSelectCache.Name = "btnSelectCache";
            this.btnSelectCache.Size = new System.Drawing.Size(208, 31);
            this.btnSelectCache.TabIndex = 1;
            this.btnSelectCache.Text = "Select Cache Folder";
            this.btnSelectCache.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSelectCache.UseVisualStyleBackColor = true;
            this.btnSelectCache.Click += new System.EventHandler(this.BtnSelectCache_Click);
            // 
            // btnFillCache
            // 
            this.btnFillCache.Image = Properties.Resources.icon_map_fill_cache_24x24;
            this.btnFillCache.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnFillCache.Location = new System.Drawing.Point(22, 116);
            this.btnFillCache.Name = "btnFillCache";
            this.btnFillCache.Size = new System.Drawing.Size(208, 31);
            this.btnFillCache.TabIndex = 2;
            this.btnFillCache.Text = "Fill Cache For Current View";
            this.btnFillCache.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFillCache.UseVisualStyleBackColor = true;
            this.btnFillCache.Click += new System.EventHandler(this.BtnFillCache_Click);
            // 
            // btnExportTiles
            // 
            this.btnExportTiles.Location = new System.Drawing.Point(23, 154);
            this.btnExportTiles.Name = "btnExportTiles";
            this.btnExportTiles.Size = new System.Drawing.Size(208, 31);
            this.btnExportTiles.TabIndex = 1;
            this.btnExportTiles.Text = "Export tiles to 3D";
            this.btnExportTiles.UseVisualStyleBackColor = true;
            this.btnExportTiles.Click += new System.EventHandler(this.BtnExportTilesClick);
            // 
            // MapTileControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.gbTileLayer);
            this.Controls.Add(this.gbMapStyle);
            this.Controls.Add(this.gbCaching);
            this.Name = "MapTileControl";
            this.Size = new System.Drawing.Size(282, 683);
            this.VisibleChanged += new System.EventHandler(this.MapTileControl_VisibleChanged);
            this.gbMapStyle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tilePreview)).EndInit();
            this.gbTileLayer.ResumeLayout(false);
            this.gbCaching.ResumeLayout(false);
            this.gbCaching.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
