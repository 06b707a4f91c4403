// Stand-in for the Infragistics UI suite: the dock manager, which docks each pane's control in a tabbed side area of its host form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinDock
{
    public enum DockedLocation { Floating, DockedLeft, DockedRight, DockedTop, DockedBottom }
    public enum DockedState { Docked, Floating }
    public enum DockedSide { Left, Right, Top, Bottom }
    public enum ChildPaneStyle { TabGroup, HorizontalSplit, VerticalSplit }
    public enum PaneButton { Close, Pin }

    public class ControlPaneEventArgs : EventArgs
    {
        public ControlPaneEventArgs(DockableControlPane pane)
        {
            Pane = pane;
        }

        public DockableControlPane Pane { get; }
    }

    public class PaneHiddenEventArgs : ControlPaneEventArgs
    {
        public PaneHiddenEventArgs(DockableControlPane pane) : base(pane) { }
    }

    public class PaneButtonEventArgs : EventArgs
    {
        public PaneButtonEventArgs(DockablePaneBase pane, PaneButton button)
        {
            Pane = pane;
            Button = button;
        }

        public DockablePaneBase Pane { get; }
        public PaneButton Button { get; }
    }

    public delegate void PaneHiddenEventHandler(object sender, PaneHiddenEventArgs e);
    public delegate void PaneButtonEventHandler(object sender, PaneButtonEventArgs e);

    /// <summary>A pane: a control pane or a group of panes.</summary>
    public abstract class DockablePaneBase : IDisposable
    {
        private string key;
        private string text;
        private Size size;

        protected DockablePaneBase(string key)
        {
            this.key = key;
        }

        public virtual string Key { get { return key; } set { key = value; } }
        public DockableGroupPane Parent { get; internal set; }
        public string Text { get { return text; } set { text = value; Manager?.LayoutPanes(); } }
        public Size Size { get { return size; } set { size = value; Manager?.LayoutPanes(); } }

        /// <summary>The dock area holding this pane (an area is its own).</summary>
        public DockAreaPane DockAreaPane => this as DockAreaPane ?? Parent?.DockAreaPane;

        internal UltraDockManager Manager => DockAreaPane?.Owner;

        public DockedState DockedState => DockAreaPane?.DockedState ?? DockedState.Docked;

        public Point FloatingLocation
        {
            get { return DockAreaPane?.FloatingLocationValue ?? Point.Empty; }
            set { if (DockAreaPane != null) { DockAreaPane.FloatingLocationValue = value; Manager?.LayoutPanes(); } }
        }

        public Size ActualSize => DockAreaPane?.Window?.Size ?? Size;

        public abstract bool IsVisible { get; }

        public bool IsSelectedTab
        {
            get { return ControlPanes().Contains(DockAreaPane?.SelectedPane); }
            set
            {
                if (value && DockAreaPane != null)
                {
                    DockAreaPane.SelectedPane = ControlPanes().FirstOrDefault(p => !p.Closed);
                    Manager?.LayoutPanes();
                }
            }
        }

        /// <summary>The control panes in this pane, depth first.</summary>
        internal abstract IEnumerable<DockableControlPane> ControlPanes();

        public void Show()
        {
            foreach (DockableControlPane pane in ControlPanes()) pane.SetClosed(false);
            if (DockAreaPane != null && !DockAreaPane.SelectedPane.IsVisibleOrNull()) DockAreaPane.SelectedPane = ControlPanes().FirstOrDefault();
            Manager?.LayoutPanes();
        }

        public void Close()
        {
            var closed = ControlPanes().Where(p => !p.Closed).ToList();
            foreach (DockableControlPane pane in closed) pane.SetClosed(true);
            UltraDockManager manager = Manager;
            manager?.LayoutPanes();
            foreach (DockableControlPane pane in closed) manager?.OnPaneHidden(pane);
        }

        /// <summary>Floats the pane's dock area in a window of its own.</summary>
        public void Float()
        {
            if (DockAreaPane == null) return;
            DockAreaPane.DockedState = DockedState.Floating;
            Manager?.LayoutPanes();
        }

        public void Float(bool keepSize, Rectangle bounds)
        {
            if (DockAreaPane == null) return;
            DockAreaPane.FloatingLocationValue = bounds.Location;
            if (!keepSize) DockAreaPane.Size = bounds.Size;
            Float();
        }

        public virtual void Dispose()
        {
            Parent?.Panes.Remove(this);
        }
    }

    internal static class PaneExtensions
    {
        public static bool IsVisibleOrNull(this DockableControlPane pane) => pane != null && !pane.Closed;
    }

    /// <summary>A pane showing one control.</summary>
    public class DockableControlPane : DockablePaneBase
    {
        private Control control;
        private string textTab;
        private bool closed;

        public DockableControlPane(Control control) : base(null)
        {
            this.control = control;
        }

        public DockableControlPane(string key, string text, Control control) : base(key)
        {
            Text = text;
            this.control = control;
        }

        /// <summary>The key is the control's name unless one was given.</summary>
        public override string Key { get { return base.Key ?? control?.Name; } set { base.Key = value; } }

        public Control Control
        {
            get { return control; }
            set
            {
                control = value;
                Manager?.LayoutPanes();
            }
        }

        public string TextTab { get { return textTab; } set { textTab = value; Manager?.LayoutPanes(); } }
        public bool Closed { get { return closed; } set { closed = value; Manager?.LayoutPanes(); } }
        /// <summary>
        /// Pinned and FlyoutSize are stored and saved but the layout never reads them, so a pane
        /// set unpinned stays docked in its tab instead of hiding to a side tab and flying out at
        /// FlyoutSize as it does in the suite.
        /// </summary>
        public bool Pinned { get; set; } = true;
        public Size FlyoutSize { get; set; }
        public Rectangle OriginalControlBounds { get; set; }
        /// <summary>
        /// IsMdiChild and MdiChildIcon are only stored; this stub never shows a pane as an MDI
        /// child form, unlike the suite, where such a pane becomes a tabbed MDI child of the host.
        /// </summary>
        public Icon MdiChildIcon { get; set; }
        public bool IsMdiChild { get; set; }
        public override bool IsVisible => !Closed && DockAreaPane != null;
        public bool IsInView => IsVisible && IsSelectedTab;

        internal void SetClosed(bool value) => closed = value;

        /// <summary>The window that holds the control in its tab.</summary>
        internal DockableWindow Window;

        internal override IEnumerable<DockableControlPane> ControlPanes()
        {
            yield return this;
        }

        public void Activate()
        {
            IsSelectedTab = true;
            control?.Focus();
        }
    }

    public class DockablePanesCollection : KeyedCollection<DockablePaneBase>
    {
        private readonly DockableGroupPane owner;

        internal DockablePanesCollection(DockableGroupPane owner) : base(p => p.Key)
        {
            this.owner = owner;
            AfterChange = () => owner.Manager?.LayoutPanes();
        }

        internal override void OnAdded(DockablePaneBase item)
        {
            item.Parent?.Panes.Remove(item);
            item.Parent = owner;
        }

        internal override void OnRemoved(DockablePaneBase item)
        {
            item.Parent = null;
        }
    }

    /// <summary>A group of panes, shown as tabs.</summary>
    public class DockableGroupPane : DockablePaneBase
    {
        public DockableGroupPane(string key) : base(key)
        {
            Panes = new DockablePanesCollection(this);
        }

        public DockablePanesCollection Panes { get; }
        /// <summary>
        /// ChildPaneStyle is stored and saved but the layout ignores it, so this stub shows every
        /// child as a tab, unlike the suite, where the split styles lay the child panes out side by
        /// side.
        /// </summary>
        public ChildPaneStyle ChildPaneStyle { get; set; }
        public override bool IsVisible => ControlPanes().Any(p => p.IsVisible);

        public int SelectedTabIndex
        {
            get { return Panes.List.FindIndex(p => p.IsSelectedTab); }
            set { if (value >= 0 && value < Panes.List.Count) Panes.List[value].IsSelectedTab = true; }
        }

        internal override IEnumerable<DockableControlPane> ControlPanes() => Panes.List.SelectMany(p => p.ControlPanes());
    }

    /// <summary>A dock area: a side of the host (or a floating window) holding panes.</summary>
    public class DockAreaPane : DockableGroupPane
    {
        public DockAreaPane(DockedLocation location) : this(location, null) { }

        public DockAreaPane(DockedLocation location, string key) : base(key)
        {
            DockedLocation = location;
            DockedState = location == DockedLocation.Floating ? DockedState.Floating : DockedState.Docked;
        }

        public DockedLocation DockedLocation { get; internal set; }
        public new DockedState DockedState { get; internal set; }
        public new Point FloatingLocation { get { return FloatingLocationValue; } set { base.FloatingLocation = value; } }

        internal Point FloatingLocationValue;
        internal UltraDockManager Owner;
        internal DockableControlPane SelectedPane;
        internal DockAreaWindow Window;
        internal Splitter Splitter;
        internal Form FloatingForm;

        /// <summary>Docks the area on a side of the host.</summary>
        public void Dock(DockedSide side)
        {
            DockedLocation = side == DockedSide.Left ? DockedLocation.DockedLeft : side == DockedSide.Right ? DockedLocation.DockedRight
                : side == DockedSide.Top ? DockedLocation.DockedTop : DockedLocation.DockedBottom;
            DockedState = DockedState.Docked;
            Owner?.LayoutPanes();
        }
    }

    public class DockAreasCollection : KeyedCollection<DockAreaPane>
    {
        private readonly UltraDockManager manager;

        internal DockAreasCollection(UltraDockManager manager) : base(a => a.Key)
        {
            this.manager = manager;
            AfterChange = manager.LayoutPanes;
        }

        internal override void OnAdded(DockAreaPane item) => item.Owner = manager;

        internal override void OnRemoved(DockAreaPane item)
        {
            item.Owner = null;
            item.Window?.Dispose();
            item.Splitter?.Dispose();
            item.FloatingForm?.Dispose();
        }
    }

    /// <summary>Every control pane of the manager.</summary>
    public class ControlPanesCollection
    {
        private readonly UltraDockManager manager;

        internal ControlPanesCollection(UltraDockManager manager)
        {
            this.manager = manager;
        }

        public IEnumerable<DockableControlPane> All => manager.DockAreas.List.SelectMany(a => a.ControlPanes()).ToArray();
        public int Count => All.Count();

        public void Remove(DockableControlPane pane)
        {
            pane.Parent?.Panes.Remove(pane);
        }
    }

    /// <summary>Holds a pane's control inside its tab.</summary>
    public class DockableWindow : Panel
    {
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>Where designer code puts the dockable windows; the manager shows them in its own areas, so it stays hidden.</summary>
    public class WindowDockingArea : Panel
    {
        public WindowDockingArea()
        {
            Visible = false;
        }

        public UltraDockManager Owner { get; set; }
    }

    /// <summary>A dock area on the form: a title with a close button over the tabs of its visible panes.</summary>
    internal class DockAreaWindow : Panel
    {
        internal readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
        internal readonly Label Title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };

        public DockAreaWindow(UltraDockManager owner)
        {
            var close = new Button { Text = "×", Dock = DockStyle.Right, Width = 22, FlatStyle = FlatStyle.Flat };
            close.FlatAppearance.BorderSize = 0;
            close.Click += (s, e) =>
            {
                if (Tabs.SelectedTab?.Tag is DockableControlPane pane) owner.OnCloseButton(pane);
            };
            var header = new Panel { Dock = DockStyle.Top, Height = 22 };
            header.Controls.Add(Title);
            header.Controls.Add(close);
            Controls.Add(Tabs);
            Controls.Add(header);
        }
    }

    /// <summary>Where the suite shows unpinned panes; panes here are always pinned, so it stays hidden.</summary>
    public class UnpinnedTabArea : Control
    {
        public UnpinnedTabArea()
        {
            Visible = false;
        }

        public UltraDockManager Owner { get; set; }
    }

    /// <summary>Where the suite slides out unpinned panes; panes here are always pinned, so it stays hidden.</summary>
    public class AutoHideControl : Control
    {
        public AutoHideControl()
        {
            Visible = false;
        }

        public UltraDockManager Owner { get; set; }
    }

    /// <summary>
    /// Docks the control of each pane on HostControl: every dock area is a side panel (or a floating
    /// window) with a splitter, a title with a close button, and one tab per visible pane.
    /// SaveAsBinary/LoadFromBinary write and read the areas' and panes' state (side, floating, size,
    /// selected tab, closed).
    /// </summary>
    [Serializable]
    public class UltraDockManager : Component, ISupportInitialize, ISerializable
    {
        private Control hostControl;
        private int updating;

        public UltraDockManager()
        {
            DockAreas = new DockAreasCollection(this);
            ControlPanes = new ControlPanesCollection(this);
        }

        public UltraDockManager(IContainer container) : this()
        {
            container.Add(this);
        }

        /// <summary>A manager read back from a saved layout; it shows nothing.</summary>
        protected UltraDockManager(SerializationInfo info, StreamingContext context) : this()
        {
            foreach (PaneState state in (PaneState[])info.GetValue("Areas", typeof(PaneState[])))
            {
                DockAreas.Add((DockAreaPane)state.ToPane(null));
            }
        }

        public DockAreasCollection DockAreas { get; }
        public ControlPanesCollection ControlPanes { get; }

        public Control HostControl
        {
            get { return hostControl; }
            set
            {
                hostControl = value;
                // Floating areas are shown once the host is.
                hostControl.VisibleChanged += (s, e) => LayoutPanes();
                LayoutPanes();
            }
        }

        public event PaneHiddenEventHandler PaneHidden;
        /// <summary>
        /// Only the area's close button raises AfterPaneButtonClick in this stub, since no pin or
        /// other pane button is drawn, unlike the suite, where its other pane buttons such as pin
        /// raise it too.
        /// </summary>
        public event PaneButtonEventHandler AfterPaneButtonClick;

        internal void OnPaneHidden(DockableControlPane pane) => PaneHidden?.Invoke(this, new PaneHiddenEventArgs(pane));

        internal void OnCloseButton(DockableControlPane pane)
        {
            pane.Close();
            AfterPaneButtonClick?.Invoke(this, new PaneButtonEventArgs(pane, PaneButton.Close));
        }

        public DockableControlPane PaneFromControl(Control control) => ControlPanes.All.FirstOrDefault(p => p.Control == control);

        public DockablePaneBase PaneFromKey(string key) => AllPanes(DockAreas.List).FirstOrDefault(p => p.Key == key);

        private static IEnumerable<DockablePaneBase> AllPanes(IEnumerable<DockablePaneBase> panes)
        {
            foreach (DockablePaneBase pane in panes)
            {
                yield return pane;
                if (pane is DockableGroupPane group)
                {
                    foreach (DockablePaneBase child in AllPanes(group.Panes.List)) yield return child;
                }
            }
        }

        public void BeginUpdate() => updating++;

        public void EndUpdate()
        {
            if (updating > 0) updating--;
            LayoutPanes();
        }

        public void SuspendLayout() => BeginUpdate();
        public void ResumeLayout() => EndUpdate();
        void ISupportInitialize.BeginInit() => BeginUpdate();
        void ISupportInitialize.EndInit() => EndUpdate();

        public void SaveAsBinary(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                new BinaryFormatter { AssemblyFormat = FormatterAssemblyStyle.Simple }.Serialize(stream, this);
            }
        }

        /// <summary>Takes over the saved state of the areas (by key, else by position) and of the control panes (by key).</summary>
        public void LoadFromBinary(string fileName)
        {
            UltraDockManager saved;
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                saved = (UltraDockManager)new BinaryFormatter { AssemblyFormat = FormatterAssemblyStyle.Simple }.Deserialize(stream);
            }
            BeginUpdate();
            for (int i = 0; i < saved.DockAreas.List.Count; i++)
            {
                DockAreaPane source = saved.DockAreas.List[i];
                DockAreaPane target = (source.Key != null ? DockAreas.Find(source.Key) : null) ?? (i < DockAreas.List.Count ? DockAreas.List[i] : null);
                if (target == null) continue;
                target.DockedLocation = source.DockedLocation;
                target.DockedState = source.DockedState;
                target.FloatingLocationValue = source.FloatingLocationValue;
                target.Size = source.Size;
            }
            var panes = ControlPanes.All.ToList();
            foreach (DockableControlPane source in saved.ControlPanes.All)
            {
                DockableControlPane target = panes.FirstOrDefault(p => p.Key != null && p.Key == source.Key);
                if (target == null) continue;
                target.SetClosed(source.Closed);
                target.Size = source.Size;
                if (source.IsSelectedTab && target.DockAreaPane != null) target.DockAreaPane.SelectedPane = target;
            }
            EndUpdate();
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Areas", DockAreas.List.Select(a => PaneState.Of(a)).ToArray());
        }

        /// <summary>Puts every dock area and its visible panes on the host.</summary>
        internal void LayoutPanes()
        {
            if (updating > 0 || hostControl == null) return;
            hostControl.SuspendLayout();
            foreach (DockAreaPane area in DockAreas.List) LayoutArea(area);
            // The areas dock inside the toolbars and status bar, and the host's filling control takes what is left.
            foreach (Control control in hostControl.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.Fill).ToList())
                hostControl.Controls.SetChildIndex(control, 0);
            hostControl.ResumeLayout();
        }

        private void LayoutArea(DockAreaPane area)
        {
            if (area.Window == null)
            {
                area.Window = new DockAreaWindow(this);
                area.Splitter = new Splitter();
                area.Splitter.SplitterMoved += (s, e) =>
                {
                    bool across = area.Window.Dock == DockStyle.Left || area.Window.Dock == DockStyle.Right;
                    area.Size = across ? new Size(area.Window.Width, area.Size.Height) : new Size(area.Size.Width, area.Window.Height);
                };
                area.Window.Tabs.SelectedIndexChanged += (s, e) =>
                {
                    var pane = area.Window.Tabs.SelectedTab?.Tag as DockableControlPane;
                    if (pane != null) area.SelectedPane = pane;
                    area.Window.Title.Text = pane?.Text ?? pane?.TextTab;
                };
            }
            DockAreaWindow window = area.Window;
            var visible = area.ControlPanes().Where(p => !p.Closed && p.Control != null).ToList();
            if (!visible.Contains(area.SelectedPane)) area.SelectedPane = visible.FirstOrDefault();

            // One tab per visible pane, each holding the pane's window with its control.
            TabControl tabs = window.Tabs;
            tabs.SuspendLayout();
            foreach (TabPage page in tabs.TabPages.Cast<TabPage>().ToList())
            {
                if (!visible.Contains(page.Tag)) { page.Controls.Clear(); tabs.TabPages.Remove(page); page.Dispose(); }
            }
            for (int i = 0; i < visible.Count; i++)
            {
                DockableControlPane pane = visible[i];
                TabPage page = tabs.TabPages.Cast<TabPage>().FirstOrDefault(p => p.Tag == pane);
                if (page == null)
                {
                    page = new TabPage { Tag = pane };
                    tabs.TabPages.Insert(Math.Min(i, tabs.TabPages.Count), page);
                }
                page.Text = pane.TextTab ?? pane.Text ?? pane.Key;
                pane.Window = pane.Control.Parent as DockableWindow ?? pane.Window ?? new DockableWindow { Owner = this };
                pane.Window.Dock = DockStyle.Fill;
                if (pane.Control.Parent != pane.Window) pane.Window.Controls.Add(pane.Control);
                pane.Control.Dock = DockStyle.Fill;
                pane.Control.Visible = true;
                if (pane.Window.Parent != page) page.Controls.Add(pane.Window);
            }
            if (area.SelectedPane != null) tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Tag == area.SelectedPane);
            window.Title.Text = area.SelectedPane?.Text ?? area.SelectedPane?.TextTab;
            tabs.ResumeLayout();

            bool floating = area.DockedState == DockedState.Floating;
            Size size = area.Size.IsEmpty ? new Size(200, 200) : area.Size;
            if (floating)
            {
                if (area.FloatingForm == null || area.FloatingForm.IsDisposed)
                {
                    area.FloatingForm = new Form { FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
                    area.FloatingForm.FormClosing += (s, e) =>
                    {
                        if (e.CloseReason != CloseReason.UserClosing) return;
                        e.Cancel = true;
                        foreach (DockableControlPane pane in area.ControlPanes().Where(p => !p.Closed).ToList()) OnCloseButton(pane);
                    };
                    area.FloatingForm.Move += (s, e) => area.FloatingLocationValue = area.FloatingForm.Location;
                }
                Form form = area.FloatingForm;
                form.Owner = hostControl.FindForm();
                form.Bounds = new Rectangle(area.FloatingLocationValue, size);
                window.Dock = DockStyle.Fill;
                window.Parent = form;
                area.Splitter.Parent = null;
                form.Text = window.Title.Text;
                form.Visible = visible.Count > 0 && hostControl.Visible;
                return;
            }
            area.FloatingForm?.Hide();
            DockStyle dock = area.DockedLocation == DockedLocation.DockedRight ? DockStyle.Right : area.DockedLocation == DockedLocation.DockedTop ? DockStyle.Top
                : area.DockedLocation == DockedLocation.DockedBottom ? DockStyle.Bottom : DockStyle.Left;
            window.Dock = dock;
            area.Splitter.Dock = dock;
            if (dock == DockStyle.Left || dock == DockStyle.Right) window.Width = size.Width;
            else window.Height = size.Height;
            window.Parent = hostControl;
            area.Splitter.Parent = hostControl;
            // The area docks before its splitter, and both before the host's filling control.
            hostControl.Controls.SetChildIndex(window, 0);
            hostControl.Controls.SetChildIndex(area.Splitter, 0);
            window.Visible = area.Splitter.Visible = visible.Count > 0;
        }
    }

    /// <summary>The saved state of a pane.</summary>
    [Serializable]
    internal class PaneState
    {
        public string Key;
        public int Kind;
        public string Text;
        public string TextTab;
        public bool Closed;
        public bool Selected;
        public Size Size;
        public Size FlyoutSize;
        public Rectangle OriginalControlBounds;
        public bool Pinned;
        public bool IsMdiChild;
        public ChildPaneStyle ChildPaneStyle;
        public DockedLocation DockedLocation;
        public DockedState DockedState;
        public Point FloatingLocation;
        public PaneState[] Panes;

        public static PaneState Of(DockablePaneBase pane)
        {
            var state = new PaneState { Key = pane.Key, Text = pane.Text, Size = pane.Size, Selected = pane.IsSelectedTab };
            if (pane is DockableControlPane control)
            {
                state.TextTab = control.TextTab;
                state.Closed = control.Closed;
                state.FlyoutSize = control.FlyoutSize;
                state.OriginalControlBounds = control.OriginalControlBounds;
                state.Pinned = control.Pinned;
                state.IsMdiChild = control.IsMdiChild;
                return state;
            }
            var group = (DockableGroupPane)pane;
            state.Kind = 1;
            state.ChildPaneStyle = group.ChildPaneStyle;
            state.Panes = group.Panes.List.Select(Of).ToArray();
            if (pane is DockAreaPane area)
            {
                state.Kind = 2;
                state.DockedLocation = area.DockedLocation;
                state.DockedState = area.DockedState;
                state.FloatingLocation = area.FloatingLocationValue;
            }
            return state;
        }

        public DockablePaneBase ToPane(DockAreaPane area)
        {
            if (Kind == 0)
            {
                var control = new DockableControlPane(Key, Text, null)
                {
                    TextTab = TextTab, Closed = Closed, Size = Size, FlyoutSize = FlyoutSize,
                    OriginalControlBounds = OriginalControlBounds, Pinned = Pinned, IsMdiChild = IsMdiChild,
                };
                if (Selected) area.SelectedPane = control;
                return control;
            }
            DockableGroupPane group = Kind == 2
                ? new DockAreaPane(DockedLocation, Key) { DockedState = DockedState, FloatingLocationValue = FloatingLocation }
                : new DockableGroupPane(Key);
            group.Text = Text;
            group.Size = Size;
            group.ChildPaneStyle = ChildPaneStyle;
            foreach (PaneState child in Panes)
            {
                group.Panes.Add(child.ToPane(area ?? (DockAreaPane)group));
            }
            return group;
        }
    }
}
