// Stand-in for the TatukGIS GIS engine: static helpers (points, extents, WKT, layers by file type), topology and reprojection through NetTopologySuite/ProjNET, and small utility classes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.Operation.Polygonize;
using NetTopologySuite.Operation.Union;
using TatukGIS.RTL;

namespace TatukGIS.NDK
{
    public static class TGIS_Utils
    {
        public static TGIS_SymbolList SymbolList { get; } = new TGIS_SymbolList();

        public static TGIS_Point3D GisPoint3D(double _x, double _y, double _z) => new TGIS_Point3D(_x, _y, _z);

        public static TGIS_Point3D GisPoint3D(double _x, double _y, double _z, double _m) => new TGIS_Point3D(_x, _y, _z, _m);

        public static TGIS_Point GisPoint2DFrom3D(TGIS_Point3D _ptg) => new TGIS_Point(_ptg.X, _ptg.Y);

        public static TGIS_Point3D GisPoint3DFrom2D(TGIS_Point _ptg) => new TGIS_Point3D(_ptg.X, _ptg.Y, 0);

        public static double GisPoint2Point(TGIS_Point _a, TGIS_Point _b) => Math.Sqrt((_a.X - _b.X) * (_a.X - _b.X) + (_a.Y - _b.Y) * (_a.Y - _b.Y));

        public static double GisPoint2Point3D(TGIS_Point3D _a, TGIS_Point3D _b) =>
            Math.Sqrt((_a.X - _b.X) * (_a.X - _b.X) + (_a.Y - _b.Y) * (_a.Y - _b.Y) + (_a.Z - _b.Z) * (_a.Z - _b.Z));

        public static TGIS_Extent GisExtent(double _xmin, double _ymin, double _xmax, double _ymax) => new TGIS_Extent(_xmin, _ymin, _xmax, _ymax);

        public static TGIS_Extent3D GisExtent3D(double _xmin, double _ymin, double _zmin, double _xmax, double _ymax, double _zmax) =>
            new TGIS_Extent3D { XMin = _xmin, YMin = _ymin, ZMin = _zmin, XMax = _xmax, YMax = _ymax, ZMax = _zmax };

        public static TGIS_Extent GisWholeWorld() => new TGIS_Extent(-double.MaxValue, -double.MaxValue, double.MaxValue, double.MaxValue);

        /// <summary>The empty extent: minimum above maximum, so widening it by any extent gives that extent.</summary>
        public static TGIS_Extent GisNoWorld() => new TGIS_Extent(double.MaxValue, double.MaxValue, -double.MaxValue, -double.MaxValue);

        internal static TGIS_Extent3D GisNoWorld3D() => GisExtent3D(double.MaxValue, double.MaxValue, double.MaxValue, -double.MaxValue, -double.MaxValue, -double.MaxValue);

        public static bool GisIsEmptyExtent(TGIS_Extent _ext) => _ext.XMin > _ext.XMax || _ext.YMin > _ext.YMax || (_ext.XMin == _ext.XMax && _ext.YMin == _ext.YMax);

        internal static bool GisIsCommonExtent(TGIS_Extent _a, TGIS_Extent _b) =>
            _a.XMin <= _b.XMax && _a.XMax >= _b.XMin && _a.YMin <= _b.YMax && _a.YMax >= _b.YMin;

        public static bool GisIsPointInsideExtent(TGIS_Point _ptg, TGIS_Extent _ext) =>
            _ptg.X >= _ext.XMin && _ptg.X <= _ext.XMax && _ptg.Y >= _ext.YMin && _ptg.Y <= _ext.YMax;

        public static TGIS_Extent GisMaxExtent(TGIS_Extent _a, TGIS_Extent _b) =>
            new TGIS_Extent(Math.Min(_a.XMin, _b.XMin), Math.Min(_a.YMin, _b.YMin), Math.Max(_a.XMax, _b.XMax), Math.Max(_a.YMax, _b.YMax));

        /// <summary>DE-9IM relation names Loop/FindFirst accept: the shapes share at least one point (2D / 3D).</summary>
        public static string GIS_RELATE_INTERSECT() => "T********|*T*******|***T*****|****T****";

        public static string GIS_RELATE_INTERSECT3() => "T********|*T*******|***T*****|****T****|3D";

