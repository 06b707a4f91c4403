// Stand-in for the maker's SDK (CDLAB): the inspection filter and the date-range selector of the network panel as plain WinForms controls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CDLAB.WinCan.SDK.GIS.Visualisation;

namespace CDLAB.WinCan.SDK.GIS.Visualisation
{
    /// <summary>Which inspections of a section are shown.</summary>
    public enum FilterOptions
    {
        All,
        MostRecent,
        MostRecentAndCompleted,
        Completed,
        Abandoned
    }
}

namespace CDLAB.WinCan.SDK.GIS.UI
{
    public class InspectionFilter : UserControl
    {
        private readonly Label _caption = new Label { Dock = DockStyle.Top, Height = 18 };
        private readonly ComboBox _options = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Dictionary<FilterOptions, string> _texts = Enum.GetValues(typeof(FilterOptions)).Cast<FilterOptions>().ToDictionary(o => o, o => o.ToString());

        public InspectionFilter()
        {
            Controls.Add(_options);
            Controls.Add(_caption);
        }

        public string Caption { get => _caption.Text; set => _caption.Text = value; }

        /// <summary>The text shown for an option.</summary>
        public string this[FilterOptions option] { get => _texts[option]; set => _texts[option] = value; }

        /// <summary>Lists the options with their current texts, keeping the choice.</summary>
        public void RefreshList()
        {
            var selected = Math.Max(0, _options.SelectedIndex);
            _options.Items.Clear();
            _options.Items.AddRange(_texts.OrderBy(t => t.Key).Select(t => (object)t.Value).ToArray());
            _options.SelectedIndex = selected;
        }
    }

    public class DateRangeSelector : UserControl
    {
        private readonly Label _label = new Label { Dock = DockStyle.Top, Height = 18 };
        private readonly DateTimePicker _from = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 105, ShowCheckBox = true, Checked = false };
        private readonly DateTimePicker _to = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 105, ShowCheckBox = true, Checked = false };

        public DateRangeSelector()
        {
            var row = new FlowLayoutPanel { Dock = DockStyle.Fill };
            row.Controls.Add(_from);
            row.Controls.Add(_to);
            Controls.Add(row);
            Controls.Add(_label);
        }

        public void SetLabel(string text) => _label.Text = text;
    }
}
