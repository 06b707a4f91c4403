// Stand-in for the maker's SDK (CDLAB): the DWG/DXF export model (layers of points, lines and labels with their drawing properties) that the program serialises for the outside exporter.
using System.Collections.Generic;

namespace ExportDwgModels
{
    /// <summary>
    /// ExportHandler collects layers for one file name. Each layer holds its name, one Property
    /// (colours as RGB triples, widths, size and marker style) and lists of points, lines and
    /// labels. Points and lines gather vertices and named text fields, and a repeated field name
    /// overwrites the earlier value.
    /// </summary>
    public enum WinCanLabelType
    {
        Point,
        Arc
    }

    public enum WinCanMarkerStyle
    {
        Circle,
        Triangle
    }

    public class ExportHandler
    {
        public ExportHandler(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }

        public List<Layer> Layers { get; } = new List<Layer>();

        public void AddLayer(Layer layer) => Layers.Add(layer);
    }

    public class Layer
    {
        public string Name { get; private set; }

        public Property Property { get; private set; }

        public List<Point> Points { get; } = new List<Point>();

        public List<Line> Lines { get; } = new List<Line>();

        public List<Label> Labels { get; } = new List<Label>();

        public void SetName(string name) => Name = name;

        public string GetName() => Name;

        public void SetProperty(Property property) => Property = property;

        public void AddPoint(Point point) => Points.Add(point);

        public void AddLine(Line line) => Lines.Add(line);

        public void AddLabel(Label label) => Labels.Add(label);
    }

    public class Property
    {
        public int[] Color { get; private set; }

        public int[] OutlineColor { get; private set; }

        public double Width { get; private set; }

        public double OutlineWidth { get; private set; }

        public double Size { get; private set; }

        public WinCanMarkerStyle Style { get; private set; }

        public void SetColor(int r, int g, int b) => Color = new[] { r, g, b };

        public void SetOutlineColor(int r, int g, int b) => OutlineColor = new[] { r, g, b };

        public void SetWidth(double width) => Width = width;

        public void SetOutlineWidth(double width) => OutlineWidth = width;

        public void SetSize(double size) => Size = size;

        public void SetStyle(WinCanMarkerStyle style) => Style = style;
    }

    public class Vertex
    {
        public Vertex(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }
    }

    public interface IShape
    {
        void AddVertex(Vertex vertex);

        void AddField(string name, string value);
    }

    public class Point : IShape
    {
        public List<Vertex> Vertices { get; } = new List<Vertex>();

        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();

        public void AddVertex(Vertex vertex) => Vertices.Add(vertex);

        public void AddField(string name, string value) => Fields[name] = value;
    }

    public class Line : IShape
    {
        public List<Vertex> Vertices { get; } = new List<Vertex>();

        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();

        public void AddVertex(Vertex vertex) => Vertices.Add(vertex);

        public void AddField(string name, string value) => Fields[name] = value;
    }

    public class Label
    {
        public string Text { get; private set; }

        public WinCanLabelType Type { get; private set; }

        public Vertex Position { get; private set; }

        public Vertex Direction { get; private set; }

        public void SetText(string text) => Text = text;

        public void SetType(WinCanLabelType type) => Type = type;

        public void SetPosition(double x, double y, double z) => Position = new Vertex(x, y, z);

        public void SetDirection(double x, double y, double z) => Direction = new Vertex(x, y, z);
    }
}
