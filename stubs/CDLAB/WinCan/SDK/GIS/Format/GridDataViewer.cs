// Stand-in for the maker's SDK (CDLAB): a plain WinForms grid of the host's records of one layer, with the shape buttons the map reacts to.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS.Model;

namespace CDLAB.WinCan.SDK.GIS.Format
{
    public class GridDataViewerTranslations
    {
        public string LayerLabel { get; set; }
        public string ShowLabel { get; set; }
        public string ShowAllOption { get; set; }
        public string WithShapeOption { get; set; }
        public string WithoutShapeOption { get; set; }
        public string WithErrorOption { get; set; }
        public string WithWarningOption { get; set; }
        public string ShowAllColumns { get; set; }
        public string CenterOnShapeButton { get; set; }
        public string FlashShapeButton { get; set; }
        public string ZoomToShapeButton { get; set; }
        public string FilterSelectionButton { get; set; }
        public string ShowInVxButton { get; set; }
        public string SelectRowFirstMessage { get; set; }
        public string SectionLayerName { get; set; }
        public string NodeLayerName { get; set; }
        public string NodePartsLayerName { get; set; }
        public string InspectionsLayerName { get; set; }
        public string ObservationsLayerName { get; set; }
        public string NodeInspectionsLayerName { get; set; }
        public string NodeObservationsLayerName { get; set; }
        public string RemediationLayerName { get; set; }
        public string WorkOrdersLayerName { get; set; }
        public string ValidationFlagsInvalidBendData { get; set; }
        public string ValidationFlagsInvalidCoordinates { get; set; }
        public string ValidationFlagsInvalidHeight { get; set; }
        public string ValidationFlagsInvalidLength { get; set; }
        public string ValidationFlagsInvalidSize1 { get; set; }
        public string ValidationFlagsLateralInvalidConnectionAngle { get; set; }
        public string ValidationFlagsLateralMissingSectionReference { get; set; }
        public string ValidationFlagsLateralMissingStartDirection { get; set; }
        public string ValidationFlagsLateralMissingStartObservation { get; set; }
        public string ValidationFlagsMissingCoordinates { get; set; }
        public string ValidationFlagsMissingZCoordinage { get; set; }
        public string ValidationFlagsPassedValidation { get; set; }
        public string ValidationFlagsShape3dgsMeasurement { get; set; }
        public string ValidationFlagsShapeFromCalculation { get; set; }
        public string ValidationFlagsShapeFromExtenalSource { get; set; }
        public string ValidationFlagsShapeModifiedManualy { get; set; }
    }

    public class GridDataViewer : UserControl
    {
        private readonly VxConnector _provider;
        private readonly GridDataViewerTranslations _texts;
        private readonly ComboBox _layers = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
        private readonly ComboBox _show = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly CheckBox _showSelected = new CheckBox { AutoSize = true };
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        private List<IGisObject> _rows = new List<IGisObject>();
        private List<IGisObject> _only;

