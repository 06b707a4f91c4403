// Stand-in for the TatukGIS GIS engine: shapes held in memory (parts of 3D points, field values, flags) with geometry through NetTopologySuite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.LinearReferencing;
using NetTopologySuite.Operation.Distance;

namespace TatukGIS.NDK
{
    public enum TGIS_PartType
    {
        Unknown,
        OuterRing,
        InnerRing
    }

    public class TGIS_Shape : IDisposable
    {
        internal List<List<TGIS_Point3D>> FParts = new List<List<TGIS_Point3D>>();
        internal List<TGIS_PartType> FPartTypes = new List<TGIS_PartType>();
        internal Dictionary<string, object> FValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private TGIS_ParamsSectionVector FParams;
        private int FLockLevel;
        // The point buffers as the engine lays them out: X Y [Z] [M] per point, and the M values alone.
        private TGIS_Bytes FPoints;
        private TGIS_Bytes FPointsM;

        public TGIS_Shape() : this(TGIS_DimensionType.XY)
        {
        }

        public TGIS_Shape(TGIS_DimensionType _dim)
        {
            Dimension = _dim;
            Uid = -1;
            InitBuffers();
        }

        private void InitBuffers()
        {
            FPoints = new TGIS_Bytes((o, v) =>
            {
                bool hasZ = Dimension == TGIS_DimensionType.XYZ || Dimension == TGIS_DimensionType.XYZM;
                bool hasM = Dimension == TGIS_DimensionType.XYM || Dimension == TGIS_DimensionType.XYZM;
                int stride = 8 * (2 + (hasZ ? 1 : 0) + (hasM ? 1 : 0));
                int c = o % stride / 8;
                SetOrdinate(o / stride, c < 2 ? c : c == 2 && hasZ ? 2 : 3, v);
            });
            FPointsM = new TGIS_Bytes((o, v) => SetOrdinate(o / 8, 3, v));
        }

        private void SetOrdinate(int _index, int _ordinate, double _value)
        {
            foreach (var part in FParts)
            {
                if (_index >= part.Count) { _index -= part.Count; continue; }
                var p = part[_index];
                if (_ordinate == 0) p.X = _value; else if (_ordinate == 1) p.Y = _value; else if (_ordinate == 2) p.Z = _value; else p.M = _value;
                part[_index] = p;
                Modified();
                return;
            }
        }

        public TGIS_Shape(object _source, object _ptr, bool _mapped, long _uid, TGIS_LayerVector _layer, TGIS_DimensionType _dim) : this(_dim)
        {
            Uid = _uid;
            Layer = _layer;
        }

        public virtual TGIS_ShapeType ShapeType => TGIS_ShapeType.Unknown;

        public TGIS_DimensionType Dimension { get; set; }

        public long Uid { get; set; }

        public TGIS_LayerVector Layer { get; set; }

        public object TagPointer { get; set; }

        public bool IsSelected
        {
            get => Layer?.FSelected.Contains(this) ?? FSelected;
            set
            {
                FSelected = value;
                if (Layer == null) return;
                if (value) Layer.FSelected.Add(this); else Layer.FSelected.Remove(this);
            }
        }
        private bool FSelected;

        public bool IsHidden { get; set; }

        public bool IsDeleted { get; set; }

        public TGIS_ParamsSectionVector Params
        {
            get
            {
                if (FParams == null)
                {
                    FParams = new TGIS_ParamsSectionVector();
                    if (Layer != null) FParams.Assign(Layer.Params);
                }
                return FParams;
            }
        }

        public TGIS_Extent Extent
        {
            get
            {
                var pts = FParts.SelectMany(p => p).ToList();
                if (pts.Count == 0) return TGIS_Utils.GisNoWorld();
                return new TGIS_Extent(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Max(p => p.X), pts.Max(p => p.Y));
            }
        }

        public TGIS_Extent3D Extent3D
        {
            get
            {
                var e = Extent;
                var pts = FParts.SelectMany(p => p).ToList();
                return TGIS_Utils.GisExtent3D(e.XMin, e.YMin, pts.Count == 0 ? 0 : pts.Min(p => p.Z), e.XMax, e.YMax, pts.Count == 0 ? 0 : pts.Max(p => p.Z));
            }
        }

        public int PointsSize => GetNumPoints();

        public double PointsZMax => FParts.SelectMany(p => p).Select(p => p.Z).DefaultIfEmpty(0).Max();

        private void Modified()
        {
            if (Layer != null) Layer.IsModified = true;
        }

        public void Lock(TGIS_Lock _lock) => FLockLevel++;

