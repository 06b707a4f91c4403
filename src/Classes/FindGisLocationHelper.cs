/*
 * Lets the user search for a place by address and zooms the GIS viewer to it. The address dialog
 * stays in a loop: each OK builds an Address from the text fields and asks the geocoding service
 * for a bounding box. A complete box sets the viewer's visible extent and ends the search. An
 * incomplete box asks for more details and shows the dialog again. Cancel ends the loop without
 * moving the map.
 */
using CDLAB.Core;
using CDLAB.WinCan.SDK.GIS.Logging;
using ExportDwgModels;
using System.Windows.Forms;
using TatukGIS.NDK;
using TileCacheBuilder;
using TileCacheBuilder.Model;
using PeldeVex.Forms;

namespace PeldeVex.Classes
{
    internal class FindGisLocationHelper
    {
        private const string CLASS_NAME = "WinCanMapVX.Classes.FindGisLocationHelper";

        public static void Find(MAPVXGisViewer gis, IGeoCodingService tileUrlProvider)
        {
            using (AddressForm addressForm = new AddressForm())
            {
                while (addressForm.ShowDialog() == DialogResult.OK)
                {
                    var address = new Address()
                    {
                        Street = addressForm.tbStreet.Text,
                        HouseNumber = addressForm.tbHouseNumber.Text,
                        ZipCode = addressForm.tbZipCode.Text,
                        Town = addressForm.tbTown.Text,
                        OtherPlace = addressForm.tbOtherPlace.Text
                    };

                    ILocation location = tileUrlProvider.GetLocationByQuery(address);

                    // All four bounds must be present. A null location or any missing edge counts
                    // as no match.
                    if (location != null && 
                        location.WestLongitude.HasValue && location.SouthLatitude.HasValue && location.EastLongitude.HasValue && location.NorthLatitude.HasValue)
                    {
                        // The degree bounds are converted to radians before ExtentFromWGS maps
                        // them into the viewer's coordinate system. For example, 9° becomes about
                        // 0.157.
                        var e = new TGIS_Extent(
                            location.WestLongitude.Value*System.Math.PI / 180,
                            location.SouthLatitude.Value * System.Math.PI / 180,
                            location.EastLongitude.Value * System.Math.PI / 180,
                            location.NorthLatitude.Value * System.Math.PI / 180);
                       
                        gis.GISViewer.VisibleExtent = gis.GISViewer.CS.ExtentFromWGS(e);
                        // Setting the extent alone is not followed here by a redraw, so the whole
                        // map is invalidated explicitly.
                        gis.GISViewer.InvalidateWholeMap();
                        return;
                    }
                    else
                    {
                        MessageBox.Show(Translation.Txt(CLASS_NAME, "msgPleaseProvideMoreData", "Please provide more details"));
                    }
                }
            }
        }
    }
}
