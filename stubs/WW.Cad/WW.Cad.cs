// Stand-in for the WW.Cad DXF library: the DXF model (layers, line types, entities, blocks, colours) that src/dxf_utils.cs and
// src/ExportDXFForm.cs build; DxfWriter.cs writes it as ASCII DXF.
using System.Collections.Generic;
using WW.Cad.Model;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Math
{
    public struct Point2D
    {
        public double X;
        public double Y;

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Point3D
    {
        public double X;
        public double Y;
        public double Z;

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}

namespace WW.Cad.Model
{
    /// <summary>
    /// A DXF colour: ByLayer (the default), ByBlock or a true colour.
    /// </summary>
    public struct EntityColor
    {
        private const int ByBlockFlag = 1 << 24;
        private const int TrueColorFlag = 1 << 25;

        public static readonly EntityColor ByBlock = new EntityColor(ByBlockFlag);

        private readonly int data;

        private EntityColor(int data)
        {
            this.data = data;
        }

        public static EntityColor CreateFromRgb(int rgb)
        {
            return new EntityColor(TrueColorFlag | (rgb & 0xFFFFFF));
        }

        internal bool IsByBlock => data == ByBlockFlag;
        internal bool IsTrueColor => (data & TrueColorFlag) != 0;
        internal int Rgb => data & 0xFFFFFF;
    }

    public static class EntityColors
    {
        public static readonly EntityColor ByBlock = EntityColor.ByBlock;
    }

    /// <summary>
    /// MText attachment points, numbered as DXF group code 71.
    /// </summary>
    public enum AttachmentPoint
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 3,
        MiddleLeft = 4,
        MiddleCenter = 5,
        MiddleRight = 6,
        BottomLeft = 7,
        BottomCenter = 8,
        BottomRight = 9
    }

    /// <summary>
    /// This stub model holds only line types, layers and entities, with no block collection as the
    /// WW.Cad model has, so the entities of a DxfBlock have no way to reach the written file.
    /// </summary>
    public class DxfModel
    {
        public readonly List<DxfLineType> LineTypes = new List<DxfLineType>();
        public readonly List<DxfLayer> Layers = new List<DxfLayer>();
        public readonly List<WW.Cad.Model.Entities.DxfEntity> Entities = new List<WW.Cad.Model.Entities.DxfEntity>();
    }
}

namespace WW.Cad.Model.Tables
{
    public class DxfLayer
    {
        public readonly string Name;

        public DxfLayer(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Pattern elements as in DXF group code 49: dash length, negative for a gap, 0 for a dot.
    /// </summary>
    public class DxfLineType
    {
        public readonly string Name;
        public readonly double[] Elements;

        public DxfLineType(string name, double[] elements)
        {
            Name = name;
            Elements = elements;
        }
    }

    public class DxfBlock
    {
        public readonly string Name;
        public readonly List<WW.Cad.Model.Entities.DxfEntity> Entities = new List<WW.Cad.Model.Entities.DxfEntity>();

        public DxfBlock(string name)
        {
            Name = name;
        }
    }
}

namespace WW.Cad.Model.Entities
{
    public abstract class DxfEntity
    {
        public EntityColor Color;
        public DxfLayer Layer;
        /// <summary>
        /// Null is ByLayer.
        /// </summary>
        public DxfLineType LineType;
        /// <summary>
        /// In hundredths of a millimetre; -1 is ByLayer, -2 ByBlock.
        /// </summary>
        public short LineWeight = -1;
    }

    public class DxfLine : DxfEntity
    {
        public readonly Point2D Start;
        public readonly Point2D End;

        public DxfLine(EntityColor color, Point2D start, Point2D end)
        {
            Color = color;
            Start = start;
            End = end;
        }
    }

    public class DxfPoint : DxfEntity
    {
        public Point3D Position;
    }

    public class DxfVertex2D
    {
        public readonly Point2D Position;

        public DxfVertex2D(double x, double y)
        {
            Position = new Point2D(x, y);
        }
    }

    public class DxfVertex2DCollection : List<DxfVertex2D>
    {
        public void Add(double x, double y)
        {
            Add(new DxfVertex2D(x, y));
        }
    }

    public class DxfPolyline2D : DxfEntity
    {
        public readonly DxfVertex2DCollection Vertices = new DxfVertex2DCollection();
        public bool Closed;

        public DxfPolyline2D(EntityColor color)
        {
            Color = color;
        }

        public DxfPolyline2D(params DxfVertex2D[] vertices)
        {
            Vertices.AddRange(vertices);
        }
    }

    public class DxfVertex3DCollection : List<Point3D>
    {
        public void Add(double x, double y, double z)
        {
            Add(new Point3D(x, y, z));
        }
    }

    public class DxfPolyline3D : DxfEntity
    {
        public readonly DxfVertex3DCollection Vertices = new DxfVertex3DCollection();
        public bool Closed;
    }

    /// <summary>
    /// Boundary path type flags, as DXF group code 92.
    /// </summary>
    public enum BoundaryPathType
    {
        Default = 0,
        Polyline = 2
    }

    public class DxfHatch : DxfEntity
    {
        public readonly List<BoundaryPath> BoundaryPaths = new List<BoundaryPath>();

        public class BoundaryPath
        {
            public BoundaryPathType Type;
            /// <summary>
            /// The edges of a Default-type path.
            /// </summary>
            public readonly List<LineEdge> Edges = new List<LineEdge>();
            /// <summary>
            /// The outline of a Polyline-type path.
            /// </summary>
            public Polyline PolylineData;

            public class LineEdge
            {
                public readonly Point2D Start;
                public readonly Point2D End;

                public LineEdge(Point2D start, Point2D end)
                {
                    Start = start;
                    End = end;
                }
            }

            public class Polyline
            {
                public readonly List<Vertex> Vertices = new List<Vertex>();
                public bool Closed;

                public Polyline(params Vertex[] vertices)
                {
                    Vertices.AddRange(vertices);
                }

                public class Vertex
                {
                    public readonly Point2D Position;

                    public Vertex(double x, double y)
                    {
                        Position = new Point2D(x, y);
                    }
                }
            }
        }
    }
}
