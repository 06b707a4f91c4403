/*
 * Helpers that link the model's shape field definitions, viewers and shapes to TatukGIS. They add
 * typed fields to vector layers, check and clear layers, export geometry as ZM well-known text and
 * convert between point types. Field creation goes through ToTGISFieldType, which chooses the
 * TatukGIS type and fills in width and decimal places. The WKT exporters copy the shape into a
 * target coordinate system and lock its projection. They format coordinates with the invariant
 * culture, can replace every Z, and write 2 as M.
 */
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TatukGIS.NDK.WinForms;
using PeldeVex.Integration.VX;

namespace TatukGIS.NDK
{
    internal static class TatukVxExtensions
    {

        public static void AddField(this TGIS_LayerVector layer,
            string fieldName, ShapeFieldDefinition fieldDef)
        {
            // Width starts as the definition's length and is replaced only for numeric types.
            // Decimals default to 0.
            int width = fieldDef.Length;
            int @decimal = 0;
            TGIS_FieldType fieldType = ToTGISFieldType(fieldDef, ref width, ref @decimal);

            layer.AddField(fieldName, fieldType, width, @decimal);
        }
        /// <summary>
        /// Exposes only the type choice; the width and decimals computed alongside are discarded.
        /// </summary>
        public static TGIS_FieldType GetTGisFieldType(ShapeFieldDefinition field)
        {
            int width = 0;
            int @decimal = 0;
            return ToTGISFieldType(field, ref width, ref @decimal);
        }

        private static TGIS_FieldType ToTGISFieldType(
            ShapeFieldDefinition field,
            ref int width,
            ref int @decimal)
        {
            // Any type not listed below falls back to String.
            TGIS_FieldType fieldType = TGIS_FieldType.String;
            switch (field.Type)
            {

                case ShapeFieldDefinition.FieldType.Int64:
                    fieldType = TGIS_FieldType.Number;
                    // Integers get width 16, and floats get width 16 with 4 decimals. Date and
                    // String leave width and decimals as passed in.
                    width = 16;
                    break;
                case ShapeFieldDefinition.FieldType.Double:
                    fieldType = TGIS_FieldType.Float;
                    width = 16;
                    @decimal = 4;
                    break;
                case ShapeFieldDefinition.FieldType.DateTime:
                    fieldType = TGIS_FieldType.Date;
                    break;
                case ShapeFieldDefinition.FieldType.String:
                    fieldType = TGIS_FieldType.String;
                    break;
            }
            return fieldType;
        }


        /// <summary>
        /// True as soon as any layer is not a ValvaRia layer. Items that are not TGIS_Layer are
        /// ignored.
        /// </summary>
        public static bool ContainsNoVXLayer(this TGIS_ViewerWnd viewer)
        {
            foreach (TGIS_LayerAbstract layer in viewer.Items)
            {
                TGIS_Layer tl = layer as TGIS_Layer;

                if (tl != null && !VxLayersHandler.IsWinCanLayer(tl))
                {
                    return true;
                }
            }
            return false;
        }


        public static List<string> GetFiledsNames(this TGIS_LayerVector layer)
        {
            List<string> fieldsOutput = new List<string>() { };
            for (int i = 0; i < layer.Fields.Count; i++)
            {
                // Names are collected from FieldInfo(i).NewName in field order.
                fieldsOutput.Add(layer.FieldInfo(i).NewName);
            }
            return fieldsOutput;
        }

        public static void DeleteLayer(this TGIS_Layer layer)
        {
            // Deletion goes ahead only when the layer belongs to a viewer that still holds this
            // exact instance. The viewer then removes it by name.
            if (layer != null && layer.Viewer != null && layer.Viewer.Ref != null
                && layer.Viewer.Ref.Items.Any(x => x == layer))
            {
                layer.Viewer.Ref.Delete(layer.Name);
            }
        }
        /// <summary>
        /// Clears layer data (shapes)
        /// </summary>
        /// <param name="layer"></param>
        public static void ClearLayerData(this TGIS_LayerVector layer)
        {
            if (layer != null)
            {
                layer.Items.Clear();
                layer.InvalidateScope(string.Empty, string.Empty);
            }
        }
        /// <summary>
        /// Returns true if both the minimum and the maximum Z of the layer extent are zero
        /// </summary>
        /// <param name="layer"></param>
        /// <returns>bool</returns>
        public static bool LacksZCoordinate(this TGIS_Layer layer)
        {
            var exentItem3D = layer.Extent3D;
            // The comparison is exact. A layer whose Z spans -1 to 1 counts as having Z, and so
            // does one lying flat at Z = 5.
            return exentItem3D.ZMax == 0.0 && exentItem3D.ZMin == 0.0;
        }

