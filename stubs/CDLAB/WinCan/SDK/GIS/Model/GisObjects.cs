// Stand-in for the maker's SDK (CDLAB): the host's entities (project, nodes, sections, inspections, observations, ...) as plain records of field codes with typed views.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.MQData;
using CDLAB.WinCan.SDK.GIS.Features.NodePoint;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Shapes;
using TatukGIS.NDK;

namespace CDLAB.WinCan.SDK.GIS.Model
{
    public interface IGisObject
    {
        Guid Id { get; }
        Guid ParentId { get; }
        string Key { get; }
        EntityType EntityType { get; }
        bool Visible { get; }
        TGIS_Shape ExternalItem { get; set; }
        long ExternalItemId { get; set; }
        string ShapeWKT { get; set; }
        ShapeWKT Shape { get; }
        object GetValue(ShapeFieldDefinition field);
    }

    /// <summary>One host record: its field codes (prefix + name, e.g. OBJ_Key) and values.</summary>
    public abstract class GisObject : IGisObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal VxConnector Connector;
        private ShapeWKT _shape;
        private string _shapeSource;

        /// <summary>Field code prefix of the host table (OBJ_, INS_, OBS_, ...).</summary>
        internal abstract string Prefix { get; }
        /// <summary>Field code of the shape's WKT.</summary>
        internal virtual string ShapeField => Prefix + "Shape_WKT";
        /// <summary>Field code (without prefix) of the parent reference.</summary>
        internal virtual string ParentField => null;

        public abstract EntityType EntityType { get; }
        public Guid Id { get => GetGuid("PK"); set => Values[Prefix + "PK"] = value; }
        public Guid ParentId => ParentField == null ? Guid.Empty : GetGuid(ParentField);
        public string Key { get => GetString("Key"); set => Values[Prefix + "Key"] = value; }
        public bool Visible { get; set; } = true;
        public TGIS_Shape ExternalItem { get; set; }
        public long ExternalItemId { get; set; }
        public string ShapeWKT { get => Values.TryGetValue(ShapeField, out var v) ? v?.ToString() : null; set => Values[ShapeField] = value; }

        public ShapeWKT Shape
        {
            get
            {
                if (_shapeSource != ShapeWKT)
                {
                    _shapeSource = ShapeWKT;
                    _shape = Infrastructure.ShapeWKT.Parse(_shapeSource);
                }
                return _shape;
            }
        }

        public virtual object GetValue(ShapeFieldDefinition field)
        {
            return field?.Key != null && Values.TryGetValue(field.Key, out var v) ? v : null;
        }

        internal object Get(string name) => Values.TryGetValue(Prefix + name, out var v) ? v : null;

        internal string GetString(string name) => Get(name)?.ToString();

        internal Guid GetGuid(string name)
        {
            var v = Get(name);
            return v is Guid g ? g : Guid.TryParse(v?.ToString(), out g) ? g : Guid.Empty;
        }

        internal double? GetDouble(string name)
        {
            var v = Get(name);
            if (v == null || v is string s && s.Length == 0)
                return null;
            return Convert.ToDouble(v, CultureInfo.InvariantCulture);
        }

        internal DateTime? GetDate(string name)
        {
            var v = Get(name);
            return v is DateTime d ? d : DateTime.TryParse(v?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : (DateTime?)null;
        }
    }

    public class Project : GisObject
    {
        internal override string Prefix => "PRJ_";
        public override EntityType EntityType => EntityType.Project;
        /// <summary>"EPSG:n", a bare EPSG number or "WKT:text".</summary>
        public string CoordinateSystem { get => GetString("CoordinateSystem"); set => Values[Prefix + "CoordinateSystem"] = value; }
        public string Path => GetString("Path");
        public string Country => GetString("Country");
        public bool IsStrang => GetString("IsStrang") == "True" || GetString("IsStrang") == "1";
        /// <summary>Whether the host names new sections itself.</summary>
        public bool IsAutonamingSet => GetString("Autonaming") == "True" || GetString("Autonaming") == "1";
    }

