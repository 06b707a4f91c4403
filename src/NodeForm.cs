using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CDLAB.Core;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;
using PeldeVex.Integration.VX;

namespace PeldeVex
{
    /// <summary>
    /// Entry form for a node: its name, the attribute controls of a node template
    /// (&lt;MiraculiXForm&gt; file) and its coordinates. A template control named "MCDxxx" edits
    /// the node field "OBJ_xxx".
    /// </summary>
    public class NodeForm : Form
    {
        private const string CLASS_NAME = "WinCanMapVX.NodeForm";

        public TextBox tbName;
        public GroupBox gbControls;
        public NumericUpDown tbX;
        public NumericUpDown tbY;
        public NumericUpDown tbZ;

        /// <summary>
        /// The key of the node being placed, if it already exists in VX.
        /// </summary>
        public string originalNodeName = string.Empty;

        /// <summary>
        /// Id of the existing VX node the entry is for; empty for a new node.
        /// </summary>
        public Guid nodeId = Guid.Empty;

        private GroupBox gbName;
        private GroupBox gbCoords;
        private Button btnOk;
        private Button btnCancel;
        private string _msgAskOverwrite = "Do you want to overwrite the existing node?";
        private string _msgNodenameRequired = "Node name is required";

        public NodeForm()
        {
            InitializeComponent();
        }

        public WinCan_Settings Settings { get; set; }

        public VxLayersHandler VxLayers { get; set; }

        public TGIS_LayerVector NodeLayer { get; set; }

        /// <summary>
        /// When set, the typed name is looked up among the VX nodes before the form closes.
        /// </summary>
        public VxConnector GisData { get; set; }

