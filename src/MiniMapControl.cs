/*
 * Shows a small overview map that mirrors one vector layer of the main GIS viewer and draws that
 * viewer's current extent over it as a red rectangle. The background is copied into a fresh vector
 * layer, either by name through SetMiniMapLayerByName, or from the viewer's selection layer (or a
 * fixed-name fallback) when the refresh menu item is clicked or the control's visibility changes.
 * The host must set GisViewer first, and then update GisViewerExtent whenever the main view moves
 * so the rectangle is repainted. Dragging with the left button recentres the main viewer on the
 * point under the cursor, converting between the two coordinate systems.
 */
using System;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

namespace PeldeVex
{
    public partial class MiniMapControl : UserControl
    {
        /// <summary>
        /// Copy of the source layer shown in the mini map; it is null until the first successful
        /// load and is replaced by a new instance on each load.
        /// </summary>
        private TGIS_LayerVector m_BackGroundLayer;
        /// <summary>
        /// Main viewer extent in the main viewer's coordinate system; while it is empty, no
        /// rectangle is drawn.
        /// </summary>
        private TGIS_Extent m_gisViewerExtent;

        public MiniMapControl()
        {
            InitializeComponent();
            MiniMap.PaintExtraEvent += MiniMap_PaintExtraEvent;
        }

        public MAPVXGisViewer GisViewer { get; set; }

        public TGIS_Extent GisViewerExtent
        {
            get { return m_gisViewerExtent; }
            set
            {
                m_gisViewerExtent = value;
                // Only the topmost overlay is redrawn, so the rectangle moves without re-rendering
                // the background layer.
                MiniMap.InvalidateTopmost();
            }
        }

        public void SetMiniMapLayerByName(string p_layername)
        {
            // Does nothing until a viewer with at least one layer is attached.
            if (GisViewer == null || GisViewer.GISViewer.IsEmpty || MiniMap.Items == null)
            {
                return;
            }

            var layer = GisViewer.GISViewer.Get(p_layername) as TGIS_LayerVector;
            if (layer == null)
            {
                return;
            }

            // Importing into a new layer leaves the main viewer's layer untouched by the mini
            // map's clearing and redrawing.
            m_BackGroundLayer = new TGIS_LayerVector();
            m_BackGroundLayer.ImportLayer(layer, layer.Extent, TGIS_ShapeType.Unknown, null, false);
            m_BackGroundLayer.Name = layer.Name;
            m_BackGroundLayer.Params = (TGIS_ParamsSectionVector)layer.Params.CreateCopy();
            MiniMap.Items.Clear();
            MiniMap.Add(m_BackGroundLayer);
            // The view starts from the main viewer's big extent, then FullExtent fits it to the
            // copied layer.
            MiniMap.VisibleExtent = GisViewer.GISViewer.BigExtent;
            MiniMap.FullExtent();
        }

        public string GetMinimapLayerName()
        {
            if (m_BackGroundLayer != null)
                return m_BackGroundLayer.Name;

            // An empty string means no background layer has been loaded yet.
            return "";
        }

        private void MiniMap_PaintExtraEvent(object _sender, TGIS_RendererEventArgs _e)
        {
            if (TGIS_Utils.GisIsEmptyExtent(m_gisViewerExtent))
            {
                return;
            }

            var renderer = _e.Renderer;

            renderer.CanvasPen.Width = 2;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasPen.Color = TGIS_Color.Red;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;

            // Map Y grows upward while screen Y grows downward, so the XMin/YMax corner becomes
            // the upper-left pixel and the computed width and height come out positive.
            var pt1 = new TGIS_Point(m_gisViewerExtent.XMin, m_gisViewerExtent.YMax);
            var pt2 = new TGIS_Point(m_gisViewerExtent.XMax, m_gisViewerExtent.YMin);

            // Each corner is moved from the main viewer's coordinate system into the mini map's
            // before being projected to pixels.
            var pt1Scr = MiniMap.MapToScreen(GisViewer.GISViewer.CS.ToCS(MiniMap.CS, pt1));
            var pt2Scr = MiniMap.MapToScreen(GisViewer.GISViewer.CS.ToCS(MiniMap.CS, pt2));

            renderer.CanvasDrawRectangle(new System.Drawing.Rectangle(pt1Scr.X, pt1Scr.Y, pt2Scr.X - pt1Scr.X, pt2Scr.Y - pt1Scr.Y));
        }

        private void MiniMap_MouseMove(object sender, MouseEventArgs e)
        {
            if (GisViewer == null || GisViewer.GISViewer.IsEmpty || e.Button != MouseButtons.Left)
            {
                return;
            }

            var pt = MiniMap.ScreenToMap(new System.Drawing.Point(e.X, e.Y));
            // This is the reverse conversion, from the mini map's coordinate system back into the
            // main viewer's.
            GisViewer.GISViewer.Center = MiniMap.CS.ToCS(GisViewer.GISViewer.CS, pt);
        }

        private void RefreshBackgroundLayerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateMiniMap();
        }

        private void UpdateMiniMap()
        {
            if (GisViewer == null || GisViewer.GISViewer.IsEmpty || this.MiniMap.Disposing || MiniMap.Items == null)
            {
                return;
            }

            // The selection layer is preferred; otherwise the layer with this fixed name is used.
            var layer = GisViewer.SelectionLayer as TGIS_LayerVector ?? GisViewer.GISViewer.Get("WinCan_Sections") as TGIS_LayerVector;
            // XMin greater than XMax marks an extent with no content, so an empty layer is
            // skipped.
            if (layer == null || layer.Items == null || layer.Extent.XMin > layer.Extent.XMax)
            {
                return;
            }

            m_BackGroundLayer = new TGIS_LayerVector();
            m_BackGroundLayer.ImportLayer(layer, layer.Extent, TGIS_ShapeType.Unknown, null, false);
            m_BackGroundLayer.Name = layer.Name;
            // Unlike SetMiniMapLayerByName, the source styling is not copied, labels are hidden,
            // and the map's coordinate system is taken from the source layer.
            m_BackGroundLayer.Params.Labels.Visible = false;
            MiniMap.Items.Clear();
            MiniMap.CS = layer.CS;
            MiniMap.Add(m_BackGroundLayer);
            MiniMap.VisibleExtent = GisViewer.GISViewer.BigExtent;
            MiniMap.FullExtent();
        }

        private void MiniMap_Resize(object sender, EventArgs e)
        {
            // Refits the whole background layer to the new size.
            MiniMap.FullExtent();
        }

        private void MiniMap_VisibleChanged(object sender, EventArgs e)
        {
            UpdateMiniMap();
        }
    }
}
