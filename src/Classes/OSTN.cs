/*
 * Converts ETRS89 positions to OSGB36 National Grid easting and northing and ODN height using the
 * OSTN15 shift grid. The grid is read lazily from a CSV file under Common Documents on first
 * access of OSTN15_Grid. It is then kept in a static list for the life of the process.
 * ETRS89ToOSGB36 first projects latitude and longitude to ETRS89 transverse Mercator easting and
 * northing. It then reads the four surrounding 1 km grid nodes, interpolates their shifts
 * bilinearly, and applies them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace PeldeVex.Classes
{
    /// <summary>
    /// One row of the OSTN15 data file, in column order. Shift values are parsed with the
    /// invariant culture, so a dot is the decimal separator on any machine locale.
    /// </summary>
    public struct OSTN15_Cell
    {
        public int Point_ID;
        public int ETRS89_Easting;
        public int ETRS89_Northing;
        public double ETRS89_OSGB36_EShift;
        public double ETRS89_OSGB36_NShift;
        public double ETRS89_ODN_HeightShift;
        public int Height_Datum_Flag;

        /// <summary>
        /// Needs at least seven fields. Fewer throw IndexOutOfRangeException, and non-numeric text
        /// throws FormatException, which aborts the whole grid load.
        /// </summary>
        public OSTN15_Cell(string[] args)
        {
            Point_ID = Convert.ToInt32(args[0]);
            ETRS89_Easting = Convert.ToInt32(args[1]);
            ETRS89_Northing = Convert.ToInt32(args[2]);
            ETRS89_OSGB36_EShift = Convert.ToDouble(args[3], CultureInfo.InvariantCulture);
            ETRS89_OSGB36_NShift = Convert.ToDouble(args[4], CultureInfo.InvariantCulture);
            ETRS89_ODN_HeightShift = Convert.ToDouble(args[5], CultureInfo.InvariantCulture);
            Height_Datum_Flag = Convert.ToInt32(args[6]);
        }
    }


    public static class OSTN15
    {
        /// <summary>
        /// A public backing field. Setting it to a non-null list stops the getter from loading the
        /// file.
        /// </summary>
        public static List<OSTN15_Cell> m_OSTN15_Grid;
        public static List<OSTN15_Cell> OSTN15_Grid
        {
            get
            {
                // The list is created before loading, so a load that throws leaves a non-null,
                // possibly partial list, and later accesses do not retry.
                if (m_OSTN15_Grid == null)
                {
                    m_OSTN15_Grid = new List<OSTN15_Cell>();
                    LoadOSTN15();
                }

                return m_OSTN15_Grid;
            }
        }

        /// <summary>
        /// Appends to m_OSTN15_Grid, so the list must already exist. A second call appends every
        /// row again and breaks the index arithmetic.
        /// </summary>
        public static void LoadOSTN15()
        {
            using (StreamReader reader = new StreamReader(new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + @"\CDLAB\WinCanMapVX\OSTN15\OSTN15_OSGM15_DataFile.txt", FileMode.Open, FileAccess.Read), Encoding.UTF8))
            {
                int lineNo = -1;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The first line is a header and is skipped.
                    if (lineNo == -1)
                    {
                        lineNo = 0;
                        continue;
                    }

                    lineNo++;

                    // A plain comma split with no quote handling. Row order in the file defines
                    // each cell's index, column + row × 701.
                    string[] values = line.Split(',');

                    m_OSTN15_Grid.Add(new OSTN15_Cell(values));
                }
            }
        }

        /// <summary>
        /// Example: toRad(180) returns π.
        /// </summary>
        public static double toRad(double angle)
        {
            return (Math.PI / 180) * angle;
        }


        /// <summary>
        /// X and Y come in as longitude and latitude in radians and go out as easting and northing.
        /// Z has the ODN shift subtracted. All three are rounded to millimetres. The method returns
        /// false, leaving the refs unchanged, when the projected point lies outside 0–700000 E or
        /// 0–1250000 N.
        /// </summary>
        public static bool ETRS89ToOSGB36(ref double X, ref double Y, ref double Z)
        {
            double longitude = X;
            double latitude = Y;
            double height = Z;

            LatLongToEastNorth(ref longitude, ref latitude);

            // Truncating to kilometres gives the south-west node of the cell. Example: E
            // 651409.903, N 313177.270 gives column 651, row 313, index 651 + 313 × 701 = 220064.
            int llCol = Convert.ToInt32(Math.Truncate(longitude * 0.001));
            int llRow = Convert.ToInt32(Math.Truncate(latitude * 0.001));

            if (longitude > 700000 || longitude < 0)
                return false;

            if (latitude > 1.25e6 || latitude < 0)
                return false;

            // Each grid row holds 701 nodes, for 0 to 700 km east. The other three corners are the
            // next column, the next row, and both.
            double ll_EShift = OSTN15_Grid[llCol + (llRow * 701)].ETRS89_OSGB36_EShift;
            double ll_NShift = OSTN15_Grid[llCol + (llRow * 701)].ETRS89_OSGB36_NShift;
            double ll_HShift = OSTN15_Grid[llCol + (llRow * 701)].ETRS89_ODN_HeightShift;

            double rl_EShift = OSTN15_Grid[(llCol + 1) + (llRow * 701)].ETRS89_OSGB36_EShift;
            double rl_NShift = OSTN15_Grid[(llCol + 1) + (llRow * 701)].ETRS89_OSGB36_NShift;
            double rl_HShift = OSTN15_Grid[(llCol + 1) + (llRow * 701)].ETRS89_ODN_HeightShift;

            double ru_EShift = OSTN15_Grid[(llCol + 1) + ((llRow + 1) * 701)].ETRS89_OSGB36_EShift;
            double ru_NShift = OSTN15_Grid[(llCol + 1) + ((llRow + 1) * 701)].ETRS89_OSGB36_NShift;
            double ru_HShift = OSTN15_Grid[(llCol + 1) + ((llRow + 1) * 701)].ETRS89_ODN_HeightShift;

            double lu_EShift = OSTN15_Grid[llCol + ((llRow + 1) * 701)].ETRS89_OSGB36_EShift;
            double lu_NShift = OSTN15_Grid[llCol + ((llRow + 1) * 701)].ETRS89_OSGB36_NShift;
            double lu_HShift = OSTN15_Grid[llCol + ((llRow + 1) * 701)].ETRS89_ODN_HeightShift;

            // Gives the fractional position inside the cell, from 0 to 1. In the example above, iX
            // = 0.409903 and iY = 0.177270.
            double iX = (longitude - (llCol * Convert.ToInt32(1000))) * 0.001;
            double iY = (latitude - (llRow * Convert.ToInt32(1000))) * 0.001;

            // Bilinear weights that sum to 1. Each corner's weight grows as the point nears it, so
            // at iX = iY = 0 only the south-west shift applies.
            double EShift = ((1 - iX) * (1 - iY) * ll_EShift) + (iX * (1 - iY) * rl_EShift) + (iX * iY * ru_EShift) + ((1 - iX) * iY * lu_EShift);
            double NShift = ((1 - iX) * (1 - iY) * ll_NShift) + (iX * (1 - iY) * rl_NShift) + (iX * iY * ru_NShift) + ((1 - iX) * iY * lu_NShift);
            double HShift = ((1 - iX) * (1 - iY) * ll_HShift) + (iX * (1 - iY) * rl_HShift) + (iX * iY * ru_HShift) + ((1 - iX) * iY * lu_HShift);

            X = Math.Round(longitude + EShift, 3);
            Y = Math.Round(latitude + NShift, 3);
            // The easting and northing shifts are added, while the height shift is subtracted.
            Z = Math.Round(height - HShift, 3);

            return true;
        }

        /// <summary>
        /// Transverse Mercator projection on the GRS80 ellipsoid with National Grid parameters:
        /// true origin 49°N 2°W, false easting 400000 and false northing −100000. Input is in
        /// radians; on return, X holds easting and Y holds northing in metres.
        /// </summary>
        public static void LatLongToEastNorth(ref double X, ref double Y)
        {
            double lat = Y;
            double lon = X;

            // GRS80 ellipsoid m
            double a = 6378137.0; // Length of semi major axis
            double b = 6356752.3141; // Length of semi minor axis

            double F0 = 0.999601271; // scale factor on central meridian.
            double lat0 = toRad(49);
            double lon0 = toRad(-2);
            double N0 = -100000; // Northing of true origin m
            double E0 = 400000;// easting of true origin m

            // e2 is the eccentricity squared, and n drives the meridional arc series below.
            double e2 = 1.0 - (b * b) / (a * a);
            double n = (a - b) / (a + b);
            double n2 = n * n;
            double n3 = n * n * n;

            double cosLat = Math.Cos(lat);
            double sinLat = Math.Sin(lat);
            // nu and rho are the transverse and meridional radii of curvature, scaled by F0. eta2
            // measures their ratio minus one.
            double nu = a * F0 / Math.Sqrt(1 - e2 * sinLat * sinLat);

            double rho = a * F0 * (1 - e2) * Math.Pow(1 - e2 * sinLat * sinLat, -1.5);
            double eta2 = nu / rho - 1;

            // M is the scaled meridional arc length from the origin latitude to lat, summed from
            // four series terms.
            double Ma = (1 + n + (5.0 / 4) * n2 + (5.0 / 4) * n3) * (lat - lat0);
            double Mb = (3 * n + 3 * n2 + (21.0 / 8) * n3) * Math.Sin(lat - lat0) * Math.Cos(lat + lat0);
            double Mc = ((15.0 / 8) * n2 + (15.0 / 8) * n3) * Math.Sin(2 * (lat - lat0)) * Math.Cos(2 * (lat + lat0));
            double Md = (35.0 / 24) * n3 * Math.Sin(3 * (lat - lat0)) * Math.Cos(3 * (lat + lat0));
            double M = b * F0 * (Ma - Mb + Mc - Md);

            double cos3lat = cosLat * cosLat * cosLat;
            double cos5lat = cos3lat * cosLat * cosLat;
            double tan2lat = Math.Tan(lat) * Math.Tan(lat);
            double tan4lat = tan2lat * tan2lat;

            double I = M + N0;
            double II = (nu / 2) * sinLat * cosLat;
            double III = (nu / 24) * sinLat * cos3lat * (5 - tan2lat + 9 * eta2);
            double IIIA = (nu / 720) * sinLat * cos5lat * (61 - 58 * tan2lat + tan4lat);
            double IV = nu * cosLat;
            double V = (nu / 6) * cos3lat * ((nu / rho) - tan2lat);
            double VI = (nu / 120) * cos5lat * (5 - 18 * tan2lat + tan4lat + 14 * eta2 - 58 * tan2lat * eta2);

            double dLon = lon - lon0;
            double dLon2 = dLon * dLon;
            double dLon3 = dLon2 * dLon;
            double dLon4 = dLon3 * dLon;
            double dLon5 = dLon4 * dLon;
            double dLon6 = dLon5 * dLon;

            // The local named longitude holds the northing and latitude holds the easting, which
            // is why they go to Y and X.
            double longitude = I + II * dLon2 + III * dLon4 + IIIA * dLon6;
            double latitude = E0 + IV * dLon + V * dLon3 + VI * dLon5;
            Y = longitude;
            X = latitude;
        }
    }
}
