/*
 * Converts TatukGIS vector layers into the export model that ExportHandler writes out as DXF or
 * DWG. For each params section of a layer, ExportLayer builds two export layers, one of shapes and
 * one of labels. Each is filled from the shapes that the section's query selects within the given
 * extent, then added to the handler. Section styles become Property values, with line widths
 * scaled from a pipe-size range into an export width range. Layers must be exported before
 * WriteDxf or WriteDwg, because those write the handler as it stands at the time of the call.
 */
using CDLAB.Core.Logs;
using ExportDwgModels;
using System;
using System.Collections.Generic;
using System.Text;
using TatukGIS.NDK;


namespace PeldeVex.Features.ExportDWG
{
    internal partial class ExportDwgWrapper : IDisposable
    {
        /// <summary>
        /// Collects every export layer built here; each params section adds two, and WriteDxf or
        /// WriteDwg hands them on for writing.
        /// </summary>
        ExportHandler _exportHandler;
        ILogger _logger;

        public ExportDwgWrapper(string filename)
        {
            _logger = Logger.Get("ExportDwgWrapper", VXComponent.ExportDwgFeature);
            // The file name goes to the handler; nothing is written until WriteDxf or WriteDwg is
            // called.
            _exportHandler = new ExportHandler(filename);
        }

        /// <summary>
        /// Picks the type that decides a layer's styling: the first shape's type, or the layer's
        /// default shape type when the layer has no shapes.
        /// </summary>
        private TGIS_ShapeType GetShapeType(TGIS_LayerVector tgisLayer)
        {
            var shape = tgisLayer.FindFirst();
            if (shape == null)
            {
                return tgisLayer.DefaultShapeType;
            }
            return shape.ShapeType;
        }

        /// <summary>
        /// Sections are handled in list order, and each yields a shape layer followed by its label
        /// layer, so a layer with three sections adds six export layers to the handler.
        /// </summary>
        internal void ExportLayer(TGIS_LayerVector tgisLayer, TGIS_Extent tgistExtent)
        {
            _logger.Debug("Layer name: " + tgisLayer.Name);
            _logger.Debug("Layer params cout: " + tgisLayer.ParamsList.Count);
            for (int i = 0; i < tgisLayer.ParamsList.Count; i++)
            {
                // Each entry is cast to a vector section; an entry of another kind makes the cast
                // throw and stops the export of the remaining sections.
                var paramsSection = (TGIS_ParamsSectionVector) tgisLayer.ParamsList[i];
                ExportShapeLayerFromSection(tgisLayer, tgistExtent, paramsSection);
                ExportLabelLayerFromSection(tgisLayer, tgistExtent, paramsSection);
            }
        }

        private void ExportShapeLayerFromSection(TGIS_LayerVector tgisLayer, TGIS_Extent tgistExtent, TGIS_ParamsSectionVector tgisSection)
        {
            Layer exportLayer = new Layer();
            // An empty legend keeps the plain layer name; otherwise the legend is appended, so
            // layer Pipes with legend Large gives Pipes-Large.
            if (tgisSection.Legend.Length == 0)
            {
                exportLayer.SetName(tgisLayer.Name);
            }
            else
            {
                exportLayer.SetName(tgisLayer.Name + "-" + tgisSection.Legend);
            }

            _logger.Debug("Layer shape name: " + exportLayer.GetName());
            // Styling comes from the layer's overall shape type, not from each shape, so a mixed
            // layer is styled by its first shape's type.
            ExportShapeLayerProperty(exportLayer, tgisLayer, tgisSection);
            
            // The loop is limited to the extent and to the section's query, so each export layer
            // holds only the shapes of its own section.
            foreach (TGIS_Shape tgisShape in tgisLayer.Loop(tgistExtent, tgisSection.Query))
            {
                switch (tgisShape.ShapeType)
                {
                    case TGIS_ShapeType.Point:
                        ExportShapePoint(exportLayer, tgisLayer, tgisShape);
                        break;
                    case TGIS_ShapeType.MultiPoint:
                        ExportShapeMultiPoint(exportLayer, tgisLayer, tgisShape);
                        break;
                    case TGIS_ShapeType.Arc:
                        ExportShapeArc(exportLayer, tgisLayer, tgisShape);
                        break;
                    case TGIS_ShapeType.Polygon:
                        ExportShapePolygon(exportLayer, tgisLayer, tgisShape);
                        break;
                    // Other shape types, polygons aside, are left out of this export layer.
                    default:
                        _logger.Debug("Unsupported Shape Type: " + tgisLayer.FindFirst().ShapeType.ToString());
                        break;
                }
            }
            // The layer is added even when no shape matched, so every section still produces its
            // named layer in the output.
            _exportHandler.AddLayer(exportLayer);
        }

