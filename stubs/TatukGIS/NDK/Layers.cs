// Stand-in for the TatukGIS GIS engine: layer base classes, the in-memory vector layer (shapes, fields, Loop/FindFirst, selection) and its events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TatukGIS.NDK.WinForms;
using TatukGIS.RTL;

namespace TatukGIS.NDK
{
    /// <summary>A layer's back-reference to the viewer it is shown in.</summary>
    public class TGIS_ViewerRef
    {
        public TGIS_ViewerRef(TGIS_ViewerWnd _viewer)
        {
            Ref = _viewer;
        }

        public TGIS_ViewerWnd Ref { get; }
    }

    public class TGIS_ObjectList : TObjectList<TGIS_LayerAbstract>
    {
    }

    public class TGIS_LayerEventArgs : EventArgs
    {
        public TGIS_LayerEventArgs(TGIS_Layer _layer)
        {
            Layer = _layer;
        }

        public TGIS_Layer Layer { get; }
    }

    public class TGIS_Layer3D
    {
        public TGIS_3DLayerType Mode { get; set; }
    }

    public class TGIS_LayerAbstract
    {
        private string FCaption;

        public string Name { get; set; } = string.Empty;

        public string Caption
        {
            get => string.IsNullOrEmpty(FCaption) ? Name : FCaption;
            set => FCaption = value;
        }

        public bool HideFromLegend { get; set; }

        public object UserObject { get; set; }

        public TGIS_ViewerRef Viewer { get; set; }

        public TGIS_ParamsList ParamsList { get; } = new TGIS_ParamsList();

        public TGIS_ParamsSectionVector Params
        {
            get => ParamsList[0];
            set => ParamsList[0] = value;
        }

        public virtual TGIS_Extent Extent { get; set; } = TGIS_Utils.GisNoWorld();
    }

    public class TGIS_Layer : TGIS_LayerAbstract, IDisposable
    {
        private TGIS_CSCoordinateSystem FCS;
        internal bool FIsOpened;

        public string Path { get; set; } = string.Empty;

        public string ConfigName { get; set; } = string.Empty;

        public bool Active { get; set; } = true;

        public bool Collapsed { get; set; }

        public bool IsReadOnly { get; set; }

        internal bool IsModified { get; set; }

        public object TagPointer { get; set; }

        public TGIS_Layer ParentLayer { get; set; }

        public TObjectList<TGIS_LayerAbstract> SubLayers { get; set; }

        public TGIS_Layer3D View3D { get; } = new TGIS_Layer3D();

        public TGIS_CSCoordinateSystem CS
        {
            get => FCS ?? (FCS = new TGIS_CSUnknownCoordinateSystem());
            set => FCS = value;
        }

        public virtual TGIS_Extent3D Extent3D { get; set; } = TGIS_Utils.GisNoWorld3D();

        /// <summary>Place in the viewer's drawing order: 0 is the top (the viewer draws its last item on top).</summary>
        public int ZOrder
        {
            get
            {
                var items = Viewer?.Ref?.Items;
                return items == null ? 0 : items.Count - 1 - items.IndexOf(this);
            }
            set
            {
                var items = Viewer?.Ref?.Items;
                if (items == null || !items.Remove(this)) return;
                items.Insert(items.Count - Math.Max(0, Math.Min(items.Count, value)), this);
            }
        }

        public event EventHandler<TGIS_LayerEventArgs> PaintLayerEvent;

        /// <summary>Raised by the viewer each time it paints this layer.</summary>
        internal void RaisePaintLayer() => PaintLayerEvent?.Invoke(this, new TGIS_LayerEventArgs(this));

        /// <summary>Reads the layer's data once; the viewer calls it when the layer is added.</summary>
        public void Open()
        {
            if (FIsOpened) return;
            FIsOpened = true;
            try
            {
                DoOpen();
            }
            catch (Exception e) when (e is System.IO.IOException || e is FormatException || e is ArgumentException || e is NotSupportedException
                || e is InvalidOperationException || e is OutOfMemoryException || e is Newtonsoft.Json.JsonException)
            {
                // A file that cannot be read counts as a file structure error (9), as the engine reports it.
                throw new EGIS_Exception(9, "Failed to read the layer: " + e.Message, Path, 0);
            }
        }

        /// <summary>
        /// Opening a plain layer reads nothing in this stub, unlike TatukGIS, where opening a layer
        /// loads its data from the file named by Path.
        /// </summary>
        protected virtual void DoOpen()
        {
        }

