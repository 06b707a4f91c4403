// Stand-in for the maker's SDK (CDLAB): the attribute fields of the map's host layers, taken from the host's records.
using System;
using System.Collections.Generic;
using System.Linq;
using CDLAB.WinCan.SDK.GIS.Infrastructure;

namespace CDLAB.WinCan.SDK.GIS.Model
{
    public class ShapeFieldDefinition
    {
        public enum FieldType
        {
            String,
            Int64,
            Double,
            DateTime,
            Boolean,
            Guid
        }

        public ShapeFieldDefinition() { }

        public ShapeFieldDefinition(string key, FieldType type, int length, bool updateDatatypeFromTemplate, bool isHidden, string caption, string catalog, bool isChildrenList)
        {
            Key = key;
            Type = type;
            Length = length;
            UpdateDatatypeFromTemplate = updateDatatypeFromTemplate;
            IsHidden = isHidden;
            Caption = caption;
            Catalog = catalog;
            IsChildrenList = isChildrenList;
        }

        public string Key { get; set; }
        public FieldType Type { get; set; }
        public int Length { get; set; } = 254;
        public bool UpdateDatatypeFromTemplate { get; set; }
        public bool IsHidden { get; set; }
        public string Caption { get; set; }
        public string Catalog { get; set; }
        public bool IsChildrenList { get; set; }
        /// <summary>Codes and texts of a field with a fixed list of values.</summary>
        public List<KeyValuePair<string, string>> Lookup { get; set; }

        public TatukGIS.NDK.TGIS_FieldType GetTGisFieldType()
        {
            switch (Type)
            {
                case FieldType.Int64: return TatukGIS.NDK.TGIS_FieldType.Number;
                case FieldType.Double: return TatukGIS.NDK.TGIS_FieldType.Float;
                case FieldType.DateTime: return TatukGIS.NDK.TGIS_FieldType.Date;
                case FieldType.Boolean: return TatukGIS.NDK.TGIS_FieldType.Boolean;
                default: return TatukGIS.NDK.TGIS_FieldType.String;
            }
        }

        public Type DataType
        {
            get
            {
                switch (Type)
                {
                    case FieldType.Int64: return typeof(long);
                    case FieldType.Double: return typeof(double);
                    case FieldType.DateTime: return typeof(DateTime);
                    case FieldType.Boolean: return typeof(bool);
                    default: return typeof(string);
                }
            }
        }
    }

    /// <summary>Fields of each host layer: every field code the host's records of that table carry (except the shape itself), with the host's captions and lookups.</summary>
    public class LayerFieldsProvider
    {
        private readonly Func<DataPackage> _data;
        private readonly Func<string, string, string> _caption;
        private readonly Func<string, List<KeyValuePair<string, string>>> _lookup;

        internal LayerFieldsProvider(Func<DataPackage> data, Func<string, string, string> caption, Func<string, List<KeyValuePair<string, string>>> lookup)
        {
            _data = data;
            _caption = caption;
            _lookup = lookup;
        }

        public string TemplateName => _data()?.Project?.GetString("TemplateName") ?? string.Empty;
        public string CatalogName => _data()?.Project?.GetString("CatalogName") ?? string.Empty;

        public List<ShapeFieldDefinition> NodeShapeFields => FieldsOf("Node", _data()?.Nodes);
        public List<ShapeFieldDefinition> OriginalNodeShapeFields => FieldsOf("Node", _data()?.Nodes);
        public List<ShapeFieldDefinition> NodePartsShapeFields => FieldsOf("Node", _data()?.Nodes);
        public List<ShapeFieldDefinition> SectionShapeFields => FieldsOf("Section", _data()?.Sections);
        public List<ShapeFieldDefinition> InspectionShapeFields => FieldsOf("Inspection", _data()?.Inspections);
        public List<ShapeFieldDefinition> ObservationShapeFields => FieldsOf("Observation", _data()?.Observations);
        public List<ShapeFieldDefinition> NodeInspectionShapeFields => FieldsOf("NodeInspection", _data()?.NodeInspections);
        public List<ShapeFieldDefinition> NodeObservationShapeFields => FieldsOf("NodeObservation", _data()?.NodeObservations);
        public List<ShapeFieldDefinition> SectionMeasurementShapeFields => FieldsOf("SectionMeasurement", _data()?.SectionMeasurements);
        public List<ShapeFieldDefinition> GeoareaShapeFields => FieldsOf("Geoarea", _data()?.GeoAreas);
        public List<ShapeFieldDefinition> RemediationShapeFields => FieldsOf("JobPosition", _data()?.JobPositions);