        public void Unlock()
        {
            if (FLockLevel > 0) FLockLevel--;
            if (FLockLevel == 0) Invalidate();
        }

        public void Reset()
        {
            FParts.Clear();
            FPartTypes.Clear();
            Modified();
        }

        public void AddPart()
        {
            FParts.Add(new List<TGIS_Point3D>());
            FPartTypes.Add(TGIS_PartType.Unknown);
            Modified();
        }

        public void AddPoint(TGIS_Point _ptg) => AddPoint3D(new TGIS_Point3D(_ptg.X, _ptg.Y, 0));

        public void AddPoint3D(TGIS_Point3D _ptg)
        {
            if (FParts.Count == 0) AddPart();
            FParts[FParts.Count - 1].Add(_ptg);
            Modified();
        }

        public int GetNumParts() => FParts.Count;

        public int GetNumPoints() => FParts.Sum(p => p.Count);

        public int GetPartSize(int _part) => FParts[_part].Count;

        public TGIS_PartType GetPartType(int _part) => FPartTypes[_part];

        public void SetPartType(int _part, TGIS_PartType _type) => FPartTypes[_part] = _type;

        public TGIS_Point GetPoint(int _part, int _point)
        {
            var p = FParts[_part][_point];
            return new TGIS_Point(p.X, p.Y);
        }

        public TGIS_Point3D GetPoint3D(int _part, int _point) => FParts[_part][_point];

        public void SetPoint3D(int _part, int _point, TGIS_Point3D _ptg)
        {
            FParts[_part][_point] = _ptg;
            Modified();
        }

        public TGIS_Point GetFirstPoint() => TGIS_Utils.GisPoint2DFrom3D(GetFirstPoint3D());

        public TGIS_Point GetLastPoint() => TGIS_Utils.GisPoint2DFrom3D(GetLastPoint3D());

        public TGIS_Point3D GetFirstPoint3D() => FParts.SelectMany(p => p).FirstOrDefault();

        public TGIS_Point3D GetLastPoint3D() => FParts.SelectMany(p => p).LastOrDefault();

        public void ChangeWinding(int _part)
        {
            FParts[_part].Reverse();
            Modified();
        }

        public TGIS_Shape MakeEditable() => this;

        public void Delete()
        {
            IsDeleted = true;
            IsSelected = false;
            Modified();
        }

        public void Invalidate()
        {
            if (FLockLevel == 0) Layer?.Viewer?.Ref?.InvalidateWholeMap();
        }

        /// <summary>
        /// In this stub the Flash overloads ignore the count and delay and only repaint the whole
        /// map (and not while the shape is locked), whereas the engine makes the shape blink on the
        /// viewer.
        /// </summary>
        public void Flash() => Invalidate();

        public void Flash(int _times) => Invalidate();

        public void Flash(int _times, int _delay) => Invalidate();

        public TGIS_ShapeArc AsArc() => this as TGIS_ShapeArc;

        public TGIS_ShapePoint AsPoint() => this as TGIS_ShapePoint;

        public TGIS_ShapePolygon AsPolygon() => this as TGIS_ShapePolygon;

        public TGIS_ShapeMultiPoint AsMultiPoint() => this as TGIS_ShapeMultiPoint;

        public virtual object GetField(string _name)
        {
            if (FValues.TryGetValue(_name, out object v)) return v;
            // As in the engine, an unset text field of the layer reads as empty text here (GetFieldEx gives null).
            if (Layer?.Fields.Any(f => f.FieldType == TGIS_FieldType.String && string.Equals(f.NewName, _name, StringComparison.OrdinalIgnoreCase)) == true) return string.Empty;
            return GetInternalField(_name);
        }

        public object GetFieldEx(string _name) => FValues.TryGetValue(_name, out object v) ? v ?? DBNull.Value : GetInternalField(_name) ?? DBNull.Value;

        public void SetField(string _name, object _value)
        {
            var fi = Layer?.Fields.FirstOrDefault(f => string.Equals(f.NewName, _name, StringComparison.OrdinalIgnoreCase));
            FValues[_name] = fi == null ? _value : fi.Convert(_value);
            Modified();
        }

