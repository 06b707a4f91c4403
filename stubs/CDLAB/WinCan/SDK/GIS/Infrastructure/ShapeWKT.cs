// Stand-in for the maker's SDK (CDLAB): the host's shape geometry, read from and written to WKT (points carry Z, the measurement flags travel as M).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Shapes;

namespace CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension
{
    public enum WKTType
    {
        Point,
        PointZ,
        PolyLine,
        PolyLineZ,
        MultiPoint,
        Polygon
    }

    /// <summary>How a shape's coordinates were obtained (flags).</summary>
    [Flags]
    public enum MeasurementType
    {
        None = 0,
        XY = 1,
        XYZ = 2,
        Measured = 4,
        RtkGpsWithoutInertialMeasurementUnit = 8,
        GprsRtkWithIssues = 16,
        GprsRtkWithoutIssues = 32,
        LocalRtkWithIssues = 64,
        LocalRtkWithoutIssues = 128
    }
}

namespace CDLAB.WinCan.SDK.GIS.Infrastructure
{
    public enum ShapeState
    {
        Empty,
        Valid
    }

    public static class ShapeWKTExtensions
    {
        public static string ToWKTString(this List<Point3D> points, WKTType type, MeasurementType measurement) => ShapeWKT.ToWKTString(points, type, measurement);
    }

    public class ShapeWKT
    {
        protected List<Point3D> _points = new List<Point3D>();

        public WKTType WKTType { get; set; }
        public MeasurementType Measurement { get; set; }
        public IEnumerable<Point3D> Points => _points;
        public ShapeState ShapeState => _points.Count == 0 ? ShapeState.Empty : ShapeState.Valid;

        /// <summary>Reads POINT / LINESTRING / POLYGON (optionally Z, M, ZM; MULTI* flattened); null when the text is no geometry.</summary>
        public static ShapeWKT Parse(string wkt)
        {
            if (string.IsNullOrWhiteSpace(wkt))
                return null;
            var m = Regex.Match(wkt.Trim(), @"^(MULTI)?(POINT|LINESTRING|POLYGON)\s*(ZM|Z|M)?\s*(\(.*\)|EMPTY)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success)
                return null;
            string kind = m.Groups[2].Value.ToUpperInvariant();
            string dims = m.Groups[3].Value.ToUpperInvariant();
            var points = new List<Point3D>();
            var measurement = MeasurementType.None;
            foreach (Match c in Regex.Matches(m.Groups[4].Value, @"[-+0-9.eEnNaA]+(\s+[-+0-9.eEnNaA]+)+"))
            {
                var v = c.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
                var p = new Point3D(v[0], v[1], v.Length > 2 && dims != "M" ? v[2] : 0);
                double mv = dims == "M" && v.Length > 2 ? v[2] : dims == "ZM" && v.Length > 3 ? v[3] : double.NaN;
                if (!double.IsNaN(mv))
                {
                    p.M = mv;
                    measurement = (MeasurementType)(int)mv;
                }
                points.Add(p);
            }
            bool hasZ = dims.Contains("Z") || points.Any(p => p.Z != 0);
            ShapeWKT shape;
            if (kind == "POINT" && m.Groups[1].Success)
                shape = new Features.NodePoint.NodeShape { WKTType = WKTType.MultiPoint };
            else if (kind == "POINT")
                shape = new ShapeWKT { WKTType = hasZ ? WKTType.PointZ : WKTType.Point };
            else if (kind == "LINESTRING")
                shape = new LineStringShape { WKTType = hasZ ? WKTType.PolyLineZ : WKTType.PolyLine };
            else
                shape = new ShapeWKT { WKTType = WKTType.Polygon };
            shape._points = points;
            shape.Measurement = measurement;
            return shape;
        }

        public static string ToWKTString(List<Point3D> points, WKTType type, MeasurementType measurement)
        {
            if (points == null || points.Count == 0)
                return null;
            string dims = measurement != MeasurementType.None ? " ZM" : type == WKTType.Point || type == WKTType.PolyLine ? "" : " Z";
            if (type == WKTType.Point && points.Count > 1)
                type = WKTType.MultiPoint;
            string coords = string.Join(", ", points.Select(p => dims == " ZM"
                ? FormattableString.Invariant($"{p.X} {p.Y} {p.Z} {(int)measurement}")
                : dims == " Z" ? FormattableString.Invariant($"{p.X} {p.Y} {p.Z}") : FormattableString.Invariant($"{p.X} {p.Y}")));
            switch (type)
            {
                case WKTType.Point:
                case WKTType.PointZ:
                    return "POINT" + dims + " (" + coords + ")";
                case WKTType.MultiPoint:
                    return "MULTIPOINT" + dims + " (" + coords + ")";
                case WKTType.Polygon:
                    return "POLYGON" + dims + " ((" + coords + "))";
                default:
                    return "LINESTRING" + dims + " (" + coords + ")";
            }
        }

        public string ToWKTString() => ToWKTString(_points, WKTType, Measurement);

        public string ToWKTString(MeasurementType measurement) => ToWKTString(_points, WKTType, measurement);

        public void ReplacePoint(int index, Point3D point) => _points[index] = point;

        public ShapeWKT DeepCopy()
        {
            var copy = (ShapeWKT)MemberwiseClone();
            copy._points = new List<Point3D>(_points);
            return copy;
        }

        public void Move(Vector3D shift) => _points = _points.Select(p => p + shift).ToList();

        public void TransformParts(Matrix3D matrix) => _points = _points.Select(matrix.Transform).ToList();

        /// <summary>Sets Z along the line, linear in the 2D length from the first point (startZ) to the last (endZ).</summary>
        public void RecalculateZ(double endZ, double startZ)
        {
            double total = 0, run = 0;
            for (int i = 1; i < _points.Count; i++)
                total += Calculations.Distance2D(_points[i - 1], _points[i]);
            for (int i = 0; i < _points.Count; i++)
            {
                if (i > 0)
                    run += Calculations.Distance2D(_points[i - 1], _points[i]);
                var p = _points[i];
                p.Z = total > 0 ? startZ + (endZ - startZ) * run / total : startZ;
                _points[i] = p;
            }
            if (WKTType == WKTType.PolyLine)
                WKTType = WKTType.PolyLineZ;
        }
    }
}
