namespace PeldeVex
{
    partial class MiniMapControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ContextMenuStrip MiniMapContextMenu;
        private System.Windows.Forms.ToolStripMenuItem refreshBackgroundLayerToolStripMenuItem;
        public TatukGIS.NDK.WinForms.TGIS_ViewerWnd MiniMap;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem tGIS_CSUnknownCoordinateSystem1 = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MiniMapControl));
            this.MiniMap = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
            this.MiniMapContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.refreshBackgroundLayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MiniMapContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // MiniMap
            // 
            this.MiniMap.BackColor = System.Drawing.SystemColors.Window;
            this.MiniMap.BigExtentMargin = 10;
            this.MiniMap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MiniMap.ContextMenuStrip = this.MiniMapContextMenu;
            tGIS_CSUnknownCoordinateSystem1.DescriptionEx = null;
            tGIS_CSUnknownCoordinateSystem1.ReversedCoordinates = false;
            this.MiniMap.CS = tGIS_CSUnknownCoordinateSystem1;
            this.MiniMap.Cursor = System.Windows.Forms.Cursors.Default;
            this.MiniMap.CursorForDrag = System.Windows.Forms.Cursors.Default;
            this.MiniMap.CursorForEdit = System.Windows.Forms.Cursors.Default;
            this.MiniMap.CursorForSelect = System.Windows.Forms.Cursors.Default;
            this.MiniMap.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
            this.MiniMap.CursorForZoom = System.Windows.Forms.Cursors.Default;
            this.MiniMap.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
            this.MiniMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MiniMap.Location = new System.Drawing.Point(0, 0);
            this.MiniMap.MultiUserMode = TatukGIS.NDK.TGIS_MultiUser.Auto;
            this.MiniMap.Name = "MiniMap";
            this.MiniMap.RotationAngle = 0;
            this.MiniMap.ScaleAsFloat = 1D;
            this.MiniMap.ScaleAsText = "1:1";
            this.MiniMap.SelectionColor = System.Drawing.Color.White;
            this.MiniMap.Size = new System.Drawing.Size(254, 245);
            this.MiniMap.TabIndex = 0;
            this.MiniMap.TemporaryScaleInternal = 0F;
            this.MiniMap.View3D = false;
            this.MiniMap.ZoomEx = 15.047123889803848D;
            this.MiniMap.Resize += new System.EventHandler(this.MiniMap_Resize);
            this.MiniMap.VisibleChanged += new System.EventHandler(this.MiniMap_VisibleChanged);
            this.MiniMap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MiniMap_MouseMove);
            this.MiniMap.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MiniMap_MouseMove);
            // 
            // MiniMapContextMenu
            // 
            this.MiniMapContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshBackgroundLayerToolStripMenuItem});
            this.MiniMapContextMenu.Name = "MiniMapContextMenu";
            this.MiniMapContextMenu.Size = new System.Drawing.Size(212, 26);
            // 
            // refreshBackgroundLayerToolStripMenuItem
            // 
            this.refreshBackgroundLayerToolStripMenuItem.Name = "refreshBackgroundLayerToolStripMenuItem";
            this.refreshBackgroundLayerToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.refreshBackgroundLayerToolStripMenuItem.Text = "Refresh Background Layer";
            this.refreshBackgroundLayerToolStripMenuItem.Click += new System.EventHandler(this.RefreshBackgroundLayerToolStripMenuItem_Click);
            // 
            // MiniMapControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MiniMap);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MiniMapControl";
            this.Size = new System.Drawing.Size(254, 245);
            this.MiniMapContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
