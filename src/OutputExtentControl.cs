/*
 * A user control that lets the user pick the output extent held by a MAPVXGisViewer and see its
 * four coordinates. Each setting handler takes an extent from the viewer (visible area, full map,
 * selected features, selection layer) or from the typed numbers. It stores that extent in the
 * viewer's m_OutputExtent, calls the viewer's Update, then passes the same extent to
 * setCurrentExtent so the text boxes show it. Other handlers zoom the map to that extent, put the
 * viewer into its drawing mode, or toggle whether the extent is shown, keeping an optional ribbon
 * toggle in step. The host must assign m_MAPVXGISViewer before any handler runs; m_TlbrManager is
 * optional.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using TatukGIS.NDK;

using System.Resources;
using PeldeVex.Properties;

namespace PeldeVex
{
    public class OutputExtentControl : UserControl
    {
        /// <summary>
        /// Key scope passed to Translation.Txt with each control name, so every caption and message
        /// is looked up under this one prefix.
        /// </summary>
        private const string CLASS_NAME = "TORLATIX.App.WinCanMap.VX.OutputExtentControl";

        #region members

        /// <summary>
        /// Dereferenced by every handler without a null check, so the host must set it before the
        /// control is used.
        /// </summary>
        public MAPVXGisViewer m_MAPVXGISViewer;
        /// <summary>
        /// The extent last shown in the text boxes; it changes only through setCurrentExtent, while
        /// btnNumeric_Click reads the boxes themselves.
        /// </summary>
        public TGIS_Extent m_currentextent;
        /// <summary>
        /// When null, cbShowOutputExtent_Click skips syncing the ribbon state button.
        /// </summary>
        public Infragistics.Win.UltraWinToolbars.UltraToolbarsManager m_TlbrManager;

        #endregion

        #region buildin designer stuff
        private System.ComponentModel.IContainer components;
        #endregion

        public OutputExtentControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Runs after InitializeComponent so the translated texts replace the designer's
            // captions; the third argument is the fallback text.
            this.btnSelectionToOutput.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnSelectionToOutput", "Set to Selected Extent");
            this.btnSetVisible.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnSetVisible", "Set to Visible Extent");
            this.btnSetFull.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnSetFull", "Set to Full Extent");
            this.btnSetNumeric.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnSetNumeric", "Set Custom");
            this.btnSetLayer.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnSetLayer", "Set to Active Layer Extent");
            this.btnZoomToOutputExtent.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnZoomToOutputExtent", "Zoom to Output Extent");
            this.btnDrawOutputExtent.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnDrawOutputExtent", "Draw Output Extent");
            this.cbShowOutputExtent.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "cbShowOutputExtent", "Show Output Extent in Map");
        }

        /// <summary>
        /// set the extent (i.e. to be displayed in the coordinate boxes)
        /// </summary>
        /// <param name="p_extent"></param>
        public void setCurrentExtent(TGIS_Extent p_extent)
        {
            this.m_currentextent = p_extent;
            // Redraws only the four boxes; it does not touch the viewer.
            UpdateTextBoxes();
        }

        /// <summary>
        /// Updates the textbox widgets with the current extent coordinates
        /// </summary>
        private void UpdateTextBoxes()
        {
            this.tbMinX.Text = this.m_currentextent.XMin.ToString();
            this.tbMinY.Text = this.m_currentextent.YMin.ToString();
            this.tbMaxX.Text = this.m_currentextent.XMax.ToString();
            this.tbMaxY.Text = this.m_currentextent.YMax.ToString();
        }

        /// <summary>
        /// Button handler: Set output extent to visible extent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOutputExtent_Click(object sender, System.EventArgs e)
        {
            // Wired to btnSetVisible in InitializeComponent. Update runs before the boxes are
            // refreshed, so the map shows the new extent first.
            this.m_MAPVXGISViewer.m_OutputExtent = this.m_MAPVXGISViewer.GISViewer.VisibleExtent;
            this.m_MAPVXGISViewer.Update();
            this.setCurrentExtent(this.m_MAPVXGISViewer.GISViewer.VisibleExtent);

        }

        /// <summary>
        /// Button handler: 'Draw Output Extent' button pressed: enter output extent drawing mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDrawOutputExtent_Click(object sender, EventArgs e)
        {
            // Only switches the mode; the drawing itself is handled by the viewer.
            this.m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisDrawOutputExtent;
            if (!cbShowOutputExtent.Checked)
            {
                this.cbShowOutputExtent.Checked = true;
                // Setting Checked in code does not raise the Click event, so the handler is called
                // directly to push the new state to the viewer and the ribbon.
                this.cbShowOutputExtent_Click(null, null);
            }
        }

        /// <summary>
        /// Display output extent checkbox click handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void cbShowOutputExtent_Click(object sender, EventArgs e)
        {
            // Public so the host can call it after changing cbShowOutputExtent in code; ignores
            // both arguments.
            this.m_MAPVXGISViewer.m_ShowOutputExtent = this.cbShowOutputExtent.Checked;
            this.m_MAPVXGISViewer.Update();
            if (m_TlbrManager!=null)
            {
                // Assumes the ribbon has a Tools tab with an OUTPUT group holding a
                // SHOW_OUTPUT_EXTENT state button.
                Infragistics.Win.UltraWinToolbars.StateButtonTool showTool = (Infragistics.Win.UltraWinToolbars.StateButtonTool)m_TlbrManager.Ribbon.Tabs["Tools"].Groups["OUTPUT"].Tools["SHOW_OUTPUT_EXTENT"];
                // Writes only on a difference, so the ribbon button is left alone when it already
                // matches.
                if (showTool.Checked != this.cbShowOutputExtent.Checked)
                {
                    showTool.Checked = this.cbShowOutputExtent.Checked;
                }
            }
        }

        /// <summary>
        /// Button handler: Set output extent to current selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelectionToOutput_Click(object sender, System.EventArgs e)
        {
            // With nothing selected, the click does nothing and the previous output extent stays.
            if (this.m_MAPVXGISViewer.Selection.Count > 0)
            {
                this.m_MAPVXGISViewer.m_OutputExtent = this.m_MAPVXGISViewer.Selection.SelectedExtent();
                this.m_MAPVXGISViewer.Update();
                this.setCurrentExtent(this.m_MAPVXGISViewer.m_OutputExtent);
            }
        }

        /// <summary>
        /// Button handler: Zoom to output extent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnZoomToOutputExtent_Click(object sender, EventArgs e)
        {
            // Zoom is then scaled by 80/100, zooming out so the output extent sits inside a
            // margin; for example a zoom of 10 becomes 8.
            this.m_MAPVXGISViewer.GISViewer.VisibleExtent = this.m_MAPVXGISViewer.m_OutputExtent;
            this.m_MAPVXGISViewer.GISViewer.Zoom = this.m_MAPVXGISViewer.GISViewer.Zoom * (Convert.ToDouble(80) / Convert.ToDouble(100));
            // Invalidate asks the map control to repaint with the new view.
            this.m_MAPVXGISViewer.GISViewer.Invalidate();
        }

        /// <summary>
        /// Button handler: Set output extent to extent of selected layer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSetVisible_Click(object sender, System.EventArgs e)
        {
            // Wired to btnSetLayer; with no selection layer the click does nothing.
            if (this.m_MAPVXGISViewer.SelectionLayer != null)
            {
                this.m_MAPVXGISViewer.m_OutputExtent = this.m_MAPVXGISViewer.SelectionLayer.Extent;
                this.m_MAPVXGISViewer.Update();
                this.setCurrentExtent(this.m_MAPVXGISViewer.m_OutputExtent);
            }
        }

        /// <summary>
        /// Button handler: Set output extent to custom coordinates
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNumeric_Click(object sender, System.EventArgs e)
        {
            // Empty or non-numeric text is reported before anything is assigned, so the
            // previous output extent is kept.
            TGIS_Extent tempextent;
            try
            {
                // All four boxes are parsed before anything is assigned, so one bad box leaves the
                // output extent unchanged; parsing follows the current culture's decimal
                // separator.
                tempextent = new TGIS_Extent(Convert.ToDouble(this.tbMinX.Text),
                    Convert.ToDouble(this.tbMinY.Text),
                    Convert.ToDouble(this.tbMaxX.Text),
                    Convert.ToDouble(this.tbMaxY.Text)
                    );
            }
            catch (FormatException)
            {
                MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "msgInvalidCoordinates", "Please enter a numeric value in every coordinate box."));
                return;
            }
            // The parsed values are stored as entered and then written back to the boxes in their
            // formatted form.
            this.m_MAPVXGISViewer.m_OutputExtent = tempextent;
            this.m_MAPVXGISViewer.Update();
            this.setCurrentExtent(this.m_MAPVXGISViewer.m_OutputExtent);
        }

        /// <summary>
        /// Button handler: Set output extent to map full extent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton1_Click(object sender, System.EventArgs e)
        {
            // Wired to btnSetFull; uses the map's whole Extent rather than the visible part.
            this.m_MAPVXGISViewer.m_OutputExtent = m_MAPVXGISViewer.GISViewer.Extent;
            this.m_MAPVXGISViewer.Update();
            this.setCurrentExtent(this.m_MAPVXGISViewer.m_OutputExtent);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the component container only when called from Dispose(), not from a
            // finalizer.
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnSelectionToOutput = new System.Windows.Forms.ToolStripButton();
            this.btnSetVisible = new System.Windows.Forms.ToolStripButton();
            this.btnSetFull = new System.Windows.Forms.ToolStripButton();
            this.btnSetNumeric = new System.Windows.Forms.ToolStripButton();
            this.btnSetLayer = new System.Windows.Forms.ToolStripButton();
            this.btnZoomToOutputExtent = new System.Windows.Forms.ToolStripButton();
            this.btnDrawOutputExtent = new System.Windows.Forms.ToolStripButton();
            this.gbCurrentExtent = new System.Windows.Forms.GroupBox();
            this.tbMaxX = new System.Windows.Forms.TextBox();
            this.tbMinX = new System.Windows.Forms.TextBox();
            this.tbMinY = new System.Windows.Forms.TextBox();
            this.tbMaxY = new System.Windows.Forms.TextBox();
            this.cbShowOutputExtent = new System.Windows.Forms.CheckBox();
            this.toolStrip1.SuspendLayout();
            this.gbCurrentExtent.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSelectionToOutput,
            this.btnSetVisible,
            this.btnSetFull,
            this.btnSetNumeric,
            this.btnSetLayer,
            this.btnZoomToOutputExtent,
            this.btnDrawOutputExtent});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(238, 31);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnSelectionToOutput
            // 
            this.btnSelectionToOutput.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSelectionToOutput.Image = ((System.Drawing.Image)(PeldeVex.Properties.Resources.icon_map_extents_current_24x24));
            this.btnSelectionToOutput.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSelectionToOutput.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectionToOutput.Name = "btnSelectionToOutput";
            this.btnSelectionToOutput.Size = new System.Drawing.Size(28, 28);
            this.btnSelectionToOutput.Text = "Selected to Output Extent";
            this.btnSelectionToOutput.Click += new System.EventHandler(this.btnSelectionToOutput_Click);
            // 
            // btnSetVisible
            // 
            this.btnSetVisible.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSetVisible.Image = ((System.Drawing.Image)(PeldeVex.Properties.Resources.icon_map_extents_zoom_visible_24x24));
            this.btnSetVisible.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSetVisible.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetVisible.Name = "btnSetVisible";
            this.btnSetVisible.Size = new System.Drawing.Size(28, 28);
            this.btnSetVisible.Text = "Set to Visible Extent";
            this.btnSetVisible.Click += new System.EventHandler(this.btnOutputExtent_Click);
            // 
            // btnSetFull
            // 
            this.btnSetFull.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSetFull.Image = ((System.Drawing.Image)(PeldeVex.Properties.Resources.icon_map_extents_zoom_full_24x24));
            this.btnSetFull.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSetFull.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetFull.Name = "btnSetFull";
            this.btnSetFull.Size = new System.Drawing.Size(28, 28);
            this.btnSetFull.Text = "Set to Full Extent";
            this.btnSetFull.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // btnSetNumeric
            // 
            this.btnSetNumeric.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSetNumeric.Image = ((System.Drawing.Image)(PeldeVex.Properties.Resources.icon_map_extents_zoom_custom_24x24));
            this.btnSetNumeric.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSetNumeric.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetNumeric.Name = "btnSetNumeric";
            this.btnSetNumeric.Size = new System.Drawing.Size(28, 28);
            this.btnSetNumeric.Text = "Set Custom";
            this.btnSetNumeric.Click += new System.EventHandler(this.btnNumeric_Click);
            // 
            // btnSetLayer
            // 
            this.btnSetLayer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSetLayer.Image = ((System.Drawing.Image)(PeldeVex.Properties.Resources.icon_map_extents_active_layer_24x24));
            this.btnSetLayer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSetLayer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetLayer.Name = "btnSetLayer";
            this.btnSetLayer.Size = new System.Drawing.Size(28, 28);
            this.btnSetLayer.Text = "Set to Active Layer  Extent";
            this.btnSetLayer.Click += new System.EventHandler(this.btnSetVisible_Click);
            // 
            // btnZoomToOutputExtent
            // 
            this.btnZoomToOutputExtent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnZoomToOutputExtent.Image = ((System.Drawing.Image)(PeldeVex.Properties.Resources.icon_map_extents_zoom_output_24x24));
            this.btnZoomToOutputExtent.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnZoomToOutputExtent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnZoomToOutputExtent.Name = "btnZoomToOutputExtent";
            this.btnZoomToOutputExtent.Size = new System.Drawing.Size(28, 28);
            this.btnZoomToOutputExtent.Text = "Zoom Output Extent";
            this.btnZoomToOutputExtent.Click += new System.EventHandler(this.btnZoomToOutputExtent_Click);
            // 
            // btnDrawOutputExtent
            // 
            this.btnDrawOutputExtent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDrawOutputExtent.Image = ((System.Drawing.Image)(PeldeVex.Properties.Resources.icon_map_extents_draw_24x24));
            this.btnDrawOutputExtent.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnDrawOutputExtent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDrawOutputExtent.Name = "btnDrawOutputExtent";
            this.btnDrawOutputExtent.Size = new System.Drawing.Size(28, 28);
            this.btnDrawOutputExtent.Text = "Draw Output Extent";
            this.btnDrawOutputExtent.Click += new System.EventHandler(this.btnDrawOutputExtent_Click);
            // 
            // gbCurrentExtent
            // 
            this.gbCurrentExtent.Controls.Add(this.tbMaxX);
            this.gbCurrentExtent.Controls.Add(this.tbMinX);
            this.gbCurrentExtent.Controls.Add(this.tbMinY);
            this.gbCurrentExtent.Controls.Add(this.tbMaxY);
            this.gbCurrentExtent.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbCurrentExtent.Location = new System.Drawing.Point(0, 31);
            this.gbCurrentExtent.Name = "gbCurrentExtent";
            this.gbCurrentExtent.Size = new System.Drawing.Size(238, 135);
            this.gbCurrentExtent.TabIndex = 5;
            this.gbCurrentExtent.TabStop = false;
            this.gbCurrentExtent.Text = "Current Extent";
            // 
            // tbMaxX
            // 
            this.tbMaxX.Location = new System.Drawing.Point(120, 63);
            this.tbMaxX.Name = "tbMaxX";
            this.tbMaxX.Size = new System.Drawing.Size(110, 20);
            this.tbMaxX.TabIndex = 6;
            // 
            // tbMinX
            // 
            this.tbMinX.Location = new System.Drawing.Point(7, 63);
            this.tbMinX.Name = "tbMinX";
            this.tbMinX.Size = new System.Drawing.Size(110, 20);
            this.tbMinX.TabIndex = 5;
            // 
            // tbMinY
            // 
            this.tbMinY.Location = new System.Drawing.Point(61, 96);
            this.tbMinY.Name = "tbMinY";
            this.tbMinY.Size = new System.Drawing.Size(110, 20);
            this.tbMinY.TabIndex = 4;
            // 
            // tbMaxY
            // 
            this.tbMaxY.Location = new System.Drawing.Point(61, 30);
            this.tbMaxY.Name = "tbMaxY";
            this.tbMaxY.Size = new System.Drawing.Size(110, 20);
            this.tbMaxY.TabIndex = 3;
            // 
            // cbShowOutputExtent
            // 
            this.cbShowOutputExtent.AutoSize = true;
            this.cbShowOutputExtent.Location = new System.Drawing.Point(7, 189);
            this.cbShowOutputExtent.Name = "cbShowOutputExtent";
            this.cbShowOutputExtent.Size = new System.Drawing.Size(121, 17);
            this.cbShowOutputExtent.TabIndex = 6;
            this.cbShowOutputExtent.Text = "Show Output Extent";
            this.cbShowOutputExtent.UseVisualStyleBackColor = true;
            this.cbShowOutputExtent.Click += new System.EventHandler(this.cbShowOutputExtent_Click);
            // 
            // OutputExtentControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.cbShowOutputExtent);
            this.Controls.Add(this.gbCurrentExtent);
            this.Controls.Add(this.toolStrip1);
            this.Name = "OutputExtentControl";
            this.Size = new System.Drawing.Size(238, 238);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.gbCurrentExtent.ResumeLayout(false);
            this.gbCurrentExtent.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private ToolStrip toolStrip1;
        private ToolStripButton btnSelectionToOutput;
        private ToolStripButton btnSetVisible;
        private ToolStripButton btnZoomToOutputExtent;
        private ToolStripButton btnDrawOutputExtent;
        private GroupBox gbCurrentExtent;
        /// <summary>
        /// The four boxes are laid out like the sides of a map: MaxY on top, MinX and MaxX side by
        /// side, MinY below.
        /// </summary>
        private TextBox tbMaxX;
        private TextBox tbMinX;
        private TextBox tbMinY;
        private TextBox tbMaxY;
        private ToolStripButton btnSetLayer;
        private ToolStripButton btnSetNumeric;
        private ToolStripButton btnSetFull;
        /// <summary>
        /// Public so the host can read or set the checkbox; after setting it in code, call
        /// cbShowOutputExtent_Click to update the viewer.
        /// </summary>
        public CheckBox cbShowOutputExtent;
    }
}
