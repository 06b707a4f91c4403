// Stand-in for the maker's SDK (CDLAB): the dock panel listing the 3D measurements of the selected section, where one can be made the section's shape or deleted.
using System;
using System.Linq;
using System.Windows.Forms;
using WinCan.Measurement3D.Interfaces;

namespace CDLAB.WinCan
{
    public class SectionMeasurementsDialog : UserControl
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
        private readonly DataGridViewButtonColumn applyColumn = new DataGridViewButtonColumn { Text = "Use as shape", UseColumnTextForButtonValue = true };
        private readonly DataGridViewButtonColumn deleteColumn = new DataGridViewButtonColumn { Text = "Delete", UseColumnTextForButtonValue = true };
        private INotifySectionChanged sectionNotifier;
        private IMeasurementRepository measurements;
        private ISelectMeasurementAsSectionShape shapeSelector;
        private IMeasurementCrudExecuted crudNotifier;
        private ILicenseProvider licenses;
        private global::WinCan.Measurement3D.Models.Section section;

        private SectionMeasurementsDialog()
        {
            grid.Columns.Add("Date", "Date");
            grid.Columns.Add("Points", "Points");
            grid.Columns.Add(applyColumn);
            grid.Columns.Add(deleteColumn);
            grid.CellContentClick += Grid_CellContentClick;
            Controls.Add(grid);
        }

        public static SectionMeasurementsDialog Instance { get; private set; } = new SectionMeasurementsDialog();

        public static void ReinitializeControl(INotifySectionChanged sectionNotifier, IMeasurementRepository measurements, ISelectMeasurementAsSectionShape shapeSelector,
            IMeasurementCrudExecuted crudNotifier, ISectionRepository sections, IInspectionRepository inspections, INodeRepository nodes, ILicenseProvider licenses, object options)
        {
            Instance.Dispose();
            Instance = new SectionMeasurementsDialog
            {
                sectionNotifier = sectionNotifier,
                measurements = measurements,
                shapeSelector = shapeSelector,
                crudNotifier = crudNotifier,
                licenses = licenses
            };
            sectionNotifier.SectionChanged += Instance.OnSectionChanged;
            crudNotifier.MeasurementAdded += Instance.OnMeasurementsChanged;
            crudNotifier.MeasurementDeleted += Instance.OnMeasurementsChanged;
        }

        public void HideDeleteColumn() => deleteColumn.Visible = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && sectionNotifier != null)
            {
                sectionNotifier.SectionChanged -= OnSectionChanged;
                crudNotifier.MeasurementAdded -= OnMeasurementsChanged;
                crudNotifier.MeasurementDeleted -= OnMeasurementsChanged;
            }

            base.Dispose(disposing);
        }

        private void OnSectionChanged(global::WinCan.Measurement3D.Models.Section changedSection)
        {
            section = changedSection;
            ShowMeasurements();
        }

        private void OnMeasurementsChanged(App.WinCan.VX.LOGIC.GeoSensor.Measurement3D measurement) => ShowMeasurements();

        private void ShowMeasurements()
        {
            grid.Rows.Clear();
            if (section == null)
            {
                return;
            }

            foreach (var measurement in measurements.GetMeasurements(section.PK))
            {
                var row = grid.Rows[grid.Rows.Add(measurement.Date, measurement.GetCurrentMeasurementPoints().Count)];
                row.Tag = measurement.PK;
            }
        }

        private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Both actions need the 3D map module.
            if (e.RowIndex < 0 || !(grid.Rows[e.RowIndex].Tag is Guid measurementPk) || !licenses.HasLicenseFor((int)CDLAB.Net.Enums.Modules.S3DMap))
            {
                return;
            }

            if (e.ColumnIndex == applyColumn.Index)
            {
                shapeSelector.SelectMeasurementAsSectionShape(measurementPk);
            }
            else if (e.ColumnIndex == deleteColumn.Index)
            {
                measurements.DeleteMeasurement(measurementPk);
            }
        }
    }
}
