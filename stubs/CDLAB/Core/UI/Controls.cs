// Stand-in for the maker's SDK (CDLAB): the SDK's button (a WinForms Button with a role and a tooltip), grid columns with a disable-able button cell, and the XML attribute writer.
using System;
using System.Drawing;
using System.Security;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Appearance = Infragistics.Win.Appearance;

namespace CDLAB.Core.UI
{
    /// <summary>
    /// ButtonBase keeps its own ImageAlign and Appearance values and mirrors them onto the WinForms
    /// button, mapping left and right alignment to the middle-left and middle-right positions, any
    /// other value to centre, and copying the Appearance image to Image. Tooltip texts live in a
    /// private ToolTip that is disposed with the button. The disable-button column uses
    /// DataGridViewDisableButtonCell as its template; the cell keeps Enabled through Clone and
    /// greys an image value when Enabled is false. XMLMessage joins escaped attributes and wraps
    /// them, the children and the escaped content in a tag unless the tag is empty.
    /// </summary>
    public class ButtonBase : Button
    {
        private readonly ToolTip toolTip = new ToolTip();
        private Appearance appearance;
        private HAlign imageAlign;

        public enum FunctionType
        {
            Accept, Action, Apply, CANCEL, Cancel, Close, OK, Ok, PrimaryCommitButton, Save, SecondaryCancelButton,
            StandardButton_Cancel, StandardButton_Ok
        }

        public FunctionType Function { get; set; }

        public new HAlign ImageAlign
        {
            get => imageAlign;
            set
            {
                imageAlign = value;
                base.ImageAlign = value == HAlign.Left ? ContentAlignment.MiddleLeft : value == HAlign.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleCenter;
            }
        }

        public Size ImageSize { get; set; }

        public Appearance Appearance
        {
            get => appearance;
            set
            {
                appearance = value;
                Image = value?.Image as Image;
            }
        }

        public string TooltipTitle
        {
            get => toolTip.ToolTipTitle;
            set => toolTip.ToolTipTitle = value;
        }

        public string TooltipText
        {
            get => toolTip.GetToolTip(this);
            set => toolTip.SetToolTip(this, value);
        }

        public void SetTooltip(string text) => TooltipText = text;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    public class AdvancedTextBoxColumn : DataGridViewTextBoxColumn
    {
        public EventHandler ButtonClickHandler { get; set; }
    }
}

namespace CDLAB.Net.UI
{
    public class ButtonBase : CDLAB.Core.UI.ButtonBase
    {
        public bool UseAppStyling { get; set; }

        public DefaultableBoolean UseOsThemes { get; set; }
    }
}

namespace CDLAB.Core.UI.DataGridViewExtensions
{
    public class DataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        public DataGridViewDisableButtonColumn()
        {
            CellTemplate = new CDLAB.WinCan.CommonBase.DataGridViewButtonCellExtension.DataGridViewDisableButtonCell();
        }
    }
}

namespace CDLAB.WinCan.CommonBase.DataGridViewButtonCellExtension
{
    /// A button cell that can be disabled; an image value is drawn on the button.
    public class DataGridViewDisableButtonCell : DataGridViewButtonCell
    {
        public bool Enabled { get; set; } = true;

        public override object Clone()
        {
            var cell = (DataGridViewDisableButtonCell)base.Clone();
            cell.Enabled = Enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (!(value is Image image))
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, null, string.Empty, errorText, cellStyle, advancedBorderStyle, paintParts);
            var x = cellBounds.X + (cellBounds.Width - image.Width) / 2;
            var y = cellBounds.Y + (cellBounds.Height - image.Height) / 2;
            if (Enabled)
            {
                graphics.DrawImage(image, x, y, image.Width, image.Height);
            }
            else
            {
                ControlPaint.DrawImageDisabled(graphics, image, x, y, cellStyle.BackColor);
            }
        }
    }
}

namespace CDLAB.Core.UI.Dialogs
{
    /// Builds a piece of an XML message: attributes, or a tag with its attributes.
    public class XMLMessage
    {
        private readonly StringBuilder text = new StringBuilder();

        public static XMLMessage ForAttribute() => new XMLMessage();

        public static XMLMessage ForTagAttributes(string tag, string content, XMLMessage children, params XMLMessage[] attributes)
        {
            var message = new XMLMessage();
            var attributeText = string.Concat(Array.ConvertAll(attributes, a => a.ToString()));
            if (string.IsNullOrEmpty(tag))
            {
                message.text.Append(attributeText).Append(children).Append(SecurityElement.Escape(content));
            }
            else
            {
                message.text.Append('<').Append(tag).Append(attributeText).Append('>').Append(children).Append(SecurityElement.Escape(content)).Append("</").Append(tag).Append('>');
            }

            return message;
        }

        public XMLMessage WriteAttribute(string name, object value)
        {
            text.Append(' ').Append(name).Append("=\"").Append(SecurityElement.Escape(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture))).Append('"');
            return this;
        }

        public override string ToString() => text.ToString();
    }
}