        internal object GetInternalField(string _name)
        {
            var e = Extent3D;
            var pts = FParts.SelectMany(p => p).ToList();
            switch (_name.ToUpperInvariant())
            {
                case "GIS_UID": return Uid;
                case "GIS_SELECTED": return IsSelected;
                case "GIS_HIDDEN": return IsHidden;
                case "GIS_AREA": return Area();
                case "GIS_LENGTH": return Length();
                case "GIS_NUM_PARTS": return GetNumParts();
                case "GIS_NUM_POINTS": return GetNumPoints();
                case "GIS_NOW": return DateTime.Now;
                case "GIS_MIN_X": return e.XMin;
                case "GIS_MIN_Y": return e.YMin;
                case "GIS_MIN_Z": return e.ZMin;
                case "GIS_MAX_X": return e.XMax;
                case "GIS_MAX_Y": return e.YMax;
                case "GIS_MAX_Z": return e.ZMax;
                case "GIS_MIN_M": return pts.Select(p => p.M).DefaultIfEmpty(0).Min();
                case "GIS_MAX_M": return pts.Select(p => p.M).DefaultIfEmpty(0).Max();
                case "GIS_CENTER_X": return (e.XMin + e.XMax) / 2;
                case "GIS_CENTER_Y": return (e.YMin + e.YMax) / 2;
                case "GIS_CENTER_Z": return (e.ZMin + e.ZMax) / 2;
                case "GIS_CENTER_M": return pts.Select(p => p.M).DefaultIfEmpty(0).Average();
                case "GIS_CENTROID_X": return Centroid().X;
                case "GIS_CENTROID_Y": return Centroid().Y;
            }
            return null;
        }

        public void CopyFields(TGIS_Shape _shape)
        {
            foreach (var fi in Layer?.Fields ?? _shape.Layer?.Fields ?? new TatukGIS.RTL.TObjectList<TGIS_FieldInfo>())
                SetField(fi.NewName, _shape.GetField(fi.NewName));
            if (Layer == null && _shape.Layer == null)
                foreach (var kv in _shape.FValues) FValues[kv.Key] = kv.Value;
        }

        public void CopyGeometry(TGIS_Shape _shape)
        {
            FParts = _shape.FParts.Select(p => new List<TGIS_Point3D>(p)).ToList();
            FPartTypes = new List<TGIS_PartType>(_shape.FPartTypes);
            Modified();
        }

        public TGIS_Shape CreateCopy()
        {
            var s = (TGIS_Shape)MemberwiseClone();
            s.FParts = FParts.Select(p => new List<TGIS_Point3D>(p)).ToList();
            s.FPartTypes = new List<TGIS_PartType>(FPartTypes);
            s.FValues = new Dictionary<string, object>(FValues, StringComparer.OrdinalIgnoreCase);
            if (Layer != null)
                foreach (var fi in Layer.Fields) s.FValues[fi.NewName] = GetField(fi.NewName);
            s.FParams = null;
            s.InitBuffers();
            s.FSelected = false;
            s.Layer = null;
            s.Uid = -1;
            return s;
        }

        public TGIS_Shape CreateCopyCS(TGIS_CSCoordinateSystem _cs) =>
            TGIS_Utils.GisCreateReprojectedShape(this, Layer?.CS, _cs);

        public void Transform(TGIS_Point3D _center, double _a, double _b, double _c, double _d, double _e, double _f,
            double _g, double _h, double _i, double _l, double _m, double _n, bool _clip)
        {
            foreach (var part in FParts)
                for (int k = 0; k < part.Count; k++)
                {
                    var p = part[k];
                    double x = p.X - _center.X, y = p.Y - _center.Y, z = p.Z - _center.Z;
                    part[k] = new TGIS_Point3D(
                        x * _a + y * _d + z * _g + _l + _center.X,
                        x * _b + y * _e + z * _h + _m + _center.Y,
                        x * _c + y * _f + z * _i + _n + _center.Z, p.M);
                }
            Modified();
        }

        public double Length() => ToGeometry()?.Length ?? 0;

        public double Area() => ToGeometry()?.Area ?? 0;

        public TGIS_Point Centroid()
        {
            var c = ToGeometry()?.Centroid;
            return c == null || c.IsEmpty ? new TGIS_Point() : new TGIS_Point(c.X, c.Y);
        }

        public double Distance(TGIS_Point _ptg, double _prec)
        {
            // A shape with too few points for its type (a two-point polygon) is measured along its points.
            var g = ToGeometry() ?? (GetNumPoints() > 1 ? TGIS_GeometryFactory.Factory.CreateLineString(FParts.SelectMany(p => p).Select(ToCoordinate).ToArray()) : null);
            return g == null ? double.MaxValue : g.Distance(TGIS_GeometryFactory.Factory.CreatePoint(new Coordinate(_ptg.X, _ptg.Y)));
        }

        public double Distance2Part(TGIS_Point _ptg, double _prec, int _part, ref TGIS_Point _proj)
        {
            var g = PartGeometry(_part);
            var pt = TGIS_GeometryFactory.Factory.CreatePoint(new Coordinate(_ptg.X, _ptg.Y));
            var near = DistanceOp.NearestPoints(g, pt);
            _proj = new TGIS_Point(near[0].X, near[0].Y);
            return g.Distance(pt);
        }

