// Stand-in for the WW.Cad DXF library: writes a DxfModel as an ASCII DXF file (R12 layout: line type and layer tables,
// then the points and polylines; true colours as group 420, line weights as group 370).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.IO
{
    public static class DxfWriter
    {
        /// <summary>
        /// Only ASCII DXF is written; binary DXF is not supported.
        /// </summary>
        public static void Write(string path, DxfModel model, bool binary)
        {
            if (binary)
                throw new NotSupportedException("Binary DXF");
            using (var writer = new StreamWriter(path, false, new UTF8Encoding(false)) { NewLine = "\r\n" })
            {
                Section(writer, "HEADER");
                Pair(writer, 9, "$ACADVER");
                Pair(writer, 1, "AC1009");
                Pair(writer, 0, "ENDSEC");

                Section(writer, "TABLES");
                var lineTypes = model.LineTypes.Where(t => t.Name != "CONTINUOUS").ToList();
                Table(writer, "LTYPE", lineTypes.Count + 1);
                LineType(writer, "CONTINUOUS", new double[0]);
                foreach (DxfLineType lineType in lineTypes)
                    LineType(writer, lineType.Name, lineType.Elements);
                Pair(writer, 0, "ENDTAB");
                var layers = model.Layers.Where(l => l.Name != "0").ToList();
                Table(writer, "LAYER", layers.Count + 1);
                Layer(writer, "0");
                foreach (DxfLayer layer in layers)
                    Layer(writer, layer.Name);
                Pair(writer, 0, "ENDTAB");
                Pair(writer, 0, "ENDSEC");

                Section(writer, "ENTITIES");
                foreach (DxfEntity entity in model.Entities)
                {
                    switch (entity)
                    {
                        case DxfPoint point:
                            Entity(writer, "POINT", point);
                            Point(writer, 10, point.Position);
                            break;
                        case DxfPolyline2D polyline:
                            Polyline(writer, polyline, polyline.Closed ? 1 : 0, 0, polyline.Vertices.Select(v => new Point3D(v.Position.X, v.Position.Y, 0)).ToArray());
                            break;
                        case DxfPolyline3D polyline:
                            Polyline(writer, polyline, polyline.Closed ? 9 : 8, 32, polyline.Vertices.ToArray());
                            break;
                        default:
                            // Any entity other than a point or polyline, including DxfLine and
                            // DxfHatch, stops the whole write here with NotSupportedException,
                            // unlike the WW.Cad writer, which also writes LINE and HATCH entities;
                            // the file has already been created and partly written by then, so it
                            // is left unfinished on disk.
                            throw new NotSupportedException(entity.GetType().Name);
                    }
                }
                Pair(writer, 0, "ENDSEC");
                Pair(writer, 0, "EOF");
            }
        }

        private static void Section(TextWriter writer, string name)
        {
            Pair(writer, 0, "SECTION");
            Pair(writer, 2, name);
        }

        private static void Table(TextWriter writer, string name, int count)
        {
            Pair(writer, 0, "TABLE");
            Pair(writer, 2, name);
            Pair(writer, 70, count);
        }

        /// <summary>
        /// The pattern length is the sum of the absolute element lengths.
        /// </summary>
        private static void LineType(TextWriter writer, string name, double[] elements)
        {
            Pair(writer, 0, "LTYPE");
            Pair(writer, 2, name);
            Pair(writer, 70, 0);
            Pair(writer, 3, string.Empty);
            Pair(writer, 72, 65);
            Pair(writer, 73, elements.Length);
            Pair(writer, 40, elements.Sum(System.Math.Abs));
            foreach (double element in elements)
                Pair(writer, 49, element);
        }

        private static void Layer(TextWriter writer, string name)
        {
            Pair(writer, 0, "LAYER");
            Pair(writer, 2, name);
            Pair(writer, 70, 0);
            Pair(writer, 62, 7);
            Pair(writer, 6, "CONTINUOUS");
        }

        /// <summary>
        /// Common groups of an entity; ByLayer colour, line type and line weight are left out.
        /// </summary>
        private static void Entity(TextWriter writer, string type, DxfEntity entity)
        {
            Pair(writer, 0, type);
            Pair(writer, 8, entity.Layer?.Name ?? "0");
            if (entity.LineType != null)
                Pair(writer, 6, entity.LineType.Name);
            if (entity.Color.IsByBlock)
                Pair(writer, 62, 0);
            if (entity.Color.IsTrueColor)
                Pair(writer, 420, entity.Color.Rgb);
            if (entity.LineWeight != -1)
                Pair(writer, 370, entity.LineWeight);
        }

        private static void Polyline(TextWriter writer, DxfEntity polyline, int flags, int vertexFlags, Point3D[] vertices)
        {
            Entity(writer, "POLYLINE", polyline);
            Pair(writer, 66, 1);
            Point(writer, 10, new Point3D(0, 0, 0));
            Pair(writer, 70, flags);
            foreach (Point3D vertex in vertices)
            {
                Pair(writer, 0, "VERTEX");
                Pair(writer, 8, polyline.Layer?.Name ?? "0");
                Point(writer, 10, vertex);
                Pair(writer, 70, vertexFlags);
            }
            Pair(writer, 0, "SEQEND");
            Pair(writer, 8, polyline.Layer?.Name ?? "0");
        }

        private static void Point(TextWriter writer, int code, Point3D point)
        {
            Pair(writer, code, point.X);
            Pair(writer, code + 10, point.Y);
            Pair(writer, code + 20, point.Z);
        }

        private static void Pair(TextWriter writer, int code, double value)
        {
            Pair(writer, code, value.ToString("0.0##############", CultureInfo.InvariantCulture));
        }

        private static void Pair(TextWriter writer, int code, int value)
        {
            Pair(writer, code, value.ToString(CultureInfo.InvariantCulture));
        }

        private static void Pair(TextWriter writer, int code, string value)
        {
            writer.WriteLine(code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
            writer.WriteLine(value);
        }
    }
}
