/*
 * Exposes a comma-separated text file as a vector layer by answering the GIS engine's
 * user-defined-layer events. The header line becomes the field list. Each later line becomes one
 * shape of two 3D points: a cover point from X, Y, Z and a chamber point from X2, Y2, Z2. When
 * only one point is present, the other is derived from it with the DepthToInvert value. The move
 * events read a line, the geometry event tokenizes it, and the field event reads values from those
 * tokens, so field values follow the line last tokenized.
 */
using System;
using System.Globalization;
using System.Linq;
using CDLAB.WinCan.SDK.GIS.Features.NodePoint;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using TatukGIS.NDK;

namespace PeldeVex.Classes.Layers
{
    internal class MapCsvLayer : TGIS_LayerVectorUDF
    {
        private const string X_FIELD = "X";
        private const string Y_FIELD = "Y";
        private const string Z_FIELD = "Z";
        private const string X2_FIELD = "X2";
        private const string Y2_FIELD = "Y2";
        private const string Z2_FIELD = "Z2";
        private const string DEPTH_FIELD = "DepthToInvert";

        /// <summary>
        /// Coordinate columns, which are created as numeric fields; all other columns become text
        /// fields.
        /// </summary>
        private readonly string[] _shapeFields;
        private TGIS_BufferedFileStream _fileUDF;
        /// <summary>
        /// Line under the layer cursor, set by the move and structure events and parsed by the
        /// geometry event.
        /// </summary>
        private string _fileUDFLine;
        /// <summary>
        /// Holds the tokens of the last parsed line, read by the field and point lookups.
        /// </summary>
        private TGIS_Tokenizer _tkn;
        private bool _disposed;

        public MapCsvLayer(string path)
        {
            _shapeFields = new[] { X_FIELD, Y_FIELD, Z_FIELD, X2_FIELD, Y2_FIELD, Z2_FIELD };
            AttachEventHandler();
            _fileUDF = new TGIS_BufferedFileStream(path, TGIS_StreamMode.Read);
            _tkn = new TGIS_Tokenizer();
            // For a path ending in manholes.csv, both the layer name and the label field become
            // 'manholes'.
            Name = Params.Labels.Field = System.IO.Path.GetFileNameWithoutExtension(path);
            Path = path;
        }

        private void AttachEventHandler()
        {
            GetShapeGeometryEvent += OnGetShapeGeometry;
            GetShapeFieldEvent += OnGetShapeField;
            GetLayerStructureEvent += OnLayerGetStructure;
            LayerMoveFirstEvent += LayerMoveFirst;
            LayerMoveNextEvent += OnLayerMoveNext;
            LayerEofEvent += OnLayerEof;
        }

        private void OnGetShapeGeometry(object sender, TGIS_GetShapeGeometryEventArgs e)
        {
            // Splits on commas with double quote as the quote character. An empty line yields no
            // tokens, so no shape is made.
            _tkn.ExecuteEx(_fileUDFLine, ',', '\"');
            if (_tkn.Result.Count == 0)
                return;
            // CreateShape returns null when neither point can be built, and UpdateExtent ignores
            // that case.
            e.Shape = CreateShape();
            UpdateExtent(e.Shape);
        }

        private void OnGetShapeField(object sender, TGIS_GetShapeFieldEventArgs e)
        {
            // Field positions match column positions because fields are added in header order. A
            // row shorter than the header leaves its trailing fields unset.
            int indexOfField = Fields.FindIndex(f => f.Name == e.Field);

            if (indexOfField >= 0 && indexOfField < _tkn.Result.Count)
                e.Value = _tkn.Result[indexOfField];
        }

        private void OnLayerGetStructure(object sender, EventArgs _e)
        {
            // Reads the first line as the header; LayerMoveFirst later rewinds and skips it.
            _fileUDFLine = _fileUDF.ReadLine();
            _tkn.ExecuteEx(_fileUDFLine, ',', '\"');
            if (_tkn.Result.Count == 0)
                return;
            for (int i = 0; i < _tkn.Result.Count; i++)
            {
                // Numeric fields are 20 wide with 4 decimals; text fields are 20 wide.
                if (!_shapeFields.Contains(_tkn.Result[i]))
                    ((TGIS_LayerVector)sender).AddField(_tkn.Result[i], TGIS_FieldType.String, 20, 0);
                else
                    ((TGIS_LayerVector)sender).AddField(_tkn.Result[i], TGIS_FieldType.Number, 20, 4);
            }
        }

        private void LayerMoveFirst(object sender, TGIS_LayerMoveFirstEventArgs _e)
        {
            // Rewinds and reads twice: the first read discards the header, and the second loads
            // the first data row.
            _fileUDF.Position = 0;
            _fileUDFLine = _fileUDF.ReadLine();
            _fileUDFLine = _fileUDF.ReadLine();
        }

        private void OnLayerMoveNext(object sender, TGIS_LayerMoveNextEventArgs e)
        {
            _fileUDFLine = _fileUDF.ReadLine();
        }

        private void OnLayerEof(object sender, TGIS_LayerEofEventArgs e)
        {
            e.Eof = _fileUDF.Eof();
        }

