// Stand-in for the TatukGIS GIS engine: file-backed layers (shapefile via NetTopologySuite.IO.Esri.Shapefile, GeoJSON, images by world file, grids, projects, user-defined layers, .ttkls layer files of the FILEGDB dialect through the Esri.FileGDB stand-in, TAB layers the stand-in wrote in that form); DXF, KML, MrSID and other TAB files raise EGIS_Exception.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using BitMiracle.LibTiff.Classic;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using Point = System.Drawing.Point;
using NetTopologySuite.IO;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Shapefiles.Writers;
using TatukGIS.RTL;

namespace TatukGIS.NDK
{
    public class TGIS_GetShapeGeometryEventArgs : EventArgs
    {
        public TGIS_Shape Shape { get; set; }
    }

    public class TGIS_GetShapeFieldEventArgs : EventArgs
    {
        public string Field { get; internal set; }

        public object Value { get; set; }
    }

    public class TGIS_LayerEofEventArgs : EventArgs
    {
        public bool Eof { get; set; }
    }

    public class TGIS_LayerMoveFirstEventArgs : EventArgs
    {
    }

    public class TGIS_LayerMoveNextEventArgs : EventArgs
    {
    }

    /// <summary>A layer whose rows come from the program's events; it reads them all into memory when opened.</summary>
    public class TGIS_LayerVectorUDF : TGIS_LayerVector
    {
        public event EventHandler<EventArgs> GetLayerStructureEvent;
        public event EventHandler<TGIS_GetShapeGeometryEventArgs> GetShapeGeometryEvent;
        public event EventHandler<TGIS_GetShapeFieldEventArgs> GetShapeFieldEvent;
        public event EventHandler<TGIS_LayerMoveFirstEventArgs> LayerMoveFirstEvent;
        public event EventHandler<TGIS_LayerMoveNextEventArgs> LayerMoveNextEvent;
        public event EventHandler<TGIS_LayerEofEventArgs> LayerEofEvent;

        protected override void DoOpen()
        {
            Items.Clear();
            Fields.Clear();
            GetLayerStructureEvent?.Invoke(this, EventArgs.Empty);
            LayerMoveFirstEvent?.Invoke(this, new TGIS_LayerMoveFirstEventArgs());
            while (true)
            {
                var eof = new TGIS_LayerEofEventArgs();
                LayerEofEvent?.Invoke(this, eof);
                if (eof.Eof || LayerEofEvent == null) break;
                var geo = new TGIS_GetShapeGeometryEventArgs();
                GetShapeGeometryEvent?.Invoke(this, geo);
                if (geo.Shape != null)
                {
                    var s = AddShape(geo.Shape);
                    foreach (var fi in Fields.ToList())
                    {
                        var fe = new TGIS_GetShapeFieldEventArgs { Field = fi.NewName };
                        GetShapeFieldEvent?.Invoke(this, fe);
                        s.SetField(fi.NewName, fe.Value);
                    }
                }
                LayerMoveNextEvent?.Invoke(this, new TGIS_LayerMoveNextEventArgs());
            }
            IsModified = false;
        }
    }

    public class TGIS_LayerSHP : TGIS_LayerVector
    {
        protected override void DoOpen()
        {
            if (!File.Exists(Path)) return;
            Items.Clear();
            Fields.Clear();
            using (var reader = Shapefile.OpenRead(Path))
            {
                foreach (var f in reader.Fields)
                    AddField(f.Name, f.FieldType == DbfType.Character ? TGIS_FieldType.String
                        : f.FieldType == DbfType.Logical ? TGIS_FieldType.Boolean
                        : f.FieldType == DbfType.Date ? TGIS_FieldType.Date
                        : f.FieldType == DbfType.Float ? TGIS_FieldType.Float : TGIS_FieldType.Number, f.Length, f.NumericScale);
                bool hasZ = reader.ShapeType.ToString().EndsWith("ZM");
                while (reader.Read(out bool deleted))
                {
                    if (deleted || reader.Geometry == null) continue;
                    var s = TGIS_Utils.ShapeFromGeometry(reader.Geometry, hasZ ? TGIS_DimensionType.XYZM : TGIS_DimensionType.XY);
                    if (s == null) continue;
                    s = AddShape(s);
                    foreach (var f in reader.Fields) s.SetField(f.Name, f.Value);
                }
            }
            string prj = System.IO.Path.ChangeExtension(Path, ".prj");
            if (File.Exists(prj))
            {
                try
                {
                    CS = TGIS_CSFactory.ByWKTFile(prj);
                }
                catch (EGIS_Exception)
                {
                    // A projection text that cannot be read leaves the layer's system unknown.
                    CS = new TGIS_CSUnknownCoordinateSystem();
                }
            }
            IsModified = false;
        }

