// Stand-in for the TatukGIS GIS engine: the shape editor (create and edit shapes from clicks, parts, undo/redo, snapping).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TatukGIS.NDK.WinForms;

namespace TatukGIS.NDK
{
    public enum TGIS_EditorMode
    {
        AfterActivePoint,
        NearestPoint,
        Reshape
    }

    public enum TGIS_EditorOperation
    {
        MovePoints
    }

    // Two kinds of snapping under the names the program uses: Point, PointToPoint and Explicit snap to the vertices of
    // the snap layer, the others to its lines (the viewer's own snapping asks for PointToPoint and PointToLine).
    public enum TGIS_EditorSnapType
    {
        Point,
        Line,
        Arc = Line,
        Vertex = Line,
        Explicit = Point,
        PointToPoint = Point,
        PointToLine = Line
    }

    public delegate void TGIS_EditorPointChangeEvent(object _sender, TGIS_EditorPointChangeEventArgs _e);

    public class TGIS_EditorPointChangeEventArgs : EventArgs
    {
        public TGIS_EditorPointChangeEventArgs(TGIS_EditorOperation _operation, TGIS_Point3D _proj)
        {
            Operation = _operation;
            Proj = _proj;
        }

        public TGIS_EditorOperation Operation { get; }

        public TGIS_Point3D Proj { get; set; }
    }

    public class TGIS_Editor
    {
        private const int HIT_PIXELS = 6;

        private readonly TGIS_ViewerWnd FViewer;
        private readonly Stack<List<List<TGIS_Point3D>>> FUndo = new Stack<List<List<TGIS_Point3D>>>();
        private readonly Stack<List<List<TGIS_Point3D>>> FRedo = new Stack<List<List<TGIS_Point3D>>>();
        private List<List<TGIS_Point3D>> FOriginal;
        private bool FIsNew;
        private int FPart;
        private int FPoint;
        private bool FDragging;

        internal TGIS_Editor(TGIS_ViewerWnd _viewer)
        {
            FViewer = _viewer;
        }

        public TGIS_LayerVector Layer { get; private set; }

        public TGIS_Shape CurrentShape { get; private set; }

        public bool InEdit { get; private set; }

        public TGIS_EditorMode Mode { get; set; } = TGIS_EditorMode.AfterActivePoint;

        public TGIS_LayerAbstract SnapLayer { get; set; }

        public TGIS_EditorSnapType SnapType { get; set; } = TGIS_EditorSnapType.Point;

        // In twips, as the viewer's TwipsToPixels takes it.
        public int SnapMargin { get; set; } = 125;

        public bool ShowPoints3D { get; set; }

        public void CreateShape(TGIS_LayerAbstract _layer, TGIS_Point3D _ptg, TGIS_ShapeType _type)
        {
            CreateShape(_layer, _ptg, _type, ((TGIS_LayerVector)_layer).DefaultDimension);
        }

        public void CreateShape(TGIS_LayerAbstract _layer, TGIS_Point3D _ptg, TGIS_ShapeType _type, TGIS_DimensionType _dim)
        {
            if (InEdit)
                EndEdit();
            Layer = (TGIS_LayerVector)_layer;
            CurrentShape = Layer.CreateShape(_type, _dim);
            CurrentShape.AddPart();
            CurrentShape.AddPoint3D(toLayer(snap(_ptg)));
            start(true, 0);
        }

        public void EditShape(TGIS_Shape _shape, int _part)
        {
            if (InEdit)
                EndEdit();
            CurrentShape = _shape.MakeEditable();
            Layer = CurrentShape.Layer;
            start(false, Math.Max(0, Math.Min(_part, CurrentShape.GetNumParts() - 1)));
        }

        private void start(bool _isNew, int _part)
        {
            FIsNew = _isNew;
            FOriginal = snapshot();
            FUndo.Clear();
            FRedo.Clear();
            FPart = _part;
            FPoint = CurrentShape.GetNumParts() > 0 ? CurrentShape.GetPartSize(_part) - 1 : -1;
            InEdit = true;
            FViewer.InvalidateWholeMap();
        }

        public void EndEdit()
        {
            if (!InEdit)
                return;
            // A new shape, or a geometry that differs from the one the edit started with, leaves the layer modified.
            var parts = snapshot();
            if (FIsNew || parts.Count != FOriginal.Count || parts.Where((p, i) => !p.SequenceEqual(FOriginal[i])).Any())
                Layer.IsModified = true;
            InEdit = false;
            FDragging = false;
            FUndo.Clear();
            FRedo.Clear();
            CurrentShape.Invalidate();
            FViewer.InvalidateWholeMap();
        }

