/*
 * Builds an Irish grid manhole name. It starts at the 100000 level inside a 500000 square and
 * takes one letter from the shared table. It then reads the digit pairs from the finer levels and
 * formats everything with the configured pattern. The result goes to GetUniqueOsName with a
 * counter range from MinAutonumber to 100.
 */
using System;
using TatukGIS.NDK;

namespace PeldeVex.Features.NodeAutoFormat
{
    internal class IrishGrid : GridOSAutoNumberBase
    {
        private const int IRISH_INITIAL_TILE_LEVEL = 1;

        public IrishGrid(TGIS_LayerVector nodeLayer, string autonumberFormat, string counterFormat, double positionX, double positionY)
 : base(nodeLayer, autonumberFormat, counterFormat, positionX, positionY)
        {
            // Starting at level 1 means the letter is read from 100000-unit tiles.
            _tileLevel = IRISH_INITIAL_TILE_LEVEL;
        }

        protected override double XCoordUpperLimit
        {
            get { return GRID_FIRST_LETTER_SQUARE_SIZE; }
        }

        protected override double YCoordUpperLimit
        {
            get { return GRID_FIRST_LETTER_SQUARE_SIZE; }
        }

        public override string SetManholeNumber()
        {
            // A position outside the square returns an empty name without calling GetUniqueOsName.
            if (!IsWithinOSGrid())
            {
                return "";
            }

            string secondGridletter = GetOSGridLetter(GridTileSecondLetter);
            // This step must come before GetOSGridNumbers so the first digit pair reads 1000-unit
            // tiles relative to the lettered tile.
            MoveToLowerLevelTile();

            // Placeholder {1} always receives this empty string.
            string irishNationalGridLetter = "";

            string[] gridNumbers = GetOSGridNumbers();
            string result = String.Format(_autonumberFormat,
                                          secondGridletter,
                                          irishNationalGridLetter,
                                          gridNumbers[0],
                                          gridNumbers[1],
                                          gridNumbers[2],
                                          gridNumbers[3],
                                          gridNumbers[4],
                                          gridNumbers[5],
                                          gridNumbers[6],
                                          gridNumbers[7]
                );

            return GetUniqueOsName(MinAutonumber, 100, result, _counterFormat);
        }
    }
}
