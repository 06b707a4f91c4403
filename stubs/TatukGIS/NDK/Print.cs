// Stand-in for the TatukGIS GIS engine: the printer and the print template (texts, map, legend and scale laid out on a page).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using TatukGIS.NDK.WinForms;

namespace TatukGIS.NDK
{
    public class TGIS_Printer
    {
        public TGIS_Printer(PrintDocument _document)
        {
            Document = _document;
        }

        internal PrintDocument Document { get; }
    }

    // A template is a text file. Each line TEXT<n>=<text> gives text slot n its starting text; the
    // rest of the file is kept in TemplateText. The page shows the texts at the top, viewer 1 below
    // them with its scale bar, and the legend and viewer 2 in a column on the right.
    public class TGIS_TemplatePrint : IDisposable
    {
        private string FPath;
        private readonly Dictionary<int, string> FTexts = new Dictionary<int, string>();
        private readonly Dictionary<int, TGIS_ViewerWnd> FViewers = new Dictionary<int, TGIS_ViewerWnd>();
        private readonly Dictionary<int, TGIS_Extent> FExtents = new Dictionary<int, TGIS_Extent>();
        private readonly Dictionary<int, double> FScales = new Dictionary<int, double>();
        private readonly Dictionary<int, TGIS_ControlLegend> FLegends = new Dictionary<int, TGIS_ControlLegend>();
        private readonly Dictionary<int, TGIS_ControlScale> FScaleControls = new Dictionary<int, TGIS_ControlScale>();

        public TGIS_TemplatePrint()
        {
        }

        public TGIS_TemplatePrint(TGIS_ViewerWnd _viewer)
        {
            set_GIS_Viewer(1, _viewer);
        }

        public string TemplateText { get; set; } = string.Empty;

        public string TemplatePath
        {
            get => FPath;
            set
            {
                FPath = value;
                TemplateText = File.ReadAllText(value);
                FTexts.Clear();
                foreach (var line in TemplateText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = line.IndexOf('=');
                    if (line.StartsWith("TEXT", StringComparison.OrdinalIgnoreCase) && eq > 4 && int.TryParse(line.Substring(4, eq - 4), out int slot))
                        FTexts[slot] = line.Substring(eq + 1);
                }
            }
        }

        public string get_Text(int _index) => FTexts.TryGetValue(_index, out var text) ? text : null;

        public void set_Text(int _index, string _text) => FTexts[_index] = _text;

        public void set_GIS_Viewer(int _index, TGIS_ViewerWnd _viewer) => FViewers[_index] = _viewer;

        public void set_GIS_ViewerExtent(int _index, TGIS_Extent _extent) => FExtents[_index] = _extent;

        // The scale as a fraction, e.g. 0.001 for 1:1000.
        public void set_GIS_ViewerScale(int _index, double _scale) => FScales[_index] = _scale;

        public void set_GIS_Legend(int _index, TGIS_ControlLegend _legend) => FLegends[_index] = _legend;

        public void set_GIS_Scale(int _index, TGIS_ControlScale _scale) => FScaleControls[_index] = _scale;

        public void Dispose()
        {
            FViewers.Clear();
            FLegends.Clear();
            FScaleControls.Clear();
        }

        // Draws the page into _bounds, in the units of _g (hundredths of an inch when printing).
        internal void Draw(Graphics _g, Rectangle _bounds, TGIS_ViewerWnd _viewer)
        {
            var viewer = FViewers.TryGetValue(1, out var v) && v != null ? v : _viewer;
            int top = _bounds.Top;
            using (var title = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
            using (var font = new Font(FontFamily.GenericSansSerif, 9))
            {
                foreach (var text in FTexts.OrderBy(t => t.Key).Where(t => !string.IsNullOrEmpty(t.Value)))
                {
                    var f = text.Key == 1 ? title : font;
                    _g.DrawString(text.Value, f, Brushes.Black, _bounds.Left, top);
                    top += (int)Math.Ceiling(f.GetHeight(_g)) + 4;
                }
                bool column = FLegends.ContainsKey(1) || FViewers.ContainsKey(2);
                int columnWidth = column ? _bounds.Width / 4 : 0;
                var mapRect = new Rectangle(_bounds.Left, top, _bounds.Width - columnWidth - (column ? 10 : 0), _bounds.Bottom - top - 40);
                if (viewer != null && mapRect.Width > 0 && mapRect.Height > 0)
                {
                    double zoom = drawViewer(_g, viewer, mapRect, FExtents.TryGetValue(1, out var e) ? e : viewer.VisibleExtent, FScales.TryGetValue(1, out var s) ? s : 0);
                    double scale = zoom * 0.0254 / 100 / viewer.metresPerUnit;
                    var bar = new Rectangle(mapRect.Left, mapRect.Bottom + 4, mapRect.Width, 36);
                    (FScaleControls.TryGetValue(1, out var sc) && sc != null ? sc : new TGIS_ControlScale()).Draw(_g, bar, zoom, scale);
                }
                if (!column)
                    return;
                var colRect = new Rectangle(mapRect.Right + 10, top, columnWidth, mapRect.Height);
                int y = colRect.Top;
                if (FLegends.TryGetValue(1, out var legend) && legend?.GIS_Viewer != null)
                    foreach (var layer in legend.GIS_Viewer.Items.Where(l => !l.HideFromLegend && (!(l is TGIS_Layer tl) || tl.Active)).Reverse())
                    {
                        _g.DrawRectangle(Pens.Black, colRect.Left, y + 2, 12, 10);
                        _g.DrawString(string.IsNullOrEmpty(layer.Caption) ? layer.Name : layer.Caption, font, Brushes.Black, colRect.Left + 16, y);
                        y += (int)Math.Ceiling(font.GetHeight(_g)) + 2;
                    }
                if (FViewers.TryGetValue(2, out var second) && second != null)
                {
                    var rect = new Rectangle(colRect.Left, colRect.Bottom - colRect.Width, colRect.Width, colRect.Width);
                    drawViewer(_g, second, rect, FExtents.TryGetValue(2, out var e2) ? e2 : second.VisibleExtent, 0);
                }
            }
        }

        // Draws _viewer's layers showing _extent (or, with a scale, the same centre at that scale)
        // into _rect; returns the units of _g per map unit.
        private static double drawViewer(Graphics _g, TGIS_ViewerWnd _viewer, Rectangle _rect, TGIS_Extent _extent, double _scale)
        {
            double zoom = _scale > 0
                ? _scale * 100 / 0.0254 * _viewer.metresPerUnit
                : Math.Min(_rect.Width / Math.Max(1e-12, _extent.XMax - _extent.XMin), _rect.Height / Math.Max(1e-12, _extent.YMax - _extent.YMin));
            double cx = (_extent.XMin + _extent.XMax) / 2, cy = (_extent.YMin + _extent.YMax) / 2;
            double w = _rect.Width / 2.0 / zoom, h = _rect.Height / 2.0 / zoom;
            var state = _g.Save();
            _g.SetClip(_rect);
            _g.TranslateTransform(_rect.Left, _rect.Top);
            _viewer.PaintMap(_g, new TGIS_Extent(cx - w, cy - h, cx + w, cy + h), _rect.Size);
            _g.Restore(state);
            _g.DrawRectangle(Pens.Black, _rect);
            return zoom;
        }
    }
}
