// Stand-in for the Infragistics UI suite: the toolbar and ribbon tools, each shown as a menu item by the toolbars manager.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Imitates the Infragistics toolbar tools by showing each tool instance as a WinForms
    /// ToolStrip item, whereas the real toolbars manager draws its tools on its own toolbars and
    /// ribbon. Each instance registers its item with the root tool of its key in the manager's
    /// Tools. Setting a shared property calls RefreshItems, which updates all of those items, so
    /// instances of one key show the same caption, state and value.
    /// </summary>
    public enum RibbonToolSize { Default, ImageOnly, Normal, Large }
    public enum DropDownArrowStyle { Default, Standard, Segmented }

    public class AppearancesHolder
    {
        private Appearance appearance;
        private readonly Action changed;

        internal AppearancesHolder(Action changed)
        {
            this.changed = changed;
        }

        public Appearance Appearance
        {
            get
            {
                if (appearance == null)
                {
                    appearance = new Appearance();
                    appearance.Changed += OnChanged;
                }
                return appearance;
            }
            set
            {
                if (appearance != null) appearance.Changed -= OnChanged;
                appearance = value;
                if (appearance != null) appearance.Changed += OnChanged;
                changed();
            }
        }

        private void OnChanged(object sender, EventArgs e) => changed();
    }

    /// <summary>Properties shared by every instance of a tool (all tools with the same key).</summary>
    public class SharedProps
    {
        private readonly ToolBase tool;
        private string caption;
        private string toolTipText;
        private bool enabled = true;
        private bool visible = true;

        internal SharedProps(ToolBase tool)
        {
            this.tool = tool;
            AppearancesSmall = new AppearancesHolder(tool.RefreshItems);
            AppearancesLarge = new AppearancesHolder(tool.RefreshItems);
        }

        public string Caption { get { return caption; } set { caption = value; tool.RefreshItems(); } }
        public string ToolTipText { get { return toolTipText; } set { toolTipText = value; tool.RefreshItems(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; tool.RefreshItems(); } }
        public bool Visible { get { return visible; } set { visible = value; tool.RefreshItems(); } }
        public object Tag { get; set; }
        public AppearancesHolder AppearancesSmall { get; }
        public AppearancesHolder AppearancesLarge { get; }
    }

    /// <summary>Properties of one instance of a tool.</summary>
    public class InstanceProps
    {
        private readonly ToolBase tool;
        private string caption;

        internal InstanceProps(ToolBase tool)
        {
            this.tool = tool;
        }

        /// <summary>Shown instead of the shared caption when set.</summary>
        public string Caption { get { return caption; } set { caption = value; tool.RefreshItems(); } }
        /// <summary>
        /// These two sizes and ButtonGroup are only stored here: no ribbon is drawn, so they change
        /// nothing, unlike the real ribbon, where they set how the tool is laid out.
        /// </summary>
        public RibbonToolSize MinimumSizeOnRibbon { get; set; }
        public RibbonToolSize PreferredSizeOnRibbon { get; set; }
        public string ButtonGroup { get; set; }
    }

    /// <summary>
    /// A tool. Instances with the same key (in the manager's Tools and in groups, toolbars or popup menus)
    /// share one root tool: its SharedProps, check state and value.
    /// </summary>
    public abstract class ToolBase
    {
        private readonly SharedProps sharedProps;
        internal readonly List<ToolStripItem> Items = new List<ToolStripItem>();
        internal UltraToolbarsManager Manager;

        protected ToolBase(string key)
        {
            Key = key;
            sharedProps = new SharedProps(this);
            InstanceProps = new InstanceProps(this);
        }

        public string Key { get; }
        public SharedProps SharedProps => Root.sharedProps;
        public SharedProps SharedPropsInternal => SharedProps;
        public InstanceProps InstanceProps { get; }
        public bool Disposed { get; internal set; }

        /// <summary>The tool of this key in the manager's Tools, or this tool while it has none.</summary>
        internal ToolBase Root => Manager?.Tools.Find(Key) ?? this;

        /// <summary>Child tools shown under this one (popup menus).</summary>
        internal virtual IEnumerable<ToolBase> Children => Enumerable.Empty<ToolBase>();

        internal string DisplayCaption => InstanceProps.Caption ?? SharedProps.Caption ?? Key;

        /// <summary>Makes the menu item for this instance and binds it to the root tool.</summary>
        internal ToolStripItem MakeItem()
        {
            ToolStripItem item = CreateItem();
            item.Tag = this;
            Root.Items.Add(item);
            UpdateItem(item);
            return item;
        }

        internal abstract ToolStripItem CreateItem();

        /// <summary>Shows the tool's current state on one of its menu items.</summary>
        internal virtual void UpdateItem(ToolStripItem item)
        {
            SharedProps props = SharedProps;
            item.Text = DisplayCaption;
            item.ToolTipText = props.ToolTipText;
            item.Enabled = props.Enabled;
            item.Available = props.Visible;
            // A menu item has one image size, so the small image is used and the large one only
            // when there is no small one; the real manager picks the image that matches the size
            // at which the tool is shown.
            item.Image = (props.AppearancesSmall.Appearance.Image ?? props.AppearancesLarge.Appearance.Image) as Image;
        }

        /// <summary>Updates the menu items of every instance of this tool.</summary>
        internal void RefreshItems()
        {
            foreach (ToolStripItem item in Root.Items.ToArray())
            {
                ((ToolBase)item.Tag).UpdateItem(item);
            }
        }

        internal void RaiseClick(ListToolItem listToolItem = null)
        {
            Root.Manager?.OnToolClick(this, listToolItem);
        }
    }

    public class ToolsCollection : KeyedCollection<ToolBase>
    {
        internal ToolsCollection() : base(t => t.Key) { }
    }

    public class RootToolsCollection : ToolsCollection
    {
        private readonly UltraToolbarsManager manager;

        internal RootToolsCollection(UltraToolbarsManager manager)
        {
            this.manager = manager;
        }

        /// <summary>A tool that a group brought in is replaced by one added here under its key.</summary>
        public override int Add(ToolBase item)
        {
            ToolBase existing = Find(item.Key);
            if (existing != null)
            {
                if (!manager.IsFromGroup(existing)) throw new ArgumentException("A tool with this key exists: " + item.Key);
                List.Remove(existing);
            }
            return base.Add(item);
        }

        internal override void OnAdded(ToolBase item)
        {
            item.Manager = manager;
            item.Disposed = false;
        }

        /// <summary>A tool removed here leaves every tab, group, toolbar and popup menu too.</summary>
        internal override void OnRemoved(ToolBase item)
        {
            item.Disposed = true;
            manager.RemoveInstances(item.Key);
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key) { }

        internal override ToolStripItem CreateItem()
        {
            var item = new ToolStripMenuItem();
            item.Click += (s, e) => RaiseClick();
            return item;
        }
    }

    public class OptionSet
    {
        public OptionSet(string key)
        {
            Key = key;
        }

        public string Key { get; }
        public bool AllowAllUp { get; set; } = true;
    }

    public class OptionSetCollection : KeyedCollection<OptionSet>
    {
        internal OptionSetCollection() : base(o => o.Key) { }
    }

    /// <summary>A checkable tool; tools of one OptionSet exclude each other.</summary>
    public class StateButtonTool : ToolBase
    {
        private bool isChecked;
        private OptionSet optionSet;
        private string optionSetKey;

        public StateButtonTool(string key) : base(key) { }

        public StateButtonTool(string key, string optionSetKey) : base(key)
        {
            this.optionSetKey = optionSetKey;
        }

        private StateButtonTool RootState => Root as StateButtonTool ?? this;

        public OptionSet OptionSet
        {
            get
            {
                StateButtonTool root = RootState;
                if (root.optionSet == null && root.optionSetKey != null && root.Manager != null && root.Manager.OptionSets.Exists(root.optionSetKey))
                    return root.Manager.OptionSets[root.optionSetKey];
                return root.optionSet;
            }
            set
            {
                optionSet = value;
                optionSetKey = value?.Key;
            }
        }

        /// <summary>Setting a new state raises the manager's ToolClick, as a click does.</summary>
        public bool Checked
        {
            get { return RootState.isChecked; }
            set
            {
                if (SetChecked(value)) RaiseClick();
            }
        }

        /// <summary>Sets the state without raising ToolClick.</summary>
        public void InitializeChecked(bool value)
        {
            SetChecked(value);
        }

        private bool SetChecked(bool value)
        {
            StateButtonTool root = RootState;
            if (root.isChecked == value) return false;
            root.isChecked = value;
            OptionSet set = OptionSet;
            if (value && set != null && root.Manager != null)
            {
                foreach (StateButtonTool other in root.Manager.Tools.List.OfType<StateButtonTool>())
                {
                    if (other != root && other.OptionSet?.Key == set.Key) other.SetChecked(false);
                }
            }
            RefreshItems();
            return true;
        }

        internal override ToolStripItem CreateItem()
        {
            var item = new ToolStripMenuItem();
            item.Click += (s, e) =>
            {
                OptionSet set = OptionSet;
                if (!(Checked && set != null && !set.AllowAllUp)) Checked = !Checked;
            };
            return item;
        }

        internal override void UpdateItem(ToolStripItem item)
        {
            base.UpdateItem(item);
            ((ToolStripMenuItem)item).Checked = Checked;
        }
    }

    /// <summary>A submenu of tools; with the segmented arrow style its own entry can be clicked too.</summary>
    public class PopupMenuTool : ToolBase
    {
        private bool isChecked;
        private DropDownArrowStyle dropDownArrowStyle;

        public PopupMenuTool(string key) : base(key)
        {
            Tools = new ToolsCollection { AfterChange = () => Root.Manager?.Invalidate() };
        }

        private PopupMenuTool RootPopup => Root as PopupMenuTool ?? this;

        public ToolsCollection Tools { get; }
        public DropDownArrowStyle DropDownArrowStyle { get { return RootPopup.dropDownArrowStyle; } set { RootPopup.dropDownArrowStyle = value; } }

        internal override IEnumerable<ToolBase> Children => Tools.List;

        /// <summary>The tools of this instance, or else those of the tool in the manager's Tools.</summary>
        private List<ToolBase> Shown => Tools.List.Count > 0 ? Tools.List : RootPopup.Tools.List;

        /// <summary>Sets the check mark shown on the tool.</summary>
        public void InitializeChecked(bool value)
        {
            RootPopup.isChecked = value;
            RefreshItems();
        }

        internal override ToolStripItem CreateItem()
        {
            var item = new ToolStripMenuItem();
            List<ToolBase> shown = Shown;
            // Segmented style is imitated by putting the tool's own clickable entry and a
            // separator at the top of its drop-down, rather than by splitting the button into a
            // clickable part and an arrow as the real tool does.
            if (shown.Count == 0 || DropDownArrowStyle == DropDownArrowStyle.Segmented)
            {
                var own = item;
                if (shown.Count > 0)
                {
                    own = new ToolStripMenuItem(DisplayCaption);
                    item.DropDownItems.Add(own);
                    item.DropDownItems.Add(new ToolStripSeparator());
                }
                own.Click += (s, e) => RaiseClick();
            }
            foreach (ToolBase tool in shown)
            {
                item.DropDownItems.Add(tool.MakeItem());
            }
            return item;
        }

        internal override void UpdateItem(ToolStripItem item)
        {
            base.UpdateItem(item);
            ((ToolStripMenuItem)item).Checked = RootPopup.isChecked;
        }
    }

    /// <summary>A drop-down list of values; choosing one raises the manager's ToolValueChanged.</summary>
    public class ComboBoxTool : ToolBase
    {
        private object value;
        private ValueList valueList;

        public ComboBoxTool(string key) : base(key) { }

        private ComboBoxTool RootCombo => Root as ComboBoxTool ?? this;

        public ValueList ValueList
        {
            get
            {
                ComboBoxTool root = RootCombo;
                if (root.valueList == null)
                {
                    root.valueList = new ValueList();
                    root.valueList.ValueListItems.Changed += (s, e) => root.RefreshItems();
                }
                return root.valueList;
            }
        }

        public DropDownStyle DropDownStyle { get; set; }

        public object Value
        {
            get { return RootCombo.value; }
            set
            {
                ComboBoxTool root = RootCombo;
                if (Equals(root.value, value)) return;
                root.value = value;
                RefreshItems();
                root.Manager?.OnToolValueChanged(this);
            }
        }

        public int SelectedIndex
        {
            get
            {
                ValueListItemsCollection items = ValueList.ValueListItems;
                for (int i = 0; i < items.Count; i++)
                {
                    if (Equals(items[i].DataValue, Value)) return i;
                }
                return -1;
            }
            set { Value = value < 0 ? null : ValueList.ValueListItems[value].DataValue; }
        }

        /// <summary>A menu item with the caption, holding the box with the list.</summary>
        internal override ToolStripItem CreateItem()
        {
            // The combo box sits inside the drop-down of a plain menu item rather than on a
            // toolbar, and UpdateItem appends the current value to that item's caption.
            var combo = new ToolStripComboBox();
            combo.SelectedIndexChanged += (s, e) =>
            {
                if (combo.Tag != null && combo.SelectedIndex >= 0) Value = ((ValueListItem)combo.SelectedItem).DataValue;
            };
            var item = new ToolStripMenuItem();
            item.DropDownItems.Add(combo);
            return item;
        }

        /// <summary>Refills the box from the value list; its Tag is null meanwhile, so that the refill sets no value.</summary>
        internal override void UpdateItem(ToolStripItem item)
        {
            base.UpdateItem(item);
            var combo = (ToolStripComboBox)((ToolStripMenuItem)item).DropDownItems[0];
            combo.Tag = null;
            combo.DropDownStyle = DropDownStyle == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            combo.Items.Clear();
            combo.Items.AddRange(ValueList.ValueListItems.ToArray());
            combo.SelectedIndex = SelectedIndex;
            if (SelectedIndex < 0 && Value != null && combo.DropDownStyle == ComboBoxStyle.DropDown) combo.Text = Value.ToString();
            combo.Tag = this;
            if (Value != null) item.Text += ": " + Value;
        }
    }

    public class LabelTool : ToolBase
    {
        public LabelTool(string key) : base(key) { }

        internal override ToolStripItem CreateItem() => new ToolStripLabel();
    }

    /// <summary>A text box; typing raises the manager's ToolValueChanged.</summary>
    public class TextBoxTool : ToolBase
    {
        private string text = "";

        public TextBoxTool(string key) : base(key) { }

        public string Text
        {
            get { return ((TextBoxTool)Root).text; }
            set
            {
                var root = (TextBoxTool)Root;
                if (root.text == (value ?? "")) return;
                root.text = value ?? "";
                RefreshItems();
                root.Manager?.OnToolValueChanged(this);
            }
        }

        internal override ToolStripItem CreateItem()
        {
            var item = new ToolStripTextBox();
            item.TextChanged += (s, e) => Text = item.Text;
            return item;
        }

        internal override void UpdateItem(ToolStripItem item)
        {
            SharedProps props = SharedProps;
            item.ToolTipText = props.ToolTipText ?? DisplayCaption;
            item.Enabled = props.Enabled;
            item.Available = props.Visible;
            if (item.Text != Text) item.Text = Text;
        }
    }

    public class ListToolItem
    {
        public ListToolItem(string key, string text)
        {
            Key = key;
            Text = text;
        }

        public string Key { get; }
        public string Text { get; set; }
    }

    public class ListToolItemsCollection : KeyedCollection<ListToolItem>
    {
        internal ListToolItemsCollection() : base(i => i.Key) { }

        public ListToolItem Add(string key, string text)
        {
            var item = new ListToolItem(key, text);
            Add(item);
            return item;
        }
    }

    /// <summary>A list of entries (such as recent files); clicking one raises ToolClick with it.</summary>
    public class ListTool : ToolBase
    {
        private ListToolItemsCollection listToolItems;

        public ListTool(string key) : base(key) { }

        public ListToolItemsCollection ListToolItems
        {
            get
            {
                var root = (ListTool)Root;
                if (root.listToolItems == null)
                    root.listToolItems = new ListToolItemsCollection { AfterChange = root.RefreshItems };
                return root.listToolItems;
            }
        }

        public int MaxItemsToDisplay { get; set; } = 10;

        internal override ToolStripItem CreateItem() => new ToolStripMenuItem();

        internal override void UpdateItem(ToolStripItem item)
        {
            base.UpdateItem(item);
            var menu = (ToolStripMenuItem)item;
            menu.DropDownItems.Clear();
            foreach (ListToolItem listItem in ListToolItems.List.Take(MaxItemsToDisplay))
            {
                var entry = new ToolStripMenuItem(listItem.Text);
                entry.Click += (s, e) => RaiseClick(listItem);
                menu.DropDownItems.Add(entry);
            }
            menu.Enabled = menu.Enabled && menu.DropDownItems.Count > 0;
        }
    }

    public class ToolEventArgs : EventArgs
    {
        public ToolEventArgs(ToolBase tool)
        {
            Tool = tool;
        }

        public ToolBase Tool { get; }
    }

    public class ToolClickEventArgs : ToolEventArgs
    {
        public ToolClickEventArgs(ToolBase tool, ListToolItem listToolItem) : base(tool)
        {
            ListToolItem = listToolItem;
        }

        public ListToolItem ListToolItem { get; }
    }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);

    public class AfterRibbonCustomizationDialogClosedEventArgs : EventArgs
    {
        public AfterRibbonCustomizationDialogClosedEventArgs(DialogResult dialogResult) { DialogResult = dialogResult; }
        public DialogResult DialogResult { get; }
    }

    public delegate void AfterRibbonCustomizationDialogClosedEventHandler(object sender, AfterRibbonCustomizationDialogClosedEventArgs e);
}