        public override void SaveAll()
        {
            base.SaveAll();
            var live = Items.Where(s => !s.IsDeleted && s.GetNumPoints() > 0).ToList();
            var type = DefaultShapeType != TGIS_ShapeType.Unknown ? DefaultShapeType : live.Select(s => s.ShapeType).FirstOrDefault();
            bool z = DefaultDimension != TGIS_DimensionType.XY || live.Any(s => s.Dimension != TGIS_DimensionType.XY);
            ShapeType st;
            switch (type)
            {
                case TGIS_ShapeType.Point: st = z ? ShapeType.PointZM : ShapeType.Point; break;
                case TGIS_ShapeType.MultiPoint: st = z ? ShapeType.MultiPointZM : ShapeType.MultiPoint; break;
                case TGIS_ShapeType.Polygon: st = z ? ShapeType.PolygonZM : ShapeType.Polygon; break;
                default: st = z ? ShapeType.PolyLineZM : ShapeType.PolyLine; break;
            }
            var options = new ShapefileWriterOptions(st);
            var names = new Dictionary<TGIS_FieldInfo, string>();
            foreach (var fi in Fields)
            {
                string n = fi.NewName.Length > 10 ? fi.NewName.Substring(0, 10) : fi.NewName;
                names[fi] = n;
                switch (fi.FieldType)
                {
                    case TGIS_FieldType.String: options.AddCharacterField(n, Math.Max(1, Math.Min(254, fi.Width))); break;
                    case TGIS_FieldType.Boolean: options.AddLogicalField(n); break;
                    case TGIS_FieldType.Date: options.AddDateField(n); break;
                    case TGIS_FieldType.Number when fi.Decimal == 0: options.AddNumericInt64Field(n); break;
                    default: options.AddNumericDoubleField(n); break;
                }
            }
            if (CS.EPSG > 0 || !string.IsNullOrEmpty(CS.WKT)) options.Projection = CS.WKT;
            using (var writer = Shapefile.OpenWrite(Path, options))
                foreach (var s in live.Where(x => x.ShapeType == type))
                {
                    var g = s.ToGeometry();
                    if (g is LineString ls) g = TGIS_GeometryFactory.Factory.CreateMultiLineString(new[] { ls });
                    if (g is NetTopologySuite.Geometries.Polygon pg) g = TGIS_GeometryFactory.Factory.CreateMultiPolygon(new[] { pg });
                    writer.Geometry = g;
                    foreach (var fi in Fields)
                    {
                        var v = s.GetField(fi.NewName);
                        if (v is DBNull) v = null;
                        if (v != null)
                            switch (fi.FieldType)
                            {
                                case TGIS_FieldType.String: v = Convert.ToString(v, CultureInfo.InvariantCulture); break;
                                case TGIS_FieldType.Boolean: v = Convert.ToBoolean(v, CultureInfo.InvariantCulture); break;
                                case TGIS_FieldType.Date: v = Convert.ToDateTime(v, CultureInfo.InvariantCulture); break;
                                case TGIS_FieldType.Number when fi.Decimal == 0: v = Convert.ToInt64(v, CultureInfo.InvariantCulture); break;
                                default: v = Convert.ToDouble(v, CultureInfo.InvariantCulture); break;
                            }
                        writer.Fields[names[fi]].Value = v;
                    }
                    writer.Write();
                }
        }