        public void ReOpen()
        {
            FIsOpened = false;
            Open();
            Viewer?.Ref?.InvalidateWholeMap();
        }

        /// <summary>
        /// Saving only clears the modified flag in this stub and writes nothing to disk, unlike
        /// TatukGIS, where SaveAll writes the layer's changes back to its file.
        /// </summary>
        public virtual void SaveAll() => IsModified = false;

        public virtual void RevertAll()
        {
            ReOpen();
            IsModified = false;
        }

        public bool MustSave() => IsModified;

        public void ClearModified() => IsModified = false;

        public void Move(int _delta) => ZOrder = Math.Max(0, ZOrder + _delta);

        public bool IsVisible(TGIS_Extent _extent) => Active && TGIS_Utils.GisIsCommonExtent(Extent, _extent);

        public void SetCSByEPSG(int _epsg) => CS = TGIS_CSFactory.ByEPSG(_epsg);

        public void SetCSByWKT(string _wkt) => CS = TGIS_CSFactory.ByWKT(_wkt);

        public void SetCSByWKTFile(string _path) => CS = TGIS_CSFactory.ByWKTFile(_path);

        /// <summary>Only vector layers hold shapes; other layers take none.</summary>
        public virtual TGIS_Shape AddShape(TGIS_Shape _shape) => null;

        public virtual void Dispose()
        {
        }
    }

    public delegate void TGIS_ForEachShapeEvent(TGIS_Shape _shape, ref bool _abort);

    /// <summary>The shapes of a vector layer; adding binds a shape to the layer and gives it a Uid.</summary>
    public class TGIS_LayerShapes : List<TGIS_Shape>
    {
        private readonly TGIS_LayerVector FLayer;

        internal TGIS_LayerShapes(TGIS_LayerVector _layer)
        {
            FLayer = _layer;
        }

        public new void Add(TGIS_Shape _item) => base.Add(FLayer.Bind(_item));

        public new bool Remove(TGIS_Shape _item)
        {
            FLayer.FSelected.Remove(_item);
            FLayer.IsModified = true;
            return base.Remove(_item);
        }

        public new void Clear()
        {
            FLayer.FSelected.Clear();
            base.Clear();
        }
    }

    public class TGIS_LayerVector : TGIS_Layer
    {
        internal readonly HashSet<TGIS_Shape> FSelected = new HashSet<TGIS_Shape>();
        private readonly TGIS_LayerShapes FItems;
        private long FLastUid;
        private IEnumerator<TGIS_Shape> FFindEnum;

        public TGIS_LayerVector()
        {
            FItems = new TGIS_LayerShapes(this);
            SubLayers = new TObjectList<TGIS_LayerAbstract>();
        }

        public TGIS_LayerShapes Items
        {
            get { Open(); return FItems; }
        }

        public TObjectList<TGIS_FieldInfo> Fields { get; } = new TObjectList<TGIS_FieldInfo>();

        public TGIS_ShapeType SupportedShapes { get; set; } = TGIS_ShapeType.Point | TGIS_ShapeType.MultiPoint | TGIS_ShapeType.Arc | TGIS_ShapeType.Polygon;

        public TGIS_DimensionType SupportedDimensions { get; set; } = TGIS_DimensionType.XY | TGIS_DimensionType.XYZ | TGIS_DimensionType.XYM | TGIS_DimensionType.XYZM;

        public TGIS_ShapeType DefaultShapeType { get; set; } = TGIS_ShapeType.Unknown;

        public TGIS_DimensionType DefaultDimension { get; set; } = TGIS_DimensionType.XYZ;

        public bool IgnoreShapeParams { get; set; }

        /// <summary>A query every loop of the layer applies on top of its own.</summary>
        public string Scope { get; set; } = string.Empty;

        public string JoinPrimary { get; set; } = string.Empty;

        public string JoinForeign { get; set; } = string.Empty;

        public override TGIS_Extent Extent
        {
            get
            {
                Open();
                var e = TGIS_Utils.GisNoWorld();
                bool any = false;
                foreach (var s in FItems)
                    if (!s.IsDeleted && s.GetNumPoints() > 0) { e = TGIS_Utils.GisMaxExtent(e, s.Extent); any = true; }
                return any ? e : base.Extent;
            }
            set => base.Extent = value;
        }

        public override TGIS_Extent3D Extent3D
        {
            get
            {
                Open();
                var live = FItems.Where(s => !s.IsDeleted && s.GetNumPoints() > 0).Select(s => s.Extent3D).ToList();
                if (live.Count == 0) return base.Extent3D;
                return TGIS_Utils.GisExtent3D(live.Min(e => e.XMin), live.Min(e => e.YMin), live.Min(e => e.ZMin), live.Max(e => e.XMax), live.Max(e => e.YMax), live.Max(e => e.ZMax));
            }
            set => base.Extent3D = value;
        }

