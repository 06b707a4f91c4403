/*
 * One row of the link editor, with two column lists: one from the layer's fields, the other from
 * the external table, each with its own selected entry. The constructor fills both lists. It
 * preselects fieldToLink in a list only where a column of exactly that name exists; otherwise that
 * selection stays empty.
 */
using System.Collections.ObjectModel;
using System.Data;
using TatukGIS.NDK;
using TatukGIS.RTL;
using WinCan.WPF;

namespace PeldeVex.Forms.LinkData
{
    public class ShapeFieldItem : NotifyBase
    {
        public ObservableCollection<string> LinkedColumns { get; } = new ObservableCollection<string>();
        private string _selectedLinkedField = string.Empty;
        public string SelectedLinkedField
        {
            get => _selectedLinkedField;
            set
            {
                _selectedLinkedField = value;
                OnPropertyChanged("SelectedLinkedField");
            }
        }

        public ObservableCollection<string> LayerColumns { get; } = new ObservableCollection<string>();
        private string _selectedLayerField = string.Empty;
        public string SelectedLayerField
        {
            get => _selectedLayerField;
            set
            {
                _selectedLayerField = value;
                OnPropertyChanged("SelectedLayerField");
            }
        }

        public ShapeFieldItem(TObjectList<TGIS_FieldInfo> layerFields, DataTable toLinkDataTable, string fieldToLink)
        {
            foreach (TGIS_FieldInfo item in (System.Collections.Generic.List<TGIS_FieldInfo>)layerFields)
            {
                LayerColumns.Add(item.Name);
                // String equality here is ordinal and case-sensitive, so a differently cased
                // column name is not preselected.
                if (item.Name == fieldToLink)
                {
                    // Writing the backing field skips per-column notifications; the two
                    // OnPropertyChanged calls after the loops announce both seeded values once.
                    _selectedLayerField = fieldToLink;
                }
            }
            foreach (DataColumn item in toLinkDataTable.Columns)
            {
                LinkedColumns.Add(item.ColumnName);
                if (item.ColumnName == fieldToLink)
                {
                    _selectedLinkedField = fieldToLink;
                }
            }

            OnPropertyChanged(nameof(SelectedLayerField));
            OnPropertyChanged(nameof(SelectedLinkedField));
        }
    }
}