        /// <summary>
        /// Builds the label companion of a section's shape layer, named with a -Label suffix, such
        /// as Pipes-Large-Label, or Pipes-Label when the legend is empty.
        /// </summary>
        private void ExportLabelLayerFromSection(TGIS_LayerVector tgisLayer, TGIS_Extent tgistExtent, TGIS_ParamsSectionVector tgisSection)
        {
            Layer exportLayer = new Layer();
            if (tgisSection.Legend.Length == 0)
            {
                exportLayer.SetName(tgisLayer.Name + "-Label");
            }
            else
            {
                exportLayer.SetName(tgisLayer.Name + "-" + tgisSection.Legend + "-Label");
            }
            _logger.Debug("Layer label name: " + exportLayer.GetName());
            ExportLabelLayerProperty(exportLayer, tgisLayer, tgisSection);
            foreach (TGIS_Shape tgisShape in tgisLayer.Loop(tgistExtent, tgisSection.Query))
            {
                // Only points and arcs get labels; multipoints and polygons fall to the default
                // branch and add nothing.
                switch (tgisShape.ShapeType)
                {
                    case TGIS_ShapeType.Point:
                        ExportLabelPoint(exportLayer, tgisLayer, tgisShape);
                        break;
                    case TGIS_ShapeType.Arc:
                        ExportLabelArc(exportLayer, tgisLayer, tgisShape);
                        break;
                    default:
                        _logger.Debug("Unsupported Shape Type: " + tgisLayer.FindFirst().ShapeType.ToString());
                        break;
                }
            }
            // Like the shape layer, the label layer is added even when it holds no labels.
            _exportHandler.AddLayer(exportLayer);
        }

        /// <summary>
        /// Labels an arc along its course: the text is anchored at the first vertex and its
        /// direction is set from the last vertex.
        /// </summary>
        private void ExportLabelArc(Layer exportLayer, TGIS_LayerVector tgisLayer, TGIS_Shape tgisShape)
        {
            Label exportLabel = new Label();

            TGIS_ShapeArc arc = tgisShape.AsArc();
            // An arc without points has nowhere to anchor a label, so no label is made.
            if (arc.GetNumPoints() == 0)
            {
                return;
            }
            TGIS_Point3D first = arc.GetFirstPoint3D();
            TGIS_Point3D last = arc.GetLastPoint3D();
            // Each entry is resolved on its own by ParseLabelPattern, so a missing or empty field
            // drops only that entry with its separator. With OBJ_Key P1 and an empty OBJ_Profile,
            // the text starts with P1 and has no " - " after it. The size entry needs both
            // OBJ_Size1 and OBJ_Size2 to appear.
            var fieldPatterns = new List<string> { "%OBJ_Key%", " - %OBJ_Profile%", " - %OBJ_Size1%/ - %OBJ_Size2%", "%OBJ_Unit%", " - %OBJ_Material%" };
            var labelText = GetLabelText(tgisLayer, tgisShape, fieldPatterns);
            // When every entry resolves to empty text the arc gets no label at all.
            if (labelText == string.Empty)
            {
                return;
            }
            exportLabel.SetText(labelText);
            exportLabel.SetType(WinCanLabelType.Arc);
            exportLabel.SetPosition(first.X, first.Y, first.Z);
            exportLabel.SetDirection(last.X, last.Y, last.Z);

            exportLayer.AddLabel(exportLabel);
        }

