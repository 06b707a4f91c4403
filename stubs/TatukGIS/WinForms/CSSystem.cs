// Stand-in for the TatukGIS GIS engine: the coordinate-system dialog (pick an EPSG code, type a code or WKT, or load a .prj file).
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TatukGIS.NDK
{
    public delegate void TGIS_HelpEvent(object _sender, string _name);
}

namespace TatukGIS.NDK.WinForms
{
    public class TGIS_ControlCSSystem : Form
    {
        private readonly ComboBox FInput = new ComboBox { Location = new Point(8, 28), Width = 384, DropDownStyle = ComboBoxStyle.DropDown };
        private readonly Label FDescription = new Label { Location = new Point(8, 60), Size = new Size(384, 56) };

        public TGIS_ControlCSSystem()
        {
            Text = "Coordinate system";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(400, 190);
            var label = new Label { Text = "EPSG code or WKT:", Location = new Point(8, 8), AutoSize = true };
            var load = new Button { Text = "Load .prj...", Location = new Point(8, 156), Width = 90 };
            var ok = new Button { Text = "OK", Location = new Point(236, 156) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(317, 156) };
            foreach (var kv in TGIS_CSFactory.EPSGTable.OrderBy(k => k.Key))
                FInput.Items.Add(kv.Key.ToString());
            FInput.TextChanged += (s, e) => FDescription.Text = describe(FInput.Text);
            load.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = "WKT (*.prj;*.wkt)|*.prj;*.wkt|*.*|*.*" })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        FInput.Text = File.ReadAllText(dialog.FileName).Trim();
            };
            ok.Click += (s, e) =>
            {
                try
                {
                    CS = parse(FInput.Text);
                    DialogResult = DialogResult.OK;
                }
                catch (EGIS_Exception ex)
                {
                    FDescription.Text = ex.Message;
                }
            };
            Controls.AddRange(new Control[] { label, FInput, FDescription, load, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public TGIS_CSCoordinateSystem CS { get; private set; }

        public DialogResult Execute(TGIS_CSCoordinateSystem _cs)
        {
            return Execute(_cs, null);
        }

        // Opens on _cs; OK leaves the chosen system in CS.
        public DialogResult Execute(TGIS_CSCoordinateSystem _cs, TGIS_HelpEvent _help)
        {
            CS = _cs;
            FInput.Text = _cs == null || _cs is TGIS_CSUnknownCoordinateSystem ? string.Empty : _cs.EPSG > 0 ? _cs.EPSG.ToString() : _cs.FullWKT;
            return ShowDialog(Owner);
        }

        private static TGIS_CSCoordinateSystem parse(string _text)
        {
            _text = _text.Trim();
            if (_text.StartsWith("EPSG:", StringComparison.OrdinalIgnoreCase))
                _text = _text.Substring(5);
            return int.TryParse(_text, out int epsg) ? TGIS_CSFactory.ByEPSG(epsg) : TGIS_CSFactory.ByWKT(_text);
        }

        private static string describe(string _text)
        {
            try
            {
                return parse(_text).FriendlyName;
            }
            catch (EGIS_Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
