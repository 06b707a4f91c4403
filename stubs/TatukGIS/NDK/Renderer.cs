// Stand-in for the TatukGIS GIS engine: the renderers; every one draws on the GDI+ Graphics the viewer paints with.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TatukGIS.NDK
{
    public class TGIS_Pen
    {
        public TGIS_Color Color = TGIS_Color.Black;
        public int Width = 1;
        public TGIS_PenStyle Style = TGIS_PenStyle.Solid;
    }

    public class TGIS_Brush
    {
        public TGIS_Color Color = TGIS_Color.White;
        public TGIS_BrushStyle Style = TGIS_BrushStyle.Solid;
    }

    public abstract class TGIS_RendererAbstract
    {
        internal Graphics Canvas;

        public TGIS_Pen CanvasPen { get; private set; } = new TGIS_Pen();

        public TGIS_Brush CanvasBrush { get; private set; } = new TGIS_Brush();

        public TGIS_Font CanvasFont { get; set; } = new TGIS_Font();

        // Width of the canvas in pixels.
        public int Width { get; private set; }

        // The viewer hands the renderer its Graphics before each paint and resets the canvas tools.
        internal void BeginPaint(Graphics _canvas, int _width)
        {
            Canvas = _canvas;
            Width = _width;
            Canvas.SmoothingMode = SmoothingMode.AntiAlias;
            CanvasPen = new TGIS_Pen();
            CanvasBrush = new TGIS_Brush();
            CanvasFont = new TGIS_Font();
        }

        private Pen makePen()
        {
            if (CanvasPen.Style == TGIS_PenStyle.Clear)
                return null;
            var pen = new Pen(CanvasPen.Color, Math.Max(1, CanvasPen.Width));
            switch (CanvasPen.Style)
            {
                case TGIS_PenStyle.Dash: pen.DashStyle = DashStyle.Dash; break;
                case TGIS_PenStyle.Dot: pen.DashStyle = DashStyle.Dot; break;
                case TGIS_PenStyle.DashDot: pen.DashStyle = DashStyle.DashDot; break;
                case TGIS_PenStyle.DashDotDot: pen.DashStyle = DashStyle.DashDotDot; break;
            }
            return pen;
        }

        private Brush makeBrush() =>
            CanvasBrush.Style == TGIS_BrushStyle.Clear ? null : new SolidBrush(CanvasBrush.Color);

        private static Rectangle normalize(Rectangle _r) =>
            Rectangle.FromLTRB(Math.Min(_r.Left, _r.Right), Math.Min(_r.Top, _r.Bottom), Math.Max(_r.Left, _r.Right), Math.Max(_r.Top, _r.Bottom));

        public void CanvasDrawLine(int _x1, int _y1, int _x2, int _y2)
        {
            using (var pen = makePen())
                if (pen != null)
                    Canvas.DrawLine(pen, _x1, _y1, _x2, _y2);
        }

        public void CanvasDrawEllipse(int _x, int _y, int _width, int _height)
        {
            var rect = normalize(new Rectangle(_x, _y, _width, _height));
            using (var brush = makeBrush())
                if (brush != null)
                    Canvas.FillEllipse(brush, rect);
            using (var pen = makePen())
                if (pen != null)
                    Canvas.DrawEllipse(pen, rect);
        }

        public void CanvasDrawRectangle(Rectangle _rect)
        {
            var rect = normalize(_rect);
            using (var brush = makeBrush())
                if (brush != null)
                    Canvas.FillRectangle(brush, rect);
            using (var pen = makePen())
                if (pen != null)
                    Canvas.DrawRectangle(pen, rect);
        }

        // _parts holds the number of points of each ring, one after the other in _points.
        public void CanvasDrawPolygon(Point[] _points, int[] _parts)
        {
            using (var path = new GraphicsPath(FillMode.Alternate))
            {
                int start = 0;
                foreach (int count in _parts)
                {
                    int n = Math.Min(count, _points.Length - start);
                    if (n > 1)
                    {
                        var ring = new Point[n];
                        Array.Copy(_points, start, ring, 0, n);
                        path.AddPolygon(ring);
                    }
                    start += count;
                }
                using (var brush = makeBrush())
                    if (brush != null)
                        Canvas.FillPath(brush, path);
                using (var pen = makePen())
                    if (pen != null)
                        Canvas.DrawPath(pen, path);
            }
        }

        public void CanvasDrawText(Rectangle _rect, string _text)
        {
            // Only the colour of CanvasFont is used in this stub: the text is always drawn in the
            // system default font at that font's own size, whereas the engine's renderers draw
            // text with the canvas font's name, size and style.
            using (var brush = new SolidBrush(CanvasFont.Color))
                Canvas.DrawString(_text, SystemFonts.DefaultFont, brush, normalize(_rect));
        }

        public void CanvasDrawBitmap(TGIS_Bitmap _bitmap, Rectangle _rect)
        {
            if (_bitmap.FBitmap != null)
                Canvas.DrawImage(_bitmap.FBitmap, normalize(_rect));
        }

        // The native canvas of every renderer here is the GDI+ Graphics.
        public object CanvasNative() => Canvas;
    }

    public class TGIS_RendererWinForms : TGIS_RendererAbstract
    {
    }

    public class TGIS_RendererEventArgs : EventArgs
    {
        public TGIS_RendererEventArgs(TGIS_RendererAbstract _renderer)
        {
            Renderer = _renderer;
        }

        public TGIS_RendererAbstract Renderer { get; }
    }
}

namespace TatukGIS.NDK.SharpDX
{
    // Direct2D is not available; this renderer draws with GDI+ like the others.
    public class TGIS_RendererSharpDX : TGIS_RendererAbstract
    {
    }
}

namespace TatukGIS.NDK.SkiaSharp
{
    // Skia is not available; this renderer draws with GDI+ like the others.
    public class TGIS_RendererSkiaSharp : TGIS_RendererAbstract
    {
    }
}
