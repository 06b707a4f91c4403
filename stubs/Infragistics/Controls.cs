// Stand-in for the Infragistics UI suite: labels, buttons, panels, group boxes, the drop-down button with its popup, the editors, the status bar and the ribbon customization provider, each over its WinForms control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win
{
    /// <summary>Keeps a control showing its Appearance, also when the appearance changes later.</summary>
    internal sealed class AppearanceBinding
    {
        private readonly Control control;
        private Appearance appearance;

        public AppearanceBinding(Control control)
        {
            this.control = control;
        }

        public Appearance Appearance
        {
            get
            {
                if (appearance == null) Appearance = new Appearance();
                return appearance;
            }
            set
            {
                if (appearance != null) appearance.Changed -= OnChanged;
                appearance = value;
                if (appearance != null)
                {
                    appearance.Changed += OnChanged;
                    appearance.ApplyTo(control);
                }
            }
        }

        private void OnChanged(object sender, EventArgs e) => appearance.ApplyTo(control);
    }
}

namespace Infragistics.Win.Misc
{
    public class UltraLabel : Label
    {
        private readonly AppearanceBinding appearance;

        public UltraLabel()
        {
            appearance = new AppearanceBinding(this);
        }

        public Appearance Appearance { get { return appearance.Appearance; } set { appearance.Appearance = value; } }
    }

    public class UltraButton : Button
    {
        private readonly AppearanceBinding appearance;

        public UltraButton()
        {
            appearance = new AppearanceBinding(this);
            UseVisualStyleBackColor = true;
        }

        public Appearance Appearance { get { return appearance.Appearance; } set { appearance.Appearance = value; } }
    }

    public class UltraGroupBox : GroupBox, ISupportInitialize
    {
        private readonly AppearanceBinding appearance;

        public UltraGroupBox()
        {
            appearance = new AppearanceBinding(this);
        }

        public Appearance Appearance { get { return appearance.Appearance; } set { appearance.Appearance = value; } }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A panel whose children go into its ClientArea.</summary>
    public class UltraPanel : Panel
    {
        public UltraPanel()
        {
            ClientArea = new Panel { Dock = DockStyle.Fill };
            Controls.Add(ClientArea);
        }

        public Panel ClientArea { get; }
    }

    /// <summary>Shows its PopupControl in a drop-down under a control.</summary>
    public class UltraPopupControlContainer : Component
    {
        private ToolStripDropDown dropDown;

        public UltraPopupControlContainer() { }

        public UltraPopupControlContainer(IContainer container)
        {
            container.Add(this);
        }

        public Control PopupControl { get; set; }

        public void Show(Control owner)
        {
            if (PopupControl == null) return;
            if (dropDown == null)
            {
                dropDown = new ToolStripDropDown { Padding = Padding.Empty };
                dropDown.Items.Add(new ToolStripControlHost(PopupControl) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = PopupControl.Size });
            }
            dropDown.Show(owner, new Point(0, owner.Height));
        }

        public void Close()
        {
            dropDown?.Close();
        }
    }

    /// <summary>A button with a drop-down arrow on its right: the arrow shows PopupItem, the rest raises Click.</summary>
    public class UltraDropDownButton : Button
    {
        private const int ArrowWidth = 16;
        private readonly AppearanceBinding appearance;
        private bool onArrow;

        public UltraDropDownButton()
        {
            appearance = new AppearanceBinding(this);
            UseVisualStyleBackColor = true;
            Padding = new Padding(0, 0, ArrowWidth, 0);
        }

        public Appearance Appearance { get { return appearance.Appearance; } set { appearance.Appearance = value; } }
        public UltraPopupControlContainer PopupItem { get; set; }
        /// <summary>
        /// ImageSize and UseOsThemes are only stored in this stub and nothing reads them, so they
        /// leave the button's drawing unchanged, unlike the suite, where ImageSize sets the size of
        /// the button's image and UseOsThemes chooses whether the operating system theme draws the
        /// button.
        /// </summary>
        public Size ImageSize { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        public void CloseUp()
        {
            PopupItem?.Close();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            onArrow = e.X >= Width - ArrowWidth;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (onArrow)
            {
                onArrow = false;
                PopupItem?.Show(this);
                return;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = Width - ArrowWidth;
            int y = Height / 2;
            e.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
            e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x + 4, y - 2), new Point(x + 12, y - 2), new Point(x + 8, y + 2) });
        }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>A check box; with Style Button it is a toggle button.</summary>
    public class UltraCheckEditor : CheckBox, ISupportInitialize
    {
        private readonly AppearanceBinding appearance;
        private EditCheckStyle style;

