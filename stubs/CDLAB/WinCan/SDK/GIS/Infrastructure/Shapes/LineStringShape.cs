// Stand-in for the maker's SDK (CDLAB): line geometry of sections (length, sub-lines, rotating and scaling an end onto a point, vertical parts) computed for real.
using System;
using System.Collections.Generic;
using System.Linq;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;

namespace CDLAB.WinCan.SDK.GIS.Infrastructure.Shapes
{
    public class LineStringShape : ShapeWKT
    {
        /// <summary>A vertical segment (same plan position, different height) cut out of the line.</summary>
        public class VerticalPart
        {
            public int Index { get; set; }
            public double Height { get; set; }
        }

        public static LineStringShape Create(IEnumerable<Point3D> points)
        {
            var list = points?.ToList();
            if (list == null || list.Count < 2)
                return null;
            return new LineStringShape { _points = list, WKTType = list.Any(p => p.Z != 0) ? WKTType.PolyLineZ : WKTType.PolyLine };
        }

        public static Point3D? GetCoordinatesFromLastPoint(string wkt)
        {
            var shape = Parse(wkt);
            return shape == null || shape.ShapeState == ShapeState.Empty ? (Point3D?)null : shape.Points.Last();
        }

        public double GetLength() => Calculations.GetShapeLength(_points);

        /// <summary>The part of the line between the distances <paramref name="from"/> and <paramref name="to"/> from its start.</summary>
        public LineStringShape CreateSubShape(double from, double to)
        {
            var points = new List<Point3D> { Calculations.GetPointAtDistance(_points, from).Value };
            double run = 0;
            for (int i = 1; i < _points.Count; i++)
            {
                run += (_points[i] - _points[i - 1]).Length;
                if (run > from && run < to)
                    points.Add(_points[i]);
            }
            points.Add(Calculations.GetPointAtDistance(_points, to).Value);
            var sub = Create(points);
            if (sub != null)
                sub.Measurement = Measurement;
            return sub;
        }

        /// <summary>Turns the line in plan about <paramref name="pivot"/> so that its moving end points at <paramref name="target"/>.</summary>
        public void Rotate(Point3D pivot, bool aroundFirstPoint, Point3D target)
        {
            var moving = aroundFirstPoint ? _points.Last() : _points.First();
            double angle = Math.Atan2(target.Y - pivot.Y, target.X - pivot.X) - Math.Atan2(moving.Y - pivot.Y, moving.X - pivot.X);
            var matrix = new Matrix3D();
            matrix.RotateAt(new Quaternion(new Vector3D(0, 0, 1), angle * 180 / Math.PI), pivot);
            TransformParts(matrix);
        }

        /// <summary>Scales the plan position about the fixed end so the moving end (the first point when <paramref name="moveFirstPoint"/>) reaches <paramref name="target"/> in plan.</summary>
        public void ScaleXYToPoint(bool moveFirstPoint, Point3D target)
        {
            var fix = moveFirstPoint ? _points.Last() : _points.First();
            var moving = moveFirstPoint ? _points.First() : _points.Last();
            double from = Math.Sqrt(Math.Pow(moving.X - fix.X, 2) + Math.Pow(moving.Y - fix.Y, 2));
            double to = Math.Sqrt(Math.Pow(target.X - fix.X, 2) + Math.Pow(target.Y - fix.Y, 2));
            if (from == 0)
                return;
            var matrix = new Matrix3D();
            matrix.ScaleAt(new Vector3D(to / from, to / from, 1), fix);
            TransformParts(matrix);
        }

        /// <summary>Rotates and scales the line about its fixed end so the moving end lands on <paramref name="target"/>; heights follow unless <paramref name="keepZ"/>.</summary>
        public void RotateAndScale(bool aroundFirstPoint, Point3D target, bool keepZ)
        {
            var fix = aroundFirstPoint ? _points.First() : _points.Last();
            Rotate(fix, aroundFirstPoint, target);
            ScaleXYToPoint(!aroundFirstPoint, target);
            if (keepZ)
                return;
            if (aroundFirstPoint)
                RecalculateZ(target.Z, fix.Z);
            else
                RecalculateZ(fix.Z, target.Z);
        }

        public List<VerticalPart> CutOutVerticalParts()
        {
            var parts = new List<VerticalPart>();
            for (int i = _points.Count - 1; i > 0; i--)
            {
                var a = _points[i - 1];
                var b = _points[i];
                if (Calculations.Distance2D(a, b) < 1e-6 && a.Z != b.Z)
                {
                    parts.Insert(0, new VerticalPart { Index = i, Height = b.Z - a.Z });
                    _points.RemoveAt(i);
                    for (int j = i; j < _points.Count; j++)
                    {
                        var p = _points[j];
                        p.Z -= b.Z - a.Z;
                        _points[j] = p;
                    }
                }
            }
            return parts;
        }

        public void PutVerticalPartsBack(List<VerticalPart> parts)
        {
            foreach (var part in parts)
            {
                int i = Math.Min(part.Index, _points.Count);
                for (int j = i; j < _points.Count; j++)
                {
                    var p = _points[j];
                    p.Z += part.Height;
                    _points[j] = p;
                }
                var top = _points[i - 1];
                top.Z += part.Height;
                _points.Insert(i, top);
            }
        }
    }

    public static class Calculations
    {
        internal static double Distance2D(Point3D a, Point3D b) => Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2));

        public static double GetShapeLength(List<Point3D> points)
        {
            double length = 0;
            for (int i = 1; i < points.Count; i++)
                length += (points[i] - points[i - 1]).Length;
            return length;
        }

        public static bool ArePointsSimilar(Point3D a, Point3D b, double tolerance) => (a - b).Length <= tolerance;

        /// <summary>The point <paramref name="distance"/> along the line (clamped to its ends); null for no points.</summary>
        internal static Point3D? GetPointAtDistance(List<Point3D> points, double distance)
        {
            if (points.Count == 0)
                return null;
            if (distance <= 0)
                return points[0];
            for (int i = 1; i < points.Count; i++)
            {
                var segment = points[i] - points[i - 1];
                if (distance <= segment.Length)
                    return points[i - 1] + segment * (distance / segment.Length);
                distance -= segment.Length;
            }
            return points[points.Count - 1];
        }
    }

    public static class Tools
    {
        /// <summary>The point of <paramref name="node"/> a section connected to it turns about: the node's centroid.</summary>
        public static Point3D? GetPointToRotateAround(Section section, Node node) =>
            node.Id == section.FromNodeReference || node.Id == section.ToNodeReference ? node.Centroid : null;
    }
}
