// Stand-in for the maker's SDK (CDLAB): 3D points, vectors, quaternions and affine matrices with real arithmetic.
using System;

namespace CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension
{
    public struct Point3D
    {
        public Point3D(double x, double y, double z) { X = x; Y = y; Z = z; M = 0; }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double M { get; set; }

        public static Vector3D operator -(Point3D a, Point3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3D operator +(Point3D p, Vector3D v) => new Point3D(p.X + v.X, p.Y + v.Y, p.Z + v.Z) { M = p.M };
        public static Point3D operator -(Point3D p, Vector3D v) => new Point3D(p.X - v.X, p.Y - v.Y, p.Z - v.Z) { M = p.M };

        public static bool operator ==(Point3D a, Point3D b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3D a, Point3D b) => !(a == b);
        public override bool Equals(object obj) => obj is Point3D p && this == p;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() * 397 ^ Z.GetHashCode() * 7919;

        public static implicit operator TatukGIS.NDK.TGIS_Point3D(Point3D p) => TatukGIS.NDK.TGIS_Utils.GisPoint3D(p.X, p.Y, p.Z);
        public static implicit operator Point3D(TatukGIS.NDK.TGIS_Point3D p) => new Point3D(p.X, p.Y, p.Z);

        public override string ToString() => FormattableString.Invariant($"{X} {Y} {Z}");
    }

    public struct Vector3D
    {
        public Vector3D(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        public void Normalize()
        {
            var l = Length;
            if (l == 0) return;
            X /= l; Y /= l; Z /= l;
        }

        public static Vector3D Negate(Vector3D v) => new Vector3D(-v.X, -v.Y, -v.Z);
        public static double DotProduct(Vector3D a, Vector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3D CrossProduct(Vector3D a, Vector3D b) => new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        /// <summary>Angle in degrees (0..180).</summary>
        public static double AngleBetween(Vector3D a, Vector3D b)
        {
            double l = a.Length * b.Length;
            if (l == 0) return 0;
            return Math.Atan2(CrossProduct(a, b).Length, DotProduct(a, b)) * 180.0 / Math.PI;
        }

        public static Vector3D operator +(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3D operator -(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3D operator -(Vector3D a) => Negate(a);
        public static Vector3D operator *(Vector3D a, double s) => new Vector3D(a.X * s, a.Y * s, a.Z * s);
        public static Vector3D operator *(double s, Vector3D a) => a * s;
        public static Vector3D operator /(Vector3D a, double s) => new Vector3D(a.X / s, a.Y / s, a.Z / s);
    }

    public struct Quaternion
    {
        /// <summary>Rotation about <paramref name="axis"/> by <paramref name="angleInDegrees"/>.</summary>
        public Quaternion(Vector3D axis, double angleInDegrees)
        {
            axis.Normalize();
            double half = angleInDegrees * Math.PI / 360.0;
            double s = Math.Sin(half);
            X = axis.X * s; Y = axis.Y * s; Z = axis.Z * s; W = Math.Cos(half);
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double W { get; }
    }

    /// <summary>Affine 3D matrix, row-vector convention (p' = p * M) as in WPF's Media3D.</summary>
    public class Matrix3D
    {
        private double[,] _m = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };

        public void Append(Matrix3D other) => _m = Multiply(_m, other._m);

        public void Translate(Vector3D offset)
        {
            _m[3, 0] += offset.X; _m[3, 1] += offset.Y; _m[3, 2] += offset.Z;
        }

        public void Scale(Vector3D scale) => Append(FromArray(new double[,] { { scale.X, 0, 0, 0 }, { 0, scale.Y, 0, 0 }, { 0, 0, scale.Z, 0 }, { 0, 0, 0, 1 } }));

        public void ScaleAt(Vector3D scale, Point3D center)
        {
            Translate(new Vector3D(-center.X, -center.Y, -center.Z));
            Scale(scale);
            Translate(new Vector3D(center.X, center.Y, center.Z));
        }

        public void Rotate(Quaternion q)
        {
            double x = q.X, y = q.Y, z = q.Z, w = q.W;
            Append(FromArray(new double[,]
            {
                { 1 - 2 * (y * y + z * z), 2 * (x * y + w * z), 2 * (x * z - w * y), 0 },
                { 2 * (x * y - w * z), 1 - 2 * (x * x + z * z), 2 * (y * z + w * x), 0 },
                { 2 * (x * z + w * y), 2 * (y * z - w * x), 1 - 2 * (x * x + y * y), 0 },
                { 0, 0, 0, 1 }
            }));
        }

        public void RotateAt(Quaternion q, Point3D center)
        {
            Translate(new Vector3D(-center.X, -center.Y, -center.Z));
            Rotate(q);
            Translate(new Vector3D(center.X, center.Y, center.Z));
        }

        public Point3D Transform(Point3D p)
        {
            return new Point3D(
                p.X * _m[0, 0] + p.Y * _m[1, 0] + p.Z * _m[2, 0] + _m[3, 0],
                p.X * _m[0, 1] + p.Y * _m[1, 1] + p.Z * _m[2, 1] + _m[3, 1],
                p.X * _m[0, 2] + p.Y * _m[1, 2] + p.Z * _m[2, 2] + _m[3, 2]) { M = p.M };
        }

        /// <summary>Transforms the points in place.</summary>
        public void Transform(Point3D[] points)
        {
            for (int i = 0; i < points.Length; i++)
                points[i] = Transform(points[i]);
        }

        public Vector3D Transform(Vector3D v)
        {
            return new Vector3D(
                v.X * _m[0, 0] + v.Y * _m[1, 0] + v.Z * _m[2, 0],
                v.X * _m[0, 1] + v.Y * _m[1, 1] + v.Z * _m[2, 1],
                v.X * _m[0, 2] + v.Y * _m[1, 2] + v.Z * _m[2, 2]);
        }

        private static Matrix3D FromArray(double[,] m) => new Matrix3D { _m = m };

        private static double[,] Multiply(double[,] a, double[,] b)
        {
            var r = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i, j] += a[i, k] * b[k, j];
            return r;
        }
    }
}