        private TGIS_Shape CreateShape()
        {
            if (!GetPoint3Ds(out Point3D cover, out Point3D chamber))
                return null;

            var point1 = TGIS_Utils.GisPoint3D(cover.X, cover.Y, cover.Z);
            var point2 = TGIS_Utils.GisPoint3D(chamber.X, chamber.Y, chamber.Z);

            // One part holding two XYZM points, cover first and chamber second.
            var shape = new TGIS_ShapeMultiPoint(null, null, false, -1, null, TGIS_DimensionType.XYZM);
            shape.Reset();
            shape.Lock(TGIS_Lock.Projection);
            shape.AddPart();
            shape.AddPoint3D(point1);
            shape.AddPoint3D(point2);
            shape.Unlock();
            return shape;
        }

        private bool GetPoint3Ds(out Point3D cover, out Point3D chamber)
        {
            // Takes the first field whose name contains DepthToInvert. If none exists or its value
            // does not parse, depth stays 0.
            int indexOfField = Fields.FindIndex(f => f.Name.Contains(DEPTH_FIELD));
            double depth = 0;
            if (indexOfField >= 0 && indexOfField < _tkn.Result.Count)
                double.TryParse(_tkn.Result[indexOfField], NumberStyles.Any, CultureInfo.InvariantCulture, out depth);
            bool hasCoverPoint = TryGetPoint3D(X_FIELD, Y_FIELD, Z_FIELD, out cover);
            bool chamberPointExists = TryGetPoint3D(X2_FIELD, Y2_FIELD, Z2_FIELD, out chamber);

            // Example: header Name,X,Y,Z,DepthToInvert and row A,100,200,50,3 give a cover point
            // (100, 200, 50) and no chamber point. The chamber is then computed from the cover
            // with depth 3. A row with neither point gives no shape.
            if (!hasCoverPoint)
            {
                if (!chamberPointExists)
                    return false;
                cover = NodeShapePointHelper.Chamber.CalculateRelatedPoint(chamber, depth);
            }

            if (!chamberPointExists)
                chamber = NodeShapePointHelper.Cover.CalculateRelatedPoint(cover, depth);

            return true;
        }

        private bool TryGetPoint3D(string xField, string yField, string zField, out Point3D point)
        {
            point = default;
            int indexOfXField = Fields.FindIndex(f => f.Name == xField);
            int indexOfYField = Fields.FindIndex(f => f.Name == yField);
            int indexOfZField = Fields.FindIndex(f => f.Name == zField);

            // X and Y are required; Z is optional and keeps its default when its column is absent
            // or does not parse.
            if (indexOfXField < 0 || indexOfYField < 0 || indexOfXField >= _tkn.Result.Count || indexOfYField >= _tkn.Result.Count)
                return false;

            // Invariant culture, so '.' is the decimal separator whatever the system settings.
            if (double.TryParse(_tkn.Result[indexOfXField], NumberStyles.Any, CultureInfo.InvariantCulture, out double x) &&
                double.TryParse(_tkn.Result[indexOfYField], NumberStyles.Any, CultureInfo.InvariantCulture, out double y))
            {
                point.X = x;
                point.Y = y;
                if (indexOfZField >= 0 && indexOfZField < _tkn.Result.Count && double.TryParse(_tkn.Result[indexOfZField], NumberStyles.Any, CultureInfo.InvariantCulture, out double z))
                    point.Z = z;
                return true;
            }
            return false;
        }

        private void UpdateExtent(TGIS_Shape shape)
        {
            if (shape == null)
                return;
            // Widens the layer's 2D and 3D extents to include each shape as it is read.
            double xMax = Math.Max(Extent.XMax, shape.Extent.XMax);
            double yMax = Math.Max(Extent.YMax, shape.Extent.YMax);
            double zMax = Math.Max(Extent3D.ZMax, shape.Extent3D.ZMax);
            double xMin = Math.Min(Extent.XMin, shape.Extent.XMin);
            double yMin = Math.Min(Extent.YMin, shape.Extent.YMin);
            double zMin = Math.Min(Extent3D.ZMin, shape.Extent3D.ZMin);
            Extent = TGIS_Utils.GisExtent(xMin, yMin, xMax, yMax);
            Extent3D = TGIS_Utils.GisExtent3D(xMin, yMin, zMin, xMax, yMax, zMax);
        }

        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            // Guards against repeated calls, so handlers are detached and the stream disposed only
            // once.
            if (!_disposed)
            {
                if (disposing)
                {
                    DetachEventHandlers();
                    _fileUDF?.Dispose();
                }
                _disposed = true;
            }
        }

        private void DetachEventHandlers()
        {
            GetShapeGeometryEvent -= OnGetShapeGeometry;
            GetShapeFieldEvent -= OnGetShapeField;
            GetLayerStructureEvent -= OnLayerGetStructure;
            LayerMoveFirstEvent -= LayerMoveFirst;
            LayerMoveNextEvent -= OnLayerMoveNext;
            LayerEofEvent -= OnLayerEof;
        }
    }
}
