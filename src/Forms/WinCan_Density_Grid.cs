using System;
using TatukGIS.NDK;

namespace PeldeVex.Forms
{
    /// <summary>
    /// Point density over a regular grid: each point adds a quartic kernel of the search radius,
    /// weighted by its value, to the cells whose centres lie within the radius.
    /// </summary>
    public class WinCan_Density_Grid
    {
        private readonly TGIS_Extent _extent;
        private readonly int _columns;
        private readonly int _rows;
        private readonly double _cellSize;
        private readonly double _radius;
        private readonly float[][] _cells;

        public WinCan_Density_Grid(TGIS_Extent extent, int columns, int rows, double cellSize, double searchRadius)
        {
            _extent = extent;
            _columns = columns;
            _rows = rows;
            _cellSize = cellSize;
            _radius = searchRadius;
            // Row 0 is the top (north) row, as in the pixel layer.
            _cells = new float[rows][];
            for (int r = 0; r < rows; r++)
                _cells[r] = new float[columns];
        }

        public void SetPoint(double x, double y, double value = 1.0d)
        {
            int colFrom = Math.Max(0, (int)Math.Floor((x - _radius - _extent.XMin) / _cellSize));
            int colTo = Math.Min(_columns - 1, (int)Math.Floor((x + _radius - _extent.XMin) / _cellSize));
            int rowFrom = Math.Max(0, (int)Math.Floor((_extent.YMax - y - _radius) / _cellSize));
            int rowTo = Math.Min(_rows - 1, (int)Math.Floor((_extent.YMax - y + _radius) / _cellSize));

            for (int r = rowFrom; r <= rowTo; r++)
            {
                double cy = _extent.YMax - (r + 0.5) * _cellSize;
                for (int c = colFrom; c <= colTo; c++)
                {
                    double cx = _extent.XMin + (c + 0.5) * _cellSize;
                    double d2 = ((cx - x) * (cx - x) + (cy - y) * (cy - y)) / (_radius * _radius);
                    if (d2 < 1)
                        _cells[r][c] += (float)(value * 3 / Math.PI * (1 - d2) * (1 - d2) / (_radius * _radius));
                }
            }
        }

        /// <summary>
        /// Writes the densities into the pixel layer, which must have the grid's extent and size.
        /// </summary>
        public void doHeatmap(TGIS_LayerPixel pixels)
        {
            for (int r = 0; r < _rows; r++)
                pixels.WriteGridLine(_cells[r], r, 0, _columns);
        }
    }
}