        /// <summary>
        /// Labels a point with field patterns chosen by layer name; any other layer gets an empty
        /// pattern list, an empty text and so no label.
        /// </summary>
        private void ExportLabelPoint(Layer exportLayer, TGIS_LayerVector tgisLayer, TGIS_Shape tgisShape)
        {
            Label exportLabel = new Label();

            TGIS_ShapePoint point = tgisShape.AsPoint();
            if (point.GetNumPoints() == 0)
            {
                return;
            }
            // A point has one location, so both position and direction are taken from its first
            // vertex.
            TGIS_Point3D first = point.GetFirstPoint3D();
            TGIS_Point3D last = point.GetFirstPoint3D();
            List<string> fieldPatterns;
            switch (tgisLayer.Name)
            {
                case "WinCan_Manholes":
                    fieldPatterns = new List<string> { "%OBJ_Key%", " - %OBJ_Number%" };
                    break;
                case "WinCan_Observations":
                    fieldPatterns = new List<string> { "%OBS_OpCode%", " - %OBS_Distance%m" };
                    break;
                default:
                    fieldPatterns = new List<string> { };
                    break;
            }
            var labelText = GetLabelText(tgisLayer, tgisShape, fieldPatterns);
            if (labelText == string.Empty)
            {
                return;
            }
            exportLabel.SetText(labelText);
            exportLabel.SetType(WinCanLabelType.Point);
            exportLabel.SetPosition(first.X, first.Y, first.Z);
            exportLabel.SetDirection(last.X, last.Y, last.Z);

            exportLayer.AddLabel(exportLabel);
        }

        /// <summary>
        /// Writes one export line per arc part, each with a full copy of the shape's fields, so a
        /// two-part arc becomes two lines with the same attributes.
        /// </summary>
        private void ExportShapeArc(Layer exportLayer, TGIS_LayerVector tgisLayer, TGIS_Shape tgisShape)
        {
            TGIS_ShapeArc arc = tgisShape.AsArc();

            for (int i = 0; i < arc.GetNumParts(); i++)
            {
                Line l = new Line();

                ExportShapeFields(l, tgisLayer, tgisShape);
                ExportShapeVertex(l, arc, i);

                exportLayer.AddLine(l);
            }
        }

        /// <summary>
        /// Uses the same per-part scheme as arcs: each part of the point shape becomes a separate
        /// export point with its own copy of the fields.
        /// </summary>
        private void ExportShapePoint(Layer exportLayer, TGIS_LayerVector tgisLayer, TGIS_Shape tgisShape)
        {
            TGIS_ShapePoint point = tgisShape.AsPoint();

            for (int i = 0; i < point.GetNumParts(); i++)
            {
                Point p = new Point();
                ExportShapeFields(p, tgisLayer, tgisShape);
                ExportShapeVertex(p, point, i);

                exportLayer.AddPoint(p);
            }
        }

        private void ExportShapeMultiPoint(Layer exportLayer, TGIS_LayerVector tgisLayer, TGIS_Shape tgisShape)
        {
            TGIS_ShapeMultiPoint multiPoint = tgisShape.AsMultiPoint();
            // Every vertex becomes its own point with a copy of the shape's fields; the inner
            // bound is the part's point count.
            for (int i = 0; i < multiPoint.GetNumParts(); i++)
            {
                for (int j = 0; j < tgisShape.GetPartSize(i); j++)
                {
                    Point p = new Point();
                    ExportShapeFields(p, tgisLayer, tgisShape);
                    TGIS_Point3D tgisPoint = tgisShape.GetPoint3D(i, j);
                    Vertex vertex = new Vertex(tgisPoint.X, tgisPoint.Y, tgisPoint.Z);
                    p.AddVertex(vertex);

                    exportLayer.AddPoint(p);
                }
            }
        }

