using System.Drawing;
using System.Windows.Forms;
using CDLAB.Core;

namespace PeldeVex
{
    /// <summary>
    /// Lets the user choose how the start manhole is drawn: as a point, circle, rectangle or
    /// polygon. DrawMode is the viewer mode and SelectedTool the ribbon key of that choice.
    /// </summary>
    public class DrawToolSelectionForm : Form
    {
        private const string CLASS_NAME = "WinCanMapVX.DrawToolSelectionForm";
        private readonly RadioButton[] _options;

        public DrawToolSelectionForm()
        {
            _options = new[]
            {
                CreateOption("DRAW_POINT", ExtendedViewerMode.gisDrawPointDirect, Translation.Txt(CLASS_NAME, "rbPoint", "Point"), 0),
                CreateOption("DRAW_CIRCLE", ExtendedViewerMode.gisDrawCircleCenter, Translation.Txt(CLASS_NAME, "rbCircle", "Circle"), 1),
                CreateOption("DRAW_RECTANGLE", ExtendedViewerMode.gisDrawRectangle, Translation.Txt(CLASS_NAME, "rbRectangle", "Rectangle"), 2),
                CreateOption("DRAW_POLYGON", ExtendedViewerMode.gisDrawPolygon, Translation.Txt(CLASS_NAME, "rbPolygon", "Polygon"), 3)
            };
            _options[0].Checked = true;

            var gbTools = new GroupBox { Text = Translation.Txt(CLASS_NAME, "gbTools", "Draw manhole as"), Location = new Point(12, 12), Size = new Size(228, 130) };
            gbTools.Controls.AddRange(_options);
            var btnOk = new Button { Text = Translation.Txt(CLASS_NAME, "btnOk", "OK"), Location = new Point(84, 150), Size = new Size(75, 23), DialogResult = DialogResult.OK };
            var btnCancel = new Button { Text = Translation.Txt(CLASS_NAME, "btnCancel", "Cancel"), Location = new Point(165, 150), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { gbTools, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(252, 185);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            Text = Translation.Txt(CLASS_NAME, "Title", "Place start manhole");
        }

        public ExtendedViewerMode DrawMode => (ExtendedViewerMode)SelectedOption.Tag;

        public string SelectedTool => SelectedOption.Name;

        private RadioButton SelectedOption => System.Array.Find(_options, o => o.Checked);

        private static RadioButton CreateOption(string toolKey, ExtendedViewerMode mode, string text, int index)
        {
            return new RadioButton { Name = toolKey, Tag = mode, Text = text, Location = new Point(12, 22 + index * 25), AutoSize = true };
        }
    }
}