        // The shape's vertex nearest to the point (snapping to a point snaps to a vertex; LocateEx gives points on lines).
        public TGIS_Point3D GetSnapPoint3D(TGIS_Point3D _ptg, double _prec, ref double _dist)
        {
            TGIS_Point3D best = _ptg;
            double bestDist = double.MaxValue;
            foreach (var a in FParts.SelectMany(p => p))
            {
                double d = Math.Sqrt((a.X - _ptg.X) * (a.X - _ptg.X) + (a.Y - _ptg.Y) * (a.Y - _ptg.Y));
                if (d < bestDist) { bestDist = d; best = a; }
            }
            _dist = bestDist;
            return best;
        }

        public bool Cross(TGIS_Shape _shape)
        {
            var a = ToGeometry();
            var b = _shape?.ToGeometry();
            return a != null && b != null && a.Crosses(b);
        }

        public bool Intersect(TGIS_Shape _shape) => Relate(_shape, TGIS_Utils.GIS_RELATE_INTERSECT());

        internal bool Relate(TGIS_Shape _shape, string _de9im)
        {
            var a = ToGeometry();
            var b = _shape?.ToGeometry();
            if (a == null || b == null) return false;
            if (_de9im == TGIS_Utils.GIS_RELATE_INTERSECT() || _de9im == TGIS_Utils.GIS_RELATE_INTERSECT3()) return a.Intersects(b);
            return a.Relate(b, _de9im);
        }

        public string ExportToWKT()
        {
            var g = ToGeometry();
            if (g == null) return string.Empty;
            var w = new WKTWriter { OutputOrdinates = Dimension == TGIS_DimensionType.XY ? Ordinates.XY : Ordinates.XYZ };
            return w.Write(g);
        }

        public string ToWKT() => ExportToWKT();

        public virtual void ImportFromWKT(string _wkt)
        {
            var s = TGIS_Utils.GisCreateShapeFromWKT(_wkt);
            Reset();
            if (s != null) CopyGeometry(s);
        }

        public static TGIS_Shape CreateFromWKT(string _wkt) => TGIS_Utils.GisCreateShapeFromWKT(_wkt);

        public void SetRegularItemValue()
        {
        }

        public void UpdateIndex() => Layer?.RecalcExtent();

        public void DrawLabel() => Invalidate();

        public virtual void Dispose()
        {
        }

        internal Geometry PartGeometry(int _part)
        {
            var cs = FParts[_part].Select(ToCoordinate).ToArray();
            return cs.Length == 1 ? (Geometry)TGIS_GeometryFactory.Factory.CreatePoint(cs[0]) : TGIS_GeometryFactory.Factory.CreateLineString(cs);
        }

        internal static Coordinate ToCoordinate(TGIS_Point3D _p) => new CoordinateZM(_p.X, _p.Y, _p.Z, _p.M);

        /// <summary>The shape as an NTS geometry, or null when it has no points.</summary>
        internal virtual Geometry ToGeometry() => null;

        internal void FromGeometry(Geometry _geometry)
        {
            Reset();
            // A multipoint keeps all its points in one part, as the program builds node shapes.
            if (_geometry is MultiPoint)
            {
                AddRing(_geometry, TGIS_PartType.Unknown);
                return;
            }
            for (int i = 0; i < _geometry.NumGeometries; i++)
            {
                var g = _geometry.GetGeometryN(i);
                if (g is Polygon pg)
                {
                    AddRing(pg.ExteriorRing, TGIS_PartType.OuterRing);
                    foreach (var h in pg.InteriorRings) AddRing(h, TGIS_PartType.InnerRing);
                }
                else
                    AddRing(g, TGIS_PartType.Unknown);
            }
        }

        private void AddRing(Geometry _g, TGIS_PartType _type)
        {
            AddPart();
            FPartTypes[FPartTypes.Count - 1] = _type;
            foreach (var c in _g.Coordinates)
                AddPoint3D(new TGIS_Point3D(c.X, c.Y, double.IsNaN(c.Z) ? 0 : c.Z, double.IsNaN(c.M) ? 0 : c.M));
        }
    }

    public class TGIS_ShapePoint : TGIS_Shape
    {
        public TGIS_ShapePoint() { }
        public TGIS_ShapePoint(TGIS_DimensionType _dim) : base(_dim) { }
        public TGIS_ShapePoint(object _source, object _ptr, bool _mapped, long _uid, TGIS_LayerVector _layer, TGIS_DimensionType _dim) : base(_source, _ptr, _mapped, _uid, _layer, _dim) { }

