// Stand-in for the Infragistics UI suite: appearances, shared enums and value lists of Infragistics.Win.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum Alpha { Default, Opaque, Transparent, UseAlphaLevel }
    /// <summary>
    /// Only Default and None exist here, while Infragistics also defines the hatch patterns
    /// themselves as members.
    /// </summary>
    public enum BackHatchStyle { Default, None }
    /// <summary>
    /// Only Default and None exist here, while Infragistics also lists the gradient directions,
    /// such as vertical, horizontal and circular.
    /// </summary>
    public enum GradientStyle { Default, None }
    public enum DefaultableBoolean { Default, True, False }
    public enum DropDownStyle { Default, DropDown, DropDownList }
    public enum EditCheckStyle { Default, Check, Button }
    public enum UIElementButtonStyle { Default, Button, Office2013Button }
    public enum HAlign { Default, Left, Center, Right }
    public enum VAlign { Default, Top, Middle, Bottom }

    /// <summary>Look of a control, tool or row; the owner applies it to its WinForms counterpart.</summary>
    public class Appearance
    {
        private object image;
        private Color backColor;
        private Color foreColor;
        private HAlign imageHAlign;
        private VAlign imageVAlign;
        private string textHAlign;
        private string textVAlign;

        /// <summary>Raised when a property changes, so that its owner shows the change.</summary>
        internal event EventHandler Changed;

        public object Image { get { return image; } set { image = value; OnChanged(); } }
        public Color BackColor { get { return backColor; } set { backColor = value; OnChanged(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; OnChanged(); } }
        public HAlign ImageHAlign { get { return imageHAlign; } set { imageHAlign = value; OnChanged(); } }
        public VAlign ImageVAlign { get { return imageVAlign; } set { imageVAlign = value; OnChanged(); } }
        public string TextHAlignAsString { get { return textHAlign; } set { textHAlign = value; OnChanged(); } }
        public string TextVAlignAsString { get { return textVAlign; } set { textVAlign = value; OnChanged(); } }
        /// <summary>
        /// These four are only stored. Their setters raise no Changed, and ApplyTo never reads
        /// them, whereas in Infragistics alpha, hatch and gradient settings change how the element
        /// is drawn.
        /// </summary>
        public Alpha BorderAlpha { get; set; }
        public Alpha BackColorAlpha { get; set; }
        public BackHatchStyle BackHatchStyle { get; set; }
        public GradientStyle BackGradientStyle { get; set; }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Copies colours, image and alignment onto a WinForms control.</summary>
        internal void ApplyTo(Control control)
        {
            if (!backColor.IsEmpty && (backColor.A == 255 || control is Label || control is ButtonBase || control is Panel || control is GroupBox))
                control.BackColor = backColor;
            if (!foreColor.IsEmpty)
                control.ForeColor = foreColor;
            bool alignImage = imageHAlign != HAlign.Default || imageVAlign != VAlign.Default;
            bool alignText = textHAlign != null || textVAlign != null;
            ContentAlignment imageAlign = Align(imageHAlign.ToString(), imageVAlign.ToString());
            ContentAlignment textAlign = Align(textHAlign, textVAlign);
            if (control is ButtonBase button)
            {
                if (image != null) button.Image = image as Image;
                if (alignImage) button.ImageAlign = imageAlign;
                if (alignText) button.TextAlign = textAlign;
                if (image != null && button.TextImageRelation == TextImageRelation.Overlay) button.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            else if (control is Label label)
            {
                if (image != null) label.Image = image as Image;
                if (alignImage) label.ImageAlign = imageAlign;
                if (alignText) label.TextAlign = textAlign;
            }
        }

        private static ContentAlignment Align(string h, string v)
        {
            int column = h == "Right" ? 2 : h == "Center" ? 1 : 0;
            int row = v == "Top" ? 0 : v == "Bottom" ? 2 : 1;
            // ContentAlignment is 1 << (4 * row + column).
            return (ContentAlignment)(1 << (4 * row + column));
        }
    }

    /// <summary>A value with the text shown for it.</summary>
    public class ValueListItem
    {
        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText ?? dataValue?.ToString();
        }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }

        public override string ToString()
        {
            return DisplayText;
        }
    }

    public class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        private readonly List<ValueListItem> items = new List<ValueListItem>();

        internal event EventHandler Changed;

        public int Count => items.Count;
        public ValueListItem this[int index] => items[index];

        public ValueListItem Add(object dataValue)
        {
            return Add(dataValue, null);
        }

        public ValueListItem Add(object dataValue, string displayText)
        {
            var item = new ValueListItem(dataValue, displayText);
            items.Add(item);
            Changed?.Invoke(this, EventArgs.Empty);
            return item;
        }

        public void Clear()
        {
            items.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator<ValueListItem> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public class ValueList
    {
        public ValueListItemsCollection ValueListItems { get; } = new ValueListItemsCollection();
    }
}

namespace Infragistics.Shared
{
    /// <summary>Tells which object changed; Trigger is the change that started it.</summary>
    public class PropChangeInfo
    {
        private readonly PropChangeInfo trigger;

        public PropChangeInfo(object source, PropChangeInfo trigger = null)
        {
            Source = source;
            this.trigger = trigger;
        }

        public object Source { get; }
        public PropChangeInfo Trigger => trigger ?? this;
    }

    public delegate void SubObjectPropChangeEventHandler(PropChangeInfo propChange);

    /// <summary>A list of objects that can also be found by key.</summary>
    public class KeyedCollection<T> : IEnumerable<T> where T : class
    {
        private readonly List<T> list = new List<T>();
        private readonly Func<T, string> keyOf;

        internal KeyedCollection(Func<T, string> keyOf)
        {
            this.keyOf = keyOf;
        }

        /// <summary>Called before each lookup (to bring the list up to date) and after each change.</summary>
        internal Action BeforeRead;
        internal Action AfterChange;

        internal List<T> List => list;

        public int Count { get { BeforeRead?.Invoke(); return list.Count; } }

        public T this[int index] { get { BeforeRead?.Invoke(); return list[index]; } }

        public T this[string key]
        {
            get
            {
                BeforeRead?.Invoke();
                return Find(key) ?? throw new KeyNotFoundException("Key not found: " + key);
            }
        }

        public IEnumerable<T> All { get { BeforeRead?.Invoke(); return list.ToArray(); } }

        internal T Find(string key) => list.Find(x => keyOf(x) == key);

        public bool Exists(string key)
        {
            BeforeRead?.Invoke();
            return Find(key) != null;
        }

        public int IndexOf(string key)
        {
            BeforeRead?.Invoke();
            return list.FindIndex(x => keyOf(x) == key);
        }

        public virtual int Add(T item)
        {
            list.Add(item);
            OnAdded(item);
            AfterChange?.Invoke();
            return list.Count - 1;
        }

        public void AddRange(T[] items)
        {
            foreach (var item in items) Add(item);
        }

        public void Remove(T item)
        {
            if (list.Remove(item))
            {
                OnRemoved(item);
                AfterChange?.Invoke();
            }
        }

        public void Remove(string key)
        {
            Remove(Find(key));
        }

        public void RemoveAt(int index)
        {
            Remove(list[index]);
        }

        public void Clear()
        {
            foreach (var item in list.ToArray()) OnRemoved(item);
            list.Clear();
            AfterChange?.Invoke();
        }

        internal virtual void OnAdded(T item) { }
        internal virtual void OnRemoved(T item) { }

        public IEnumerator<T> GetEnumerator() => All.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
