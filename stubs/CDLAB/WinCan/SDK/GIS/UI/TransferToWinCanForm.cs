// Stand-in for the maker's SDK (CDLAB): the dialog that transfers a layer's shapes to the host, as a plain WinForms form over its model.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CDLAB.WinCan.SDK.GIS.UI.TansferTo
{
    public class TransferToWinCanModel
    {
        public bool IsSectionLayer { get; set; }
        public bool CanGenerateNodesFromSectionLayer { get; set; }
        public System.Collections.Generic.List<string> LayerFields { get; set; }
        public int ItemsToTransfer { get; set; }
        public int ItemsTransfered { get; set; }
        public bool CancelTransfer { get; set; }
    }

    public class TransferToWinCanFormCustomization
    {
        public string HeaderText { get; set; }
        public string OptionUpstream { get; set; }
        public string OptionDownstream { get; set; }
        public string ButtonTransfer { get; set; }
        public string ButtonCancel { get; set; }
        public Image ButtonTransferImage { get; set; }
        public Image ButtonCancelImage { get; set; }
        public string OptionTakeZFromField { get; set; }
        public string OptionTakeZFromShape { get; set; }
        public string OptionGenerateMissingNodes { get; set; }
        public string LabelShapeDirection { get; set; }
        public string LableSectionsReadyForTansfer { get; set; }
        public string LableNodesReadyForTansfer { get; set; }
        public string LabelNoZCoordinate { get; set; }
        public string LabelMarkShapeAsFixed { get; set; }
        public string DialogCancelTransferTitle { get; set; }
        public string DialogCancelTransferMessage { get; set; }
    }

    public class TransferToWinCanForm : Form
    {
        private readonly FlowLayoutPanel _panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(10) };
        private readonly RadioButton _upstream = new RadioButton { AutoSize = true };
        private readonly RadioButton _downstream = new RadioButton { AutoSize = true, Checked = true };
        private readonly RadioButton _zFromField = new RadioButton { AutoSize = true };
        private readonly RadioButton _zFromShape = new RadioButton { AutoSize = true, Checked = true };
        private readonly ComboBox _zField = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
        private readonly CheckBox _generateNodes = new CheckBox { AutoSize = true };
        private readonly CheckBox _markFixed = new CheckBox { AutoSize = true };
        private readonly Label _ready = new Label { AutoSize = true };
        private readonly ProgressBar _progress = new ProgressBar { Width = 360 };
        private readonly Button _transfer = new Button { AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Button _cancel = new Button { AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
        private readonly Timer _timer = new Timer { Interval = 200 };
        private TransferToWinCanFormCustomization _texts;
        private bool _running;

        public TransferToWinCanForm()
        {
            Size = new Size(420, 400);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Controls.Add(_panel);
            _transfer.Click += (s, e) =>
            {
                _running = true;
                _transfer.Enabled = false;
                _timer.Start();
                TransferPressed?.Invoke(this, EventArgs.Empty);
            };
            _cancel.Click += (s, e) => Close();
            _timer.Tick += (s, e) => ShowProgress();
            FormClosing += (s, e) =>
            {
                if (!_running)
                    return;
                if (MessageBox.Show(this, _texts?.DialogCancelTransferMessage, _texts?.DialogCancelTransferTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    CancelingTransfer?.Invoke(this, EventArgs.Empty);
                e.Cancel = true;
            };
        }

        public TransferToWinCanModel Model { get; } = new TransferToWinCanModel();

        public event EventHandler TransferPressed;
        public event EventHandler CancelingTransfer;

        /// <summary>Builds the dialog for the model with the given texts.</summary>
        public void PrapareControl(TransferToWinCanFormCustomization texts)
        {
            _texts = texts;
            Text = texts.HeaderText;
            _upstream.Text = texts.OptionUpstream;
            _downstream.Text = texts.OptionDownstream;
            _zFromField.Text = texts.OptionTakeZFromField;
            _zFromShape.Text = texts.OptionTakeZFromShape;
            _generateNodes.Text = texts.OptionGenerateMissingNodes;
            _markFixed.Text = texts.LabelMarkShapeAsFixed;
            _transfer.Text = texts.ButtonTransfer;
            _transfer.Image = texts.ButtonTransferImage;
            _cancel.Text = texts.ButtonCancel;
            _cancel.Image = texts.ButtonCancelImage;
            _ready.Text = string.Format(Model.IsSectionLayer ? texts.LableSectionsReadyForTansfer : texts.LableNodesReadyForTansfer, Model.ItemsToTransfer);
            _generateNodes.Enabled = Model.CanGenerateNodesFromSectionLayer;
            if (Model.LayerFields != null)
                _zField.Items.AddRange(Model.LayerFields.ToArray());
            _panel.Controls.Add(_ready);
            if (Model.IsSectionLayer)
            {
                _panel.Controls.Add(new Label { Text = texts.LabelShapeDirection, AutoSize = true });
                var direction = new FlowLayoutPanel { AutoSize = true };
                direction.Controls.Add(_downstream);
                direction.Controls.Add(_upstream);
                _panel.Controls.Add(direction);
                _panel.Controls.Add(_generateNodes);
            }
            _panel.Controls.Add(_zFromShape);
            _panel.Controls.Add(_zFromField);
            _panel.Controls.Add(_zField);
            _panel.Controls.Add(_markFixed);
            _panel.Controls.Add(_progress);
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.Add(_transfer);
            buttons.Controls.Add(_cancel);
            _panel.Controls.Add(buttons);
        }

        public void AddMissingZCoordinateMessage()
        {
            var label = new Label { Text = _texts?.LabelNoZCoordinate, AutoSize = true, ForeColor = Color.DarkRed };
            _panel.Controls.Add(label);
            _panel.Controls.SetChildIndex(label, 1);
        }

        public void TransferCompleted()
        {
            _running = false;
            _timer.Stop();
            ShowProgress();
            Close();
        }

        private void ShowProgress()
        {
            _progress.Maximum = Math.Max(1, Model.ItemsToTransfer);
            _progress.Value = Math.Min(_progress.Maximum, Model.ItemsTransfered);
        }
    }
}
