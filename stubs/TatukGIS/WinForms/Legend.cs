// Stand-in for the TatukGIS GIS engine: the legend (the viewer's layers or groups in a tree, visibility, selection) and its layer dialog.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TatukGIS.NDK
{
    public enum TGIS_ControlLegendMode
    {
        Layers,
        Groups
    }
}

namespace TatukGIS.NDK.WinForms
{
    public class TGIS_ControlLegend : UserControl
    {
        private readonly TreeView FTree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, HideSelection = false };
        private TGIS_ViewerWnd FViewer;
        private TGIS_LayerAbstract FLayer;
        private TGIS_ControlLegendMode FMode = TGIS_ControlLegendMode.Layers;
        private List<TGIS_LayerAbstract> FShown = new List<TGIS_LayerAbstract>();
        private bool FFilling;

        public TGIS_ControlLegend()
        {
            Controls.Add(FTree);
            FTree.AfterSelect += (s, e) =>
            {
                if (!FFilling && e.Node?.Tag is TGIS_LayerAbstract layer)
                    GIS_Layer = layer;
            };
            FTree.AfterCheck += (s, e) =>
            {
                if (FFilling || !(e.Node.Tag is TGIS_Layer layer))
                    return;
                layer.Active = e.Node.Checked;
                LayerParamsChangeEvent?.Invoke(this, new TGIS_LayerEventArgs(layer));
                FViewer?.InvalidateWholeMap();
            };
            FTree.NodeMouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                    FTree.SelectedNode = e.Node;
            };
            FTree.NodeMouseDoubleClick += (s, e) =>
            {
                if (e.Node.Tag is TGIS_LayerAbstract layer)
                    TGIS_ControlLegendForm.ShowLayerProperties(layer, this);
            };
        }

        public event EventHandler<TGIS_LayerEventArgs> LayerSelectEvent;

        public event EventHandler<TGIS_LayerEventArgs> LayerParamsChangeEvent;

        public TGIS_ViewerWnd GIS_Viewer
        {
            get => FViewer;
            set
            {
                if (FViewer != null)
                    FViewer.Paint -= viewerPainted;
                FViewer = value;
                if (FViewer != null)
                    FViewer.Paint += viewerPainted;
                Fill();
            }
        }

        // The selected layer; choosing another one raises LayerSelectEvent.
        public TGIS_LayerAbstract GIS_Layer
        {
            get => FLayer;
            set
            {
                if (value == FLayer)
                    return;
                FLayer = value;
                FFilling = true;
                FTree.SelectedNode = allNodes(FTree.Nodes).FirstOrDefault(n => n.Tag == value);
                FFilling = false;
                LayerSelectEvent?.Invoke(this, new TGIS_LayerEventArgs(value as TGIS_Layer));
            }
        }

        public TGIS_ControlLegendMode Mode
        {
            get => FMode;
            set
            {
                FMode = value;
                Fill();
            }
        }

        internal void RaiseLayerParamsChange(TGIS_LayerAbstract _layer)
        {
            LayerParamsChangeEvent?.Invoke(this, new TGIS_LayerEventArgs(_layer as TGIS_Layer));
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            FTree.ContextMenuStrip = ContextMenuStrip;
        }

        // Invalidate shows changed captions and visibility.
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            viewerPainted(this, null);
        }

        // The viewer's layer list can change without a call here, so each repaint of the viewer
        // refills the tree when the list differs from the one shown, or else updates the nodes.
        private void viewerPainted(object _sender, PaintEventArgs _e)
        {
            if (FViewer == null || !FViewer.Items.SequenceEqual(FShown))
            {
                Fill();
                return;
            }
            FFilling = true;
            foreach (var node in allNodes(FTree.Nodes))
                if (node.Tag is TGIS_LayerAbstract layer)
                {
                    string text = string.IsNullOrEmpty(layer.Caption) ? layer.Name : layer.Caption;
                    if (node.Text != text)
                        node.Text = text;
                    if (layer is TGIS_Layer l && node.Checked != l.Active)
                        node.Checked = l.Active;
                }
            FFilling = false;
        }

        private static IEnumerable<TreeNode> allNodes(TreeNodeCollection _nodes)
        {
            foreach (TreeNode node in _nodes)
            {
                yield return node;
                foreach (var child in allNodes(node.Nodes))
                    yield return child;
            }
        }

        // The top layer (the last item) comes first; layers hidden from the legend are left out.
        internal void Fill()
        {
            if (FFilling)
                return;
            FFilling = true;
            FTree.BeginUpdate();
            FTree.Nodes.Clear();
            FShown = FViewer?.Items.ToList() ?? new List<TGIS_LayerAbstract>();
            IEnumerable<TGIS_LayerAbstract> visible = FShown.Where(l => !l.HideFromLegend).Reverse();
            if (FMode == TGIS_ControlLegendMode.Groups && FViewer != null)
                foreach (var group in FViewer.Hierarchy.Groups)
                {
                    var groupNode = FTree.Nodes.Add(group.Name);
                    foreach (var layer in group.Layers.Where(visible.Contains))
                        addNode(groupNode.Nodes, layer);
                    groupNode.Checked = true;
                    groupNode.Expand();
                }
            else
                foreach (var layer in visible)
                    addNode(FTree.Nodes, layer);
            FTree.EndUpdate();
            FFilling = false;
        }

        private void addNode(TreeNodeCollection _nodes, TGIS_LayerAbstract _layer)
        {
            var node = _nodes.Add(string.IsNullOrEmpty(_layer.Caption) ? _layer.Name : _layer.Caption);
            node.Tag = _layer;
            node.Checked = !(_layer is TGIS_Layer layer) || layer.Active;
            if (_layer == FLayer)
                FTree.SelectedNode = node;
        }
    }

    public static class TGIS_ControlLegendForm
    {
        // A plain dialog for the layer's caption and visibility; OK applies them and tells the legend.
        public static DialogResult ShowLayerProperties(TGIS_LayerAbstract _layer, TGIS_ControlLegend _legend)
        {
            using (var form = new Form { Text = _layer.Name, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(300, 110), MinimizeBox = false, MaximizeBox = false })
            {
                var caption = new TextBox { Text = _layer.Caption, Location = new Point(8, 8), Width = 284 };
                var active = new CheckBox { Text = "Visible", Location = new Point(8, 40), Checked = !(_layer is TGIS_Layer l) || l.Active, Enabled = _layer is TGIS_Layer };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(136, 76) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(217, 76) };
                form.Controls.AddRange(new Control[] { caption, active, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                var result = form.ShowDialog(_legend);
                if (result == DialogResult.OK)
                {
                    _layer.Caption = caption.Text;
                    if (_layer is TGIS_Layer layer)
                        layer.Active = active.Checked;
                    _legend.RaiseLayerParamsChange(_layer);
                    _legend.Fill();
                    _layer.Viewer?.Ref?.InvalidateWholeMap();
                }
                return result;
            }
        }
    }
}
