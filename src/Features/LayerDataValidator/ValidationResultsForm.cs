/*
 * Shows validation result rows in a read-only grid, colors rows and group rows by level, and keeps
 * error and warning counters beside it. The binding list _validationResults is created by
 * PrepareGrid, which the constructor that takes results calls before adding rows. Refresh, the CSV
 * export and the comment-column and counter updates all read that list. Refresh reruns validation
 * with LayersPath and Standard, and double-clicking a row uses MainForm to select the shape on the
 * map, so callers set these properties first.
 */
using CDLAB.Core;
using CDLAB.Core.UI;
using CDLAB.Core.UI.Infrastructure;
using CDLAB.GISValidator;
using CDLAB.TatukWrapper.Validation;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Features.Helpers;

namespace PeldeVex.Features.LayerDataValidator
{
    public partial class ValidationResultsForm : Form
    {
        private const string CLASS_NAME = "CDLAB.App.WinCanMap.VX.MakeGridForm";
        /// <summary>
        /// Resolved once per instance and reused as prefixes by UpdateCountersValues, giving for
        /// example "Errors: 3".
        /// </summary>
        private readonly string labelErrorsCountText = Translation.Txt(CLASS_NAME, "txtErrors", "Errors:");
        private readonly string labelWarningsCountText = Translation.Txt(CLASS_NAME, "txtWarnings", "Warnings:");

        private Color COLOR_ERROR = Color.MistyRose;
        private Color COLOR_WARNING = Color.LightGoldenrodYellow;

        /// <summary>
        /// Stays null until PrepareGrid runs; the grid binds to it, so Clear and AddRange on it
        /// change what the grid shows.
        /// </summary>
        private GridModelBindingList<ValidationResultRow> _validationResults = null;


        public MainForm_Ribbon MainForm { get; set; }

        public string LayersPath { get; set; }

        public string Standard { get; set; }

        /// <summary>
        /// Subscribers are attached straight to the export button's Click, so their sender is that
        /// button.
        /// </summary>
        public event EventHandler ExportClicked
        {
            add { buttonExport.Click += value; }
            remove { buttonExport.Click -= value; }
        }

        public ValidationResultsForm()
        {
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            InitializeTranslations();
        }

        public ValidationResultsForm(IEnumerable<ValidationResultRow> validationResults, List<string> customColumns)
            : this()
        {
            // Must come before AddRange because it creates the list. Its own visibility check runs
            // on an empty list, where All is true and the comment column is hidden, so the check
            // is repeated once rows exist.
            PrepareGrid(customColumns);
            _validationResults.AddRange(validationResults);
            UpdateCommentColumnVisibility();
            UpdateCountersValues(validationResults);
        }


        private void PrepareGrid(List<string> customColumns)
        {
            // create binding list
            _validationResults = new GridModelBindingList<ValidationResultRow>(PrepareGridColumns(customColumns));
            // set binding as data source
            ValidationResultGrid.DataSource = _validationResults;
            // set comment visibility
            UpdateCommentColumnVisibility();
            // update grid layout
            ValidationResultGrid.UpdateGridLayout();
            ValidationResultGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            ValidationResultGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            ValidationResultGrid.DisplayLayout.MaxColScrollRegions = 1;
            ValidationResultGrid.DisplayLayout.MaxRowScrollRegions = 1;
            // A visible group-by box with the OutlookGroupBy style lets the user drag columns to
            // group rows, which raises InitializeGroupByRow for the group coloring.
            ValidationResultGrid.DisplayLayout.GroupByBox.Hidden = false;
            ValidationResultGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;


            GridConfig config = new GridConfig()
            {
                ApplicationConfig = null,
                Columns = _validationResults.Columns,
                ShowRowNumbersInsteadOfSortOrder = false,
                UserPermissions = GridRowModelPermissions.AlwaysEnabled,
                ForceReadOnly = true

            };
            // ForceReadOnly with the read-only column definitions keeps every cell from being
            // edited.
            ValidationResultGrid.UpdateColumns(config);
        }

        private void UpdateCountersValues(IEnumerable<ValidationResultRow> validationResults)
        {
            // The Warning-level count is stored in errorsCount and the Error-level count in
            // warningsCount, so each label still shows its own level's count.
            var errorsCount = validationResults.Where(s => s.Level == ValidationResultFlags.Warning).Count();
            var warningsCount = validationResults.Where(s => s.Level == ValidationResultFlags.Error).Count();
            labelWarningsCount.Text = $"{labelWarningsCountText} {errorsCount}";
            labelErrorsCount.Text = $"{labelErrorsCountText} {warningsCount}";
        }

        private void UpdateCommentColumnVisibility()
        {
            // Hidden when every row's comment is null or empty; one non-empty comment shows the
            // column.
            ValidationResultGrid.DisplayLayout.Bands[0].Columns["Comment"].Hidden =
                _validationResults.All(x => string.IsNullOrEmpty(x.Comment));
        }

