/*
 * Drives a dialog that links a vector layer to an external table, typically a .dbf loaded through
 * GisDataLinker. It shows one or two rows, each pairing a layer column with an external column.
 * The rows are seeded with SUPP_REF and ASSET_REF where those names exist. OK packs the rows into
 * a LinkedDataMapping and stores it under the layer caption; Cancel only closes. A layer that
 * already has a link reopens its source and previous choices instead of prompting for a file.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CDLAB.Core;
using Microsoft.Win32;
using TatukGIS.NDK;
using WinCan.WPF;
using PeldeVex.Features.LinkData;

namespace PeldeVex.Forms.LinkData
{
    internal class LinkDataViewModel : NotifyBase
    {
        private const string CLASS_NAME = "PeldeVex.Forms.LinkData.LinkDataViewModel";
        private const string SUPP_REF = "SUPP_REF";
        private const string ASSET_REF = "ASSET_REF";
        public ObservableCollection<ShapeFieldItem> LinkedFields { get; } = new ObservableCollection<ShapeFieldItem>();

        private readonly TGIS_LayerVector _layer;

        private readonly GisDataLinker _gisDataLinker;

        private string _selectedPath = string.Empty;

        public LinkDataViewModel(TGIS_LayerVector layer, GisDataLinker gisDataLinker)
        {
            _layer = layer;
            _gisDataLinker = gisDataLinker;
            // A null result means no mapping exists for this caption yet, so the file dialog opens
            // directly from the constructor.
            var linkedFields = gisDataLinker.GetLink(_layer.Caption);
            if (linkedFields is null)
            {
                SelectFileToLink();
            }
            else
            {
                SelectedPath = gisDataLinker.GetSource(_layer.Caption);
                if (!string.IsNullOrEmpty(SelectedPath))
                {
                    ParseExternalColumns();
                    // The reload drops the stored mapping, so it is linked again and its choices
                    // are shown in place of the default name matches.
                    gisDataLinker.LinkFields(_layer.Caption, linkedFields);
                    // Restoring indexes 0 and 1 relies on ParseExternalColumns having just added
                    // both rows.
                    LinkedFields[0].SelectedLayerField = linkedFields.PrimaryField;
                    LinkedFields[0].SelectedLinkedField = linkedFields.LinkedField;
                    LinkedFields[1].SelectedLayerField = linkedFields.AdditionalPrimaryField;
                    LinkedFields[1].SelectedLinkedField = linkedFields.LinkedAdditionalField;
                }
            }
        }

        private void SelectFileToLink()
        {
            var path = System.IO.Path.GetDirectoryName(_layer.Path);
            var openFileDialog = new OpenFileDialog
            {
                InitialDirectory = path,
                Filter = "Shape Data (*.dbf)|*.dbf|All files (*.*)|*.*",
                Title = Translation.Txt(CLASS_NAME, "SelectShapeData", "Select shape data")
            };
            // ShowDialog returns bool?; only an explicit false returns early, leaving SelectedPath
            // and the rows unchanged.
            if (openFileDialog.ShowDialog() is false)
                return;

            SelectedPath = openFileDialog.FileName;
            ParseExternalColumns();
        }

        private void ParseExternalColumns()
        {
            // The rows are rebuilt after every load, so earlier selections are lost; row 0 seeds
            // from SUPP_REF and row 1 from ASSET_REF.
            LinkedFields.Clear();

            _gisDataLinker.LoadDataFromFile(_layer, SelectedPath);
            var linkedData = _gisDataLinker.GetLinkedData(_layer.Caption);

            LinkedFields.Add(new ShapeFieldItem(_layer.Fields, linkedData, SUPP_REF));
            LinkedFields.Add(new ShapeFieldItem(_layer.Fields, linkedData, ASSET_REF));
            // Two rows now exist, so the icon binding is refreshed to the delete image.
            OnPropertyChanged("AddDeleteImageSource");
        }

        public ICommand SelectPathCommand => new RelayCommand(SelectFileToLink);
        public ICommand OkCommand => new RelayCommand<Window>(DoOkCommand);

        public ICommand AddDeleteCommand => new RelayCommand(DoAddDeleteFieldCommand);

        private void DoAddDeleteFieldCommand()
        {
            // With two rows the button drops the ASSET_REF row. With fewer, it reloads the file
            // and appends an ASSET_REF row, so the count toggles between 1 and 2.
            if (LinkedFields.Count > 1)
            {
                LinkedFields.RemoveAt(LinkedFields.Count - 1);
            }
            else
            {
                _gisDataLinker.LoadDataFromFile(_layer, SelectedPath);
                DataTable linkedData = _gisDataLinker.GetLinkedData(_layer.Caption);
                LinkedFields.Add(new ShapeFieldItem(_layer.Fields, _gisDataLinker.GetLinkedData(_layer.Caption), ASSET_REF));
            }

            OnPropertyChanged("AddDeleteImageSource");
        }

        private void DoOkCommand(Window window)
        {
            string supFieldExt = string.Empty;
            string assetFieldExt = string.Empty;

            string supField = string.Empty;
            string assetField = string.Empty;
            // Missing rows leave empty strings, so the mapping always receives four values. Row 0
            // supplies the first pair and row 1 the second, with layer fields passed before
            // external ones.
            if (LinkedFields.Count > 0)
            {
                supFieldExt = LinkedFields[0].SelectedLayerField;
                supField = LinkedFields[0].SelectedLinkedField;
            }
            if (LinkedFields.Count > 1)
            {
                assetFieldExt = LinkedFields[1].SelectedLayerField;
                assetField = LinkedFields[1].SelectedLinkedField;
            }
            var linkedFields = new LinkedDataMapping(supFieldExt, assetFieldExt, supField, assetField);

            // Replaces any mapping stored for this caption; the window closes only after linking
            // succeeds.
            _gisDataLinker.LinkFields(_layer.Caption, linkedFields);

            window.Close();
        }

        public ICommand CancelCommand => new RelayCommand<Window>(DoCancelCommande);
        private void DoCancelCommande(Window window) => window.Close();

        public string SelectedPath
        {
            get => _selectedPath;
            // Notifies on every assignment, even when the value is unchanged.
            set
            {
                _selectedPath = value;
                OnPropertyChanged(nameof(SelectedPath));
            }
        }

        public ImageSource AddDeleteImageSource
        {
            get
            {
                // Two or more rows show the delete icon, matching the removal branch of
                // DoAddDeleteFieldCommand; each read creates a new BitmapImage.
                if (LinkedFields?.Count > 1)
                    return new BitmapImage(new System.Uri("/ValvaRia.WPF;component/Resources/Images/general-delete-16x16.png", System.UriKind.Relative));

                return new BitmapImage(new System.Uri("/ValvaRia.WPF;component/Resources/Images/general-add-16x16.png", System.UriKind.Relative));
            }
        }
    }

}