        public static string ExportToNodeWKTOverwriteZ(this TGIS_Shape shape, double? z, double? depth, TGIS_CSCoordinateSystem cs)
        {
            StringBuilder resultb = new StringBuilder();
            // The copy is made in cs when one is given, otherwise in the shape's own system. It is
            // locked so points are read in that system.
            TGIS_Shape tmp = cs != null ? shape.CreateCopyCS(cs) : shape.CreateCopy();
            tmp.Lock(TGIS_Lock.Projection);

            // An empty source shape yields an empty string.
            if (shape.GetNumPoints() == 0)
                return string.Empty;

            // Only multipoints, points and polygons produce text. Any other type falls through and
            // returns the empty builder.
            switch (tmp.ShapeType)
            {
                case TGIS_ShapeType.MultiPoint:
                    resultb.Append("MULTIPOINT ZM(");
                    AppendPoints(resultb, tmp, z);
                    resultb.Append(")");
                    break;
                case TGIS_ShapeType.Point:
                    var orig_point = tmp.GetPoint3D(0, 0);
                    // A point is turned into a cover shape by the helper, at the replaced or
                    // original Z and with the given depth. If the helper returns null, so does
                    // this method.
                    var point = new Point3D(orig_point.X, orig_point.Y, z != null ? z.Value : orig_point.Z);

                    return CDLAB.WinCan.SDK.GIS.Features.NodePoint.NodeShapePointHelper.Cover.CreateNewShape(point, depth)?.ToWKTString();
                case TGIS_ShapeType.Polygon:
                    resultb.Append("POLYGON ZM((");
                    AppendPoints(resultb, tmp, z);
                    resultb.Append("))");
                    break;
            }

            return resultb.ToString();
        }
        private static void AppendPoints(this StringBuilder builder, TGIS_Shape shape, double? z)
        {
            bool first = true;
            for (int p = 0; p < shape.GetNumParts(); p++)
            {
                // Polygon parts become separate rings joined by "),(" with the comma flag reset.
                // Multipoint parts run on in one comma-separated list. Example: a two-ring polygon
                // gives POLYGON ZM((a,b,c),(d,e,f)).
                if (p != 0 && shape.ShapeType == TGIS_ShapeType.Polygon)
                {
                    builder.Append("),(");
                    first = true;
                }
                int num = shape.GetPartSize(p);
                for (int j = 0; j < num; j++)
                {
                    if (!first)
                        builder.Append(",");
                    first = false;

                    var point = shape.GetPoint3D(p, j);
                    // Each point is written as X Y Z M with up to eight decimals and no trailing
                    // zeros, so 12.5 rather than 12.50000000. Z is replaced when z is given.
                    builder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.########} {1:0.########} {2:0.########} {3:0.########}",
                        point.X, point.Y, z != null ? z : point.Z,2);
                }
            }
        }


        public static string ExportFirstPointToWKT(this TGIS_Shape shape, double? z, TGIS_CSCoordinateSystem cs)
        {
            if (shape.GetNumPoints() == 0)
                return null;

            return shape.ExportPointToWKT(z, cs, 0);
        }

        public static string ExportLastPointToWKT(this TGIS_Shape shape, double? z, TGIS_CSCoordinateSystem cs)
        {
            if (shape.GetNumPoints() == 0)
                return null;

            // The index counts across all parts, so it picks the final point of the final part.
            return shape.ExportPointToWKT(z, cs, shape.GetNumPoints() - 1);
        }

        /// <summary>
        /// pointPos counts points over all parts of the copy in the target system. The M value is written as 2.
        /// </summary>
        private static string ExportPointToWKT(this TGIS_Shape shape, double? z, TGIS_CSCoordinateSystem cs, int pointPos)
        {
            TGIS_Shape tmp = shape.CreateCopyCS(cs);
            tmp.Lock(TGIS_Lock.Projection);

            int part = 0;
            // Part sizes are subtracted until pointPos falls inside a part. Example: part sizes 3
            // and 4 with pointPos 5 end at part 1, index 2. The loop stops at the last part, so
            // the part index never moves past it.
            while (part < tmp.GetNumParts() - 1 && pointPos >= tmp.GetPartSize(part))
            {
                pointPos -= tmp.GetPartSize(part);
                part++;
            }

            var orig_point = tmp.GetPoint3D(part, pointPos);

            return string.Format(CultureInfo.InvariantCulture, "POINT ZM({0:0.########} {1:0.########} {2:0.########} {3:0.########})",
                orig_point.X, orig_point.Y, z != null ? z : orig_point.Z, 2);
        }

        /// <summary>
        /// A 2D TatukGIS point gets Z = 0, and converting a Point3D back to TGIS_Point drops Z.
        /// </summary>
        public static Point3D ToPoint(this TGIS_Point point)
        {
            return new Point3D(point.X, point.Y, 0);
        }
        public static Point3D ToPoint(this TGIS_Point3D point)
        {
            return new Point3D(point.X, point.Y, point.Z);
        }
        public static TGIS_Point ToPoint(this Point3D point)
        {
            return new TGIS_Point(point.X, point.Y);
        }
        public static TGIS_Point3D ToPoint3d(this Point3D point)
        {
            return new TGIS_Point3D(point.X, point.Y, point.Z);
        }
        
    }
}
