// Stand-in for the maker's SDK (CDLAB): the inclination (height profile) plot of the selected section and the updater that feeds it from the host's data.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;

namespace CDLAB.WinCan.MapAnd3DSharedUI
{
    /// Draws height over distance along the section, with the slope of each segment in percent.
    public class InclinationPlot : UserControl
    {
        private List<PointF> profile = new List<PointF>();
        private string title = string.Empty;

        public InclinationPlot()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        internal void SetProfile(string caption, List<PointF> distanceAndHeight)
        {
            title = caption ?? string.Empty;
            profile = distanceAndHeight;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString(title, Font, Brushes.Black, 4, 4);
            if (profile.Count < 2)
            {
                return;
            }

            const int margin = 30;
            float minX = profile.Min(p => p.X), maxX = profile.Max(p => p.X);
            float minY = profile.Min(p => p.Y), maxY = profile.Max(p => p.Y);
            float scaleX = (Width - 2 * margin) / Math.Max(maxX - minX, 0.001f);
            float scaleY = (Height - 2 * margin) / Math.Max(maxY - minY, 0.001f);
            var screen = profile.Select(p => new PointF(margin + (p.X - minX) * scaleX, Height - margin - (p.Y - minY) * scaleY)).ToArray();
            e.Graphics.DrawLines(Pens.SteelBlue, screen);
            for (int i = 1; i < profile.Count; i++)
            {
                var run = profile[i].X - profile[i - 1].X;
                if (run > 0)
                {
                    var slope = (profile[i].Y - profile[i - 1].Y) / run * 100;
                    e.Graphics.DrawString($"{slope:0.##} %", Font, Brushes.DimGray, (screen[i].X + screen[i - 1].X) / 2, (screen[i].Y + screen[i - 1].Y) / 2);
                }
            }
        }
    }

    public class InclinationUpdater
    {
        private readonly VxConnector vxConnector;
        private readonly InclinationPlot plot;

        public InclinationUpdater(VxConnector vxConnector, InclinationPlot plot)
        {
            this.vxConnector = vxConnector;
            this.plot = plot;
        }

        public IGisObject SelectedObject { get; set; }

        /// Shows the profile of the selected section, or of the section an inspection belongs to.
        public void UpdateInclination()
        {
            var section = SelectedObject as Section;
            if (section == null && SelectedObject is SectionInspection inspection)
            {
                section = vxConnector.GetGisObject(inspection.SectionId, EntityType.Section) as Section;
            }

            var profile = new List<PointF>();
            var points = section?.Shape?.Points.ToList();
            double distance = 0;
            for (int i = 0; points != null && i < points.Count; i++)
            {
                if (i > 0)
                {
                    distance += Math.Sqrt(Math.Pow(points[i].X - points[i - 1].X, 2) + Math.Pow(points[i].Y - points[i - 1].Y, 2));
                }

                profile.Add(new PointF((float)distance, (float)points[i].Z));
            }

            plot.SetProfile(section?.Key, profile);
        }
    }
}
