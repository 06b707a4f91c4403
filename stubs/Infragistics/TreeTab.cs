// Stand-in for the Infragistics UI suite: the tree over TreeView and the tab control over TabControl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinTree
{
    /// <summary>
    /// Imitates the Infragistics tree and tab controls by deriving from the WinForms TreeView and
    /// TabControl, so tree nodes are TreeNodes. On each selection, the selected node takes its
    /// colours from Override.SelectedNodeAppearance. The tab control rebuilds its TabPages from the
    /// visible tabs whenever Tabs or a tab changes.
    /// </summary>
    public enum Scrollbar { Default, ShowIfNeeded, Show, Hide }

    public class Override
    {
        public Appearance SelectedNodeAppearance { get; set; }
    }

    /// <summary>The child nodes of a tree or node.</summary>
    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection nodes;

        internal TreeNodesCollection(TreeNodeCollection nodes)
        {
            this.nodes = nodes;
        }

        public int Count => nodes.Count;
        public UltraTreeNode this[int index] => (UltraTreeNode)nodes[index];

        public UltraTreeNode Add(string text)
        {
            var node = new UltraTreeNode(text);
            nodes.Add(node);
            return node;
        }

        public UltraTreeNode Add(UltraTreeNode node)
        {
            nodes.Add(node);
            return node;
        }

        public void Clear() => nodes.Clear();

        public IEnumerator<UltraTreeNode> GetEnumerator() => nodes.Cast<UltraTreeNode>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraTreeNode : TreeNode
    {
        public UltraTreeNode(string text) : base(text)
        {
            Nodes = new TreeNodesCollection(base.Nodes);
        }

        public new TreeNodesCollection Nodes { get; }

        public bool Selected
        {
            get { return IsSelected; }
            set { if (value && TreeView != null) TreeView.SelectedNode = this; }
        }
    }

    public class SelectEventArgs : EventArgs
    {
        internal SelectEventArgs(IEnumerable<UltraTreeNode> newSelections)
        {
            NewSelections = newSelections.ToArray();
        }

        public UltraTreeNode[] NewSelections { get; }
    }

    public delegate void AfterNodeSelectEventHandler(object sender, SelectEventArgs e);

    public class UltraTree : TreeView, ISupportInitialize
    {
        private readonly AppearanceBinding appearance;
        private Override overrides;

        public UltraTree()
        {
            Nodes = new TreeNodesCollection(base.Nodes);
            appearance = new AppearanceBinding(this);
        }

        public new TreeNodesCollection Nodes { get; }
        public Appearance Appearance { get { return appearance.Appearance; } set { appearance.Appearance = value; } }

        /// <summary>The selected node's colours come from Override.SelectedNodeAppearance.</summary>
        public Override Override { get { return overrides ?? (overrides = new Override()); } set { overrides = value; } }

        public new Scrollbar Scrollable { get { return base.Scrollable ? Scrollbar.ShowIfNeeded : Scrollbar.Hide; } set { base.Scrollable = value != Scrollbar.Hide; } }

        /// <summary>
        /// This holds at most the single selected TreeView node, whereas UltraTree can select
        /// several nodes.
        /// </summary>
        public UltraTreeNode[] SelectedNodes => SelectedNode is UltraTreeNode node ? new[] { node } : new UltraTreeNode[0];

        public new event AfterNodeSelectEventHandler AfterSelect;

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (SelectedNode != null) SelectedNode.BackColor = SelectedNode.ForeColor = System.Drawing.Color.Empty;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            Appearance selected = overrides?.SelectedNodeAppearance;
            if (selected != null && SelectedNode != null)
            {
                SelectedNode.BackColor = selected.BackColor;
                SelectedNode.ForeColor = selected.ForeColor;
            }
            AfterSelect?.Invoke(this, new SelectEventArgs(SelectedNodes));
        }

        void ISupportInitialize.BeginInit() => BeginUpdate();
        void ISupportInitialize.EndInit() => EndUpdate();
    }
}

namespace Infragistics.Win.UltraWinTabControl
{
    /// <summary>The page of a tab.</summary>
    public class UltraTabPageControl : TabPage
    {
        public UltraTab Tab { get; internal set; }
    }

    /// <summary>Controls shown on every tab; here it holds them without showing a tab of its own.</summary>
    public class UltraTabSharedControlsPage : Panel
    {
    }

    /// <summary>A tab: its page is shown while it is Visible.</summary>
    public class UltraTab
    {
        private UltraTabPageControl tabPage;
        private string text;
        private bool visible = true;
        internal UltraTabControl Control;

        public UltraTabPageControl TabPage
        {
            get { return tabPage; }
            set
            {
                tabPage = value;
                if (value != null)
                {
                    value.Tab = this;
                    if (text != null) value.Text = text;
                }
                Control?.ShowTabs();
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (tabPage != null) tabPage.Text = value;
            }
        }

        public bool Visible { get { return visible; } set { visible = value; Control?.ShowTabs(); } }

        public bool Selected
        {
            get { return Control != null && tabPage != null && Control.SelectedTab == tabPage; }
            set { if (value && Control != null && visible) Control.SelectedTab = tabPage; }
        }

        public Appearance Appearance { get; set; }
    }

    public class UltraTabsCollection : KeyedCollection<UltraTab>
    {
        private readonly UltraTabControl control;

        internal UltraTabsCollection(UltraTabControl control) : base(t => t.Text)
        {
            this.control = control;
            AfterChange = control.ShowTabs;
        }

        internal override void OnAdded(UltraTab item) => item.Control = control;
    }

    public class UltraTabControl : TabControl, ISupportInitialize
    {
        public UltraTabControl()
        {
            Tabs = new UltraTabsCollection(this);
        }

        public UltraTabsCollection Tabs { get; }
        public UltraTabSharedControlsPage SharedControlsPage { get; set; }

        /// <summary>Only tab pages go on the tab strip; the shared controls page stays off it.</summary>
        protected override Control.ControlCollection CreateControlsInstance() => new TabControls(this);

        private class TabControls : TabControl.ControlCollection
        {
            public TabControls(TabControl owner) : base(owner) { }

            /// <summary>
            /// Any control that is not a tab page is silently dropped, so a shared controls page
            /// and its controls never appear; in the real control, shared controls are shown on
            /// every tab.
            /// </summary>
            public override void Add(Control value)
            {
                if (value is TabPage) base.Add(value);
            }
        }

        /// <summary>The pages of the visible tabs, in the order of Tabs.</summary>
        internal void ShowTabs()
        {
            var pages = Tabs.List.Where(t => t.Visible && t.TabPage != null).Select(t => (TabPage)t.TabPage).ToList();
            TabPage selected = SelectedTab;
            SuspendLayout();
            foreach (TabPage page in TabPages.Cast<TabPage>().ToList())
            {
                if (page is UltraTabPageControl && !pages.Contains(page)) TabPages.Remove(page);
            }
            for (int i = 0; i < pages.Count; i++)
            {
                if (TabPages.IndexOf(pages[i]) != i)
                {
                    TabPages.Remove(pages[i]);
                    TabPages.Insert(Math.Min(i, TabPages.Count), pages[i]);
                }
            }
            if (selected != null && TabPages.Contains(selected)) SelectedTab = selected;
            ResumeLayout();
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
