namespace PeldeVex.Features.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using CDLAB.WinCan.SDK.GIS.Extensions;
    using CDLAB.WinCan.SDK.GIS.Features.NodePoint;
    using CDLAB.WinCan.SDK.GIS.Model;
    using TatukGIS.NDK;

    /// <summary>
    /// The shape info control helpers.
    /// </summary>
    public static class ShapeInfoControlHelpers
    {
        #region public methods

        /// <summary>
        /// The data grid row to point 3 d.
        /// </summary>
        /// <param name="row">
        /// The row.
        /// </param>
        /// <returns>
        /// The <see cref="TGIS_Point3D?"/>.
        /// </returns>
        public static TGIS_Point3D? DataGridRowToPoint3D(DataGridViewRow row)
        {
            // Column 0 is never read; X and Y come from cells 1 and 2, so a row needs at least
            // three cells.
            if (!(row.Cells.Count >= 3))
            {
                return null;
            }

            // The direct cast throws if a cell holds a non-double value such as a string or
            // DBNull.
            var x = (double)row.Cells[1].Value;
            var y = (double)row.Cells[2].Value;

            // Each extra cell raises the dimension: a fourth cell adds Z, a fifth adds M, and any
            // cells past the fifth are ignored.
            if (row.Cells.Count > 3)
            {
                var z = (double)row.Cells[3].Value;

                if (row.Cells.Count > 4)
                {
                    var m = (double)row.Cells[4].Value;
                    return new TGIS_Point3D(x, y, z, m);
                }

                return new TGIS_Point3D(x, y, z);
            }

            return new TGIS_Point3D(x, y);
        }

        /// <summary>
        /// The data grid row to point.
        /// </summary>
        /// <param name="row">
        /// The row.
        /// </param>
        /// <returns>
        /// The <see cref="TGIS_Point?"/>.
        /// </returns>
        public static TGIS_Point? DataGridRowToPoint(DataGridViewRow row)
        {
            if (!(row.Cells.Count >= 3))
            {
                return null;
            }

            // Only X and Y are read, even when the row also carries Z or M cells.
            var x = (double)row.Cells[1].Value;
            var y = (double)row.Cells[2].Value;

            return new TGIS_Point(x, y);
        }

        /// <summary>
        /// The update node shape and depth.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <param name="points">
        /// The points.
        /// </param>
        /// <param name="fields">
        /// The fields.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string UpdateNodeShapeAndDepth(Node node, TGIS_Point3D[] points, Dictionary<string, object> fields)
        {
            // The depth field in fields takes precedence over node.Height; an unparsable field
            // value gives null rather than falling back to the height.
            var depth = GetCurrentDepth(node, fields);

            // The cover helper depends on how many points changed: when only the cover moved,
            // CoverVectorUpdate is used instead of Cover.
            var nodeShapePointHelpers = new Dictionary<int, Func<int, NodePointHelper>>
                                            {
                                                [NodeShapePointHelper.Cover.PointIndex] =
                                                    count => count > 1
                                                                 ? NodeShapePointHelper.Cover
                                                                 : NodeShapePointHelper.CoverVectorUpdate,
                                                [NodeShapePointHelper.Chamber.PointIndex] =
                                                    count => NodeShapePointHelper.Chamber
                                            };

            var shapePoints = node.Shape.Points.ToArray();
            // Each incoming point is compared with the stored shape point at the same index. This
            // throws if points is longer than the shape. Unchanged points are dropped, so an edit
            // that moves nothing returns the WKT unchanged.
            var updateIndexPoints = points.Select((p, i) => new { Point = p.ToPoint(), Index = i })
                .Where(ip => !ip.Point.Equals(shapePoints[ip.Index])).ToDictionary(ip => ip.Index, ip => ip.Point);

            // The depth is recalculated before the shape is rewritten, so the chamber update below
            // receives the new depth.
            if (updateIndexPoints.ContainsKey(NodeShapePointHelper.Chamber.PointIndex))
            {
                // depth update vector movement
                depth = UpdateDepthFromShape(fields, depth, points);
            }

            // Changed points are applied one after another onto the evolving WKT. An index with no
            // helper leaves the shape as it was.
            var newNotes = updateIndexPoints.Aggregate(
                node.ShapeWKT,
                (currentShape, updatePoint) =>
                    {
                        var helper = nodeShapePointHelpers.GetValueOrDefault(updatePoint.Key)
                            ?.Invoke(updateIndexPoints.Count);
                        return helper?.UpdatePoint(currentShape, updatePoint.Value, depth) ?? currentShape;
                    });

            return newNotes;
        }
        #endregion

        #region private methods

        /// <summary>
        /// The get current depth.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <param name="fields">
        /// The fields.
        /// </param>
        /// <returns>
        /// The <see cref="double?"/>.
        /// </returns>
        private static double? GetCurrentDepth(Node node, Dictionary<string, object> fields)
        {
            // Node.Height is the fallback when the fields carry no depth entry.
            double? depth = node.Height;

            if (fields.ContainsKey("OBJ_DepthToInvert"))
            {
                depth = double.TryParse(fields["OBJ_DepthToInvert"]?.ToString(), out var d) ? d : (double?)null;
            }

            return depth;
        }

        /// <summary>
        /// The update depth from shape.
        /// </summary>
        /// <param name="fields">
        /// The fields.
        /// </param>
        /// <param name="depth">
        /// The depth.
        /// </param>
        /// <param name="points">
        /// The points.
        /// </param>
        /// <returns>
        /// The <see cref="double?"/>.
        /// </returns>
        private static double? UpdateDepthFromShape(
            Dictionary<string, object> fields,
            double? depth,
            TGIS_Point3D[] points)
        {
            // Depth is derived only when it is missing or zero. An existing non-zero depth is kept
            // even after the chamber moves. Example: cover Z 102.5 and chamber Z 100.0 give depth
            // 2.5.
            if (!depth.HasValue || depth == 0.0)
            {
                depth = points[NodeShapePointHelper.Cover.PointIndex].Z
                        - points[NodeShapePointHelper.Chamber.PointIndex].Z;
                // The derived depth is written back into the caller's fields dictionary, as a
                // double rather than a string.
                fields["OBJ_DepthToInvert"] = depth;
            }

            return depth;
        }

        #endregion
    }
}