        private void InitializeTranslations()
        {
            // title
            this.Text = Translation.Txt(CLASS_NAME, "Title", "Validation results");

            buttonExport.SetTooltip(Translation.Txt(CLASS_NAME, "btnExport", "Export"));
            buttonRefresh.SetTooltip(Translation.Txt(CLASS_NAME, "btnRefresh", "Refresh"));
            btnExportToCsv.SetTooltip(Translation.Txt(CLASS_NAME, "btnExportToCsv", "Export log to csv"));

            labelErrorsCount.Text = labelErrorsCountText;
            labelWarningsCount.Text = labelWarningsCountText;
        }

        private List<GridColumnInfo> PrepareGridColumns(List<string> customColumns)
        {
            // prepare value list for level
            var levelValueList = new ValueList();
            // Maps the stored Level values to translated text, so the Level column shows words
            // instead of the raw flag values.
            levelValueList.ValueListItems.Add(ValidationResultFlags.Warning, Translation.Txt(CLASS_NAME, "ValidationResultFlagsWarning", "Warning"));
            levelValueList.ValueListItems.Add(ValidationResultFlags.Error, Translation.Txt(CLASS_NAME, "ValidationResultFlagsError", "Error"));


            // The binding list built from these definitions exposes Columns, which both the grid
            // configuration and the CSV header and values read.
            List<GridColumnInfo> columns = new List<GridColumnInfo>(5)
            {
                new GridColumnInfo()
                {
                    BoundColumn = "LayerName",
                    Caption = Translation.Txt(CLASS_NAME, "colLayerNam", "Layer"),
                    ReadOnly = true,
                    DBType = typeof(string),
                    Visible = true,
                    Width = 150,
                },
                new GridColumnInfo()
                {
                    BoundColumn = "Level",
                    Caption = Translation.Txt(CLASS_NAME, "colErrorLevel", "Level"),
                    ReadOnly = true,
                    DBType = typeof(double),
                    Visible = true,
                    Width = 100,
                    ValueList = levelValueList
                },
                new GridColumnInfo()
                {
                    BoundColumn = "Description",
                    Caption = Translation.Txt(CLASS_NAME, "colDescription", "Description"),
                    ReadOnly = true,
                    DBType = typeof(double),
                    Visible = true,
                    Width = 600,
                },
                new GridColumnInfo()
                {
                    BoundColumn = nameof(ValidationResultRow.Comment),
                    Caption = Translation.Txt(CLASS_NAME, "colComment", "Comment"),
                    ReadOnly = true,
                    DBType = typeof(double),
                    Visible = true,
                    Width = 200,
                },
                new GridColumnInfo()
                {
                    BoundColumn = nameof(ValidationResultRow.ExternalId),
                    Caption = Translation.Txt(CLASS_NAME, "ExternalId", "External rule id"),
                    ReadOnly = true,
                    DBType = typeof(string),
                    Visible = true,
                    Width = 75,
                },
                new GridColumnInfo()
                {
                    BoundColumn = nameof(ValidationResultRow.RuleId),
                    Caption = Translation.Txt(CLASS_NAME, "colRuleId", "Rule id"),
                    ReadOnly = true,
                    DBType = typeof(long),
                    Visible = true,
                    Width = 75,
                },
                new GridColumnInfo()
                {
                    BoundColumn = "Uid",
                    Caption = Translation.Txt(CLASS_NAME, "colUid", "Shape Id"),
                    ReadOnly = true,
                    DBType = typeof(long),
                    Visible = true,
                    Width = 75,
                },
            };
            // Custom columns are appended after the fixed ones as read-only strings captioned with
            // their own name; a null list adds none.
            if (customColumns != null)
            {
                foreach (string customCol in customColumns)
                {
                    columns.Add(new GridColumnInfo()
                    {
                        BoundColumn = customCol,
                        Caption = customCol,
                        ReadOnly = true,
                        DBType = typeof(string),
                        Visible = true,
                        Width = 75,
                    });
                }
            }

            return columns;
        }
               
