/*
 * Map tool that draws a selected section and the measurements taken along it. The section shape is
 * drawn as a solid red line, then each measurement as a dotted line in its own color, thicker when
 * selected. Measurement points are held in the section layer's coordinate system, captured in the
 * constructor, and are converted into the viewer's system before being placed on screen.
 */
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using System.Collections.Generic;
using System.Linq;
using TatukGIS.NDK;
using System.Drawing;

namespace PeldeVex.Features.Measurement
{
    internal class SelectSectionShapeActionTool : BaseActionTool
    {
        private readonly MeasurementModel _model;
        private TGIS_CSCoordinateSystem _cs;

        public SelectSectionShapeActionTool(MAPVXGisViewer viewer, MeasurementModel model) : base(viewer)
        {
            _model = model;
            // The cast requires the section's ExternalItem to be a TGIS_Shape when the tool is
            // created.
            _cs = ((TGIS_Shape)_model.Section.ExternalItem).Layer.CS;
        }

        public override void Draw(TGIS_RendererAbstract renderer)
        {
            renderer.CanvasPen.Width = 3;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;

            renderer.CanvasPen.Color = TGIS_Color.Red;
            DrawSectionShape(renderer);

            var previousFont = renderer.CanvasFont;
            var previousPen = renderer.CanvasPen;
            // The first measurement's color, or blue when there are none, is set on both pen and
            // font; each measurement then sets its own pen color.
            var measurementColor = _model.Measurements.FirstOrDefault()?.Color ?? TGIS_Color.Blue;
            renderer.CanvasPen.Color = renderer.CanvasFont.Color = measurementColor;
            DrawInspectionShape(renderer, _model.Measurements);
        }

        private void DrawSectionShape(TGIS_RendererAbstract renderer)
        {
            var screenPoints = GetScreenPoints(_model.Section.ExternalItem);
            if (screenPoints == null) { return; }

            renderer.CanvasPen.Style =  TGIS_PenStyle.Solid;
            DrawShape(renderer, screenPoints);
        }

        private void DrawInspectionShape(TGIS_RendererAbstract renderer, IEnumerable<MeasurementRowViewModel> inspectionViewModel)
        {
            if (inspectionViewModel == null || !inspectionViewModel.Any()) { return; }

            renderer.CanvasPen.Style = TGIS_PenStyle.Dot;
            foreach (var measurement in inspectionViewModel)
            {
                // Selected measurements are drawn at width 6, the others at 2.
                renderer.CanvasPen.Width = measurement.IsSelected ? 6 : 2;
                renderer.CanvasPen.Color = measurement.Color;
                DrawMeasurementShape(renderer, measurement);
            }
            renderer.CanvasPen.Style = TGIS_PenStyle.Clear;
        }

        private void DrawMeasurementShape(TGIS_RendererAbstract renderer, MeasurementRowViewModel measurement)
        {
            var screenPoints = GetScreenPoints(measurement.MeasurementShape);
            DrawShape(renderer, screenPoints);
        }

        private static void DrawShape(TGIS_RendererAbstract renderer, Point[] screenPoints)
        {
            if (screenPoints == null) { return; }

            // Each point is joined to the next; fewer than two points draws nothing.
            for (int i = 0; i < screenPoints.Length - 1; i ++)
            {
                var firstPoint = screenPoints[i];
                var secondPoint = screenPoints[i + 1];
                renderer.CanvasDrawLine(firstPoint.X, firstPoint.Y, secondPoint.X, secondPoint.Y);
            }
        }

        private Point[] GetScreenPoints(object externalItem)
        {
            // Any item that is not a shape yields null, which the drawing methods skip.
            if (!(externalItem is TGIS_Shape shape)) { return null; }

            return shape.GetScreenPoints(_viewer.GISViewer).ToArray();
        }

        private Point[] GetScreenPoints(System.Collections.Generic.List<Point3D> points)
        {
            if (points == null) { return null; }

            // Z is dropped; each point is converted from the section layer's system to the
            // viewer's, then to screen pixels.
            return points.Select(point => _viewer.GISViewer.CS.FromCS(_cs, new TGIS_Point(point.X, point.Y))).Select(point => _viewer.GISViewer.MapToScreen(point)).ToArray();
        }
    }
}
