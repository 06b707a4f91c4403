/*
 * Converts between the geometry a GIS object stores and the geometry drawn on the map, where a
 * child section may be drawn shortened by its start offset. A rendered TatukGIS shape is resolved
 * to a model shape through the object in its TagPointer, or else through its own exported WKT.
 * After an edit on the map, RestoreModelGeometry compares the model, display and edited vertex
 * lists to carry the edit back onto the full model line. GetModelPointIndex uses the same
 * head-trimming logic to map a drawn vertex index to a model index. Both rebuild the drawn shape
 * through GetDisplayWkt, so changes there affect both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Shapes;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;

namespace PeldeVex.Integration.VX;

public static class RenderedShapeGeometry
{
    /// <summary>
    /// Distance in the shapes' coordinate units within which two points count as equal, or a point
    /// counts as lying on a segment.
    /// </summary>
    private const double POINT_TOLERANCE = 0.001;

    public static ShapeWKT GetModelShape(TGIS_Shape renderedShape)
    {
        if(renderedShape == null)
        {
            return null;
        }

        // A shape with no GIS object tag, or whose object yields no geometry, is taken from its
        // own exported WKT instead.
        return GetModelShape(renderedShape.TagPointer as IGisObject)
            ?? ShapeWKT.Parse(renderedShape.ExportToWKT());
    }

    public static ShapeWKT GetModelShape(IGisObject gisObject)
    {
        if(gisObject == null)
        {
            return null;
        }

        // Prefers the object's shape object and falls back to parsing its stored WKT string.
        return gisObject.Shape?.DeepCopy()
            ?? ShapeWKT.Parse(gisObject.ShapeWKT);
    }

    public static string GetModelWkt(TGIS_Shape renderedShape, MeasurementType? measurement = null)
    {
        return ToWkt(GetModelShape(renderedShape), measurement);
    }

    public static string GetModelWktMovedBy(TGIS_Shape renderedShape, Vector3D shiftVector, MeasurementType? measurement = null)
    {
        var modelShape = GetModelShape(renderedShape);
        // The move is applied to the shape from GetModelShape before export; a null shape skips
        // the move and yields null.
        modelShape?.Move(shiftVector);
        return ToWkt(modelShape, measurement);
    }

    /// <summary>
    /// A section with no parent section is drawn without its offsets. A child line section with a
    /// positive FromOffset is cut to its length minus that offset, so a 50-unit line with
    /// FromOffset 10 is drawn from 0 to 40. Every other object uses its stored WKT.
    /// </summary>
    public static string GetDisplayWkt(IGisObject gisObject)
    {
        if(gisObject is Section section && section.Shape != null)
        {
            if(section.ParentSection == null)
            {
                return section.GetShapeWithoutOffsets()?.ToWKTString();
            }

            if(section.Shape is LineStringShape lineShape && section.FromOffset > 0)
            {
                var shapeLength = Calculations.GetShapeLength(lineShape.Points.ToList());
                var subLength = shapeLength - (double)section.FromOffset.GetValueOrDefault(0);
                return lineShape.CreateSubShape(0, subLength).ToWKTString();
            }
        }

        return gisObject?.ShapeWKT;
    }

    public static ShapeWKT RestoreModelGeometry(IGisObject gisObject, ShapeWKT editedDisplayShape)
    {
        // Only line strings are mapped back; other geometry types are returned as edited.
        if(!(editedDisplayShape is LineStringShape))
        {
            return editedDisplayShape;
        }

        var modelPoints = GetModelShape(gisObject)?.Points.ToList();
        var displayPoints = ShapeWKT.Parse(GetDisplayWkt(gisObject))?.Points.ToList();
        var editedPoints = editedDisplayShape.Points.ToList();

        // Without model or display points, or with no edited points, there is nothing to compare
        // against, so the edit is kept as it is.
        if(modelPoints == null || displayPoints == null || displayPoints.Count == 0 || editedPoints.Count == 0)
        {
            return editedDisplayShape;
        }

        // Equal vertex counts mean every model vertex is drawn, so each vertex keeps its own
        // offset. Otherwise the drawn line is treated as the model line with points cut off at its
        // ends.
        var restored = modelPoints.Count == displayPoints.Count && displayPoints.Count == editedPoints.Count
            ? RestoreByVertexOffsets(modelPoints, displayPoints, editedPoints)
            : RestoreTrimmedEnds(modelPoints, displayPoints, editedPoints);

        var restoredShape = LineStringShape.Create(restored);
        if(restoredShape == null)
        {
            return editedDisplayShape;
        }

        // The rebuilt line takes its measurement type from the edited shape.
        restoredShape.Measurement = editedDisplayShape.Measurement;
        return restoredShape;
    }

    public static int GetModelPointIndex(IGisObject gisObject, int renderedPointIndex)
    {
        var modelPoints = GetModelShape(gisObject)?.Points.ToList();
        var displayPoints = ShapeWKT.Parse(GetDisplayWkt(gisObject))?.Points.ToList();

        // Equal counts mean nothing was trimmed, so the indices match; out-of-range indices are
        // also returned unchanged.
        if(modelPoints == null || displayPoints == null || modelPoints.Count == displayPoints.Count ||
           renderedPointIndex < 0 || renderedPointIndex >= displayPoints.Count)
        {
            return renderedPointIndex;
        }

        // The first and last drawn vertices stand for the first and last model vertices.
        if(renderedPointIndex == 0)
        {
            return 0;
        }

        if(renderedPointIndex == displayPoints.Count - 1)
        {
            return modelPoints.Count - 1;
        }

        var trimmedAtHead = CountPointsTrimmedAtHead(modelPoints, displayPoints.First());
        // The displayed first point replaces the trimmed head points. For example, with 2 points
        // trimmed, rendered index 3 maps to model index 4.
        // A displayed start lying on a model vertex is that vertex, so nothing is replaced.
        var startsOnVertex = trimmedAtHead < modelPoints.Count &&
                             Calculations.ArePointsSimilar(modelPoints[trimmedAtHead], displayPoints.First(), POINT_TOLERANCE);
        var modelIndex = renderedPointIndex + trimmedAtHead - (startsOnVertex ? 0 : 1);
        // A result outside the model falls back to the rendered index.
        if(modelIndex < 0 || modelIndex >= modelPoints.Count)
        {
            return renderedPointIndex;
        }

        return modelIndex;
    }

    /// <summary>
    /// Keeps each vertex's model-minus-display difference across the edit. For example, model x 10,
    /// display x 9 and edited x 12 give restored x 13. All three lists must have the same length.
    /// </summary>
    private static List<Point3D> RestoreByVertexOffsets(List<Point3D> modelPoints, List<Point3D> displayPoints,
                                                       List<Point3D> editedPoints)
    {
        var restored = new List<Point3D>();

        for(var index = 0; index < editedPoints.Count; index++)
        {
            restored.Add(editedPoints[index] + (modelPoints[index] - displayPoints[index]));
        }

        return restored;
    }

    /// <summary>
    /// Rebuilds the line as the trimmed head points, then every edited point, then the trimmed tail
    /// points. Head points move by the same vector as the drawn start and tail points by the same
    /// vector as the drawn end, so dragging an end carries the hidden part of the line with it.
    /// </summary>
    private static List<Point3D> RestoreTrimmedEnds(List<Point3D> modelPoints, List<Point3D> displayPoints,
                                                   List<Point3D> editedPoints)
    {
        var headShift = editedPoints.First() - displayPoints.First();
        var tailShift = editedPoints.Last() - displayPoints.Last();
        var trimmedAtHead = CountPointsTrimmedAtHead(modelPoints, displayPoints.First());
        var trimmedAtTail = CountPointsTrimmedAtTail(modelPoints, displayPoints.Last());
        var restored = new List<Point3D>();

        restored.AddRange(modelPoints.Take(trimmedAtHead).Select(point => point + headShift));
        restored.AddRange(editedPoints);
        restored.AddRange(modelPoints.Skip(modelPoints.Count - trimmedAtTail).Select(point => point + tailShift));

        return restored;
    }

    /// <summary>
    /// Counts the model points that lie before the drawn start. It returns the index of a matching
    /// vertex, or index+1 when the start falls inside segment index..index+1, so a start inside
    /// segment 1..2 gives 2. No match, or fewer than two model points, gives 0.
    /// </summary>
    private static int CountPointsTrimmedAtHead(List<Point3D> modelPoints, Point3D displayStart)
    {
        for(var index = 0; index < modelPoints.Count - 1; index++)
        {
            if(Calculations.ArePointsSimilar(modelPoints[index], displayStart, POINT_TOLERANCE))
            {
                return index;
            }

            if(IsPointOnSegment(modelPoints[index], modelPoints[index + 1], displayStart))
            {
                return index + 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Mirrors the head count, walking backwards from the end. A match at vertex index leaves
    /// Count-1-index points after it, and an end inside segment index-1..index leaves Count-index.
    /// For example, five points with the end inside segment 2..3 give 2.
    /// </summary>
    private static int CountPointsTrimmedAtTail(List<Point3D> modelPoints, Point3D displayEnd)
    {
        for(var index = modelPoints.Count - 1; index > 0; index--)
        {
            if(Calculations.ArePointsSimilar(modelPoints[index], displayEnd, POINT_TOLERANCE))
            {
                return modelPoints.Count - 1 - index;
            }

            if(IsPointOnSegment(modelPoints[index - 1], modelPoints[index], displayEnd))
            {
                return modelPoints.Count - index;
            }
        }

        return 0;
    }

    private static bool IsPointOnSegment(Point3D segmentStart, Point3D segmentEnd, Point3D point)
    {
        var segmentLength = (segmentEnd - segmentStart).Length;
        // The distances to the two ends add up to the segment length only for points on the
        // segment, including its endpoints, so the tolerance bounds that difference.
        return Math.Abs((point - segmentStart).Length + (segmentEnd - point).Length - segmentLength) < POINT_TOLERANCE;
    }

    private static string ToWkt(ShapeWKT shape, MeasurementType? measurement)
    {
        if(shape == null)
        {
            return null;
        }

        // Without a measurement the shape's default WKT export is used.
        return measurement.HasValue
            ? shape.ToWKTString(measurement.Value)
            : shape.ToWKTString();
    }
}