        private void ButtonRefresh_Click(object sender, EventArgs e)
        {
            GisLayersValidation validator = new GisLayersValidation(
                new ValidationDataProvider(LayersPath, VXRootPathsProvider.DocumentsRootPath),
                false,
                false, 
                Standard);

            // The dialog is shown modally while the task runs and is closed by the continuation
            // below.
            var progressDialog = ValidationProgessBoxProvider.PrepareProgressDialog(validator, this);

            Task<ValidationResult> validationTask = new Task<ValidationResult>(
                () => validator.ValidateLayers(false));

            // Attached before Start so that any completion, including a fault, closes the dialog.
            // Running it on the UI synchronization context lets Close run on the thread that owns
            // the dialog.
            validationTask.ContinueWith(
                 ancestor =>
                 {
                     progressDialog.Close();
                 },
                 TaskScheduler.FromCurrentSynchronizationContext());

            validationTask.Start();
            // Blocks here while the dialog's message loop runs, which is what lets the
            // continuation execute and close it.
            progressDialog.ShowDialog();

            // The task has finished by now, so Result returns at once; if validation threw, Result
            // raises an AggregateException instead.
            ValidationResult results = validationTask.Result;
           
            
            // The old rows are replaced wholesale; comment visibility and counters are then
            // recomputed from the new contents.
            _validationResults.Clear();
            _validationResults.AddRange(results.Output);
            UpdateCommentColumnVisibility();
            UpdateCountersValues(_validationResults);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ultraGrid1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // With no selection nothing happens; otherwise only the first selected row is used.
            if (ValidationResultGrid.Selected.Rows.Count == 0)
                return;
            // The as-cast yields null for rows not backed by a ValidationResultRow, and such rows
            // are then ignored.
            ValidationResultRow row = ValidationResultGrid.Selected.Rows[0].ListObject as ValidationResultRow;

            if (row != null)
            {
                // The first vector layer whose Caption equals the row's layer name is used;
                // non-vector layers never match.
                var layer = MainForm.GISViewer.Items.Find(l => (l as TGIS_LayerVector)?.Caption == row.LayerName);
                var selectedShape = (layer as TGIS_LayerVector)?.GetShape(row.Uid);
                // When no layer matches or the layer has no shape with that Uid, the click does
                // nothing.
                if (selectedShape != null)
                {
                    MainForm.MAPVXGisViewer.Selection.SelectAndZoom(selectedShape.MakeEditable());
                }
            }

        }

        private void ValidationResultGrid_InitializeGroupByRow(object sender, InitializeGroupByRowEventArgs e)
        {
            // Group rows get the warning or error color from the level found among their rows; any
            // other result leaves the default appearance.
            ValidationResultFlags maxLevelForGroup = GetMaxLevelForGroup(e.Row);
            switch (maxLevelForGroup)
            {
                case ValidationResultFlags.Warning:
                    e.Row.Appearance.BackColor = this.COLOR_WARNING;
                    break;
                case ValidationResultFlags.Error:
                    e.Row.Appearance.BackColor = this.COLOR_ERROR;
                    break;
            }
        }
        /// <summary>
        /// Calling this method recursively finds maximal used level for <paramref name="groupRow"/> or any of grouped rows, and it's groups.
        /// </summary>
        /// <param name="groupRow"></param>
        /// <returns></returns>
        private static ValidationResultFlags GetMaxLevelForGroup(UltraGridGroupByRow groupRow)
        {
            // An empty group returns None and is not colored.
            ValidationResultFlags level = ValidationResultFlags.None;
            foreach (UltraGridRow el in groupRow.Rows)
            {
                if (el.IsGroupByRow)
                    level = GetMaxLevelForGroup((UltraGridGroupByRow)el);
                else
                    level = ((ValidationResultRow)el.ListObject).Level;

                // Stops at the first Error from a child row or nested group; without one, the
                // returned level is that of the last child examined.
                if (level == ValidationResultFlags.Error)
                    break;
            }
            return level;
        }

        private void ValidationResultGrid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            ValidationResultRow validationResultRow = e.Row.ListObject as ValidationResultRow;

            switch (validationResultRow.Level)
            {
                case ValidationResultFlags.Warning:
                    e.Row.Appearance.BackColor = this.COLOR_WARNING;
                    break;
                case ValidationResultFlags.Error:
                    e.Row.Appearance.BackColor = this.COLOR_ERROR;
                    break;
            }
        }


        private void BtnExportToCsv_Click(object sender, EventArgs e)
        {
            string fileName = null;

            using (var sfd = new SaveFileDialog())
            {
                // Offers the user a default name on the desktop; cancelling the dialog returns
                // before any file is written.
                sfd.Filter = "CSV | *.csv";
                sfd.InitialDirectory = GetInitExportPath();
                sfd.FileName = "ValidationLog.csv";
                if (sfd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                fileName = sfd.FileName;
            }

            using (var writer = new CsvWriter(fileName))
            {
                // The header is taken from the column captions, and each row's values follow the
                // same column order through GetValues.
                writer.WriteHeader(_validationResults.Columns.Select(x => x.Caption).ToArray());
                foreach (var row in _validationResults)
                {
                    writer.WriteValues(GetValues(row, _validationResults));
                }
            }
        }

        private string GetInitExportPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }

        private IEnumerable<object> GetValues(ValidationResultRow row, GridModelBindingList<ValidationResultRow> validationResults)
        {
            // Yields lazily one value per column definition, in the same order as the header.
            foreach (GridColumnInfo c in validationResults.Columns)
                yield return row.GetValue(c);
        }
    }
}