        private void ExportShapePolygon(Layer exportLayer, TGIS_LayerVector tgisLayer, TGIS_Shape tgisShape)
        {
            TGIS_ShapePolygon polygon = tgisShape.AsPolygon();

            _logger.Debug("No implementation for: " + polygon.ShapeType.ToString());
        }

        /// <summary>
        /// Appends the 3D vertices of one part in their stored order, passing X, Y and Z to each
        /// new Vertex.
        /// </summary>
        private void ExportShapeVertex(IShape exportShape, TGIS_Shape tgisShape, int tgisPartNumber)
        {
            // Loops over the point count of the given part only.
            for (int i = 0; i < tgisShape.GetPartSize(tgisPartNumber); i++)
            {
                TGIS_Point3D tgisPoint = tgisShape.GetPoint3D(tgisPartNumber, i);
                Vertex vertex = new Vertex(tgisPoint.X, tgisPoint.Y, tgisPoint.Z);
                exportShape.AddVertex(vertex);
            }
        }

        /// <summary>
        /// Label layers take only the colour of the section's label parameters.
        /// </summary>
        private void ExportLabelLayerProperty(Layer exportLayer, TGIS_LayerVector tgisLayer, TGIS_ParamsSectionVector tgisSection)
        {
            exportLayer.SetProperty(GetPropertyFromLabel(tgisSection.Labels, tgisLayer));
        }

        /// <summary>
        /// Chooses line, marker or area styling from the layer's shape type; a multipoint layer
        /// falls to the default branch, and its export layer gets no property set here.
        /// </summary>
        private void ExportShapeLayerProperty(Layer exportLayer, TGIS_LayerVector tgisLayer, TGIS_ParamsSectionVector tgisSection)
        {
            TGIS_ShapeType shapeType = GetShapeType(tgisLayer);
            switch (shapeType)
            {
                case TGIS_ShapeType.Arc:
                    exportLayer.SetProperty(GetPropertyFromLine(tgisSection.Line, tgisLayer));
                    break;
                case TGIS_ShapeType.Point:
                    exportLayer.SetProperty(GetPropertyFromMarker(tgisSection.Marker, tgisLayer));
                    break;
                case TGIS_ShapeType.Polygon:
                    exportLayer.SetProperty(GetPropertyFromArea(tgisSection.Area, tgisLayer));
                    break;
                default:
                    _logger.Debug("Unsupported Shape Type: " + shapeType.ToString());
                    break;
            }
        }

        /// <summary>
        /// Concatenates the resolved entries in order; an entry that resolves to empty text adds
        /// nothing.
        /// </summary>
        private string GetLabelText(TGIS_LayerVector tgisLayer, TGIS_Shape tgisShape, List<string> tgisFieldPatterns)
        {
            var sb = new StringBuilder();
            foreach (string tgisPattern in tgisFieldPatterns)
            {
                sb.Append(ParseLabelPattern(tgisLayer, tgisShape, tgisPattern));
            }
            return sb.ToString();
        }

        private Property GetPropertyFromLabel(TGIS_ParamsLabel tgisParamLabel, TGIS_LayerVector tgisLayer)
        {
            Property property = new Property();

            TGIS_Color color = tgisParamLabel.Color;

            property.SetColor(color.R, color.G, color.B);

            return property;
        }

