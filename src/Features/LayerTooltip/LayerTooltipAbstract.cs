/*
 * Shows a red text label next to the cursor for the vector-layer shape under it, with the text
 * supplied by a derived class. DrawTooltip turns the cursor into a map point in the layer's
 * coordinates and finds a shape within a ten-pixel tolerance. It then asks GetTooltipText for the
 * shape's text and writes that text on the renderer's canvas.
 */
using System.Drawing;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

namespace PeldeVex.Features.LayerTooltip
{
    public abstract class LayerTooltipAbstract
    {
        /// <summary>
        /// Returning null, empty or whitespace text means no tooltip is drawn.
        /// </summary>
        protected abstract string GetTooltipText(TGIS_Shape shape);

        protected TGIS_LayerVector _layer;

        public LayerTooltipAbstract(TGIS_LayerVector layer)
        {
            _layer = layer;
        }

        internal void DrawTooltip(Point screenPoint, TGIS_RendererAbstract renderer, TGIS_ViewerWnd viewer)
        {
            var mapPoint = viewer.ScreenToMap(new Point(screenPoint.X, screenPoint.Y));
            // A point ten pixels to the left is used to express the search tolerance in map units.
            var previewPoint = viewer.ScreenToMap(new Point(screenPoint.X - 10, screenPoint.Y));
            // Both points are moved into the layer's coordinate system, so Locate compares
            // positions and tolerance in the layer's units.
            if (viewer.CS != _layer.CS)
            {
                mapPoint = _layer.CS.FromCS(viewer.CS, mapPoint);
                previewPoint = _layer.CS.FromCS(viewer.CS, previewPoint);
            }

            // This is the absolute X difference: if the ten pixels span 2.5 map units, shapes up
            // to 2.5 units away are found.
            var distance = mapPoint.X > previewPoint.X ? (mapPoint.X - previewPoint.X) : (previewPoint.X - mapPoint.X);
            var shape = _layer.Locate(mapPoint, distance, true);
            if (shape == null) { return; }

            var tooltipText = GetTooltipText(shape);

            if (string.IsNullOrWhiteSpace(tooltipText)) { return; }

            var oldCanvasFont = renderer.CanvasFont;
            
            renderer.CanvasFont.Color = TGIS_Color.Red;
            // The text box starts 20 pixels right of the cursor and is 500 by 30 pixels.
            var textScreenPoint = new Rectangle(
                    new Point(screenPoint.X + 20, screenPoint.Y),
                    new Size(500, 30)
                );
            renderer.CanvasDrawText(textScreenPoint, tooltipText);

            renderer.CanvasFont = oldCanvasFont;
        }
    }
}
