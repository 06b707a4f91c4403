using CDLAB.WinCan.SDK.GIS.Model;
using System.ComponentModel;

namespace PeldeVex.Features.Measurement
{
    public class MeasurementModel
    {
            private CDLAB.WinCan.SDK.GIS.Model.Section section;
            public CDLAB.WinCan.SDK.GIS.Model.Section Section
            {
                get
                {
                    return this.section;
                }

                set
                {
                    // Replacing the list drops the old rows and any handlers attached to them.
                    this.section = value;
                    this.Measurements = new BindingList<MeasurementRowViewModel>();
                }
            }

            /// <summary>
            /// Handles a row's property change; checking a row as inspection shape unchecks all
            /// others, so at most one stays marked.
            /// </summary>
            public void OnMeasurement_MakeSectionShapeChanged(object sender, PropertyChangedEventArgs e)
            {
                var measurement = (MeasurementRowViewModel)sender;

                // Unchecking raises no changes; rows set to false in the loop re-enter this
                // handler but stop at this condition.
                if (e.PropertyName == nameof(MeasurementRowViewModel.MarkAsInspectionShape) && measurement.MarkAsInspectionShape)
                {
                    // Ensure only one measurement is marked as inspection shape at a time
                    foreach (var item in this.Measurements)
                    {
                        if (item != measurement)
                        {
                            item.MarkAsInspectionShape = false;
                        }
                    }
                }
            }

        /// <summary>
        /// Gets or sets the measurement rows of the current section.
        /// Setting a new section replaces them with an empty list.
        /// </summary>
        public BindingList<MeasurementRowViewModel> Measurements { get; set; } = new();
    }
}