        public TList<long> SelectedList
        {
            get
            {
                var l = new TList<long>();
                l.AddRange(FItems.Where(s => FSelected.Contains(s)).Select(s => s.Uid));
                return l;
            }
        }

        internal TGIS_Shape Bind(TGIS_Shape _shape)
        {
            if (_shape.Layer != null && _shape.Layer != this)
            {
                // A shape of another layer comes in as one of the engine's own, with its geometry and values: a program's
                // shape class (a VX shape reads its fields from the host object) stays with its layer.
                var copy = _shape.CreateCopy();
                _shape = TGIS_Utils.CreateShapeOfType(copy.ShapeType, copy.Dimension);
                _shape.CopyGeometry(copy);
                _shape.FValues = copy.FValues;
            }
            _shape.Layer = this;
            if (_shape.Uid <= 0 || FItems.Any(s => s.Uid == _shape.Uid))
                _shape.Uid = ++FLastUid;
            else
                FLastUid = Math.Max(FLastUid, _shape.Uid);
            IsModified = true;
            return _shape;
        }

        public void AddField(string _name, TGIS_FieldType _type, int _width, int _decimal)
        {
            if (FindField(_name) >= 0) return;
            Fields.Add(new TGIS_FieldInfo { Name = _name, NewName = _name, FieldType = _type, Width = _width, Decimal = _decimal });
            IsModified = true;
        }

        public void DeleteField(string _name)
        {
            int i = FindField(_name);
            if (i < 0) return;
            Fields.RemoveAt(i);
            foreach (var s in FItems) s.FValues.Remove(_name);
            IsModified = true;
        }

        public void RenameField(string _name, string _newName, int _width, int _decimal)
        {
            int i = FindField(_name);
            if (i < 0) return;
            var fi = Fields[i];
            foreach (var s in FItems)
                if (s.FValues.TryGetValue(fi.NewName, out object v)) { s.FValues.Remove(fi.NewName); s.FValues[_newName] = v; }
            fi.NewName = _newName;
            fi.Width = _width;
            fi.Decimal = _decimal;
            IsModified = true;
        }

        public int FindField(string _name) =>
            Fields.FindIndex(f => string.Equals(f.NewName, _name, StringComparison.OrdinalIgnoreCase));

        public TGIS_FieldInfo FieldInfo(int _index) => Fields[_index];

        public TGIS_Shape CreateShape(TGIS_ShapeType _type) => CreateShape(_type, DefaultDimension);

        public TGIS_Shape CreateShape(TGIS_ShapeType _type, TGIS_DimensionType _dim)
        {
            var s = TGIS_Utils.CreateShapeOfType(_type, _dim);
            Items.Add(s);
            return s;
        }

        public override TGIS_Shape AddShape(TGIS_Shape _shape)
        {
            if (_shape == null) return null;
            if (_shape.Layer == this && FItems.Contains(_shape)) return _shape;
            bool own = _shape.Layer != null;
            var src = _shape;
            Items.Add(_shape);
            var s = FItems[FItems.Count - 1];
            if (own)
                foreach (var fi in Fields)
                    if (src.Layer.FindField(fi.NewName) >= 0) s.SetField(fi.NewName, src.GetField(fi.NewName));
            return s;
        }

        /// <summary>
        /// The _copyFields flag is ignored here. Values of fields with matching names are copied
        /// whenever the source shape belongs to a layer, while in TatukGIS the flag decides whether
        /// attribute values are copied.
        /// </summary>
        public TGIS_Shape AddShape(TGIS_Shape _shape, bool _copyFields) => AddShape(_shape);

        public TGIS_Shape GetShape(long _uid)
        {
            Open();
            // A deleted shape is still found, so its IsDeleted flag can be read and cleared.
            return FItems.FirstOrDefault(s => s.Uid == _uid);
        }

        public void Delete(long _uid) => GetShape(_uid)?.Delete();

        public void Deselect(long _uid)
        {
            var s = GetShape(_uid);
            if (s != null) s.IsSelected = false;
        }

        public void DeselectAll() => FSelected.Clear();

        public int GetSelectedCount() => FSelected.Count(s => !s.IsDeleted);

        public void InvalidateSelection() => Viewer?.Ref?.InvalidateWholeMap();

        public void InvalidateScope(string _scope, string _query) => Viewer?.Ref?.InvalidateWholeMap();

