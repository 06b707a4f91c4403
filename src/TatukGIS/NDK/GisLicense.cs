/*
 * Passes a fixed license key to the TatukGIS license manager.
 */
namespace TatukGIS.NDK
{
    internal class GisLicense
    {
        public static void Initialize()
        {
            TGIS_LicenseManager.SetLicense(
                   "YOUR_TATUKGIS_LICENSE_KEY");
        }
    }
}
