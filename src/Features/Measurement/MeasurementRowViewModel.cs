/*
 * Wraps one GIS section measurement as a grid row. The translated direction, formatted date, shape
 * points and WKT are all read live from the wrapped measurement. Only the inspection-shape marker
 * is stored in the row itself and raises change notifications. Properties marked Browsable(false)
 * are kept out of property-driven column generation, leaving direction, the marker and the date as
 * the visible columns.
 */
using CDLAB.App.WinCan.VX.LOGIC.GeoSensor;
using CDLAB.Core;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PeldeVex.Features.Measurement
{
    // Grid row wrapping a GIS section measurement.
    public class MeasurementRowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Context string passed to the translation lookups used by Direction.
        /// </summary>
        private const string CLASS_NAME = "WinCanMapVX.Features.Measurement.MeasurementRowViewModel";

        private readonly SectionMeasurement _measurement;

        private bool markAsInspectionShape;

        /// <summary>
        /// Wraps the given section measurement.
        /// </summary>
        public MeasurementRowViewModel(SectionMeasurement sectionMeasurement)
        {
            _measurement = sectionMeasurement;
        }

        public string Direction
        {
            get
            {
                // The three known methods are translated with an English fallback; any other value
                // is shown as stored.
                return this._measurement.Method switch
                {
                    "combined" => Translation.Txt(CLASS_NAME, "CombinedMeasurement", "Combined"),
                    "forward" => Translation.Txt(CLASS_NAME, "ForwardMeasurement", "Forward"),
                    "backward" => Translation.Txt(CLASS_NAME, "BackwardMeasurement", "Backward"),
                    _ => _measurement.Method,
                };
            }
        }

        [Browsable(false)]
        public string Method => _measurement.Method;

        /// <summary>
        /// Updates inspection-shape marker and notifies <see cref="INotifyPropertyChanged"/> listeners.
        /// </summary>
        public bool MarkAsInspectionShape
        {
            get
            {
                return markAsInspectionShape;
            }
            set
            {
                // Only real changes raise PropertyChanged. When MeasurementModel clears the other
                // rows, rows that are already false stay silent, so the clearing does not cascade.
                if (this.markAsInspectionShape != value)
                {
                    this.markAsInspectionShape = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MarkAsInspectionShape)));
                }
            }
        }

        [Browsable(false)]
        public List<Point3D> MeasurementShape
        {
            get
            {
                // Returns null when there is no shape and builds a new list on every call.
                return _measurement.Shape?.Points.ToList();
            }
        }

        [Browsable(false)]
        public bool IsSelected { get; set; }

        [Browsable(false)]
        public string ShapeWKT
        {
            get
            {
                return _measurement.Shape?.ToWKTString();
            }
        }

        [Browsable(false)]
        public TatukGIS.NDK.TGIS_Color Color { get; set; }

        public event PropertyChangedEventHandler? PropertyChanged;
        [Browsable(false)]
        public System.Guid PK => this._measurement.Id;

        /// <summary>
        /// A missing date yields a string holding just the separating space.
        /// </summary>
        public string MeasurementDate => $"{_measurement.MeasurementDate?.ToShortDateString()} {_measurement.MeasurementDate?.ToShortTimeString()}";
    }
}
