/*
 * Builds a two-letter grid manhole name from a position inside a 1000000-unit square. The first
 * letter comes from a table of 500000-unit tiles, the second from the shared table of 100000-unit
 * tiles, and the digit pairs from the finer levels. The formatted text goes to GetUniqueOsName
 * with a counter range up to 100.
 */
using System;
using TatukGIS.NDK;

namespace PeldeVex.Features.NodeAutoFormat
{
    internal class OsManhole : GridOSAutoNumberBase
    {
        /// <summary>
        /// Indexed as [TileIndexY, TileIndexX] at the 500000 level; for example, X 400000 and Y
        /// 600000 fall in tile (0,1), which gives "N".
        /// </summary>
        private readonly string[,] _gridTileFirstLetter = new string[,]
                                                     {
                                                         {"S", "T"},
                                                         {"N", "O"},
                                                         {"H", "J"},
                                                     };
        public OsManhole(TGIS_LayerVector nodeLayer, string autonumberFormat, string counterFormat, double positionX, double positionY)
 : base(nodeLayer, autonumberFormat, counterFormat, positionX, positionY)
        {
        }

        protected override double XCoordUpperLimit
        {
            get { return 2 * GRID_FIRST_LETTER_SQUARE_SIZE; }
        }

        protected override double YCoordUpperLimit
        {
            get { return 2 * GRID_FIRST_LETTER_SQUARE_SIZE; }
        }

        public override string SetManholeNumber()
        {
            if (!IsWithinOSGrid())
            {
                return "";
            }

            string firstGridLetter = GetOSGridLetter(_gridTileFirstLetter);
            // Each letter read must be followed by a level step so the next lookup sees the finer
            // tile relative to the one just read.
            MoveToLowerLevelTile();

            string secondGridletter = GetOSGridLetter(GridTileSecondLetter);
            MoveToLowerLevelTile();

            string[] gridNumbers = GetOSGridNumbers();

            // For example, X 412345 and Y 612345 give the arguments "N", "U", "12", "12", "3",
            // "3", "4", "4", "5", "5".
            string result = String.Format(_autonumberFormat,  firstGridLetter,
                                                              secondGridletter,
                                                              gridNumbers[0],
                                                              gridNumbers[1],
                                                              gridNumbers[2],
                                                              gridNumbers[3],
                                                              gridNumbers[4],
                                                              gridNumbers[5],
                                                              gridNumbers[6],
                                                              gridNumbers[7]);

            return GetUniqueOsName(MinAutonumber, 100, result, _counterFormat);
        }
    }
}