        internal static TGIS_Shape CreateShapeOfType(TGIS_ShapeType _type, TGIS_DimensionType _dim)
        {
            switch (_type)
            {
                case TGIS_ShapeType.Point: return new TGIS_ShapePoint(_dim);
                case TGIS_ShapeType.MultiPoint: return new TGIS_ShapeMultiPoint(_dim);
                case TGIS_ShapeType.Arc: return new TGIS_ShapeArc(_dim);
                case TGIS_ShapeType.Polygon: return new TGIS_ShapePolygon(_dim);
            }
            return new TGIS_Shape(_dim);
        }

        internal static TGIS_Shape ShapeFromGeometry(Geometry _g, TGIS_DimensionType _dim)
        {
            if (_g == null || _g.IsEmpty) return null;
            TGIS_ShapeType type;
            switch (_g.OgcGeometryType)
            {
                case OgcGeometryType.Point: type = TGIS_ShapeType.Point; break;
                case OgcGeometryType.MultiPoint: type = TGIS_ShapeType.MultiPoint; break;
                case OgcGeometryType.LineString:
                case OgcGeometryType.MultiLineString: type = TGIS_ShapeType.Arc; break;
                case OgcGeometryType.Polygon:
                case OgcGeometryType.MultiPolygon: type = TGIS_ShapeType.Polygon; break;
                default:
                    var parts = Enumerable.Range(0, _g.NumGeometries).Select(_g.GetGeometryN).ToList();
                    var main = parts.OrderByDescending(p => p.Dimension).First().Dimension;
                    return ShapeFromGeometry(_g.Factory.BuildGeometry(parts.Where(p => p.Dimension == main)), _dim);
            }
            var s = CreateShapeOfType(type, _dim);
            s.FromGeometry(_g);
            return s;
        }

        /// <summary>A free shape from WKT; null when the text does not parse.</summary>
        public static TGIS_Shape GisCreateShapeFromWKT(string _wkt)
        {
            if (string.IsNullOrWhiteSpace(_wkt)) return null;
            Geometry g;
            try
            {
                g = new WKTReader(TGIS_GeometryFactory.Factory.GeometryServices).Read(_wkt);
            }
            catch (Exception e) when (e is ParseException || e is ArgumentException || e is FormatException)
            {
                return null;
            }
            bool hasZ = _wkt.IndexOf(" Z", StringComparison.OrdinalIgnoreCase) >= 0 || g.Coordinates.Any(c => !double.IsNaN(c.Z));
            return ShapeFromGeometry(g, hasZ ? TGIS_DimensionType.XYZ : TGIS_DimensionType.XY);
        }

        public static TGIS_Shape GisCreateReprojectedShape(TGIS_Shape _shape, TGIS_CSCoordinateSystem _source, TGIS_CSCoordinateSystem _target)
        {
            if (_shape == null) return null;
            var s = _shape.CreateCopy();
            if (_source != null && _target != null)
                foreach (var part in s.FParts)
                    for (int i = 0; i < part.Count; i++)
                        part[i] = _target.FromCS3D(_source, part[i]);
            return s;
        }

        private static readonly string[][] FFormats =
        {
            new[] { "ESRI Shapefile", "*.shp" },
            new[] { "GeoJSON", "*.json;*.geojson" },
            new[] { "Images", "*.tif;*.tiff;*.jpg;*.jpeg;*.png;*.bmp;*.gif" },
            new[] { "TatukGIS project", "*.ttkproject;*.ttkgp" },
            new[] { "AutoCAD DXF", "*.dxf" },
            new[] { "MapInfo TAB", "*.tab" },
            new[] { "KML", "*.kml" },
            new[] { "MrSID", "*.sid" },
        };

        /// <summary>An open-file dialog filter of the formats of the given kind, all of them first.</summary>
        public static string GisSupportedFiles(TGIS_FileType _type, bool _save)
        {
            var list = FFormats.Where(f => _type != TGIS_FileType.Vector || (f[0] != "Images" && f[0] != "MrSID" && !f[0].Contains("project"))).ToList();
            return "All supported files|" + string.Join(";", list.Select(f => f[1])) + "|" + string.Join("|", list.Select(f => f[0] + "|" + f[1]));
        }

