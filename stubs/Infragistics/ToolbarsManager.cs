// Stand-in for the Infragistics UI suite: the toolbars manager, which shows its ribbon tabs and toolbars as a MenuStrip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition { Top, Bottom, Left, Right, Floating }
    public enum RibbonGroupLayoutAlignment { Near, Far }
    public enum RibbonGroupToolLayoutDirection { Vertical, Horizontal }

    public class RibbonGroup
    {
        private string caption;
        internal Action Changed;

        public RibbonGroup(string key) : this(key, null) { }

        public RibbonGroup(string key, string caption)
        {
            Key = key;
            this.caption = caption;
            Tools = new ToolsCollection { AfterChange = () => Changed?.Invoke() };
        }

        public string Key { get; }
        public string Caption { get { return caption; } set { caption = value; Changed?.Invoke(); } }
        public ToolsCollection Tools { get; }
        /// <summary>
        /// LayoutAlignment and LayoutDirection are only stored here, and the menu ignores them. In
        /// the suite they arrange the group's tools on the ribbon.
        /// </summary>
        public RibbonGroupLayoutAlignment LayoutAlignment { get; set; }
        public RibbonGroupToolLayoutDirection LayoutDirection { get; set; }
    }

    public class RibbonGroupCollection : KeyedCollection<RibbonGroup>
    {
        private readonly RibbonTab tab;

        internal RibbonGroupCollection(RibbonTab tab) : base(g => g.Key)
        {
            this.tab = tab;
        }

        internal override void OnAdded(RibbonGroup item) => item.Changed = () => tab.Changed?.Invoke();
    }

    /// <summary>A ribbon tab; shown as a top-level menu whose groups are sections split by separators.</summary>
    public class RibbonTab
    {
        private string caption;
        private bool visible = true;
        internal Action Changed;

        public RibbonTab(string key) : this(key, null) { }

        public RibbonTab(string key, string caption)
        {
            Key = key;
            this.caption = caption;
            Groups = new RibbonGroupCollection(this) { AfterChange = () => Changed?.Invoke() };
        }

        public string Key { get; }
        public string Caption { get { return caption; } set { caption = value; Changed?.Invoke(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed?.Invoke(); } }
        public RibbonGroupCollection Groups { get; }
    }

    public class RibbonTabCollection : KeyedCollection<RibbonTab>
    {
        private readonly Action changed;

        internal RibbonTabCollection(Action changed) : base(t => t.Key)
        {
            this.changed = changed;
            AfterChange = changed;
        }

        internal override void OnAdded(RibbonTab item) => item.Changed = changed;
    }

    public class ApplicationMenuArea
    {
        internal ApplicationMenuArea(Action changed) { NonInheritedTools = new ToolsCollection { AfterChange = changed }; }
        public ToolsCollection NonInheritedTools { get; }
    }

    public class ApplicationMenu
    {
        internal ApplicationMenu(Action changed) { ToolAreaLeft = new ApplicationMenuArea(changed); ToolAreaRight = new ApplicationMenuArea(changed); }
        public ApplicationMenuArea ToolAreaLeft { get; }
        public ApplicationMenuArea ToolAreaRight { get; }
    }

    public class Ribbon
    {
        public ApplicationMenu ApplicationMenu { get; }
        private readonly Action changed;
        private bool visible;

        internal Ribbon(Action changed)
        {
            this.changed = changed;
            NonInheritedRibbonTabs = new RibbonTabCollection(changed);
            ApplicationMenu = new ApplicationMenu(changed);
        }

        public bool Visible { get { return visible; } set { visible = value; changed(); } }

        /// <summary>The tabs, as the program reads them.</summary>
        public RibbonTabCollection Tabs => NonInheritedRibbonTabs;

        /// <summary>The tabs, as designer code adds them.</summary>
        public RibbonTabCollection NonInheritedRibbonTabs { get; }
    }

    /// <summary>What the suite draws a toolbar with; here the manager's MenuStrip.</summary>
    public class ToolbarUIElement
    {
        internal ToolbarUIElement(Control control)
        {
            Control = control;
        }

        public Control Control { get; }
    }

    /// <summary>A toolbar; shown as a top-level menu after the ribbon tabs.</summary>
    public class UltraToolbar
    {
        private DockedPosition dockedPosition;
        private Point floatingLocation;
        private bool visible = true;
        private string text;
        internal UltraToolbarsManager Manager;

        public UltraToolbar(string key)
        {
            Key = key;
            Tools = new ToolsCollection { AfterChange = () => Manager?.Invalidate() };
        }

        public string Key { get; }
        public ToolsCollection Tools { get; }
        public string Text { get { return text; } set { text = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public bool VisibleResolved => visible && Manager?.MenuStrip != null && Manager.MenuStrip.Visible;
        /// <summary>
        /// DockedPosition and FloatingLocation are only stored here, and the toolbar always stays a
        /// top-level menu. In the suite they move the toolbar to that side or into a floating
        /// window.
        /// </summary>
        public DockedPosition DockedPosition { get { return dockedPosition; } set { dockedPosition = value; Changed(); } }
        public Point FloatingLocation { get { return floatingLocation; } set { floatingLocation = value; Changed(); } }
        /// <summary>
        /// Width and Height are those of the whole MenuStrip, the same for every toolbar, while in
        /// the suite each toolbar has its own size.
        /// </summary>
        public int Width => Manager?.MenuStrip?.Width ?? 0;
        public int Height => Manager?.MenuStrip?.Height ?? 0;
        public ToolbarUIElement UIElement => Manager?.MenuStrip == null ? null : new ToolbarUIElement(Manager.MenuStrip);

        private void Changed()
        {
            Manager?.Invalidate();
            Manager?.Toolbars.OnSubObjectPropChanged(new PropChangeInfo(this));
        }
    }

    public class UltraToolbarsCollection : KeyedCollection<UltraToolbar>
    {
        private readonly UltraToolbarsManager manager;

        internal UltraToolbarsCollection(UltraToolbarsManager manager) : base(t => t.Key)
        {
            this.manager = manager;
            AfterChange = manager.Invalidate;
        }

        public event SubObjectPropChangeEventHandler SubObjectPropChanged;

        internal void OnSubObjectPropChanged(PropChangeInfo info) => SubObjectPropChanged?.Invoke(info);

        internal override void OnAdded(UltraToolbar item) => item.Manager = manager;
    }

    /// <summary>
    /// Holds the tools, ribbon and toolbars and shows them as a MenuStrip on DockWithinContainer (in its top
    /// UltraToolbarsDockArea when it has one): ribbon tab → top-level menu, group → section, tool → item.
    /// The menu is rebuilt after each change of tabs, groups or tool lists (once, at EndUpdate, inside an update).
    /// </summary>
    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private Control dockWithinContainer;
        private UltraToolbarsDockArea topDockArea;
        private int updating;
        private bool dirty;
        private bool syncing;
        private bool unsynced;

        public UltraToolbarsManager()
        {
            Tools = new RootToolsCollection(this) { BeforeRead = SyncTools, AfterChange = Invalidate };
            OptionSets = new OptionSetCollection();
            Ribbon = new Ribbon(Invalidate);
            Toolbars = new UltraToolbarsCollection(this);
        }

        public UltraToolbarsManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public RootToolsCollection Tools { get; }
        public OptionSetCollection OptionSets { get; }
        public Ribbon Ribbon { get; }
        public UltraToolbarsCollection Toolbars { get; }

        public event ToolClickEventHandler ToolClick;
        public event ToolEventHandler ToolValueChanged;

        internal MenuStrip MenuStrip { get; private set; }

        public Control DockWithinContainer
        {
            get { return dockWithinContainer; }
            set
            {
                dockWithinContainer = value;
                PlaceMenu();
            }
        }

        internal void OnToolClick(ToolBase tool, ListToolItem listToolItem) => ToolClick?.Invoke(this, new ToolClickEventArgs(tool, listToolItem));

        internal void OnToolValueChanged(ToolBase tool) => ToolValueChanged?.Invoke(this, new ToolEventArgs(tool));

        public void BeginUpdate() => updating++;

        public void EndUpdate()
        {
            if (updating > 0) updating--;
            if (updating == 0 && dirty) Invalidate();
        }

        void ISupportInitialize.BeginInit() => BeginUpdate();
        void ISupportInitialize.EndInit() => EndUpdate();

        /// <summary>The program never returns to a restore point; the tools as they are now stay as they are.</summary>
        public void CreateRestorePoint()
        {
        }

        internal void SetTopDockArea(UltraToolbarsDockArea area)
        {
            topDockArea = area;
            PlaceMenu();
        }

        private void PlaceMenu()
        {
            Control host = (Control)topDockArea ?? dockWithinContainer;
            if (host == null) return;
            if (MenuStrip == null)
            {
                MenuStrip = new MenuStrip { Dock = DockStyle.Top };
                MenuStrip.SizeChanged += (s, e) => topDockArea?.FitToMenu();
            }
            MenuStrip.Parent = host;
            if (host.FindForm() is Form form && form.MainMenuStrip == null) form.MainMenuStrip = MenuStrip;
            topDockArea?.FitToMenu();
            Invalidate();
        }

        /// <summary>Every tool placed in a tab, group, toolbar or popup menu.</summary>
        private IEnumerable<ToolBase> PlacedTools()
        {
            var stack = new Stack<ToolBase>(Ribbon.Tabs.List.SelectMany(t => t.Groups.List).SelectMany(g => g.Tools.List)
                .Concat(Toolbars.List.SelectMany(b => b.Tools.List)).Concat(Tools.List)
                .Concat(Ribbon.ApplicationMenu.ToolAreaLeft.NonInheritedTools.List).Concat(Ribbon.ApplicationMenu.ToolAreaRight.NonInheritedTools.List));
            while (stack.Count > 0)
            {
                ToolBase tool = stack.Pop();
                yield return tool;
                foreach (ToolBase child in tool.Children) stack.Push(child);
            }
        }

        /// <summary>A tool placed somewhere whose key is not yet in Tools joins Tools.</summary>
        private void SyncTools()
        {
            if (syncing || !unsynced) return;
            syncing = true;
            unsynced = false;
            try
            {
                foreach (ToolBase tool in PlacedTools().ToList())
                {
                    tool.Manager = this;
                    if (Tools.Find(tool.Key) == null)
                    {
                        Tools.List.Add(tool);
                        fromGroups.Add(tool);
                    }
                }
            }
            finally
            {
                syncing = false;
            }
        }

        internal void RemoveInstances(string key)
        {
            var lists = Ribbon.Tabs.List.SelectMany(t => t.Groups.List).Select(g => g.Tools.List)
                .Concat(Toolbars.List.Select(b => b.Tools.List))
                .Concat(PlacedTools().OfType<PopupMenuTool>().Select(p => p.Tools.List));
            foreach (List<ToolBase> list in lists.ToList()) list.RemoveAll(t => t.Key == key);
            fromGroups.RemoveWhere(t => t.Key == key);
        }

        private readonly HashSet<ToolBase> fromGroups = new HashSet<ToolBase>();

        internal bool IsFromGroup(ToolBase tool) => fromGroups.Contains(tool);

        /// <summary>Rebuilds the menu now, or at EndUpdate inside an update.</summary>
        internal void Invalidate()
        {
            unsynced = true;
            if (updating > 0 || MenuStrip == null)
            {
                dirty = true;
                return;
            }
            dirty = false;
            SyncTools();
            foreach (ToolBase tool in Tools.List) tool.Items.Clear();

            ToolStripItem[] old = MenuStrip.Items.Cast<ToolStripItem>().ToArray();
            MenuStrip.SuspendLayout();
            MenuStrip.Items.Clear();
            foreach (ToolStripItem item in old) item.Dispose();
            if (Ribbon.Visible)
            {
                var file = new ToolStripMenuItem("File");
                foreach (ToolBase tool in Ribbon.ApplicationMenu.ToolAreaLeft.NonInheritedTools.List) file.DropDownItems.Add(tool.MakeItem());
                foreach (ToolBase tool in Ribbon.ApplicationMenu.ToolAreaRight.NonInheritedTools.List) file.DropDownItems.Add(tool.MakeItem());
                MenuStrip.Items.Add(file);
                foreach (RibbonTab tab in Ribbon.Tabs.List.Where(t => t.Visible))
                {
                    var menu = new ToolStripMenuItem(tab.Caption ?? tab.Key);
                    foreach (RibbonGroup group in tab.Groups.List)
                    {
                        if (menu.DropDownItems.Count > 0) menu.DropDownItems.Add(new ToolStripSeparator());
                        foreach (ToolBase tool in group.Tools.List) menu.DropDownItems.Add(tool.MakeItem());
                    }
                    MenuStrip.Items.Add(menu);
                }
            }
            foreach (UltraToolbar toolbar in Toolbars.List.Where(b => b.Visible))
            {
                var menu = new ToolStripMenuItem(toolbar.Text ?? toolbar.Key);
                foreach (ToolBase tool in toolbar.Tools.List) menu.DropDownItems.Add(tool.MakeItem());
                MenuStrip.Items.Add(menu);
            }
            MenuStrip.Visible = MenuStrip.Items.Count > 0;
            MenuStrip.ResumeLayout();
            topDockArea?.FitToMenu();
        }
    }

    /// <summary>A side of the form where the suite puts toolbars; the top one holds the manager's MenuStrip.</summary>
    public class UltraToolbarsDockArea : Control
    {
        private UltraToolbarsManager toolbarsManager;
        private DockedPosition dockedPosition;

        public UltraToolbarsManager ToolbarsManager
        {
            get { return toolbarsManager; }
            set
            {
                toolbarsManager = value;
                Attach();
            }
        }

        public DockedPosition DockedPosition
        {
            get { return dockedPosition; }
            set
            {
                dockedPosition = value;
                Dock = value == DockedPosition.Top ? DockStyle.Top : value == DockedPosition.Bottom ? DockStyle.Bottom
                    : value == DockedPosition.Left ? DockStyle.Left : value == DockedPosition.Right ? DockStyle.Right : DockStyle.None;
                Attach();
                FitToMenu();
            }
        }

        private void Attach()
        {
            if (toolbarsManager != null && dockedPosition == DockedPosition.Top) toolbarsManager.SetTopDockArea(this);
        }

        /// <summary>The area is as thick as what it holds: the menu for the top area, nothing for the others.</summary>
        internal void FitToMenu()
        {
            SetBoundsCore(Left, Top, Width, Height, BoundsSpecified.Size);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            int thickness = Controls.Count > 0 && Controls[0] is MenuStrip menu && menu.Items.Count > 0 ? menu.Height : 0;
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom) height = thickness;
            else if (Dock == DockStyle.Left || Dock == DockStyle.Right) width = thickness;
            base.SetBoundsCore(x, y, width, height, specified);
        }
    }
}
