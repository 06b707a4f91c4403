/*
 * Turns a map position into a grid reference by walking down a ladder of tile sizes. At each level
 * it takes tile indices, then subtracts the tile origin so the position becomes relative to the
 * current tile. Subclasses set the starting level, read letters at the upper levels and then call
 * GetOSGridNumbers for the digit pairs. The position fields and _tileLevel are used up as the walk
 * proceeds, so one instance yields one number.
 */
using System;
using System.Text.RegularExpressions;
using TatukGIS.NDK;

namespace PeldeVex.Features.NodeAutoFormat
{
    internal abstract class GridOSAutoNumberBase : AutoNumberMethodBase
    {
        private const string DEFAULT_COUNTER_FORMAT = "{0:D2}";
        protected const int GRID_FIRST_LETTER_SQUARE_SIZE = 500000;

        /// <summary>
        /// Indexed as [TileIndexY, TileIndexX], so the first row serves the lowest Y tile; for
        /// example, X tile 2 with Y tile 1 gives "S".
        /// </summary>
        protected readonly string[,] GridTileSecondLetter = new string[,]
            {
                {"V", "W", "X", "Y", "Z"},
                {"Q", "R", "S", "T", "U"},
                {"L", "M", "N", "O", "P"},
                {"F", "G", "H", "J", "K"},
                {"A", "B", "C", "D", "E"},
            };

        /// <summary>
        /// The jump from 100000 to 1000 means the index at the 1000 level runs from 0 to 99 inside
        /// a 100000 tile.
        /// </summary>
        private int[] _levelTileSize = { 500000, 100000, 1000, 100, 10, 1 };
        protected int _tileLevel = 0;

        protected string _autonumberFormat;
        protected double _positionX;
        protected double _positionY;
        protected string _counterFormat;

        public GridOSAutoNumberBase(TGIS_LayerVector nodeLayer, string autonumberFormat, string counterFormat, double positionX,
            double positionY)
 : base(nodeLayer)
        {
            _autonumberFormat = autonumberFormat;
            _positionX = positionX;
            _positionY = positionY;
            _counterFormat = String.IsNullOrEmpty(counterFormat) ? DEFAULT_COUNTER_FORMAT : counterFormat;
        }

        protected abstract double XCoordUpperLimit { get; }

        protected abstract double YCoordUpperLimit { get; }

        protected int CurrentTileSize
        {
            get { return _levelTileSize[_tileLevel]; }
        }

        protected int TileIndexX
        {
            get { return (int)Math.Truncate(_positionX / CurrentTileSize); }
        }

        protected int TileIndexY
        {
            get { return (int)Math.Truncate(_positionY / CurrentTileSize); }

        }

        protected int MinAutonumber
        {
            // Custom alphanumeric counter formats count from 0, all others from 1.
            get { return HasCustomSequenceFormating()? 0 : 1; }
        }

        protected bool IsWithinOSGrid()
        {
            // The bounds are strict, so a position on an axis or exactly at the upper limit is
            // outside.
            return _positionX > 0 && _positionX < XCoordUpperLimit && _positionY > 0 && _positionY < YCoordUpperLimit;
        }

        protected string GetOSGridLetter(string[,] lettersArray)
        {
            // An index past the table yields an empty letter instead of an out-of-range access.
            if (TileIndexY > lettersArray.GetLength(0) - 1 || TileIndexX > lettersArray.GetLength(1) - 1)
            {
                return String.Empty;
            }

            return lettersArray[TileIndexY, TileIndexX];
        }

        protected string[] GetOSGridNumbers()
        {
            string[] numbers = new string[8];

            // Adding 100 and taking two characters zero-pads the pair, e.g. index 7 gives "107"
            // and then "07".
            numbers[0] = (TileIndexX + 100).ToString().Substring(1, 2);
            numbers[1] = (TileIndexY + 100).ToString().Substring(1, 2);

            // Each finer level writes its X and Y indices as single digits into the next pair.
            // Level 3 fills slots 2 and 3, level 4 fills 4 and 5, and level 5 fills 6 and 7.
            while (MoveToLowerLevelTile())
            {
                int numberIndex = (_tileLevel - 2) * 2;

                numbers[numberIndex] = TileIndexX.ToString();
                numbers[numberIndex + 1] = TileIndexY.ToString();
            }

            return numbers;
        }

        /// <summary>
        /// At the 1-unit level it returns false and changes nothing.
        /// </summary>
        protected bool MoveToLowerLevelTile()
        {
            if (_tileLevel >= _levelTileSize.Length - 1)
            {
                return false;
            }

            _positionX -= TileIndexX * CurrentTileSize;
            _positionY -= TileIndexY * CurrentTileSize;

            _tileLevel++;

            return true;
        }

        protected bool HasCustomSequenceFormating()
        {
            // Matches placeholders such as "{0:A}" or "{0:a3}", the format kind handled by
            // NodeAutoNumberMethodFormatting.
            Regex customFormat = new Regex("{\\d:[Aa]\\d?}");
            return customFormat.IsMatch(_counterFormat);
        }

    }
}
