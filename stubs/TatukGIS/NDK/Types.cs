// Stand-in for the TatukGIS GIS engine: points, extents, colours, enums and the engine's exception.
using System;
using System.Drawing;

namespace TatukGIS.NDK
{
    public struct TGIS_Point
    {
        public double X;
        public double Y;

        public TGIS_Point(double _x, double _y)
        {
            X = _x;
            Y = _y;
        }

        public override string ToString() => $"{X}, {Y}";
    }

    public struct TGIS_Point3D
    {
        public double X;
        public double Y;
        public double Z;
        public double M;

        public TGIS_Point3D(double _x, double _y) : this(_x, _y, 0)
        {
        }

        public TGIS_Point3D(double _x, double _y, double _z)
        {
            X = _x;
            Y = _y;
            Z = _z;
            M = 0;
        }

        public TGIS_Point3D(double _x, double _y, double _z, double _m) : this(_x, _y, _z)
        {
            M = _m;
        }

        public override string ToString() => $"{X}, {Y}, {Z}";
    }

    public struct TGIS_Extent
    {
        public double XMin;
        public double YMin;
        public double XMax;
        public double YMax;

        public TGIS_Extent(double _xmin, double _ymin, double _xmax, double _ymax)
        {
            XMin = _xmin;
            YMin = _ymin;
            XMax = _xmax;
            YMax = _ymax;
        }

        public override string ToString() => $"{XMin}, {YMin}, {XMax}, {YMax}";
    }

    public struct TGIS_Extent3D
    {
        public double XMin;
        public double YMin;
        public double ZMin;
        public double XMax;
        public double YMax;
        public double ZMax;
    }

    public struct TGIS_Color
    {
        public byte A;
        public byte R;
        public byte G;
        public byte B;

        internal uint ARGB => ((uint)A << 24) | ((uint)R << 16) | ((uint)G << 8) | B;

        public static TGIS_Color FromARGB(int _a, int _r, int _g, int _b) =>
            new TGIS_Color { A = (byte)_a, R = (byte)_r, G = (byte)_g, B = (byte)_b };

        public static TGIS_Color FromRGB(uint _rgb) =>
            FromARGB(255, (int)((_rgb >> 16) & 0xFF), (int)((_rgb >> 8) & 0xFF), (int)(_rgb & 0xFF));

        public static implicit operator Color(TGIS_Color _c) => Color.FromArgb(_c.A, _c.R, _c.G, _c.B);
        public static implicit operator TGIS_Color(Color _c) => FromARGB(_c.A, _c.R, _c.G, _c.B);

        public static TGIS_Color Black => Color.Black;
        public static TGIS_Color Blue => Color.Blue;
        public static TGIS_Color Gray => Color.Gray;
        public static TGIS_Color Green => Color.Green;
        public static TGIS_Color Lime => Color.Lime;
        public static TGIS_Color Maroon => Color.Maroon;
        public static TGIS_Color Olive => Color.Olive;
        public static TGIS_Color Purple => Color.Purple;
        public static TGIS_Color Red => Color.Red;
        public static TGIS_Color Silver => Color.Silver;
        public static TGIS_Color Yellow => Color.Yellow;
        public static TGIS_Color White => Color.White;
    }

    [Flags]
    public enum TGIS_ShapeType
    {
        Unknown = 0,
        Point = 1,
        MultiPoint = 2,
        Arc = 4,
        Polygon = 8,
        MultiPatch = 16,
        Text = 32
    }

    [Flags]
    public enum TGIS_DimensionType
    {
        Unknown = 0,
        XY = 1,
        XYZ = 2,
        XYM = 4,
        XYZM = 8,
        Dimension4D = XYZM
    }

    public enum TGIS_FieldType
    {
        String,
        Number,
        Float,
        Boolean,
        Date
    }

    public enum TGIS_Lock
    {
        None,
        Extent,
        Projection,
        Internal
    }

    [Flags]
    public enum TGIS_LabelPosition
    {
        UpLeft = 1,
        UpCenter = 2,
        UpRight = 4,
        MiddleLeft = 8,
        MiddleCenter = 16,
        MiddleRight = 32,
        DownLeft = 64,
        DownCenter = 128,
        DownRight = 256
    }

    public enum TGIS_PenStyle
    {
        Solid,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
        Clear
    }

    public enum TGIS_BrushStyle
    {
        Solid,
        Clear
    }

    public enum TGIS_MarkerStyle
    {
        Box,
        Circle,
        Cross,
        DiagCross,
        TriangleUp,
        TriangleDown,
        TriangleLeft,
        TriangleRight,
        PinUp
    }

    public enum TGIS_FileType
    {
        All,
        Vector,
        Pixel,
        Grid,
        SpatialData
    }

    public enum TGIS_MultiUser
    {
        Default,
        Auto
    }

    public enum TGIS_StreamMode
    {
        Read,
        Write
    }

    public enum TGIS_3DLayerType
    {
        Off,
        Points
    }

    public class EGIS_Exception : Exception
    {
        public EGIS_Exception(int _errNo, string _message, string _path, int _refCode) : base(_message + (string.IsNullOrEmpty(_path) ? "" : ": " + _path))
        {
            ErrNo = _errNo;
            RefCode = _refCode;
        }

        public int ErrNo { get; }

        public int RefCode { get; }
    }
}