        public void RecalcExtent() => base.Extent = Extent;

        public TGIS_LayerVectorEnumerator Loop() => Loop(TGIS_Utils.GisWholeWorld(), string.Empty, null, string.Empty, false);

        public TGIS_LayerVectorEnumerator Loop(TGIS_Extent _extent) => Loop(_extent, string.Empty, null, string.Empty, false);

        public TGIS_LayerVectorEnumerator Loop(TGIS_Extent _extent, string _query) => Loop(_extent, _query, null, string.Empty, false);

        public TGIS_LayerVectorEnumerator Loop(TGIS_Extent _extent, string _query, TGIS_Shape _shape, string _de9im, bool _skipPick) =>
            new TGIS_LayerVectorEnumerator(Select(_extent, _query, _shape, _de9im));

        /// <summary>Shapes not deleted whose extent meets the extent, that pass the query and, with a shape, the relation.</summary>
        internal IEnumerable<TGIS_Shape> Select(TGIS_Extent _extent, string _query, TGIS_Shape _shape, string _de9im)
        {
            Open();
            var match = TGIS_Query.Parse(_query);
            var scope = TGIS_Query.Parse(Scope);
            foreach (var s in FItems.ToList())
            {
                if (s.IsDeleted || !TGIS_Utils.GisIsCommonExtent(s.Extent, _extent)) continue;
                if (!scope(s) || !match(s)) continue;
                if (_shape != null && !string.IsNullOrEmpty(_de9im) && !s.Relate(_shape, _de9im)) continue;
                yield return s;
            }
        }

        public TGIS_Shape FindFirst() => FindFirst(TGIS_Utils.GisWholeWorld(), string.Empty, null, string.Empty, false);

        public TGIS_Shape FindFirst(TGIS_Extent _extent) => FindFirst(_extent, string.Empty, null, string.Empty, false);

        public TGIS_Shape FindFirst(TGIS_Extent _extent, string _query) => FindFirst(_extent, _query, null, string.Empty, false);

        public TGIS_Shape FindFirst(TGIS_Extent _extent, string _query, TGIS_Shape _shape, string _de9im, bool _skipPick)
        {
            FFindEnum = Select(_extent, _query, _shape, _de9im).GetEnumerator();
            return FindNext();
        }

        public TGIS_Shape FindNext() => FFindEnum != null && FFindEnum.MoveNext() ? FFindEnum.Current : null;

        public void ForEach(TGIS_Extent _extent, string _query, TGIS_Shape _shape, string _de9im, bool _skipPick, int _threads, TGIS_ForEachShapeEvent _event)
        {
            bool abort = false;
            foreach (var s in Select(_extent, _query, _shape, _de9im))
            {
                _event(s, ref abort);
                if (abort) break;
            }
        }

        public TGIS_Shape Locate(TGIS_Point _ptg, double _prec) => Locate(_ptg, _prec, false);

        public TGIS_Shape Locate(TGIS_Point _ptg, double _prec, bool _visibleOnly)
        {
            double d = 0;
            int part = 0;
            var proj = new TGIS_Point();
            return LocateEx(_ptg, _prec, -1, ref d, ref part, ref proj);
        }

        /// <summary>The nearest shape within the precision (Uid -1: any shape), with its distance, part and nearest point.</summary>
        public TGIS_Shape LocateEx(TGIS_Point _ptg, double _prec, long _uid, ref double _dist, ref int _part, ref TGIS_Point _proj)
        {
            var ext = new TGIS_Extent(_ptg.X - _prec, _ptg.Y - _prec, _ptg.X + _prec, _ptg.Y + _prec);
            TGIS_Shape best = null;
            double bestDist = double.MaxValue;
            foreach (var s in Select(ext, string.Empty, null, string.Empty))
            {
                if (s.IsHidden || (_uid >= 0 && s.Uid != _uid)) continue;
                for (int p = 0; p < s.GetNumParts(); p++)
                {
                    if (s.GetPartSize(p) == 0) continue;
                    var proj = new TGIS_Point();
                    double d = s.ShapeType == TGIS_ShapeType.Polygon && s.Distance(_ptg, _prec) == 0 ? 0 : s.Distance2Part(_ptg, _prec, p, ref proj);
                    if (d <= _prec && d < bestDist) { bestDist = d; best = s; _part = p; _proj = d == 0 && s.ShapeType == TGIS_ShapeType.Polygon ? _ptg : proj; }
                }
            }
            _dist = best == null ? 0 : bestDist;
            return best;
        }