        public override TGIS_ShapeType ShapeType => TGIS_ShapeType.Point;

        internal override Geometry ToGeometry() =>
            GetNumPoints() == 0 ? null : TGIS_GeometryFactory.Factory.CreatePoint(ToCoordinate(GetFirstPoint3D()));
    }

    public class TGIS_ShapeMultiPoint : TGIS_Shape
    {
        public TGIS_ShapeMultiPoint() { }
        public TGIS_ShapeMultiPoint(TGIS_DimensionType _dim) : base(_dim) { }
        public TGIS_ShapeMultiPoint(object _source, object _ptr, bool _mapped, long _uid, TGIS_LayerVector _layer, TGIS_DimensionType _dim) : base(_source, _ptr, _mapped, _uid, _layer, _dim) { }

        public override TGIS_ShapeType ShapeType => TGIS_ShapeType.MultiPoint;

        internal override Geometry ToGeometry() =>
            GetNumPoints() == 0 ? null : TGIS_GeometryFactory.Factory.CreateMultiPointFromCoords(FParts.SelectMany(p => p).Select(ToCoordinate).ToArray());
    }

    public class TGIS_ShapeArc : TGIS_Shape
    {
        public TGIS_ShapeArc() { }
        public TGIS_ShapeArc(TGIS_DimensionType _dim) : base(_dim) { }
        public TGIS_ShapeArc(object _source, object _ptr, bool _mapped, long _uid, TGIS_LayerVector _layer, TGIS_DimensionType _dim) : base(_source, _ptr, _mapped, _uid, _layer, _dim) { }

        public override TGIS_ShapeType ShapeType => TGIS_ShapeType.Arc;

        public TGIS_Point GetPointOnLine(double _distance, int _part)
        {
            var c = new LengthIndexedLine(PartGeometry(_part)).ExtractPoint(_distance);
            return new TGIS_Point(c.X, c.Y);
        }

        internal override Geometry ToGeometry()
        {
            var lines = FParts.Where(p => p.Count > 0)
                .Select(p => TGIS_GeometryFactory.Factory.CreateLineString((p.Count == 1 ? new[] { p[0], p[0] } : p.ToArray()).Select(ToCoordinate).ToArray()))
                .ToArray();
            if (lines.Length == 0) return null;
            return lines.Length == 1 ? (Geometry)lines[0] : TGIS_GeometryFactory.Factory.CreateMultiLineString(lines);
        }
    }

    public class TGIS_ShapePolygon : TGIS_Shape
    {
        public TGIS_ShapePolygon() { }
        public TGIS_ShapePolygon(TGIS_DimensionType _dim) : base(_dim) { }
        public TGIS_ShapePolygon(object _source, object _ptr, bool _mapped, long _uid, TGIS_LayerVector _layer, TGIS_DimensionType _dim) : base(_source, _ptr, _mapped, _uid, _layer, _dim) { }

        public override TGIS_ShapeType ShapeType => TGIS_ShapeType.Polygon;

        internal override Geometry ToGeometry()
        {
            var f = TGIS_GeometryFactory.Factory;
            // Closed rings; a ring inside an odd number of others is a hole of the smallest one around it.
            var rings = FParts.Where(p => p.Count >= 3).Select(p =>
            {
                var cs = p.Select(ToCoordinate).ToList();
                if (!cs[0].Equals2D(cs[cs.Count - 1])) cs.Add(cs[0].Copy());
                return f.CreateLinearRing(cs.ToArray());
            }).ToList();
            if (rings.Count == 0) return null;
            var areas = rings.Select(r => f.CreatePolygon(r)).ToList();
            var depth = areas.Select((a, i) => areas.Where((b, j) => j != i && b.Contains(f.CreatePoint(rings[i].GetCoordinateN(0)))).Count()).ToList();
            var polys = new List<Polygon>();
            for (int i = 0; i < rings.Count; i++)
            {
                if (depth[i] % 2 == 1) continue;
                var holes = rings.Where((r, j) => depth[j] == depth[i] + 1 && areas[i].Contains(f.CreatePoint(r.GetCoordinateN(0)))).ToArray();
                polys.Add(f.CreatePolygon(rings[i], holes));
            }
            return polys.Count == 1 ? (Geometry)polys[0] : f.CreateMultiPolygon(polys.ToArray());
        }
    }

    public class TGIS_ShapeList : List<TGIS_Shape>
    {
        public TGIS_ShapeList()
        {
        }

        public TGIS_ShapeList(bool _ownsObjects)
        {
        }
    }
}
