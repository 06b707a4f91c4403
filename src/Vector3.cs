using System;
using System.Collections.Generic;
using System.Globalization;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using TatukGIS.NDK;

namespace PeldeVex
{
    /// <summary>
    /// 3D vector of the measure and manipulation tools. A value type, so an unset field is the
    /// zero vector and copies can be changed (e.g. Roll) without touching the original.
    /// </summary>
    public struct Vector3
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3(Vector3 v) : this(v.X, v.Y, v.Z)
        {
        }

        public Vector3(TGIS_Point3D p) : this(p.X, p.Y, p.Z)
        {
        }

        public double Magnitude => Math.Sqrt(X * X + Y * Y + Z * Z);

        public double Abs()
        {
            return Magnitude;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Vector3 operator *(double s, Vector3 v) => new Vector3(s * v.X, s * v.Y, s * v.Z);

        public static Vector3 operator *(Vector3 v, double s) => s * v;

        public static implicit operator Vector3(Vector3D v) => new Vector3(v.X, v.Y, v.Z);

        /// <summary>
        /// The zero vector stays zero.
        /// </summary>
        public static Vector3 Normalize(Vector3 v)
        {
            var length = v.Magnitude;
            return length == 0 ? v : (1.0d / length) * v;
        }

        public void Normalize()
        {
            this = Normalize(this);
        }

        /// <summary>
        /// Turns the vector about the Z axis by the angle in degrees, counter-clockwise.
        /// </summary>
        public void Roll(double angle)
        {
            var rad = angle * Math.PI / 180.0d;
            var x = X * Math.Cos(rad) - Y * Math.Sin(rad);
            var y = X * Math.Sin(rad) + Y * Math.Cos(rad);
            X = x;
            Y = y;
        }

        /// <summary>
        /// Signed angle in radians from a to b in the XY plane, counter-clockwise positive, in
        /// the range -PI..PI.
        /// </summary>
        public static double AngleSigned2D(Vector3 a, Vector3 b)
        {
            return Math.Atan2(a.X * b.Y - a.Y * b.X, a.X * b.X + a.Y * b.Y);
        }

        /// <summary>
        /// Direction of a branch leaving a pipe that runs along dir, at the clock position
        /// orientation (3 = right, 9 = left, 12 and 6 = straight on in plan). The distance along
        /// the pipe does not change the direction.
        /// </summary>
        public static Vector3 GetDirectionEx(double distance, double orientation, Vector3 dir)
        {
            var result = new Vector3(dir);
            result.Roll(-90.0d * Math.Sin(orientation * Math.PI / 6.0d));
            return result;
        }

        public TGIS_Point3D ToPoint3D()
        {
            return new TGIS_Point3D(X, Y, Z);
        }

        public string ToCoordsString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.00};{1:0.00};{2:0.00}", X, Y, Z);
        }

        /// <summary>
        /// The points of all parts in order, in the layer's coordinates or, with
        /// viewerProjection, in the viewer's. Null when the shape has no points.
        /// </summary>
        public static List<Vector3> getPolylineFromShape(TGIS_Shape shape, bool viewerProjection)
        {
            if (shape == null || shape.GetNumPoints() == 0)
                return null;

            var result = new List<Vector3>();
            for (int part = 0; part < shape.GetNumParts(); part++)
            {
                for (int i = 0; i < shape.GetPartSize(part); i++)
                {
                    var point = shape.GetPoint3D(part, i);
                    if (viewerProjection)
                        point = shape.Layer.Viewer.Ref.CS.FromCS3D(shape.Layer.CS, point);
                    result.Add(new Vector3(point));
                }
            }
            return result;
        }

        public static List<Vector3> GetPolylineFromShapeWithViewerProjection(TGIS_Shape shape)
        {
            return getPolylineFromShape(shape, true);
        }

        /// <summary>
        /// The point at the given distance from the start, measured in 2D or 3D. Distances past
        /// the end give the last point.
        /// </summary>
        public static Vector3 getPointOnPolyline(List<Vector3> polyline, double distance, bool measure2D)
        {
            for (int i = 1; i < polyline.Count; i++)
            {
                var step = polyline[i] - polyline[i - 1];
                var length = measure2D ? Math.Sqrt(step.X * step.X + step.Y * step.Y) : step.Magnitude;
                if (length > 0 && distance <= length)
                    return polyline[i - 1] + (distance / length) * step;
                distance -= length;
            }
            return polyline[polyline.Count - 1];
        }

        public static double GetShapeLength2D(TGIS_Shape shape)
        {
            return GetShapeLength(shape, true);
        }

        public static double GetShapeLength3D(TGIS_Shape shape)
        {
            return GetShapeLength(shape, false);
        }

        private static double GetShapeLength(TGIS_Shape shape, bool measure2D)
        {
            double length = 0;
            for (int part = 0; part < shape.GetNumParts(); part++)
            {
                for (int i = 1; i < shape.GetPartSize(part); i++)
                {
                    var step = new Vector3(shape.GetPoint3D(part, i)) - new Vector3(shape.GetPoint3D(part, i - 1));
                    length += measure2D ? Math.Sqrt(step.X * step.X + step.Y * step.Y) : step.Magnitude;
                }
            }
            return length;
        }
    }
}
