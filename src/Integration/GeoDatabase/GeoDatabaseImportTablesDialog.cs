/*
 * Shows a modal list of geodatabase tables where the user edits the imported layer name, picks a
 * target .ttkls file and ticks which tables to import. SelectTablesToImport builds the dialog,
 * binds the caller's list to the grid and returns how the dialog closed. Grid edits go into the
 * bound objects, and so do path choices, so the caller reads its own list afterwards. Clicking a
 * Path cell opens a file chooser. The select-all button flips one shared flag and writes it to
 * every row.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CDLAB.Core;

namespace PeldeVex.Integration.GeoDatabase
{
    public partial class GeoDatabaseImportTablesDialog : Form
    {
        private const string CLASS_NAME = "WinCanMapVX.Integration.GeoDatabase.GeoDatabaseImportTablesDialog";
        private IReadOnlyList<GeoDatabaseTableToImport> model;
        private bool _selectAll;

        private GeoDatabaseImportTablesDialog()
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // In the designer, the translation lookups are skipped and the designer's texts stay.
            if (DesignMode)
            {
                return;
            }

            Text = Translation.Txt(CLASS_NAME, "CaptionSelectNameforGaodatabaseLayer", "Importing Layers");
            lblSelectLayersToImport.Text= Translation.Txt(CLASS_NAME, "CaptionSelectNameforGaodatabaseLayer", "Select layers to import");
            TableName.HeaderText = Translation.Txt(CLASS_NAME, "ColumnName", "Name");
            NewName.HeaderText = Translation.Txt(CLASS_NAME, "ColumnNewName", "New layer name");
            Import.HeaderText = Translation.Txt(CLASS_NAME, "ColumnImport", "Import");
            Path.HeaderText = Translation.Txt(CLASS_NAME, "ColumnPath", "New layer path");
            btnSelectAll.Text = Translation.Txt(CLASS_NAME, "SelectAll", "Select / unselect all to import");
        }

        private void SetModel(IReadOnlyList<GeoDatabaseTableToImport> tables)
        {
            model = tables;
            // Grid columns pick their values by DataPropertyName from each object's properties.
            gridTablesToImport.DataSource = tables;
        }

        internal static DialogResult SelectTablesToImport(IReadOnlyList<GeoDatabaseTableToImport> tables)
        {
            // Stays Cancel only if ShowDialog throws; otherwise it is replaced by the dialog's
            // result.
            var res = DialogResult.Cancel;
            using (var dlg = new GeoDatabaseImportTablesDialog())
            {
                dlg.SetModel(tables);
                res = dlg.ShowDialog();
            }

            return res;
        }

        private void gridTablesToImport_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks in the Path column, looked up by its name, open the chooser.
            if (e.ColumnIndex != gridTablesToImport.Columns["Path"].Index || model.Count == 0)
            {
                return;
            }

            // Header clicks report row -1, so negative rows are dropped as well as rows past the
            // list.
            if (e.RowIndex >= model.Count || e.RowIndex < 0)
            {
                return;
            }

            ShowImportLayerNewNameDialog(model[e.RowIndex]);
        }

        private void ShowImportLayerNewNameDialog(GeoDatabaseTableToImport table)
        {
            var path = new FileInfo(table.ImportFilePath);
            // CheckFileExists is false, so the open dialog can name a file that does not exist
            // yet. It starts in the folder and on the file name of the current path.
            using (var openDlg = new OpenFileDialog
                   {
                       Filter = "TTKLS File|*.ttkls",
                       Title = Translation.Txt(CLASS_NAME, "CaptionSelectLayerPath", "Select file name for layer"),
                       InitialDirectory = path.Directory.FullName, FileName = path.Name, CheckFileExists = false
                   })
            {
                var rslt = openDlg.ShowDialog();

                if (rslt != DialogResult.OK)
                {
                    return;
                }

                // Written into the shared model object, so the choice reaches the caller without
                // any other step.
                table.ImportFilePath = openDlg.FileName;
            }
        }

        private void btnSelectAll_Click(object sender, System.EventArgs e)
        {
            // The flag starts false, so the first click ticks every row and the second clears
            // them.
            _selectAll = !_selectAll;
            foreach (DataGridViewRow r in gridTablesToImport.Rows)
            {
                r.Cells[Import.Name].Value = _selectAll;
            }
        }
    }
}
