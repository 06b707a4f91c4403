using System;
using System.Collections.Generic;
using System.Globalization;
using PeldeVex.Classes;
using Xunit;

namespace PeldeVex.Tests
{
    // Sending a map position in the British grid shifts ETRS89 points by the OSTN15 grid (MAPVXGisViewer.Commands.cs).
    public class OstnTests
    {
        static double Rad(double deg) => deg * Math.PI / 180;

        [Fact]
        public void TrueOriginProjectsToFalseEastingAndNorthing()
        {
            double x = Rad(-2), y = Rad(49);
            OSTN15.LatLongToEastNorth(ref x, ref y);
            Assert.Equal(400000, x, 3);
            Assert.Equal(-100000, y, 3);
        }

        [Fact]
        public void GridShiftBlendsTheFourCornersAndSubtractsTheHeight()
        {
            // A grid whose easting shift grows by 1 m per km to the east; northing and height shifts are constant.
            // The data file writes decimals with a point, read alike on a machine whose locale writes a comma.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var grid = new List<OSTN15_Cell>();
            for (int row = 0; row < 40; row++)
                for (int col = 0; col < 701; col++)
                    grid.Add(new OSTN15_Cell(new[] { (row * 701 + col + 1).ToString(), (col * 1000).ToString(), (row * 1000).ToString(), col.ToString(), "-50.5", "40", "1" }));
            var kept = OSTN15.m_OSTN15_Grid;
            OSTN15.m_OSTN15_Grid = grid;
            try
            {
                double e = Rad(-1.9), n = Rad(50.2);
                OSTN15.LatLongToEastNorth(ref e, ref n);
                double x = Rad(-1.9), y = Rad(50.2), z = 100;
                Assert.True(OSTN15.ETRS89ToOSGB36(ref x, ref y, ref z));
                Assert.Equal(Math.Round(e + e / 1000, 3), x, 2);
                Assert.Equal(Math.Round(n - 50.5, 3), y, 3);
                Assert.Equal(60, z, 3);

                double ox = Rad(-2), oy = Rad(49), oz = 0;
                Assert.False(OSTN15.ETRS89ToOSGB36(ref ox, ref oy, ref oz));
            }
            finally
            {
                OSTN15.m_OSTN15_Grid = kept;
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
