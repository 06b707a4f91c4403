/*
 * Maps a WGS84 point given in radians to Web Mercator tile column and row at a zoom level,
 * following the OpenStreetMap convention. It converts tile indexes back to radian coordinates and
 * formats an "L{level}C{x}R{y}" key. It also picks a zoom level from a visible latitude span. In
 * the static helpers, the parameter named zoom receives the tile count per axis, 2^level, not the
 * level itself.
 */
using TatukGIS.NDK;
using CDLAB.WinCan.SDK.GIS.Logging;
using System;

namespace PeldeVex.Classes
{
    internal class TileData
    {
        public const string TILE_EXTENSION = ".png";

        /// <summary>
        /// Example: longitude 0, latitude 0 at level 1 gives maxNum 2, X 1 and Y 1.
        /// </summary>
        public TileData(TGIS_Point wgsPoint, int level)
        {
            //360° / (2^zoom) => max 1024 px*512px Mercator projection (OpenStreetMaps-Convention)
            int maxNum = (int)Math.Pow(2, level);

            X = LongitudeRadToTileX(wgsPoint.X, maxNum);
            Y = LatittudeRadToTileY(wgsPoint.Y, maxNum);
            Level = level;
        }

        public int X { get; }
        public int Y { get; }
        public int Level { get; }

        public static int LongitudeRadToTileX(double lon, double zoom)
        {
            // Shifts longitude from −180..180 degrees to a 0..1 fraction of the world width, then
            // scales it by the tile count.
            return (int)Math.Truncate(zoom * ((lon * (180 / Math.PI) + 180) / 360));
        }

        public static int LatittudeRadToTileY(double lat, double zoom)
        {
            // Web Mercator y. It is not clamped, so latitudes near ±90° give indexes outside
            // 0..tiles−1.
            return (int)Math.Truncate(zoom * (1 - (Math.Log(Math.Tan(lat) + 1 / Math.Cos(lat)) / System.Math.PI)) / 2.0);
        }

        public static double TileToLongitude(double x, double zoom)
        {
            // Returns the longitude of the tile's west edge in radians. TileToLatitude returns the
            // north edge.
            return (x / zoom * 360.0 - 180.0) * (System.Math.PI / 180.0);
        }

        public static double TileToLatitude(double y, double zoom)
        {
            return Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / zoom)));
        }


        public string ToLCRString()
        {
            return ToLCRString(Level, X, Y);
        }

        /// <summary>
        /// Example: level 3, x 4, y 2 gives "L3C4R2".
        /// </summary>
        public static string ToLCRString(int level, int x, int y)
        {
            return "L" + level + "C" + x + "R" + y;
        }

        /// <summary>
        /// Calculate needed tile url level from current visible extent of gis-viewer
        /// </summary>
        /// <param name="radHeight">The visible height of the map view, rad of latitude</param>
        public static int? GetTileLevelFromRadianHeigth(double radHeight)
        {
            return GetTileLevelFromDegreesHeigth(radHeight * ((180 / Math.PI)));
        }

        public static int? GetTileLevelFromDegreesHeigth(double degHeight)
        {
            if (degHeight <= 0 || double.IsInfinity(degHeight) || double.IsNaN(degHeight))
                return null;

            // Takes the smallest level whose tile span fits the height, capped at 20. Example: 1°
            // gives log2(360) ≈ 8.49, rounded up to 9. Spans of 360° or more give 0 or less.
            int max = (int)Math.Ceiling(Math.Log(360 / degHeight, 2));
            return (max > 20) ? 20 : max;
        }

    }
}
