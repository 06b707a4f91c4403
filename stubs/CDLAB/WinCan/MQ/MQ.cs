// Stand-in for the maker's SDK (CDLAB): host entity types, messages, field maps and table records of the link to the host program VX.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using CDLAB.WinCan.SDK.GIS.Model;

namespace CDLAB.WinCan.MQ
{
    /// <summary>Host tables; the second names of a table are aliases.</summary>
    public enum EntityType
    {
        Project,
        Node,
        Section,
        Lateral,
        Inspection,
        Observation,
        NodeInspection,
        NodeObservation,
        SectionMeasurement,
        Geoarea,
        JobPosition,
        Manhole = Node,
        Sewer_Manhole_ShapeWKT = Node,
        SectionInfo = Section,
        Sewer_Section_ShapeWKT = Section,
        SectionInspection = Inspection,
        Section_Inspection = Inspection,
        Surveydefect = Observation,
        Measurement = SectionMeasurement,
        GeoArea = Geoarea
    }

    public interface IGisData
    {
        IGisObject GetGisObject(Guid id, EntityType type);
    }

    /// <summary>A command from the host: path parts (e.g. "Map/PlotNode") and its frames.</summary>
    public class MQMessage
    {
        public List<MQFrame> frames = new List<MQFrame>();
    }

    public class MQFrame
    {
        public MQFrame(byte[] data) { this.data = data; }

        public byte[] data;
    }

    public static class XMLMessageParser
    {
        /// <summary>Calls <paramref name="handler"/> for each element of the UTF-8 XML in <paramref name="data"/>.</summary>
        public static void ParseWith(byte[] data, Action<XmlReader> handler)
        {
            using (var reader = XmlReader.Create(new MemoryStream(data)))
                while (reader.Read())
                    if (reader.NodeType == XmlNodeType.Element)
                        handler(reader);
        }
    }

    public static class SectionBatchProperties
    {
        public const string OBJ_PK = "OBJ_PK";
        public const string OBJ_Length = "OBJ_Length";
    }
}

namespace CDLAB.WinCan.MQ.Helpers.FieldCodeTextMapper
{
    /// <summary>Maps a field's code values to their display texts.</summary>
    public class FieldMap
    {
        private readonly Dictionary<string, string> _texts;

        private FieldMap(Dictionary<string, string> texts) { _texts = texts; }

        public static FieldMap SectionOBJType { get; } = new FieldMap(new Dictionary<string, string>
        {
            ["SEC"] = "Section",
            ["LAT"] = "Lateral",
            ["SUR"] = "Surface"
        });

        /// <summary>The text of <paramref name="code"/>, or the code itself when it has none.</summary>
        public string Map(string code) => code != null && _texts.TryGetValue(code, out var text) ? text : code;
    }
}

namespace CDLAB.WinCan.MQ.Model
{
    public class DeletedEntitiesEventArgs : EventArgs
    {
        public DeletedEntitiesEventArgs(List<IGisObject> deletedEntities) { DeletedEntities = deletedEntities; }

        public List<IGisObject> DeletedEntities { get; }
    }

    public class ReceivedSectionMeasurementEventArgs : EventArgs
    {
        public ReceivedSectionMeasurementEventArgs(SectionMeasurement sectionMeasurement) { SectionMeasurement = sectionMeasurement; }

        public SectionMeasurement SectionMeasurement { get; }
    }

    public class ReceivedVisibleRowKeysEventArgs : EventArgs
    {
        public ReceivedVisibleRowKeysEventArgs(List<string> keys) { Keys = keys; }

        public List<string> Keys { get; }
    }
}

namespace CDLAB.WinCan.MQData
{
    public enum InspectionDirection
    {
        Unknown = 0,
        Downstream = 1,
        Upstream = 2,
        BottomUp = Upstream
    }

    public class MQNode
    {
        public static string sTableName = "Node";
    }

    public class MQSection
    {
        public static string sTableName = "Section";

        public Guid OBJ_PK { get; set; }
        public string OBJ_Key { get; set; }
        public string OBJ_Type { get; set; }
        public string OBJ_Group { get; set; }
        public string OBJ_AssetNumber { get; set; }
    }

    public class MQSectionObservation
    {
        public static string sTableName = "SectionObservation";
    }

    /// <summary>Changes collected by the map and committed to the host at once.</summary>
    public class MQTransaction
    {
        internal Guid Id { get; } = Guid.NewGuid();
        internal readonly List<KeyValuePair<MQ.EntityType, Dictionary<string, object>>> Items = new List<KeyValuePair<MQ.EntityType, Dictionary<string, object>>>();
    }
}

namespace CDLAB.WinCan.MQMessaging.Messages
{
    public static class InspectionDirectionHelper
    {
        /// <summary>Downstream and upstream swap; any other value stays.</summary>
        public static int GetFlippedInspectionDirection(int direction) =>
            direction == (int)MQData.InspectionDirection.Downstream ? (int)MQData.InspectionDirection.Upstream
            : direction == (int)MQData.InspectionDirection.Upstream ? (int)MQData.InspectionDirection.Downstream : direction;
    }

    public class InspectionDirectionMessage
    {
        public Guid InspectionId { get; set; }
        public int Direction { get; set; }
    }

    public static class MQTools
    {
        public static string Serialize(InspectionDirectionMessage message) => Newtonsoft.Json.JsonConvert.SerializeObject(message);
    }
}

namespace CDLAB.WinCan.MQ.Model
{
    /// <summary>Progress of a batch the host processes: started, finished or faulted.</summary>
    public class BatchProcessingEventArgs : EventArgs
    {
        public Guid BatchId { get; set; }
        public int EntityCount { get; set; }
        public bool Finished { get; set; }
        public bool Faulted { get; set; }
    }
}