        private Property GetPropertyFromLine(TGIS_ParamsLine tgisParamLine, TGIS_LayerVector tgisLayer)
        {
            Property property = new Property();
            // An empty layer has no shape to read field-based widths from, so both widths default
            // to 1.
            var shape = tgisLayer.FindFirst();
            if (shape == null)
            {
                property.SetWidth(1);
                property.SetOutlineWidth(1);
            }
            else
            {
                // Widths are read from the first shape only, so a FIELD-based width gives the
                // whole layer that shape's value, scaled by GetNormalizedLineWidth.
                property.SetWidth(GetNormalizedLineWidth(tgisParamLine.WidthAsText, shape));

                property.SetOutlineWidth(GetNormalizedLineWidth(tgisParamLine.OutlineWidthAsText, shape));
            }
            // Colours pass only their red, green and blue parts to the property.
            TGIS_Color color = tgisParamLine.Color;
            property.SetColor(color.R, color.G, color.B);

            TGIS_Color outlineColor = tgisParamLine.OutlineColor;
            property.SetOutlineColor(outlineColor.R, outlineColor.G, outlineColor.B);

            return property;
        }

        private Property GetPropertyFromMarker(TGIS_ParamsMarker tgisParamMarker, TGIS_LayerVector tgisLayer)
        {
            Property property = new Property();

            var shape = tgisLayer.FindFirst();
            if (shape == null)
            {
                property.SetSize(1);
                property.SetOutlineWidth(1);
            }
            else
            {
                // Marker size is the raw number from the size text, while the outline width goes
                // through the pipe-size scaling.
                property.SetSize(GetPropertyValueFromText(tgisParamMarker.SizeAsText, shape));
                property.SetOutlineWidth(GetNormalizedLineWidth(tgisParamMarker.OutlineWidthAsText,shape));
            }

            // Marker style is chosen by layer name; any other layer leaves the style unset here.
            switch (tgisLayer.Name)
            {
                case "WinCan_Manholes":
                    property.SetStyle(WinCanMarkerStyle.Circle);
                    break;
                case "WinCan_Observations":
                    property.SetStyle(WinCanMarkerStyle.Triangle);
                    break;
            }


            TGIS_Color color = tgisParamMarker.Color;
            property.SetColor(color.R, color.G, color.B);

            TGIS_Color outlineColor = tgisParamMarker.OutlineColor;
            property.SetOutlineColor(outlineColor.R, outlineColor.G, outlineColor.B);

            return property;
        }

        private Property GetPropertyFromArea(TGIS_ParamsArea tgisParamArea, TGIS_LayerVector tgisLayer)
        {
            Property property = new Property();
            // Areas have no width of their own, so only the outline width is derived, with 1 for
            // an empty layer.
            var shape = tgisLayer.FindFirst();
            if (shape == null)
            {
                property.SetOutlineWidth(1);
            }
            else
            {
                property.SetOutlineWidth(GetNormalizedLineWidth(tgisParamArea.OutlineWidthAsText, shape));
            }
            TGIS_Color color = tgisParamArea.Color;
            property.SetColor(color.R, color.G, color.B);

            TGIS_Color outlineColor = tgisParamArea.OutlineColor;
            property.SetOutlineColor(outlineColor.R, outlineColor.G, outlineColor.B);

            return property;
        }

        /// <summary>
        /// Treats the width text as a pipe size and maps it linearly from the 75 to 1500 range onto
        /// export widths from 5 to 211.
        /// </summary>
        private double GetNormalizedLineWidth(string tgisText, TGIS_Shape tgisShape)
        {

            int minExportLineWidth = 5;
            int maxExportLineWidth = 211;
            int minPipeSize = 75;
            int maxPipeSize = 1500;

            var pipeSize = GetPropertyValueFromText(tgisText, tgisShape);

            // A size of 300 gives 5 + (300 - 75) * 206 / 1425, about 37.53; a size of 50 gives 5,
            // 2000 gives 211, and text without a number reads as 0 and so gives 5.
            return GetNormalizedValue(pipeSize, minPipeSize, maxPipeSize, minExportLineWidth, maxExportLineWidth);
        }