        private void InitializeComponent()
        {
            tbName = new TextBox { Location = new Point(10, 20), Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            gbName = new GroupBox { Text = "Name", Dock = DockStyle.Top, Height = 52 };
            gbName.Controls.Add(tbName);
            gbControls = new GroupBox { Text = "Attributes", Dock = DockStyle.Fill };
            tbX = CreateCoordinateBox(20);
            tbY = CreateCoordinateBox(46);
            tbZ = CreateCoordinateBox(72);
            gbCoords = new GroupBox { Text = "Coords", Dock = DockStyle.Bottom, Height = 104 };
            gbCoords.Controls.AddRange(new Control[]
            {
                new Label { Text = "X", Location = new Point(10, 23), AutoSize = true },
                new Label { Text = "Y", Location = new Point(10, 49), AutoSize = true },
                new Label { Text = "Z", Location = new Point(10, 75), AutoSize = true },
                tbX, tbY, tbZ
            });
            btnOk = new Button { Text = "Ok", Size = new Size(75, 23), Anchor = AnchorStyles.Right | AnchorStyles.Top };
            btnCancel = new Button { Text = "Cancel", Size = new Size(75, 23), Anchor = AnchorStyles.Right | AnchorStyles.Top, DialogResult = DialogResult.Cancel };
            var panButtons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            panButtons.Controls.AddRange(new Control[] { btnOk, btnCancel });
            btnOk.Click += BtnOk_Click;
            Controls.Add(gbControls);
            Controls.Add(gbName);
            Controls.Add(gbCoords);
            Controls.Add(panButtons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(400, 600);
            Layout += (s, e) =>
            {
                tbName.Width = gbName.ClientSize.Width - 20;
                btnCancel.Location = new Point(panButtons.ClientSize.Width - 85, 6);
                btnOk.Location = new Point(panButtons.ClientSize.Width - 166, 6);
            };
            StartPosition = FormStartPosition.CenterParent;
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            Text = Translation.Txt(CLASS_NAME, "Title", "Manhole Entry");
        }

        private static NumericUpDown CreateCoordinateBox(int top)
        {
            return new NumericUpDown
            {
                Location = new Point(40, top),
                Size = new Size(200, 20),
                DecimalPlaces = 3,
                Minimum = decimal.MinValue,
                Maximum = decimal.MaxValue
            };
        }

        /// <summary>
        /// Reads the template: the form's size, title, captions and messages, then its labels,
        /// text boxes and combo boxes, placed at their x/y in the attributes box.
        /// </summary>
        public void LoadControls(string templatePath)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(templatePath);

            var props = doc.SelectSingleNode("/MiraculiXForm/formproperties");
            if (props != null)
            {
                ClientSize = new Size(ReadInt(props, "sizex", ClientSize.Width), ReadInt(props, "sizey", ClientSize.Height));
                Text = ReadText(props, "text", Text);
                _msgAskOverwrite = ReadText(props, "msgAskOverwrite", _msgAskOverwrite);
                _msgNodenameRequired = ReadText(props, "msgNodenameRequired", _msgNodenameRequired);
                gbName.Text = ReadText(props, "NameGroupCaption", gbName.Text);
                gbControls.Text = ReadText(props, "AttributesGroupCaption", gbControls.Text);
                gbCoords.Text = ReadText(props, "CoordsGroupCaption", gbCoords.Text);
                btnOk.Text = ReadText(props, "OkText", btnOk.Text);
                btnCancel.Text = ReadText(props, "CancelText", btnCancel.Text);
            }

            gbControls.Controls.Clear();
            var controls = doc.SelectSingleNode("/MiraculiXForm/controls");
            if (controls == null)
                return;

            foreach (XmlNode node in controls.ChildNodes)
            {
                Control control;
                switch (node.Name)
                {
                    case "label":
                        control = new Label { AutoSize = true };
                        break;
                    case "textbox":
                        control = new TextBox();
                        break;
                    case "combobox":
                        var combo = new ComboBox();
                        foreach (XmlNode item in node.SelectNodes("items/item"))
                            combo.Items.Add(item.InnerText);
                        control = combo;
                        break;
                    default:
                        continue;
                }

                control.Location = new Point(ReadInt(node, "x", 0), ReadInt(node, "y", 0));
                if (!(control is Label))
                {
                    control.Size = new Size(ReadInt(node, "w", 100), ReadInt(node, "h", 20));
                    control.Name = FieldName(ReadText(node, "miraculxname", string.Empty));
                }
                control.Text = ReadText(node, "text", string.Empty);
                gbControls.Controls.Add(control);
            }
        }

        /// <summary>
        /// Puts the given field values into the template controls of the same name.
        /// </summary>
        public void UpdateNodeTemplateFields(Dictionary<string, object> values)
        {
            foreach (Control control in gbControls.Controls)
            {
                if (!(control is Label) && values.TryGetValue(control.Name, out object value))
                    control.Text = value?.ToString() ?? string.Empty;
            }
        }

        /// <summary>
        /// The node's key (OBJ_Key), its place from the coordinate boxes (OBJ_Shape_WKT) and the value of every
        /// template control, by field name.
        /// </summary>
        public Dictionary<string, object> GetNodeFields()
        {
            var fields = new Dictionary<string, object>();
            fields["OBJ_Key"] = tbName.Text;
            fields["OBJ_Shape_WKT"] = string.Format(System.Globalization.CultureInfo.InvariantCulture, "POINT Z ({0} {1} {2})", tbX.Value, tbY.Value, tbZ.Value);
            foreach (Control control in gbControls.Controls)
            {
                if (!(control is Label) && control.Name != string.Empty)
                    fields[control.Name] = control.Text;
            }
            return fields;
        }

        /// <summary>
        /// A name is required. A name that belongs to another existing VX node is taken over
        /// only after the user agrees to overwrite that node.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(tbName.Text))
            {
                MessageBox.Show(this, _msgNodenameRequired);
                return;
            }

            if (GisData != null)
            {
                var existing = GisData.GetObjectByKey(tbName.Text, EntityType.Node) as Node;
                if (existing != null && tbName.Text != originalNodeName &&
                    MessageBox.Show(this, _msgAskOverwrite, Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                nodeId = existing?.Id ?? Guid.Empty;
            }

            DialogResult = DialogResult.OK;
        }

        private static string FieldName(string templateName)
        {
            return templateName.StartsWith("MCD") ? "OBJ_" + templateName.Substring(3) : templateName;
        }

        private static string ReadText(XmlNode node, string name, string defaultValue)
        {
            return node.SelectSingleNode(name)?.InnerText ?? defaultValue;
        }

        private static int ReadInt(XmlNode node, string name, int defaultValue)
        {
            return int.TryParse(node.SelectSingleNode(name)?.InnerText, out int value) ? value : defaultValue;
        }
    }
}