    public enum SectionEntryType
    {
        Section,
        Lateral
    }

    public class Section : GisObject
    {
        internal override string Prefix => "OBJ_";
        public override EntityType EntityType => EntityType.Section;
        public string Number => GetString("Number");
        public string Group => GetString("Group");
        public string AssetNumber => GetString("AssetNumber");
        public string Type => GetString("Type");
        public Guid FromNodeReference => GetGuid("FromNode_REF");
        public Guid ToNodeReference => GetGuid("ToNode_REF");
        public double? Size1 => GetDouble("Size1");
        public double? Offset => GetDouble("Offset");
        public decimal? FromOffset => (decimal?)GetDouble("FromOffset");
        public int SortOrder => (int)(GetDouble("SortOrder") ?? 0);
        public bool IsLateralType => Type == FieldCodes.Section.FIELD_CODE_TYPE_LAT;
        public SectionEntryType EntryType => IsLateralType ? SectionEntryType.Lateral : SectionEntryType.Section;
        /// <summary>The main section a lateral belongs to.</summary>
        public Guid SectionReference => GetGuid("Section_REF");
        public IGisObject ParentSection => Connector?.GetGisObject(SectionReference, EntityType.Section);
        public new LineStringShape Shape => base.Shape as LineStringShape;
        public IEnumerable<SectionInspection> Inspections => Connector?.GetGisObjects(EntityType.Inspection, Id).Cast<SectionInspection>() ?? Enumerable.Empty<SectionInspection>();
        public SectionInspection LatestInspection => Inspections.OrderByDescending(i => i.InspectionDate).FirstOrDefault();
        public bool IsDownstreamInspection => LatestInspection?.IsUpstream == false;

        /// <summary>The shape without the part inside the start structure (FromOffset).</summary>
        public LineStringShape GetShapeWithoutOffsets()
        {
            var shape = Shape;
            if (shape == null || (FromOffset ?? 0) <= 0)
                return shape;
            return shape.CreateSubShape((double)FromOffset.Value, shape.GetLength());
        }
    }

    public class Node : GisObject
    {
        public Node() { }

        public Node(WCNode data)
        {
            Id = data.OBJ_PK;
            Key = data.OBJ_Key;
            Values[Prefix + "Type"] = data.OBJ_Type;
            ShapeWKT = data.OBJ_Shape_WKT;
        }

        internal override string Prefix => "OBJ_";
        public override EntityType EntityType => EntityType.Node;
        public string Group => GetString("Group");
        public string AssetNumber => GetString("AssetNumber");
        public string Type => GetString("Type");
        /// <summary>Depth from cover to invert: the record's value, else the height between the shape's cover and chamber points.</summary>
        public double Height => GetDouble("DepthToInvert") ?? (Cover.HasValue && Chamber.HasValue ? Cover.Value.Z - Chamber.Value.Z : 0);
        public double SizeWidth => GetDouble("SizeWidth") ?? 0;
        public Point3D? Cover => NodeShapePointHelper.Cover.GetPoint(Shape as INodePointRetrievable);
        public Point3D? Chamber => NodeShapePointHelper.Chamber.GetPoint(Shape as INodePointRetrievable);
        /// <summary>The chamber's plan position at cover height; null while the node has no shape.</summary>
        public Point3D? ChamberAtCoverLevel => Chamber.HasValue && Cover.HasValue ? new Point3D(Chamber.Value.X, Chamber.Value.Y, Cover.Value.Z) : Cover;
        /// <summary>A connector node joins sections without a structure of its own.</summary>
        public bool IsConnector => Type == "CON";
        public string ImportedShapeWKT { get => GetString("Imported_Shape_WKT"); set => Values[Prefix + "Imported_Shape_WKT"] = value; }
        /// <summary>The node's shape as imported from outside (its protected coordinates); null when there is none.</summary>
        public ShapeWKT ShapeImported => Infrastructure.ShapeWKT.Parse(ImportedShapeWKT);
        public TGIS_Shape ExternalImportedItem { get; set; }
        /// <summary>Mean of the shape's points (cover and chamber).</summary>
        public Point3D? Centroid
        {
            get
            {
                var points = Shape?.Points.ToList();
                if (points == null || points.Count == 0)
                    return null;
                return new Point3D(points.Average(p => p.X), points.Average(p => p.Y), points.Average(p => p.Z));
            }
        }
    }