        /// <summary>
        /// Clamps values outside the source range to the ends of the target range, then
        /// interpolates linearly; the source range must have a nonzero width, because that width is
        /// the divisor.
        /// </summary>
        private double GetNormalizedValue(double value, double valueRangeMin, double valueRangeMax, double normalizedRangeMin, double normalizedRangeMax)
        {
            if (value < valueRangeMin)
            {
                return normalizedRangeMin;
            }
            if (value > valueRangeMax)
            {
                return normalizedRangeMax;
            }
            var normalizationConstant = Convert.ToDouble(normalizedRangeMax - normalizedRangeMin) / Convert.ToDouble(valueRangeMax - valueRangeMin);
            return normalizedRangeMin + (value - valueRangeMin) * normalizationConstant;
        }


        /// <summary>
        /// Copies every field of the layer, by name, with the shape's value as text.
        /// </summary>
        private void ExportShapeFields(IShape exportShape, TGIS_LayerVector tgisLayer, TGIS_Shape tgisShape)
        {
            for (int i = 0; i < tgisLayer.Fields.Count; i++)
            {
                string name = tgisLayer.FieldInfo(i).NewName;
                // A missing value becomes empty text, so every exported shape carries the same
                // field names whatever it holds.
                exportShape.AddField(name, tgisShape.GetField(name)?.ToString() ?? string.Empty);
            }
        }

        /// <summary>
        /// Reads the number of a size or width text for the shape: "FIELD:OBJ_Size1:1 mm" takes
        /// the shape's OBJ_Size1 value, "SIZE:10pt" or "10" the number itself. Text without a
        /// number gives 0.
        /// </summary>
        private double GetPropertyValueFromText(string tgisText, TGIS_Shape tgisShape)
        {
            // A null text is treated as empty, which gives no number and so 0.
            var parts = (tgisText ?? string.Empty).Split(':');
            // A bare "FIELD" with no name falls to the other branch; it has no digits, so it gives
            // 0.
            string number = parts[0] == "FIELD" && parts.Length > 1
                ? tgisShape.GetField(parts[1])?.ToString() ?? string.Empty
                : parts[parts.Length - 1];
            // Only a leading number counts, so "12.5 mm" gives 12.5 and "mm 12" gives 0; the
            // invariant culture keeps the dot as the decimal separator.
            number = System.Text.RegularExpressions.Regex.Match(number, @"^\s*-?\d+(\.\d+)?").Value;
            return double.TryParse(number, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double value) ? value : 0;
        }

        /// <summary>
        /// Replaces each %FIELD% of the pattern with the shape's value, e.g. " - %OBJ_Profile%"
        /// gives " - Circular". A pattern with a field the layer lacks or an empty value gives an
        /// empty text, so its separator disappears with it.
        /// </summary>
        private string ParseLabelPattern(TGIS_LayerVector tgisLayer, TGIS_Shape tgisShape, string tgisPattern)
        {
            // Splitting on % puts literal text at even indexes and field names at odd ones, so " -
            // %OBS_Distance%m" gives " - ", "OBS_Distance" and "m".
            var parts = tgisPattern.Split('%');
            var sb = new StringBuilder();
            for (int i = 0; i < parts.Length; i++)
            {
                // Odd parts lie between two percent signs and name a field.
                if (i % 2 == 0)
                {
                    sb.Append(parts[i]);
                    continue;
                }
                // FindField returns -1 when the layer has no such field; that is checked first, so
                // GetField is asked only for fields the layer has.
                string value = tgisLayer.FindField(parts[i]) == -1 ? null : tgisShape.GetField(parts[i])?.ToString();
                if (string.IsNullOrEmpty(value))
                {
                    return string.Empty;
                }
                sb.Append(value);
            }
            return sb.ToString();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Call this after the ExportLayer calls, because the handler is written as it stands when
        /// this runs.
        /// </summary>
        internal void WriteDxf()
        {
            _exportHandler.WriteDxf();
        }

        internal void WriteDwg()
        {
            _exportHandler.WriteDwg();
        }
    }
}