        /// <summary>A layer for the file by its extension (or a web layer for a URL); null for a type the engine does not know.</summary>
        public static TGIS_Layer GisCreateLayer(string _name, string _path)
        {
            TGIS_Layer layer;
            string ext = System.IO.Path.GetExtension(_path ?? string.Empty).ToLowerInvariant();
            string upper = (_path ?? string.Empty).ToUpperInvariant();
            if (upper.StartsWith("HTTP") || upper.Contains("&SERVICE=") || upper.StartsWith("[TATUKGIS"))
            {
                if (upper.Contains("WMTS")) layer = new TGIS_LayerWMTS();
                else if (upper.Contains("WFS")) layer = new TGIS_LayerWFS();
                else if (upper.Contains("WMS")) layer = new TGIS_LayerWMS();
                else layer = new TGIS_LayerWebTiles();
            }
            else
                switch (ext)
                {
                    case ".shp": layer = new TGIS_LayerSHP(); break;
                    case ".json":
                    case ".geojson": layer = new TGIS_LayerJSON(); break;
                    case ".tif":
                    case ".tiff":
                    case ".jpg":
                    case ".jpeg":
                    case ".png":
                    case ".bmp":
                    case ".gif": layer = new TGIS_LayerPixel(); break;
                    case ".ttkproject":
                    case ".ttkgp": layer = new TGIS_LayerProject(); break;
                    case ".ttkls": layer = new TGIS_LayerTTKLS(); break;
                    case ".dxf": layer = new TGIS_LayerDXF(); break;
                    case ".tab": layer = new TGIS_LayerTAB(); break;
                    case ".kml": layer = new TGIS_LayerKML(); break;
                    case ".sid": layer = new TGIS_LayerMrSID(); break;
                    default: return null;
                }
            layer.Path = _path;
            layer.Name = string.IsNullOrEmpty(_name) ? System.IO.Path.GetFileNameWithoutExtension(_path) : _name;
            return layer;
        }

        public static void GisLocalizedStringsFromFile(string _path, string _language, string _default)
        {
            // The stand-in shows no engine texts of its own, so there is nothing to translate.
        }
    }

    public class TGIS_SymbolList
    {
        private readonly Dictionary<string, byte[]> FSymbols = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public void Prepare(string _name, Stream _stream)
        {
            var ms = new MemoryStream();
            _stream.CopyTo(ms);
            FSymbols[_name] = ms.ToArray();
        }
    }

    public static class TGIS_GeometryFactory
    {
        internal static readonly GeometryFactory Factory = new GeometryFactory(new PrecisionModel(), 0, NetTopologySuite.Geometries.Implementation.CoordinateArraySequenceFactory.Instance);

        public static TGIS_Shape GisCreateReprojectedShape(TGIS_Shape _shape, TGIS_CSCoordinateSystem _source, TGIS_CSCoordinateSystem _target) =>
            TGIS_Utils.GisCreateReprojectedShape(_shape, _source, _target);
    }

    public class TGIS_Topology : IDisposable
    {
        public void Dispose()
        {
        }

        public TGIS_Shape UnionOnList(TGIS_ShapeList _list, bool _fixShape)
        {
            var geoms = _list.Select(s => s.ToGeometry()).Where(g => g != null).ToList();
            if (geoms.Count == 0) return null;
            var u = UnaryUnionOp.Union(geoms);
            var dim = _list.Any(s => s.Dimension != TGIS_DimensionType.XY) ? TGIS_DimensionType.XYZ : TGIS_DimensionType.XY;
            if (u is MultiLineString mls)
            {
                var merger = new NetTopologySuite.Operation.Linemerge.LineMerger();
                merger.Add((Geometry)mls);
                u = TGIS_GeometryFactory.Factory.BuildGeometry(merger.GetMergedLineStrings());
            }
            return TGIS_Utils.ShapeFromGeometry(u, dim);
        }

        public TGIS_Shape MakeBuffer(TGIS_Shape _shape, double _distance, int _points, bool _fixShape)
        {
            var g = _shape?.ToGeometry();
            if (g == null) return null;
            return TGIS_Utils.ShapeFromGeometry(g.Buffer(_distance, Math.Max(1, _points / 4)), TGIS_DimensionType.XY);
        }

