/*
 * Converts a WKT geometry string into a TatukGIS shape by reading the geometry keyword in front of
 * the first parenthesis. Points are parsed here into a four-dimensional point shape. Line strings
 * are imported into a four-dimensional arc shape. Polygon and multi-part types are passed to the
 * library's shape factory. Input shorter than eight characters, input without parentheses and
 * unlisted keywords all return null.
 */
using System;
using TatukGIS.NDK;
using System.Globalization;
using PeldeVex.Integration.VX;

namespace PeldeVex
{
    public static class WinCan_WKT
    {
        public static TGIS_Shape GetShapeFromWKT( string wkt )
        {
            if( wkt == null || wkt.Length < 8 )
            {
                return null; //Error
            }

            TGIS_Shape shape = null;

            // Only the first "(" and first ")" are used, which for a point brackets its
            // coordinates; for "POINT (1 2)" start is 6, end is 10, and the substring becomes "1
            // 2".
            int start = wkt.IndexOf( "(" );
            int end = wkt.IndexOf( ")" );

            if( start < 0 || end < 0 )
            {
                return null; //Error
            }

            // Trimming lets "POINT (" and "POINT(" both match, but the switch is exact and
            // case-sensitive, so "point" or "POINTZ" falls to default.
            string prefix = wkt.Substring( 0, start ).Trim();

            switch( prefix )
            {
                case "POINT ZM":
                    shape = new VxPointShape( TGIS_DimensionType.Dimension4D );
                    shape.AddPart();
                    wkt = wkt.Substring( start + 1, end - start - 1 );
                    string[] coordsPoint = wkt.Split( new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
                    // A coordinate containing an uppercase E (exponent form) is replaced by zero
                    // instead of being parsed, so "1E-5 2 3 4" yields 0, 2, 3, 4; a lowercase e is
                    // not caught here.
                    if( wkt.IndexOf( "E" ) != -1 )
                    {
                        for( var i = 0; i < 4; i++ )
                        {
                            if( coordsPoint[ i ].IndexOf( "E" ) != -1 )
                            {
                                coordsPoint[ i ] = "0";
                            }
                        }
                    }

                    // Invariant culture makes '.' the decimal separator regardless of system
                    // locale; fewer than four coordinates throws an index exception rather than
                    // returning null.
                    shape.AddPoint3D( new TGIS_Point3D( Convert.ToDouble( coordsPoint[ 0 ], CultureInfo.InvariantCulture ), Convert.ToDouble( coordsPoint[ 1 ], CultureInfo.InvariantCulture ), Convert.ToDouble( coordsPoint[ 2 ], CultureInfo.InvariantCulture ), Convert.ToDouble( coordsPoint[ 3 ], CultureInfo.InvariantCulture ) ) );
                    break;
                case "POINT Z":
                    // A Z point still uses a four-dimensional shape, with the measure filled in
                    // below.
                    shape = new VxPointShape( TGIS_DimensionType.Dimension4D );
                    shape.AddPart();
                    wkt = wkt.Substring( start + 1, end - start - 1 );
                    string[] coordsPoint3D = wkt.Split( new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );
                    if( wkt.IndexOf( "E" ) != -1 )
                    {
                        for( var i = 0; i < 3; i++ )
                        {
                            if( coordsPoint3D[ i ].IndexOf( "E" ) != -1 )
                            {
                                coordsPoint3D[ i ] = "0";
                            }
                        }
                    }

                    shape.AddPoint3D( new TGIS_Point3D( Convert.ToDouble( coordsPoint3D[ 0 ], CultureInfo.InvariantCulture ), Convert.ToDouble( coordsPoint3D[ 1 ], CultureInfo.InvariantCulture ), Convert.ToDouble( coordsPoint3D[ 2 ], CultureInfo.InvariantCulture ), 0 ) );//0 for the meassure value otherwise gis fails
                    break;
                case "POINT":
                    shape = new VxPointShape( TGIS_DimensionType.Dimension4D );
                    shape.AddPart();
                    wkt = wkt.Substring( start + 1, end - start - 1 );
                    // Only the first two entries are read, so any extra values after X and Y are
                    // ignored.
                    string[] coordsPoint2D = wkt.Split( new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries );


                    if( wkt.IndexOf( "E" ) != -1 )
                    {
                        for( var i = 0; i < 2; i++ )
                        {
                            if( coordsPoint2D[ i ].IndexOf( "E" ) != -1 )
                            {
                                coordsPoint2D[ i ] = "0";
                            }
                        }
                    }
                    shape.AddPoint3D( new TGIS_Point3D( Convert.ToDouble( coordsPoint2D[ 0 ], CultureInfo.InvariantCulture ), Convert.ToDouble( coordsPoint2D[ 1 ], CultureInfo.InvariantCulture ), 0, 0 ) );//0 for the meassure value otherwise gis fails
                    break;
                case "LINESTRING ZM":
                case "LINESTRING Z":
                case "LINESTRING":
                    // Every line string variant goes into a four-dimensional arc shape, and the
                    // whole original string is imported, not the bracketed substring.
                    shape = new VxArcShape( TGIS_DimensionType.Dimension4D );
                    shape.ImportFromWKT( wkt );
                    break;
                case "POLYGON":
                case "MULTIPOINT ZM":
                case "MULTIPOINT Z":
                case "MULTIPOLYGON":
                case "MULTIPOINT":
                case "POLYGON ZM":
                case "POLYGON Z":
                case "MULTIPOLYGON Z":
                case "MULTIPOLYGON ZM":
                case "MULTILINESTRING":
                case "MULTILINESTRING Z":
                case "MULTILINESTRING ZM":
                    // Here the library factory picks the shape class itself, so these results are
                    // not created as the point or arc types above.
                    shape = TGIS_Utils.GisCreateShapeFromWKT( wkt );
                    break;
                // Unlisted keywords such as GEOMETRYCOLLECTION leave shape null.
                default:
                    break;
            }
            return shape;
        }
    }
}