        public override void Dispose() => Items.Clear();
    }

    public class TGIS_LayerJSON : TGIS_LayerVector
    {
        protected override void DoOpen()
        {
            if (!File.Exists(Path)) return;
            Items.Clear();
            Fields.Clear();
            var fc = new GeoJsonReader().Read<FeatureCollection>(File.ReadAllText(Path));
            foreach (var f in fc)
            {
                var s = TGIS_Utils.ShapeFromGeometry(f.Geometry, TGIS_DimensionType.XYZ);
                if (s == null) continue;
                s = AddShape(s);
                if (f.Attributes == null) continue;
                foreach (var n in f.Attributes.GetNames())
                {
                    var v = f.Attributes[n];
                    if (FindField(n) < 0)
                        AddField(n, v is bool ? TGIS_FieldType.Boolean : v is double || v is float || v is decimal ? TGIS_FieldType.Float : v is long || v is int ? TGIS_FieldType.Number : TGIS_FieldType.String, 254, 0);
                    s.SetField(n, v);
                }
            }
            IsModified = false;
        }

        public override void SaveAll()
        {
            base.SaveAll();
            var fc = new FeatureCollection();
            foreach (var s in Items.Where(x => !x.IsDeleted && x.GetNumPoints() > 0))
            {
                var at = new AttributesTable();
                foreach (var fi in Fields) at.Add(fi.NewName, s.GetField(fi.NewName));
                fc.Add(new Feature(s.ToGeometry(), at));
            }
            File.WriteAllText(Path, new GeoJsonWriter().Write(fc));
        }
    }