        public GridDataViewer(VxConnector provider, GridDataViewerTranslations translations)
        {
            _provider = provider;
            _texts = translations;
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            bar.Controls.Add(new Label { Text = translations.LayerLabel, AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            bar.Controls.Add(_layers);
            bar.Controls.Add(new Label { Text = translations.ShowLabel, AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            bar.Controls.Add(_show);
            _showSelected.Text = translations.FilterSelectionButton;
            bar.Controls.Add(_showSelected);
            bar.Controls.Add(Button(translations.CenterOnShapeButton, () => OnCenterOnShapeClick));
            bar.Controls.Add(Button(translations.FlashShapeButton, () => OnFlashShapeClick));
            bar.Controls.Add(Button(translations.ZoomToShapeButton, () => OnZoomToShapeClick));
            Controls.Add(_grid);
            Controls.Add(bar);
            foreach (var layer in Layers())
                _layers.Items.Add(layer.Key);
            _show.Items.AddRange(new object[] { translations.ShowAllOption ?? "", translations.WithShapeOption ?? "", translations.WithoutShapeOption ?? "" });
            _show.SelectedIndex = 0;
            _layers.SelectedIndexChanged += (s, e) => { _only = null; Fill(); };
            _show.SelectedIndexChanged += (s, e) => Fill();
            _showSelected.CheckedChanged += (s, e) =>
            {
                if (_showSelected.Checked)
                    OnShowSelectedClick?.Invoke(this, EventArgs.Empty);
                else
                {
                    _only = null;
                    Fill();
                }
            };
        }

        public event EventHandler<IGisObject> OnCenterOnShapeClick;
        public event EventHandler<IGisObject> OnFlashShapeClick;
        public event EventHandler<IGisObject> OnZoomToShapeClick;
        public event EventHandler OnShowSelectedClick;

        public bool ShowSelected => _showSelected.Checked;

        /// <summary>Shows the records of the map layer <paramref name="layerName"/> (WinCan_Sections, WinCan_Manholes, ...).</summary>
        public void ShowLayer(string layerName)
        {
            var caption = Layers().FirstOrDefault(l => layerName.EndsWith(l.Value.Item1, StringComparison.OrdinalIgnoreCase)).Key;
            if (caption != null)
                _layers.SelectedItem = caption;
        }

        public void ShowObjects(List<IGisObject> objects)
        {
            _only = objects;
            Fill();
        }

        private Dictionary<string, Tuple<string, EntityType>> Layers() => new Dictionary<string, Tuple<string, EntityType>>
        {
            [_texts.SectionLayerName ?? "Sections"] = Tuple.Create("_Sections", EntityType.Section),
            [_texts.NodeLayerName ?? "Nodes"] = Tuple.Create("_Manholes", EntityType.Node),
            [_texts.InspectionsLayerName ?? "Inspections"] = Tuple.Create("_Inspections", EntityType.Inspection),
            [_texts.ObservationsLayerName ?? "Observations"] = Tuple.Create("_Observations", EntityType.Observation),
            [_texts.NodeInspectionsLayerName ?? "Node Inspections"] = Tuple.Create("_Manhole_Inspections", EntityType.NodeInspection),
            [_texts.NodeObservationsLayerName ?? "Node Observations"] = Tuple.Create("_Manhole_Observations", EntityType.NodeObservation),
            [_texts.WorkOrdersLayerName ?? "Work Orders"] = Tuple.Create("Work Order", EntityType.Geoarea)
        };

        private void Fill()
        {
            if (_layers.SelectedItem == null)
                return;
            var type = Layers()[(string)_layers.SelectedItem].Item2;
            _rows = (_only ?? _provider.GetGisObjects(type).ToList()).Where(o => o.EntityType == type)
                .Where(o => _show.SelectedIndex == 0 || (_show.SelectedIndex == 1) == (o.ShapeWKT != null)).ToList();
            _grid.Columns.Clear();
            _grid.Rows.Clear();
            var fields = _provider.LayerFieldsPovider.SectionShapeFields;
            switch (type)
            {
                case EntityType.Node: fields = _provider.LayerFieldsPovider.NodeShapeFields; break;
                case EntityType.Inspection: fields = _provider.LayerFieldsPovider.InspectionShapeFields; break;
                case EntityType.Observation: fields = _provider.LayerFieldsPovider.ObservationShapeFields; break;
                case EntityType.NodeInspection: fields = _provider.LayerFieldsPovider.NodeInspectionShapeFields; break;
                case EntityType.NodeObservation: fields = _provider.LayerFieldsPovider.NodeObservationShapeFields; break;
                case EntityType.Geoarea: fields = _provider.LayerFieldsPovider.GeoareaShapeFields; break;
            }
            foreach (var f in fields)
                _grid.Columns.Add(f.Key, f.Key);
            foreach (var o in _rows)
                _grid.Rows.Add(fields.Select(f => o.GetValue(f)).ToArray());
        }

        private Button Button(string text, Func<EventHandler<IGisObject>> handler)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) =>
            {
                var row = _grid.CurrentRow?.Index ?? -1;
                if (row < 0 || row >= _rows.Count)
                {
                    MessageBox.Show(_texts.SelectRowFirstMessage);
                    return;
                }
                handler()?.Invoke(this, _rows[row]);
            };
            return button;
        }
    }
}
