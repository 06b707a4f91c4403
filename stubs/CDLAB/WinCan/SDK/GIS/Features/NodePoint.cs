// Stand-in for the maker's SDK (CDLAB): node shapes as cover point (index 0) and chamber point (index 1) a depth apart, and the split-section request.
using System;
using System.Collections.Generic;
using System.Linq;
using CDLAB.WinCan.SDK.GIS.Extensions;
using CDLAB.WinCan.SDK.GIS.Features.NodePoint;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;

namespace CDLAB.WinCan.SDK.GIS.Extensions
{
    /// <summary>One point of a node shape and how the other point follows it.</summary>
    public class NodePointHelper
    {
        private readonly Func<Point3D, double?, Point3D> _related;
        private readonly bool _keepOffset;

        internal NodePointHelper(int pointIndex, Func<Point3D, double?, Point3D> related, bool keepOffset)
        {
            PointIndex = pointIndex;
            _related = related;
            _keepOffset = keepOffset;
        }

        public int PointIndex { get; }

        /// <summary>This point of a node shape, if the shape has it.</summary>
        public Point3D? GetPoint(INodePointRetrievable shape)
        {
            var points = (shape as ShapeWKT)?.Points.ToList();
            return points != null && points.Count > PointIndex ? points[PointIndex] : (Point3D?)null;
        }

        /// <summary>The other point of the node for this point and the depth (no depth: same height).</summary>
        public Point3D CalculateRelatedPoint(Point3D point, double? depth) => _related(point, depth);

        public ShapeWKT CreateNewShape(Point3D point, double? depth)
        {
            var points = new List<Point3D> { point, CalculateRelatedPoint(point, depth) };
            if (PointIndex == 1)
                points.Reverse();
            return ShapeWKT.Parse(ShapeWKT.ToWKTString(points, WKTType.MultiPoint, MeasurementType.None));
        }

        /// <summary>Moves this point of the node shape <paramref name="wkt"/> to <paramref name="point"/>; the cover takes the chamber along.</summary>
        public string UpdatePoint(string wkt, Point3D point, double? depth)
        {
            var shape = ShapeWKT.Parse(wkt);
            var points = shape?.Points.ToList();
            if (points == null || points.Count <= PointIndex)
                return CreateNewShape(point, depth).ToWKTString();
            if (PointIndex == 0 && points.Count > 1)
                points[1] = _keepOffset ? points[1] + (point - points[0]) : CalculateRelatedPoint(point, depth);
            points[PointIndex] = point;
            return ShapeWKT.ToWKTString(points, WKTType.MultiPoint, shape.Measurement);
        }
    }
}

namespace CDLAB.WinCan.SDK.GIS.Features.NodePoint
{
    public static class DictionaryExtensions
    {
        /// <summary>The value under the key, or the type's default when the key is missing.</summary>
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            return dictionary.TryGetValue(key, out var value) ? value : default(TValue);
        }
    }

    /// <summary>A shape whose points are a node's cover and chamber.</summary>
    public interface INodePointRetrievable
    {
    }

    /// <summary>A node shape: a multipoint of cover and chamber.</summary>
    public class NodeShape : ShapeWKT, INodePointRetrievable
    {
    }

    public static class NodeShapePointHelper
    {
        public static NodePointHelper Cover { get; } = new NodePointHelper(0, (p, depth) => new Point3D(p.X, p.Y, p.Z - (depth ?? 0)), false);
        public static NodePointHelper CoverVectorUpdate { get; } = new NodePointHelper(0, (p, depth) => new Point3D(p.X, p.Y, p.Z - (depth ?? 0)), true);
        public static NodePointHelper Chamber { get; } = new NodePointHelper(1, (p, depth) => new Point3D(p.X, p.Y, p.Z + (depth ?? 0)), false);
    }

    /// <summary>A node record as the map creates it.</summary>
    public class WCNode
    {
        public Guid OBJ_PK { get; set; }
        public string OBJ_Key { get; set; }
        public string OBJ_Type { get; set; }
        public string OBJ_Shape_WKT { get; set; }
    }
}

namespace CDLAB.WinCan.SDK.GIS.Features.SplitSectionFeature
{
    /// <summary>Asks the host to split a section at a distance from its start.</summary>
    public class SplitSectionMessage
    {
        public Guid Id { get; set; }
        public decimal SplitDistance { get; set; }
    }
}