        /// <summary>The fields of the map's host layer <paramref name="layerName"/> (WinCan_Sections, WinCan_Manholes, ...).</summary>
        public List<ShapeFieldDefinition> GetLayerFields(string layerName)
        {
            switch (layerName)
            {
                case "WinCan_Sections": return SectionShapeFields;
                case "WinCan_Manholes":
                case "WinCan_OriginalManholes":
                case "WinCan_Manhole_Parts": return NodeShapeFields;
                case "WinCan_Inspections": return InspectionShapeFields;
                case "WinCan_Observations": return ObservationShapeFields;
                case "WinCan_Manhole_Inspections": return NodeInspectionShapeFields;
                case "WinCan_Manhole_Observations": return NodeObservationShapeFields;
                case "WinCan_SectionMeasurments": return SectionMeasurementShapeFields;
                case "WinCan_WorkOders": return GeoareaShapeFields;
                default: return layerName.StartsWith("WinCan_Remediations") ? RemediationShapeFields : new List<ShapeFieldDefinition>();
            }
        }

        /// <summary>Forgets the tables' fields; they are read again from the records on next use.</summary>
        public void ClearCustomFields() => _fields.Clear();

        private readonly Dictionary<string, List<ShapeFieldDefinition>> _fields = new Dictionary<string, List<ShapeFieldDefinition>>();

        /// <summary>The table's fields as its records first carry them (a table's fields stay fixed until cleared).</summary>
        private List<ShapeFieldDefinition> FieldsOf(string table, IEnumerable<GisObject> records)
        {
            if (_fields.TryGetValue(table, out var known))
                return known;
            if (records == null || !records.Any())
                return new List<ShapeFieldDefinition>();
            var fields = new Dictionary<string, ShapeFieldDefinition>(StringComparer.OrdinalIgnoreCase);
            // Values decide the type (integers and decimals mixed give Double, other mixes String); fields only ever empty are String.
            foreach (var value in records.SelectMany(r => r.Values.Where(v => !v.Key.Equals(r.ShapeField, StringComparison.OrdinalIgnoreCase))).OrderBy(v => v.Value == null))
            {
                var type = TypeOf(value.Value);
                if (fields.TryGetValue(value.Key, out var seen))
                {
                    if (value.Value == null || seen.Type == type)
                        continue;
                    type = IsNumber(seen.Type) && IsNumber(type) ? ShapeFieldDefinition.FieldType.Double : ShapeFieldDefinition.FieldType.String;
                }
                fields[value.Key] = new ShapeFieldDefinition { Key = value.Key, Type = type, Caption = _caption(table, value.Key) ?? value.Key, Lookup = _lookup(value.Key) };
            }
            return _fields[table] = fields.Values.ToList();
        }

        private static bool IsNumber(ShapeFieldDefinition.FieldType type) => type == ShapeFieldDefinition.FieldType.Int64 || type == ShapeFieldDefinition.FieldType.Double;

        private static ShapeFieldDefinition.FieldType TypeOf(object value)
        {
            switch (value)
            {
                case long _:
                case int _: return ShapeFieldDefinition.FieldType.Int64;
                case double _: return ShapeFieldDefinition.FieldType.Double;
                case DateTime _: return ShapeFieldDefinition.FieldType.DateTime;
                case bool _: return ShapeFieldDefinition.FieldType.Boolean;
                default: return ShapeFieldDefinition.FieldType.String;
            }
        }
    }
}