        /// <summary>The pieces of a polygon or line cut by the line; a single piece when it does not cut.</summary>
        public TGIS_ShapeList SplitByArc(TGIS_Shape _shape, TGIS_ShapeArc _arc, bool _fixShape)
        {
            var result = new TGIS_ShapeList();
            var g = _shape?.ToGeometry();
            var line = _arc?.ToGeometry();
            if (g == null || line == null) return result;
            var pieces = new List<Geometry>();
            if (g is Polygon || g is MultiPolygon)
            {
                var pz = new Polygonizer();
                pz.Add(g.Boundary.Union(line));
                foreach (var p in pz.GetPolygons())
                    if (g.Contains(p.InteriorPoint)) pieces.Add(p);
            }
            else
            {
                var cut = g.Difference(line);
                for (int i = 0; i < cut.NumGeometries; i++) pieces.Add(cut.GetGeometryN(i));
                if (pieces.Count == 0) pieces.Add(g);
            }
            foreach (var p in pieces)
            {
                var s = TGIS_Utils.ShapeFromGeometry(p, _shape.Dimension);
                if (s != null) result.Add(s);
            }
            return result;
        }
    }

    public static class TGIS_LicenseManager
    {
        /// <summary>
        /// The key is ignored in this stub, and nothing is checked or unlocked, whereas TatukGIS
        /// applies the license key passed to SetLicense.
        /// </summary>
        public static void SetLicense(string _key)
        {
        }
    }

    public static class __Global
    {
        /// <summary>
        /// This stub's body is empty, so no renderer is registered, whereas in TatukGIS this call
        /// registers the rendering engines the viewer draws with.
        /// </summary>
        public static void SelfRegisterRenderers()
        {
        }
    }

    /// <summary>A shape's point buffer seen as bytes; a write lands in the shape's points.</summary>
    public class TGIS_Bytes
    {
        private readonly Action<int, double> FWrite;

        internal TGIS_Bytes(Action<int, double> _write)
        {
            FWrite = _write;
        }

        public void WriteDouble(int _offset, double _value) => FWrite(_offset, _value);
    }

    public class TGIS_Bitmap : IDisposable
    {
        internal Bitmap FBitmap;

        public int Width => FBitmap?.Width ?? 0;

        public int Height => FBitmap?.Height ?? 0;

        public void LoadFromFile(string _path)
        {
            FBitmap?.Dispose();
            using (var img = Image.FromFile(_path)) FBitmap = new Bitmap(img);
        }

        public void Dispose() => FBitmap?.Dispose();
    }

    public class TGIS_BufferedFileStream : IDisposable
    {
        private readonly StreamReader FReader;
        private bool FEof;

        /// <summary>
        /// In this stub _mode is ignored and the file is always opened read-only as UTF-8 text,
        /// whereas TatukGIS also creates or writes files according to the stream mode.
        /// </summary>
        public TGIS_BufferedFileStream(string _path, TGIS_StreamMode _mode)
        {
            FReader = new StreamReader(new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8);
        }

        /// <summary>Seeking restarts reading at that byte.</summary>
        public long Position
        {
            get => FReader.BaseStream.Position;
            set
            {
                FReader.BaseStream.Position = value;
                FReader.DiscardBufferedData();
                FEof = false;
            }
        }

        public string ReadLine()
        {
            var line = FReader.ReadLine();
            FEof = line == null;
            return line;
        }

        /// <summary>True once a read has found no more lines.</summary>
        public bool Eof() => FEof;

        public void Dispose() => FReader.Dispose();
    }

    public class TGIS_Tokenizer
    {
        public TStrings Result { get; } = new TStrings();

        public void Execute(string _text, char[] _separators)
        {
            Result.Clear();
            if (_text != null) Result.AddRange(_text.Split(_separators));
        }

        /// <summary>Splits at the separator outside quotes; a doubled quote inside quotes is one quote.</summary>
        public void ExecuteEx(string _text, char _separator, char _quote)
        {
            Result.Clear();
            if (string.IsNullOrEmpty(_text)) return;
            var sb = new StringBuilder();
            bool inQuote = false;
            for (int i = 0; i < _text.Length; i++)
            {
                char c = _text[i];
                if (c == _quote)
                {
                    if (inQuote && i + 1 < _text.Length && _text[i + 1] == _quote) { sb.Append(c); i++; }
                    else inQuote = !inQuote;
                }
                else if (c == _separator && !inQuote)
                {
                    Result.Add(sb.ToString());
                    sb.Clear();
                }
                else sb.Append(c);
            }
            Result.Add(sb.ToString());
        }
    }

    public class TGIS_Strings : TStrings
    {
    }
}
