/*
 * Builds one georeferenced PNG from cached map tiles that cover a projected extent.
 * ExportTileImage converts the extent to WGS84, picks a tile level from its latitude span and
 * finds the two corner tiles. It then builds a grid of cached tile paths, has the tile control
 * download any missing ones, and stitches the tiles into one bitmap. The bitmap is saved as
 * plan.png under the project's Module/Map folder, with a world file for the full tiles' extent. A
 * null coordinate system or level ends the export silently, while any later failure surfaces as
 * the save error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.WinCan.SDK.GIS.GIS;
using TatukGIS.NDK;
using PeldeVex.Classes;

namespace PeldeVex.Forms
{
    class MapTileExportService
    {
        private const string CLASS_NAME = "WinCanMapVX.Forms.MapTileExportService";

        private const string _exportImageName = "plan.png";

        /// <summary>
        /// Used only to request downloads of tiles missing from the cache.
        /// </summary>
        private MapTileControl _tileControl;
        private readonly ILogger _logger;

        public MapTileExportService(MapTileControl tileControl)
        {
            _logger = Logger.Get<MapTileExportService>(VXComponent.MAP);
            _tileControl = tileControl;
        }

        public async Task ExportTileImage(TGIS_CSCoordinateSystem coordinateSystem, TGIS_Extent projExtent, string projectPath, string tileCachePath)
        {
            if (coordinateSystem is null)
            {
                return;
            }
            var wgs84Extent = coordinateSystem.ExtentToWGS(projExtent);
            // A null level means no tile level fits this span, so nothing is exported.
            var tileScale = TileData.GetTileLevelFromRadianHeigth(wgs84Extent.YMax - wgs84Extent.YMin);

            if (tileScale == null)
            {
                return;
            }

            // Tile Y grows southward, so the bottom-left tile has the larger Y and the upper-right
            // tile the smaller one.
            var bottomLeftTile = new TileData(new TGIS_Point(wgs84Extent.XMin, wgs84Extent.YMin), (int)tileScale);
            var upperRightTile = new TileData(new TGIS_Point(wgs84Extent.XMax, wgs84Extent.YMax), (int)tileScale);
            var exportFolder = Path.Combine(projectPath, "Module", "Map");
            var imagePath = Path.Combine(exportFolder, _exportImageName);

            var tilePaths = GetTilePathsForExport(bottomLeftTile, upperRightTile, tileCachePath);
            var exportImage = await CreateExportImage(tilePaths);
            // A null image from CreateExportImage also lands here, so an empty grid or a failed
            // download shows the same save error.
            if (!SaveExportImage(exportImage, imagePath))
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "errorExportingMapTileCaption", "Map Tile Export"),
                    Translation.Txt(CLASS_NAME, "errorExportingMapTileTxt", "Error exporting Map Tiles, cannot save output image"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The stitched image covers whole tiles, so the world file uses the tiles' own bounds
            // rather than the requested extent.
            var exportedTilesExtent = GetExportedTilesExtent(coordinateSystem, bottomLeftTile, upperRightTile);
            CreateWorldFile(exportedTilesExtent, imagePath, exportImage.Width, exportImage.Height);
        }

        private bool SaveExportImage(Bitmap exportImage, string imagePath)
        {
            if (exportImage == null)
            {
                return false;
            }
            try
            {
                exportImage.Save(imagePath);
            }
            catch (System.Exception exc)
            {
                _logger.Exception(exc, $"Cannot save tiles export image. Path {imagePath}");
                return false;
            }
            return true;
        }

        private void CreateWorldFile(TGIS_Extent exportExtent, string imagePath, int imageWidth, int imageHeigth)
        {
            var worldFile = new WorldFile();
            // A and E are the ground size of one pixel; E is negative because image rows run
            // downward. For example, an extent 1000 units wide over a 512-pixel image gives A of
            // about 1.953.
            worldFile.A = (exportExtent.XMax - exportExtent.XMin) / imageWidth;
            worldFile.E = -(exportExtent.YMax - exportExtent.YMin) / imageHeigth;
            // C and F take the left and top edges of the extent, the corner where the image's
            // first pixel sits.
            worldFile.C = exportExtent.XMin;
            worldFile.F = exportExtent.YMax;
            WorldFile.SaveWorldFile(imagePath, worldFile);
        }

        private string[][] GetTilePathsForExport(TileData bottomLeftTile, TileData upperRightTile, string tileCachePath)
        {
            // For example, bottom-left (X 10, Y 20) and upper-right (X 12, Y 18) give a 3 by 3
            // grid.
            int width = upperRightTile.X - bottomLeftTile.X + 1;
            int height = bottomLeftTile.Y - upperRightTile.Y + 1;

            // Corners that are swapped or crossed give no grid; the null then flows to
            // CreateExportImage.
            if (width < 1 || height < 1)
            {
                return null;
            }
            var result = new string[height][];

            for (int row = 0; row <= height - 1; row++)
            {
                result[row] = new string[width];

                for (int cell = 0; cell <= width - 1; cell++)
                {
                    // Rows start at the upper-right Y, so row 0 is the northernmost tiles,
                    // matching the top-to-bottom drawing.
                    var tileStr = TileData.ToLCRString(bottomLeftTile.Level, cell + bottomLeftTile.X, row + upperRightTile.Y);
                    result[row][cell] = Path.Combine(tileCachePath, tileStr + ".png");
                }
            }
            return result;
        }

        private async Task<Bitmap> CreateExportImage(string[][] tilePaths)
        {
            if (tilePaths == null)
            {
                return null;
            }

            // The query is lazy, so File.Exists is checked again each time it is enumerated, here
            // and in RequestMissingTiles.
            var notExistingTiles = tilePaths.SelectMany(t => t).Where(t => !File.Exists(t));
            var tilesCount = notExistingTiles.Count();
            if (tilesCount > 0)
            {
                bool tilesRedownloaded = await RequestMissingTiles(notExistingTiles);
                if (!tilesRedownloaded)
                {
                    return null;
                }
            }

            // Every tile file is opened as a bitmap; these are disposed after drawing.
            var bitmaps = tilePaths.Select(t => t.Select(p => new Bitmap(p)).ToArray()).ToArray();
            var maxWidth = bitmaps.FirstOrDefault()?.Length ?? 0;
            var maxHeight = bitmaps.Length;
            // The first tile's size sets the output size, so all tiles are expected to match it.
            var tileWidth = bitmaps.FirstOrDefault()?.FirstOrDefault()?.Width ?? 0;
            var tileHeight = bitmaps.FirstOrDefault()?.FirstOrDefault()?.Height ?? 0;
            if (maxWidth == 0 || tileWidth == 0 || tileHeight == 0)
            {
                return null;
            }

            var exportImage = new Bitmap(tileWidth * maxWidth, tileHeight * maxHeight);
            using (var exportGraph = Graphics.FromImage(exportImage))
            {
                int y = 0;
                foreach (var row in bitmaps)
                {
                    var x = 0;
                    foreach (var tile in row)
                    {
                        exportGraph.DrawImage(tile, x, y);
                        // x advances by each tile's own width, while y below advances by the first
                        // tile's height.
                        x += tile.Width; 
                    }
                    y += tileHeight; 
                }
            }
            bitmaps.SelectMany(i=>i).ForEach(i=>i?.Dispose());
            return exportImage;
        }

        private async Task<bool> RequestMissingTiles(IEnumerable<string> tiles)
        {
            var result = true;
            foreach (var tile in tiles)
            {
                var fileName = Path.GetFileNameWithoutExtension(tile);
                // Stops at the first failed download, leaving the remaining tiles unrequested.
                result = result && await _tileControl.RequestTileDownload(fileName);
                if (!result)
                {
                    return false;
                }
            }
            return true;
        }

        private TGIS_Extent GetExportedTilesExtent(TGIS_CSCoordinateSystem coordinateSystem, TileData bottomLeftTile, TileData upperRightTile)
        {
            // At this level each axis holds 2^level tiles.
            var max = Math.Pow(2, bottomLeftTile.Level);
            // X + 1 gives the east edge of the last column, because a tile index maps to its west
            // edge.
            var xMax = TileData.TileToLongitude(upperRightTile.X + 1, max);
            var xMin = TileData.TileToLongitude(bottomLeftTile.X, max);
            var yMax = TileData.TileToLatitude(upperRightTile.Y, max);
            // Y + 1 gives the south edge of the bottom row, because a tile index maps to its north
            // edge.
            var yMin = TileData.TileToLatitude(bottomLeftTile.Y + 1, max);

            return coordinateSystem.ExtentFromWGS(new TGIS_Extent
            {
                XMax = xMax,
                XMin = xMin,
                YMax = yMax,
                YMin = yMin
            });
        }
    }
}