        public void Build(string _path, TGIS_Extent _extent, TGIS_ShapeType _type, TGIS_DimensionType _dim)
        {
            Path = _path;
            base.Extent = _extent;
            DefaultShapeType = _type;
            DefaultDimension = _dim;
            if (_type != TGIS_ShapeType.Unknown) SupportedShapes = _type;
            FItems.Clear();
            FIsOpened = true;
            IsModified = true;
        }

        public void ImportStructure(TGIS_LayerVector _layer)
        {
            foreach (var fi in _layer.Fields)
                AddField(fi.NewName, fi.FieldType, fi.Width, fi.Decimal);
        }

        public void ImportLayer(TGIS_LayerVector _layer, TGIS_Extent _extent, TGIS_ShapeType _type, string _scope, bool _truncated)
        {
            ImportStructure(_layer);
            foreach (var s in _layer.Select(_extent, _scope, null, string.Empty).ToList())
            {
                if (_type != TGIS_ShapeType.Unknown && s.ShapeType != _type) continue;
                var src = CS.IsSame(_layer.CS) ? s.CreateCopy() : s.CreateCopyCS(CS);
                AddShape(src).CopyFields(s);
            }
            IsModified = true;
        }

        public override void RevertAll()
        {
            if (!string.IsNullOrEmpty(Path))
            {
                FItems.Clear();
                FLastUid = 0;
                Fields.Clear();
            }
            base.RevertAll();
        }

        /// <summary>
        /// Deleted shapes are dropped from memory and nothing is written to a file, unlike
        /// TatukGIS, where saving stores the layer's changes in its file.
        /// </summary>
        public override void SaveAll()
        {
            foreach (var s in FItems.Where(x => x.IsDeleted).ToList()) FItems.Remove(s);
            base.SaveAll();
        }
    }

    public class TGIS_LayerVectorEnumerator : IEnumerable<TGIS_Shape>, IEnumerator<TGIS_Shape>
    {
        private readonly IEnumerator<TGIS_Shape> FSource;

        internal TGIS_LayerVectorEnumerator(IEnumerable<TGIS_Shape> _source)
        {
            FSource = _source.GetEnumerator();
        }

        public TGIS_Shape Current => FSource.Current;

        object System.Collections.IEnumerator.Current => Current;

        public TGIS_Shape GetCurrent() => Current;

        public bool MoveNext() => FSource.MoveNext();

        public void Reset() => FSource.Reset();

        public void Dispose() => FSource.Dispose();

        public TGIS_LayerVectorEnumerator GetEnumerator() => this;

        IEnumerator<TGIS_Shape> IEnumerable<TGIS_Shape>.GetEnumerator() => this;

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this;
    }

    public class TGIS_FieldInfo
    {
        public string Name { get; set; }

        public string NewName { get; set; }

        public TGIS_FieldType FieldType { get; set; }

        public int Width { get; set; }

        public int Decimal { get; set; }

        public bool ReadOnly { get; set; }

        public bool Deleted { get; set; }

        /// <summary>A value in the field's type: text, a number (whole without decimals), a boolean or a date.</summary>
        internal object Convert(object _value)
        {
            if (_value == null || _value is DBNull) return null;
            try
            {
                switch (FieldType)
                {
                    case TGIS_FieldType.String:
                        return System.Convert.ToString(_value, CultureInfo.InvariantCulture);
                    case TGIS_FieldType.Number:
                        if (_value is string s && string.IsNullOrWhiteSpace(s)) return null;
                        var d = System.Convert.ToDouble(_value, CultureInfo.InvariantCulture);
                        return Decimal == 0 ? (object)(int)Math.Round(d) : d;
                    case TGIS_FieldType.Float:
                        if (_value is string f && string.IsNullOrWhiteSpace(f)) return null;
                        return System.Convert.ToDouble(_value, CultureInfo.InvariantCulture);
                    case TGIS_FieldType.Boolean:
                        return _value is string b ? (b == "1" || b.Equals("T", StringComparison.OrdinalIgnoreCase) || b.Equals("true", StringComparison.OrdinalIgnoreCase)) : System.Convert.ToBoolean(_value, CultureInfo.InvariantCulture);
                    case TGIS_FieldType.Date:
                        return System.Convert.ToDateTime(_value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                // A value that does not convert is kept as given.
            }
            return _value;
        }
    }

    public class TGIS_LayerGroup : TGIS_Layer
    {
        public TGIS_LayerGroup()
        {
            SubLayers = new TObjectList<TGIS_LayerAbstract>();
        }
    }
}
