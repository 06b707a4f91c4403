// Stand-in for the maker's SDK (CDLAB): the host's data package, feature names and the event arguments of the link to the host program VX.
using System;
using System.Collections.Generic;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS.Model;

namespace CDLAB.WinCan.SDK.GIS.Infrastructure
{
    /// <summary>Operations the map asks the host to carry out (VxConnector.HandleFeature).</summary>
    public enum FeatureType
    {
        ConvertCoordinates,
        CountProtectedNodeMisalignmentsFromCoordinatesMovements,
        MapFilterFromVX,
        Node_To_ObservationLateral,
        NodeInfo,
        RotateAllGdmsWithNodes,
        RotateAndScale,
        Secton_To_ObservationLateral,
        ShiftAllGdmsWithNodes,
        TransformationIntoGis,
        WktToDWKBConverter
    }

    /// <summary>Observation code classes (flags).</summary>
    [Flags]
    public enum CodeTypeFlag
    {
        OBS_codeType_Undefined = 0,
        OBS_codeType_Connection = 1 << 4,
        OBS_codeType_Bend = 1 << 10
    }

    /// <summary>One delivery of host data: the project and the entities added or changed.</summary>
    public class DataPackage
    {
        public Project Project { get; set; }
        public List<Node> Nodes { get; } = new List<Node>();
        public List<Section> Sections { get; } = new List<Section>();
        public List<SectionInspection> Inspections { get; } = new List<SectionInspection>();
        public List<Observation> Observations { get; } = new List<Observation>();
        public List<NodeInspection> NodeInspections { get; } = new List<NodeInspection>();
        public List<NodeObservation> NodeObservations { get; } = new List<NodeObservation>();
        public List<SectionMeasurement> SectionMeasurements { get; } = new List<SectionMeasurement>();
        public List<GeoArea> GeoAreas { get; } = new List<GeoArea>();
        public List<JobPosition> JobPositions { get; } = new List<JobPosition>();

        public bool IsEmpty => Project == null && Nodes.Count + Sections.Count + Inspections.Count + Observations.Count + NodeInspections.Count
            + NodeObservations.Count + SectionMeasurements.Count + GeoAreas.Count + JobPositions.Count == 0;
    }

    public class UpdateReadyEventArgs : EventArgs
    {
        public UpdateReadyEventArgs(DataPackage package) { Package = package; }

        public DataPackage Package { get; }
    }

    public class SelectedEntityEventArgs : EventArgs
    {
        public Guid EntityId { get; set; }
        public EntityType EntityType { get; set; }
        /// <summary>Distance along the inspection; -1 when none.</summary>
        public double Distance { get; set; } = -1;
    }

    public class ReceivedThemeEventArgs : EventArgs
    {
        public string LayerName { get; set; }
        public List<string> ThemeLines { get; set; } = new List<string>();
    }

    public class FilterFromVxResult
    {
        public bool IsFilterActive { get; set; }
        public List<IGisObject> FilteredItems { get; set; } = new List<IGisObject>();
    }
}