    public class SectionInspection : GisObject
    {
        internal override string Prefix => "INS_";
        internal override string ParentField => "Section_FK";
        public override EntityType EntityType => EntityType.Inspection;
        public Guid SectionId => ParentId;
        public InspectionDirection Direction { get => (InspectionDirection)(int)(GetDouble("InspectionDir") ?? 0); set => Values[Prefix + "InspectionDir"] = (long)value; }
        public bool IsUpstream => Direction == InspectionDirection.Upstream;
        public bool Approved => GetString("Approved") == "True" || GetString("Approved") == "1";
        public bool IsAbandoned => GetString("Abandoned") == "True" || GetString("Abandoned") == "1";
        public DateTime? InspectionDate => GetDate("StartDate");
        public int SortOrder => (int)(GetDouble("SortOrder") ?? 0);

        /// <summary>Point at <paramref name="distance"/> along the section, counted from the end the inspection started at.</summary>
        public Point3D? GetInspectionPosition(double distance)
        {
            var section = Connector?.GetGisObject(SectionId, EntityType.Section) as Section;
            var points = section?.Shape?.Points.ToList();
            if (points == null || points.Count == 0)
                return null;
            if (IsUpstream)
                points.Reverse();
            return Calculations.GetPointAtDistance(points, distance);
        }
    }

    public class Observation : GisObject
    {
        internal override string Prefix => "OBS_";
        internal override string ParentField => "Inspection_FK";
        public override EntityType EntityType => EntityType.Observation;
        public Guid InspectionId => ParentId;
        public double Distance => GetDouble("Distance") ?? 0;
        public string OpCode => GetString("OpCode");
        public CodeTypeFlag CodeTypeFlags => (CodeTypeFlag)(int)(GetDouble("CodeType") ?? 0);
        public bool IsConnection => (CodeTypeFlags & CodeTypeFlag.OBS_codeType_Connection) != 0;
        public Guid LateralReference => GetGuid("Lateral_REF");
    }

    public class NodeInspection : GisObject
    {
        internal override string Prefix => "NIN_";
        internal override string ParentField => "Node_FK";
        public override EntityType EntityType => EntityType.NodeInspection;
    }

    public class NodeObservation : GisObject
    {
        internal override string Prefix => "NOB_";
        internal override string ParentField => "Inspection_FK";
        public override EntityType EntityType => EntityType.NodeObservation;
    }

    public class SectionMeasurement : GisObject
    {
        internal override string Prefix => "MES_";
        internal override string ShapeField => "MES_TxtValues";
        internal override string ParentField => "Inspection_FK";
        public override EntityType EntityType => EntityType.SectionMeasurement;
        public Guid InspectionId => ParentId;
        public Guid? StartNodeFk => Values.TryGetValue("V_MES_StartNode_REF", out var v) && v is Guid g ? g : (Guid?)null;
        public DateTime? MeasurementDate => GetDate("Date");
        public DateTime? EndTime => GetDate("EndTime");
        public string Type => GetString("Type");
        public string Method => GetString("Method");
    }

    public class GeoArea : GisObject
    {
        internal override string Prefix => "GEA_";
        public override EntityType EntityType => EntityType.Geoarea;
        public int InspectionRequired => (int)(GetDouble("InspectionRequired") ?? 0);
    }

    /// <summary>A remediation job position along a section.</summary>
    public class JobPosition : GisObject
    {
        internal override string Prefix => "JOB_";
        internal override string ParentField => "Section_FK";
        public override EntityType EntityType => EntityType.JobPosition;
        public string RehabVariants => GetString("RehabVariants");
        public double Length => GetDouble("Length") ?? 0;
        public string Text1 => GetString("Text1");
        public int? Color => (int?)GetDouble("Color");
    }
}