    /// <summary>
    /// A .ttkls layer file: "Key = value" lines. The FILEGDB dialect names a geodatabase by Path, relative to the file,
    /// and its table by Layer (CS, where given, is the layer's coordinate system as WKT); the table's rows become the
    /// shapes, its geometry WKT, its other fields the attributes.
    /// </summary>
    public class TGIS_LayerTTKLS : TGIS_LayerVector
    {
        protected override void DoOpen()
        {
            if (!File.Exists(Path)) return;
            var keys = File.ReadAllLines(Path).Select(l => l.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0].Trim(), p => p[1].Trim(), StringComparer.OrdinalIgnoreCase);
            if (!keys.TryGetValue("Dialect", out string dialect) || !dialect.Equals("FILEGDB", StringComparison.OrdinalIgnoreCase))
                throw new EGIS_Exception(0, "Unsupported file format", Path, 0);
            Items.Clear();
            Fields.Clear();
            if (keys.TryGetValue("CS", out string wkt) && wkt != "")
                CS = TGIS_CSFactory.ByWKT(wkt);
            string gdb = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)), keys["Path"]);
            using (var table = Esri.FileGDB.Geodatabase.Open(gdb).OpenTable(keys["Layer"].TrimStart('\\', '/')))
            {
                var fields = table.Fields.Where(f => !Equals(f.Type, Esri.FileGDB.FieldType.Geometry)).ToList();
                foreach (var f in fields)
                    AddField(f.Name, Equals(f.Type, Esri.FileGDB.FieldType.Integer) ? TGIS_FieldType.Number
                        : Equals(f.Type, Esri.FileGDB.FieldType.Double) ? TGIS_FieldType.Float
                        : Equals(f.Type, Esri.FileGDB.FieldType.Date) ? TGIS_FieldType.Date : TGIS_FieldType.String, f.Length, 0);
                string geometry = table.Fields.FirstOrDefault(f => Equals(f.Type, Esri.FileGDB.FieldType.Geometry))?.Name;
                foreach (var row in table.ReadRows())
                {
                    if (geometry == null || row.IsNull(geometry)) continue;
                    var s = TGIS_Utils.GisCreateShapeFromWKT(row.GetString(geometry));
                    if (s == null) continue;
                    s = AddShape(s);
                    // The layer's fields turn the stored invariant text into numbers and dates.
                    foreach (var f in fields.Where(f => !row.IsNull(f.Name)))
                        s.SetField(f.Name, row.GetString(f.Name));
                }
            }
            IsModified = false;
        }
    }

    /// <summary>A format no served package reads or writes: opening or saving a file raises the engine's exception.</summary>
    public class TGIS_LayerUnsupported : TGIS_LayerVector
    {
        protected override void DoOpen()
        {
            if (!string.IsNullOrEmpty(Path))
                throw new EGIS_Exception(0, "Unsupported file format", Path, 0);
        }

        public override void SaveAll()
        {
            if (!string.IsNullOrEmpty(Path))
                throw new EGIS_Exception(0, "Unsupported file format", Path, 0);
            base.SaveAll();
        }
    }

    /// <summary>
    /// TatukGIS reads DXF drawings into a vector layer, but this stub has no DXF reader and keeps
    /// only the behaviour it inherits.
    /// </summary>
    public class TGIS_LayerDXF : TGIS_LayerUnsupported
    {
    }

    /// <summary>
    /// A MapInfo table. The stand-in reads only the tables it wrote itself: a layer file of the FILEGDB dialect naming
    /// the geodatabase beside it (the file's name with .gdb), whose table holds the fields and each shape as WKT with
    /// its values; any other file raises the engine's exception, as the .ttkls layer does.
    /// </summary>
    public class TGIS_LayerTAB : TGIS_LayerTTKLS
    {
        public override void SaveAll()
        {
            var live = Items.Where(s => !s.IsDeleted && s.GetNumPoints() > 0).ToList();
            base.SaveAll();
            string name = System.IO.Path.GetFileNameWithoutExtension(Path), gdb = System.IO.Path.ChangeExtension(Path, ".gdb");
            var fields = Fields.Select(fi => new Esri.FileGDB.FieldDef
            {
                Name = fi.NewName, IsNullable = true, Length = fi.Width,
                Type = fi.FieldType == TGIS_FieldType.Number && fi.Decimal == 0 ? Esri.FileGDB.FieldType.Integer
                    : fi.FieldType == TGIS_FieldType.Number || fi.FieldType == TGIS_FieldType.Float ? Esri.FileGDB.FieldType.Double
                    : fi.FieldType == TGIS_FieldType.Date ? Esri.FileGDB.FieldType.Date : Esri.FileGDB.FieldType.String
            }).Concat(new[] { new Esri.FileGDB.FieldDef { Name = "GIS_WKT", Type = Esri.FileGDB.FieldType.Geometry } }).ToArray();
            if (Directory.Exists(gdb)) Directory.Delete(gdb, true);
            using (var table = Esri.FileGDB.Geodatabase.Create(gdb).CreateTable(name, fields, null))
                foreach (var s in live)
                {
                    var row = table.CreateRowObject();
                    foreach (var fi in Fields)
                    {
                        var v = s.GetField(fi.NewName);
                        row.SetString(fi.NewName, v == null || v is DBNull ? null : Convert.ToString(v, CultureInfo.InvariantCulture));
                    }
                    row.SetString("GIS_WKT", s.ExportToWKT());
                    table.Insert(row);
                }
            File.WriteAllLines(Path, new[] { "[TatukGIS Layer]", "Dialect = FILEGDB", "Layer = " + name, "Path = " + name + ".gdb", "CS = " + CS.WKT });
        }
    }

    /// <summary>
    /// TatukGIS reads KML placemarks into a vector layer, but this stub has no KML reader and keeps
    /// only the behaviour it inherits.
    /// </summary>
    public class TGIS_LayerKML : TGIS_LayerUnsupported
    {
    }

    /// <summary>
    /// TatukGIS opens MrSID images as a pixel layer, but this stub reads no image data: it has no
    /// bitmap or extent, and a non-empty path raises the engine's exception.
    /// </summary>
    public class TGIS_LayerMrSID : TGIS_Layer
    {
        protected override void DoOpen()
        {
            if (!string.IsNullOrEmpty(Path))
                throw new EGIS_Exception(0, "Unsupported file format", Path, 0);
        }
    }

    public class TGIS_LayerSublayerVector : TGIS_Layer
    {
    }

    public class TGIS_LayerPixelSubFormat
    {
        public static TGIS_LayerPixelSubFormat DefaultSubFormat() => new TGIS_LayerPixelSubFormat();
    }

    /// <summary>An image placed by its world file, or a grid of float values built in memory.</summary>
    public class TGIS_LayerPixel : TGIS_LayerVector
    {
        private Bitmap FImage;

        /// <summary>The picture the viewer paints.</summary>
        internal Bitmap FBitmap => GetBitmap();
        private float[,] FGrid;
        private double[] FWorld;

        private const float NoDataValue = -9999;

        private int FBitWidth;
        private int FBitHeight;

        public int BitWidth
        {
            get { Open(); return FBitWidth; }
        }

        public int BitHeight
        {
            get { Open(); return FBitHeight; }
        }

        public bool IsGridImage => FGrid != null;

        public double MinHeight => GridValues().DefaultIfEmpty(0).Min();

        public double MaxHeight => GridValues().DefaultIfEmpty(0).Max();

        private IEnumerable<float> GridValues() => FGrid == null ? Enumerable.Empty<float>() : FGrid.Cast<float>().Where(v => v != NoDataValue);

        public override TGIS_Extent Extent
        {
            get
            {
                Open();
                if (FWorld == null) return base.Extent;
                var a = RasterToMap(new Point(0, 0), null);
                var b = RasterToMap(new Point(BitWidth, BitHeight), null);
                return new TGIS_Extent(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
            }
            set => base.Extent = value;
        }

        protected override void DoOpen()
        {
            if (!File.Exists(Path)) return;
            FImage?.Dispose();
            string ext = System.IO.Path.GetExtension(Path).ToLowerInvariant();
            FImage = ext == ".tif" || ext == ".tiff" ? ReadTiff(Path) : new Bitmap(Path);
            FBitWidth = FImage.Width;
            FBitHeight = FImage.Height;
            FWorld = ReadWorldFile() ?? new double[] { 1, 0, 0, -1, 0.5, FBitHeight - 0.5 };
        }

        private static Bitmap ReadTiff(string _path)
        {
            using (var tif = Tiff.Open(_path, "r"))
            {
                if (tif == null) throw new EGIS_Exception(0, "Cannot read image", _path, 0);
                int w = tif.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                int h = tif.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                var raster = new int[w * h];
                if (!tif.ReadRGBAImageOriented(w, h, raster, Orientation.TOPLEFT))
                    throw new EGIS_Exception(0, "Cannot read image", _path, 0);
                var bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
                var data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                // LibTiff gives ABGR; the bitmap wants ARGB.
                for (int i = 0; i < raster.Length; i++)
                {
                    int p = raster[i];
                    raster[i] = (p & unchecked((int)0xFF00FF00)) | ((p & 0xFF) << 16) | ((p >> 16) & 0xFF);
                }
                System.Runtime.InteropServices.Marshal.Copy(raster, 0, data.Scan0, raster.Length);
                bmp.UnlockBits(data);
                return bmp;
            }
        }

        /// <summary>A, D, B, E, C, F of the world file beside the image (.tfw, .jgw, .pgw, .wld ...), or null.</summary>
        private double[] ReadWorldFile()
        {
            string ext = System.IO.Path.GetExtension(Path);
            var candidates = new[]
            {
                System.IO.Path.ChangeExtension(Path, ext.Length >= 3 ? ext.Substring(0, 2) + ext.Substring(ext.Length - 1) + "w" : ".wld"),
                System.IO.Path.ChangeExtension(Path, ext + "w"),
                System.IO.Path.ChangeExtension(Path, ".wld"),
                Path + "w"
            };
            var file = candidates.FirstOrDefault(File.Exists);
            if (file == null) return null;
            var v = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Take(6).Select(l => double.Parse(l.Trim(), CultureInfo.InvariantCulture)).ToArray();
            return v.Length == 6 ? v : null;
        }

        /// <summary>The map point of a pixel corner through the world file (A D B E C F).</summary>
        public TGIS_Point RasterToMap(Point _pt, TGIS_CSCoordinateSystem _cs)
        {
            Open();
            var w = FWorld ?? new double[] { 1, 0, 0, -1, 0.5, FBitHeight - 0.5 };
            var p = new TGIS_Point(w[0] * _pt.X + w[2] * _pt.Y + w[4] - (w[0] + w[2]) / 2, w[1] * _pt.X + w[3] * _pt.Y + w[5] - (w[1] + w[3]) / 2);
            return _cs == null ? p : _cs.FromCS(CS, p);
        }

        public void Build(string _path, bool _grid, TGIS_CSCoordinateSystem _cs, TGIS_Extent _extent, int _width, int _height, TGIS_LayerPixelSubFormat _subFormat)
        {
            Path = _path;
            CS = _cs;
            FBitWidth = _width;
            FBitHeight = _height;
            FIsOpened = true;
            double cw = (_extent.XMax - _extent.XMin) / _width, ch = (_extent.YMax - _extent.YMin) / _height;
            FWorld = new[] { cw, 0, 0, -ch, _extent.XMin + cw / 2, _extent.YMax - ch / 2 };
            if (_grid)
            {
                FGrid = new float[_height, _width];
                for (int r = 0; r < _height; r++)
                    for (int c = 0; c < _width; c++) FGrid[r, c] = NoDataValue;
            }
            else
                FImage = new Bitmap(_width, _height);
        }

        public void WriteGridLine(float[] _buffer, int _row, int _col, int _count)
        {
            for (int i = 0; i < _count; i++) FGrid[_row, _col + i] = _buffer[i];
            FImage = null;
        }

        public void ReadGridLine(ref float[] _buffer, int _row, int _col, int _count)
        {
            if (_buffer == null || _buffer.Length < _count) _buffer = new float[_count];
            for (int i = 0; i < _count; i++) _buffer[i] = FGrid[_row, _col + i];
        }

        /// <summary>The picture to paint: the image, or the grid shaded from low (dark) to high (light).</summary>
        internal Bitmap GetBitmap()
        {
            Open();
            if (FImage != null || FGrid == null) return FImage;
            double min = MinHeight, span = Math.Max(1e-12, MaxHeight - min);
            FImage = new Bitmap(BitWidth, BitHeight);
            for (int r = 0; r < BitHeight; r++)
                for (int c = 0; c < BitWidth; c++)
                {
                    float v = FGrid[r, c];
                    int g = (int)(255 * (v - min) / span);
                    FImage.SetPixel(c, r, v == NoDataValue ? Color.Transparent : Color.FromArgb(255, g, g, g));
                }
            return FImage;
        }

        public override void Dispose()
        {
            FImage?.Dispose();
            FImage = null;
            FGrid = null;
        }
    }

    /// <summary>A project file opened as a layer: its layers become sub-layers.</summary>
    public class TGIS_LayerProject : TGIS_Layer
    {
        public TGIS_LayerProject()
        {
            SubLayers = new TObjectList<TGIS_LayerAbstract>();
        }

        public TObjectList<TGIS_LayerAbstract> Items => SubLayers;

        protected override void DoOpen()
        {
            if (!File.Exists(Path)) return;
            var cfg = new TGIS_Config(Path);
            CS = cfg.ReadCS();
            SubLayers.Clear();
            foreach (var l in cfg.ReadLayers())
            {
                l.ParentLayer = this;
                SubLayers.Add(l);
            }
        }

        public override TGIS_Extent Extent
        {
            get
            {
                Open();
                var e = TGIS_Utils.GisNoWorld();
                foreach (var l in SubLayers) e = TGIS_Utils.GisMaxExtent(e, l.Extent);
                return e;
            }
            set => base.Extent = value;
        }
    }
}