        public void AddPoint(TGIS_Point3D _ptg)
        {
            if (!InEdit)
                return;
            var ptg = toLayer(snap(_ptg));
            saveUndo();
            var parts = snapshot();
            if (parts.Count == 0)
                parts.Add(new List<TGIS_Point3D>());
            var part = parts[FPart];
            if (CurrentShape.ShapeType == TGIS_ShapeType.Point)
            {
                part.Clear();
                part.Add(ptg);
                FPoint = 0;
            }
            else if (Mode == TGIS_EditorMode.NearestPoint && part.Count > 1)
            {
                FPoint = nearestSegment(part, ptg) + 1;
                part.Insert(FPoint, ptg);
            }
            else
            {
                FPoint = Math.Min(FPoint + 1, part.Count);
                part.Insert(FPoint, ptg);
            }
            restore(parts);
        }

        public void CreatePart(TGIS_Point3D _ptg)
        {
            if (!InEdit)
                return;
            saveUndo();
            CurrentShape.AddPart();
            CurrentShape.AddPoint3D(toLayer(snap(_ptg)));
            FPart = CurrentShape.GetNumParts() - 1;
            FPoint = 0;
            CurrentShape.Invalidate();
        }

        public void DeletePart()
        {
            if (!InEdit || CurrentShape.GetNumParts() == 0)
                return;
            saveUndo();
            var parts = snapshot();
            parts.RemoveAt(FPart);
            FPart = Math.Max(0, FPart - 1);
            FPoint = parts.Count > 0 ? parts[FPart].Count - 1 : -1;
            restore(parts);
        }

        public void RevertShape()
        {
            if (!InEdit)
                return;
            if (FIsNew)
                CurrentShape.Delete();
            else
                restore(FOriginal);
        }

        public void Undo()
        {
            if (!InEdit || FUndo.Count == 0)
                return;
            FRedo.Push(snapshot());
            restore(FUndo.Pop());
        }

        public void Redo()
        {
            if (!InEdit || FRedo.Count == 0)
                return;
            FUndo.Push(snapshot());
            restore(FRedo.Pop());
        }

        private void saveUndo()
        {
            FUndo.Push(snapshot());
            FRedo.Clear();
        }

        private List<List<TGIS_Point3D>> snapshot()
        {
            var parts = new List<List<TGIS_Point3D>>();
            for (int i = 0; i < CurrentShape.GetNumParts(); i++)
            {
                var part = new List<TGIS_Point3D>();
                for (int j = 0; j < CurrentShape.GetPartSize(i); j++)
                    part.Add(CurrentShape.GetPoint3D(i, j));
                parts.Add(part);
            }
            return parts;
        }

        private void restore(List<List<TGIS_Point3D>> _parts)
        {
            CurrentShape.Reset();
            foreach (var part in _parts)
            {
                CurrentShape.AddPart();
                foreach (var ptg in part)
                    CurrentShape.AddPoint3D(ptg);
            }
            FPart = Math.Max(0, Math.Min(FPart, _parts.Count - 1));
            FPoint = _parts.Count > 0 ? Math.Min(FPoint, _parts[FPart].Count - 1) : -1;
            CurrentShape.Invalidate();
            FViewer.InvalidateWholeMap();
        }

        private static int nearestSegment(List<TGIS_Point3D> _part, TGIS_Point3D _ptg)
        {
            int best = _part.Count - 1;
            double bestDist = double.MaxValue;
            for (int i = 0; i < _part.Count - 1; i++)
            {
                double d = segmentDistance(_part[i], _part[i + 1], _ptg, out _);
                if (d < bestDist)
                {
                    bestDist = d;
                    best = i;
                }
            }
            return best;
        }

