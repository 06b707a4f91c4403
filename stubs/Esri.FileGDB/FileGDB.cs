// Stand-in for the Esri File Geodatabase API: a geodatabase is a folder holding one text file per table
// (<table>.txt: its field definitions, then its rows, geometry as WKT); the catalog table GDB_Items lists the tables.
//
// Table file lines, tab-separated, values escaped (\\ \t \n \r, \N for null):
//   FIELD <name> <FieldType> <alias> <nullable> <length>
//   ROW <value of field 1> <value of field 2> ...
// Integers and doubles in invariant culture, dates as ISO 8601 ("o"), geometry as WKT.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

// The engine stand-in reads tables of this format for its FILEGDB layers.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("TatukGIS")]

namespace Esri.FileGDB
{
    public enum FieldType
    {
        Integer,
        Double,
        String,
        Date,
        Geometry
    }

    public enum ShapeType
    {
        Polyline,
        Polygon,
        GeneralMultipoint
    }

    public class FieldDef
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public bool IsNullable { get; set; }
        public int Length { get; set; }
        public Enum Type { get; set; }
    }

    public class Point
    {
        public double x;
        public double y;

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public abstract class ShapeBuffer
    {
        public Point[] Points { get; set; }

        /// <summary>
        /// WKT keeps no stored extent; a reader takes it from the points.
        /// </summary>
        public void CalculateExtent()
        {
        }

        internal abstract string ToWkt();

        internal static string Coordinates(IEnumerable<Point> points)
        {
            return string.Join(", ", points.Select(p => p.x.ToString("R", CultureInfo.InvariantCulture) + " " + p.y.ToString("R", CultureInfo.InvariantCulture)));
        }
    }

    public class MultiPointShapeBuffer : ShapeBuffer
    {
        public void Setup(ShapeType shapeType, int numPoints)
        {
            Points = new Point[numPoints];
        }

        internal override string ToWkt()
        {
            if (Points.Length == 0)
                return "MULTIPOINT EMPTY";
            return "MULTIPOINT (" + string.Join(", ", Points.Select(p => "(" + Coordinates(new[] { p }) + ")")) + ")";
        }
    }

    public class MultiPartShapeBuffer : ShapeBuffer
    {
        private ShapeType shapeType;

        /// <summary>
        /// Index of the first point of each part.
        /// </summary>
        public int[] Parts { get; set; }
        public int NumParts => Parts.Length;
        public int NumPoints => Points.Length;

        public void Setup(ShapeType shapeType, int numParts, int numPoints)
        {
            this.shapeType = shapeType;
            Parts = new int[numParts];
            Points = new Point[numPoints];
        }

        /// <summary>
        /// A polyline's parts are the lines of a MULTILINESTRING; a polygon's parts are its rings,
        /// each closed back to its first point.
        /// </summary>
        internal override string ToWkt()
        {
            bool line = shapeType == ShapeType.Polyline;
            if (Parts.Length == 0)
                return line ? "MULTILINESTRING EMPTY" : "POLYGON EMPTY";
            var rings = new List<string>();
            for (int i = 0; i < Parts.Length; i++)
            {
                int end = i + 1 < Parts.Length ? Parts[i + 1] : Points.Length;
                var ring = Points.Skip(Parts[i]).Take(end - Parts[i]).ToList();
                if (!line && ring.Count > 0 && (ring[0].x != ring[ring.Count - 1].x || ring[0].y != ring[ring.Count - 1].y))
                    ring.Add(ring[0]);
                rings.Add("(" + Coordinates(ring) + ")");
            }
            return (line ? "MULTILINESTRING (" : "POLYGON (") + string.Join(", ", rings) + ")";
        }
    }

    public class Row
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        private readonly string geometryField;

        internal Row(string geometryField)
        {
            this.geometryField = geometryField;
        }

        public void SetString(string field, string value) => Values[field] = value;
        public void SetInteger(string field, int value) => Values[field] = value.ToString(CultureInfo.InvariantCulture);
        public void SetDouble(string field, double value) => Values[field] = value.ToString("R", CultureInfo.InvariantCulture);
        public void SetDate(string field, DateTime value) => Values[field] = value.ToString("o", CultureInfo.InvariantCulture);
        public void SetNull(string field) => Values[field] = null;
        public void SetGeometry(ShapeBuffer geometry) => Values[geometryField] = geometry.ToWkt();
        public bool IsNull(string field) => Values[field] == null;
        public string GetString(string field) => Values[field];
    }

    public class Table : IDisposable
    {
        private readonly string path;
        private readonly FieldDef[] fields;
        private readonly Encoding encoding;
        private StreamWriter loadWriter;

        internal Table(string path, FieldDef[] fields, Encoding encoding)
        {
            this.path = path;
            this.fields = fields;
            this.encoding = encoding;
        }

        internal FieldDef[] Fields => fields;

        internal static Table Create(string path, FieldDef[] fields, Encoding encoding)
        {
            File.WriteAllLines(path, fields.Select(f => "FIELD\t" + string.Join("\t", new[] { f.Name, f.Type.ToString(), f.Alias, f.IsNullable.ToString(), f.Length.ToString(CultureInfo.InvariantCulture) }.Select(Escape))), encoding);
            return new Table(path, fields, encoding);
        }

        internal static Table Open(string path)
        {
            using (var reader = new StreamReader(path, true))
            {
                var fields = new List<FieldDef>();
                string line;
                while ((line = reader.ReadLine()) != null && line.StartsWith("FIELD\t"))
                {
                    string[] v = Split(line);
                    fields.Add(new FieldDef { Name = v[0], Type = (FieldType)Enum.Parse(typeof(FieldType), v[1]), Alias = v[2], IsNullable = bool.Parse(v[3]), Length = int.Parse(v[4], CultureInfo.InvariantCulture) });
                }
                return new Table(path, fields.ToArray(), reader.CurrentEncoding);
            }
        }

        internal List<Row> ReadRows()
        {
            var rows = new List<Row>();
            foreach (string line in File.ReadLines(path).Where(l => l.StartsWith("ROW\t")))
            {
                string[] v = Split(line);
                Row row = CreateRowObject();
                for (int i = 0; i < fields.Length; i++)
                    row.Values[fields[i].Name] = v[i];
                rows.Add(row);
            }
            return rows;
        }

        public Row CreateRowObject()
        {
            return new Row(fields.FirstOrDefault(f => Equals(f.Type, FieldType.Geometry))?.Name);
        }

        public void Insert(Row row)
        {
            string line = "ROW" + string.Concat(fields.Select(f => "\t" + Escape(row.Values.TryGetValue(f.Name, out string value) ? value : null)));
            if (loadWriter != null)
                loadWriter.WriteLine(line);
            else
                File.AppendAllText(path, line + Environment.NewLine, encoding);
        }

        /// <summary>
        /// In load-only mode the file stays open for the inserts until the mode is turned off.
        /// </summary>
        public void LoadOnlyMode(bool loadOnly)
        {
            loadWriter?.Dispose();
            loadWriter = loadOnly ? new StreamWriter(path, true, encoding) : null;
        }

        public void Dispose()
        {
            loadWriter?.Dispose();
            loadWriter = null;
        }

        private static string Escape(string value)
        {
            if (value == null)
                return @"\N";
            return value.Replace(@"\", @"\\").Replace("\t", @"\t").Replace("\n", @"\n").Replace("\r", @"\r");
        }

        /// <summary>
        /// Values of a FIELD or ROW line, without the line's tag.
        /// </summary>
        private static string[] Split(string line)
        {
            return line.Split('\t').Skip(1).Select(s => s == @"\N" ? null : Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value)).ToArray();
        }
    }

    public class Geodatabase : IDisposable
    {
        private const string Catalog = "GDB_Items";
        private readonly string path;

        private Geodatabase(string path)
        {
            this.path = path;
        }

        public static Geodatabase Create(string path)
        {
            Directory.CreateDirectory(path);
            var db = new Geodatabase(path);
            var catalogFields = new[] { "Name", "PhysicalName", "Path" }.Select(n => new FieldDef { Name = n, IsNullable = true, Type = FieldType.String }).ToArray();
            Table.Create(db.TablePath(Catalog), catalogFields, Encoding.UTF8).Dispose();
            return db;
        }

        public static Geodatabase Open(string path)
        {
            return new Geodatabase(path);
        }

        /// <summary>
        /// "TEXT_UTF16" keeps the table's text in UTF-16, any other keyword in UTF-8. The table is
        /// listed in GDB_Items.
        /// </summary>
        public Table CreateTable(string name, FieldDef[] fields, string configurationKeyword)
        {
            Table table = Table.Create(TablePath(name), fields, configurationKeyword == "TEXT_UTF16" ? Encoding.Unicode : Encoding.UTF8);
            using (Table catalog = OpenTable(Catalog))
            {
                Row item = catalog.CreateRowObject();
                item.SetString("Name", name);
                item.SetString("PhysicalName", name);
                item.SetString("Path", @"\" + name);
                catalog.Insert(item);
            }
            return table;
        }

        public Table OpenTable(string name)
        {
            return Table.Open(TablePath(name));
        }

        /// <summary>
        /// Reads "SELECT * FROM table": every row of that table.
        /// </summary>
        public IEnumerable<Row> ExecuteSQL(string sql)
        {
            Match match = Regex.Match(sql, @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new NotSupportedException(sql);
            using (Table table = OpenTable(match.Groups[1].Value))
                return table.ReadRows();
        }

        /// <summary>
        /// Tables write through to their files; nothing stays open.
        /// </summary>
        public void Dispose()
        {
        }

        private string TablePath(string name)
        {
            return Path.Combine(path, name + ".txt");
        }
    }
}