        public UltraCheckEditor()
        {
            appearance = new AppearanceBinding(this);
        }

        public new Appearance Appearance { get { return appearance.Appearance; } set { appearance.Appearance = value; } }

        public EditCheckStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                base.Appearance = value == EditCheckStyle.Button ? System.Windows.Forms.Appearance.Button : System.Windows.Forms.Appearance.Normal;
            }
        }

        /// <summary>
        /// ButtonStyle, UseFlatMode and UseOsThemes are only stored in this stub and never read, so
        /// the check box looks the same whatever they hold, unlike the suite, where they change how
        /// the editor is drawn.
        /// </summary>
        public UIElementButtonStyle ButtonStyle { get; set; }
        public DefaultableBoolean UseFlatMode { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A combo box whose items are ValueListItems (value and shown text).</summary>
    public class UltraComboEditor : ComboBox, ISupportInitialize
    {
        public UltraComboEditor()
        {
            Items = new ValueListItemsCollection();
            Items.Changed += (s, e) =>
            {
                object selected = base.SelectedItem;
                base.Items.Clear();
                base.Items.AddRange(Items.ToArray());
                if (selected != null && base.Items.Contains(selected)) base.SelectedItem = selected;
            };
        }

        public new ValueListItemsCollection Items { get; }

        public new ValueListItem SelectedItem
        {
            get { return base.SelectedItem as ValueListItem; }
            set { base.SelectedItem = value; }
        }

        /// <summary>Each value of the list becomes an item showing its text.</summary>
        public new object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Items.Clear();
                if (value is System.Collections.IEnumerable values)
                {
                    foreach (object item in values) Items.Add(item);
                }
            }
        }

        private object dataSource;

        public new DropDownStyle DropDownStyle
        {
            get { return base.DropDownStyle == ComboBoxStyle.DropDownList ? DropDownStyle.DropDownList : DropDownStyle.DropDown; }
            set { base.DropDownStyle = value == DropDownStyle.DropDown ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }

        public event EventHandler SelectionChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectionChanged?.Invoke(this, e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        public ScrollBars Scrollbars { get { return ScrollBars; } set { ScrollBars = value; } }

        public void BeginUpdate() => SuspendLayout();
        public void EndUpdate() => ResumeLayout();

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace Infragistics.Win.UltraWinStatusBar
{
    /// <summary>A panel of the status bar, found by Key.</summary>
    public class UltraStatusPanel : ToolStripStatusLabel
    {
        public UltraStatusPanel() { }

        public UltraStatusPanel(string key)
        {
            Key = key;
        }

        public string Key { get; set; }
    }

    public class StatusPanelsCollection : KeyedCollection<UltraStatusPanel>
    {
        private readonly UltraStatusBar bar;

        internal StatusPanelsCollection(UltraStatusBar bar) : base(p => p.Key)
        {
            this.bar = bar;
        }

        internal override void OnAdded(UltraStatusPanel item) => bar.Items.Add(item);
        internal override void OnRemoved(UltraStatusPanel item) => bar.Items.Remove(item);
    }

    public class UltraStatusBar : StatusStrip, ISupportInitialize
    {
        public UltraStatusBar()
        {
            Panels = new StatusPanelsCollection(this);
        }

        public StatusPanelsCollection Panels { get; }

        void ISupportInitialize.BeginInit() => SuspendLayout();
        void ISupportInitialize.EndInit() => ResumeLayout();
    }
}

namespace Infragistics.Win.SupportDialogs.RibbonCustomizationProvider
{
    /// <summary>Would let the user customize the ribbon; the menu shown here has nothing to customize, so it does nothing.</summary>
    public class UltraRibbonCustomizationProvider : Component
    {
        public UltraRibbonCustomizationProvider() { }

        public UltraRibbonCustomizationProvider(IContainer container)
        {
            container.Add(this);
        }

        public bool AllowQATCustomization { get; set; }
        public bool AllowRibbonCustomization { get; set; }
        public UltraWinToolbars.UltraToolbarsManager ToolbarsManager { get; set; }
        /// <summary>
        /// Nothing in this stub raises AfterRibbonCustomizationDialogClosed, since no dialog is
        /// ever opened, unlike the suite, which raises it when the customization dialog closes.
        /// </summary>
        public event UltraWinToolbars.AfterRibbonCustomizationDialogClosedEventHandler AfterRibbonCustomizationDialogClosed;
    }
}