        private static double segmentDistance(TGIS_Point3D _a, TGIS_Point3D _b, TGIS_Point3D _p, out TGIS_Point3D _proj)
        {
            double dx = _b.X - _a.X, dy = _b.Y - _a.Y, len = dx * dx + dy * dy;
            double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((_p.X - _a.X) * dx + (_p.Y - _a.Y) * dy) / len));
            _proj = new TGIS_Point3D(_a.X + t * dx, _a.Y + t * dy, _a.Z + t * (_b.Z - _a.Z), _a.M + t * (_b.M - _a.M));
            return Math.Sqrt((_proj.X - _p.X) * (_proj.X - _p.X) + (_proj.Y - _p.Y) * (_proj.Y - _p.Y));
        }

        private TGIS_Point3D toLayer(TGIS_Point3D _ptg) => FViewer.ToLayerCS(Layer, _ptg);

        // Moves a point given in the viewer's coordinates to the nearest vertex or line of the snap
        // layer within SnapMargin; without a hit the point stays as it is.
        private TGIS_Point3D snap(TGIS_Point3D _ptg)
        {
            var layer = SnapLayer as TGIS_LayerVector;
            if (layer == null || !layer.Active)
                return _ptg;
            double margin = FViewer.ToLayerDistance(layer, new TGIS_Point(_ptg.X, _ptg.Y), FViewer.TwipsToPixels(SnapMargin) / FViewer.Zoom);
            var ptg = FViewer.ToLayerCS(layer, _ptg);
            var extent = new TGIS_Extent(ptg.X - margin, ptg.Y - margin, ptg.X + margin, ptg.Y + margin);
            bool toVertex = SnapType == TGIS_EditorSnapType.Point;
            double bestDist = margin;
            TGIS_Point3D? best = null;
            foreach (TGIS_Shape shape in layer.Loop(extent))
            {
                if (shape == CurrentShape)
                    continue;
                for (int i = 0; i < shape.GetNumParts(); i++)
                    for (int j = 0; j < shape.GetPartSize(i); j++)
                    {
                        var a = shape.GetPoint3D(i, j);
                        TGIS_Point3D proj = a;
                        double d = toVertex || j == shape.GetPartSize(i) - 1
                            ? Math.Sqrt((a.X - ptg.X) * (a.X - ptg.X) + (a.Y - ptg.Y) * (a.Y - ptg.Y))
                            : segmentDistance(a, shape.GetPoint3D(i, j + 1), ptg, out proj);
                        if (d <= bestDist)
                        {
                            bestDist = d;
                            best = proj;
                        }
                    }
            }
            return best.HasValue ? FViewer.FromLayerCS(layer, best.Value) : _ptg;
        }

        // Screen position of every vertex of the current shape, part by part.
        internal List<List<Point>> ScreenVertices()
        {
            var parts = new List<List<Point>>();
            foreach (var part in snapshot())
                parts.Add(part.Select(p => FViewer.MapToScreen3D(FViewer.FromLayerCS(Layer, p))).ToList());
            return parts;
        }

        internal void Paint(Graphics _canvas)
        {
            if (!InEdit || CurrentShape.IsDeleted)
                return;
            var parts = ScreenVertices();
            using (var pen = new Pen(Color.Red, 2))
                for (int i = 0; i < parts.Count; i++)
                {
                    if (parts[i].Count > 1)
                        _canvas.DrawLines(pen, parts[i].ToArray());
                    for (int j = 0; j < parts[i].Count; j++)
                    {
                        var p = parts[i][j];
                        var fill = i == FPart && j == FPoint ? Brushes.Red : Brushes.White;
                        _canvas.FillRectangle(fill, p.X - 3, p.Y - 3, 7, 7);
                        _canvas.DrawRectangle(Pens.Black, p.X - 3, p.Y - 3, 7, 7);
                        if (ShowPoints3D)
                            _canvas.DrawString(CurrentShape.GetPoint3D(i, j).Z.ToString("0.##"), SystemFonts.DefaultFont, Brushes.Black, p.X + 5, p.Y + 5);
                    }
                }
        }

        // A press on a vertex of the current shape grabs it; a press elsewhere adds a point.
        internal void MouseDown(Point _pt)
        {
            if (!InEdit)
                return;
            var parts = ScreenVertices();
            for (int i = 0; i < parts.Count; i++)
                for (int j = 0; j < parts[i].Count; j++)
                    if (Math.Abs(parts[i][j].X - _pt.X) <= HIT_PIXELS && Math.Abs(parts[i][j].Y - _pt.Y) <= HIT_PIXELS)
                    {
                        FPart = i;
                        FPoint = j;
                        saveUndo();
                        FDragging = true;
                        FViewer.InvalidateWholeMap();
                        return;
                    }
            AddPoint(FViewer.ScreenToMap3D(_pt));
        }

        internal void MouseMove(Point _pt)
        {
            if (!InEdit || !FDragging)
                return;
            var args = new TGIS_EditorPointChangeEventArgs(TGIS_EditorOperation.MovePoints, snap(FViewer.ScreenToMap3D(_pt)));
            FViewer.RaiseEditorPointChange(args);
            CurrentShape.SetPoint3D(FPart, FPoint, toLayer(args.Proj));
            CurrentShape.Invalidate();
            FViewer.InvalidateWholeMap();
        }

        internal void MouseUp()
        {
            FDragging = false;
        }
    }
}
