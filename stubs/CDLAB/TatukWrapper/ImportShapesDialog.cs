// Stand-in for the maker's SDK (CDLAB): the dialog that imports shapefiles into a new GIS project: the user picks the files and the project path, the layers are opened by the GIS engine and saved as that project.
using System;
using System.IO;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

namespace CDLAB.TatukWrapper.ImportShape
{
    public class ImportShapesDialog : Form
    {
        private readonly ListBox files = new ListBox { Dock = DockStyle.Fill };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };

        public ImportShapesDialog()
        {
            Text = "Import shapes";
            Width = 500;
            Height = 350;
            var importButton = new Button { Text = "Import..." };
            var addButton = new Button { Text = "Add files..." };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            importButton.Click += (s, e) => Import();
            addButton.Click += (s, e) => AddFiles();
            buttons.Controls.AddRange(new Control[] { cancelButton, importButton, addButton });
            Controls.Add(files);
            Controls.Add(buttons);
            CancelButton = cancelButton;
        }

        public string ImportedProjectPath { get; private set; }

        private void AddFiles()
        {
            using (var dialog = new OpenFileDialog { Filter = "Shapefiles (*.shp)|*.shp", Multiselect = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    files.Items.AddRange(dialog.FileNames);
                }
            }
        }

        private void Import()
        {
            if (files.Items.Count == 0)
            {
                return;
            }

            using (var dialog = new SaveFileDialog { Filter = "TatukGIS project (*.ttkproject)|*.ttkproject" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                using (var viewer = new TGIS_ViewerWnd())
                {
                    foreach (string file in files.Items)
                    {
                        viewer.Add(TGIS_Utils.GisCreateLayer(Path.GetFileNameWithoutExtension(file), file));
                    }

                    viewer.SaveProjectAs(dialog.FileName);
                }

                ImportedProjectPath = dialog.FileName;
                DialogResult = DialogResult.OK;
            }
        }
    }
}
