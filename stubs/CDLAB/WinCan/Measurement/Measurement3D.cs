// Stand-in for the maker's SDK (CDLAB): the 3D-measurement contracts the map implements (repositories, change notifications), the measurement model and the command that makes a measurement the shape of its section.
using System;
using System.Collections.Generic;
using System.Linq;
using CDLAB.App.WinCan.VX.LOGIC.GeoSensor;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;

namespace WinCan.Measurement3D.Models
{
    public class Section
    {
        public Guid PK { get; set; }

        public string Key { get; set; }

        public Guid DownstreamNodeFK { get; set; }

        public Guid UpstreamNodeFK { get; set; }

        public string Shape_WKT { get; set; }

        public string Shape { get; set; }

        public bool IsLateral { get; set; }

        public Guid? ParentSectionId { get; set; }

        public double? Size1 { get; set; }
    }

    public class Node
    {
        public Guid PK { get; set; }

        public string Key { get; set; }

        public string Type { get; set; }

        public string Shape { get; set; }

        public bool HasShape { get; set; }

        public double ChamberZ { get; set; }

        public double CoverZ { get; set; }

        public double Size1 { get; set; }

        public bool IsConnectorNode { get; set; }
    }

    public class SectionInspection
    {
        public Guid PK { get; set; }

        public int? InspectionDirection { get; set; }

        public DateTime? StartDate { get; set; }

        public bool IsAbandoned { get; set; }
    }
}

namespace WinCan.Measurement3D.Interfaces
{
    using WinCan.Measurement3D.Models;
    using Measurement3D = CDLAB.App.WinCan.VX.LOGIC.GeoSensor.Measurement3D;

    public interface INotifySectionChanged
    {
        event SectionChangedEventHandler SectionChanged;
    }

    public interface IMeasurementRepository
    {
        IEnumerable<Measurement3D> GetMeasurements(Guid SectionPK);

        Guid AddMeasurementToDB(Measurement3D measurement3D, string sectionKey);

        void DeleteMeasurement(Guid measurementPK);
    }

    public interface ISelectMeasurementAsSectionShape
    {
        void SelectMeasurementAsSectionShape(Guid measurementPk, SelectMeasurementAsSectionShapeArgs args = null);
    }

    public interface IMeasurementCrudExecuted
    {
        event MeasurementChangedEventHandler MeasurementAdded;

        event MeasurementChangedEventHandler MeasurementDeleted;
    }

    public interface ISectionRepository
    {
        Section GetSectionByInspection(Guid inspectionPk);

        Section GetSectionById(Guid? sectionPk);
    }

    public interface IInspectionRepository
    {
        SectionInspection GetDefaultInspection(Guid sectionPK);

        SectionInspection GetDefaultInspection(Guid sectionPK, Guid insertionNodePK);
    }

    public interface INodeRepository
    {
        Node GetNode(Guid nodePk);
    }

    public interface ILicenseProvider
    {
        bool HasLicenseFor(int featureNumber);
    }
}

namespace CDLAB.App.WinCan.VX.LOGIC.GeoSensor
{
    public delegate void SectionChangedEventHandler(global::WinCan.Measurement3D.Models.Section section);

    public delegate void MeasurementChangedEventHandler(Measurement3D measurement);

    /// A 3D (GeoSensor) measurement of a section: its points by index and where it starts and ends.
    public class Measurement3D
    {
        private readonly SortedDictionary<int, Point3D> points = new SortedDictionary<int, Point3D>();

        public Measurement3D(IEnumerable<Point3D> measuredPoints, bool isForward, Guid startNodePK, bool isCombined)
        {
            IsForward = isForward;
            StartNodePK = startNodePK;
            IsCombined = isCombined;
            foreach (var point in measuredPoints ?? Enumerable.Empty<Point3D>())
            {
                points[points.Count] = point;
            }
        }

        public Guid PK { get; set; }

        public Guid InspectionFk { get; set; }

        public Guid StartNodePK { get; set; }

        public DateTime? Date { get; set; }

        public bool IsForward { get; }

        public bool IsCombined { get; }

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        public void Update(int index, Point3D point) => points[index] = point;

        public IDictionary<int, Point3D> GetCurrentMeasurementPoints() => points;
    }

    public class SelectMeasurementAsSectionShapeArgs
    {
        public bool IsAbandoned { get; set; }

        public bool UpperNodeConfirmed { get; set; }
    }

    public class ApplyMeasurementShapeToSectionEventArgs : EventArgs
    {
        public Guid SectionMeasurementPk { get; set; }

        public bool? InspectionAbandoned { get; set; }

        public bool? UpperNodeConfirmed { get; set; }
    }

    /// Sends the measurement's shape to VX as the new shape of the section it was measured in.
    public class ApplyMeasurementAsSectionShapeCommand
    {
        private readonly VxConnector vxConnector;

        public ApplyMeasurementAsSectionShapeCommand(VxConnector vxConnector)
        {
            this.vxConnector = vxConnector;
        }

        public void Execute(ApplyMeasurementShapeToSectionEventArgs args)
        {
            var measurement = vxConnector.GetGisObject(args.SectionMeasurementPk, EntityType.SectionMeasurement) as SectionMeasurement;
            var inspection = measurement == null ? null : vxConnector.GetGisObject(measurement.InspectionId, EntityType.SectionInspection) as SectionInspection;
            if (inspection == null || string.IsNullOrEmpty(measurement.ShapeWKT))
            {
                return;
            }

            vxConnector.SendToWinCanVX(EntityType.Section, new Dictionary<string, object>
            {
                { "OBJ_PK", inspection.SectionId },
                { "OBJ_Shape_WKT", measurement.ShapeWKT }
            });
        }
    }
}
