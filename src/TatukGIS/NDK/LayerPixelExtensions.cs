/*
 * Reads, writes and deletes the world file that georeferences a pixel layer, finding it from the
 * layer's own path through WorldFile.GetWorldFilePath. SetWorldData builds a one-unit-per-pixel
 * transform, saves it through SaveWorldFile and then reopens the layer.
 */
using System.Globalization;
using System.IO;
using TatukGIS.NDK;

namespace TatukGIS.NDK
{
    public static class LayerPixelExtensions
    {
        public static void SaveWorldFile(this TGIS_LayerPixel layer, CDLAB.WinCan.SDK.GIS.GIS.WorldFile data)
        {
            // A writer opened with only a path replaces any existing world file instead of
            // appending to it.
            using (StreamWriter sw = new StreamWriter(CDLAB.WinCan.SDK.GIS.GIS.WorldFile.GetWorldFilePath(((TGIS_Layer)layer).Path)))
            {
                // Values go in the standard world-file order A, D, B, E, C, F, one per line. The
                // invariant culture keeps the decimal separator a dot on every locale.
                sw.WriteLine(data.A.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(data.D.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(data.B.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(data.E.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(data.C.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine(data.F.ToString(CultureInfo.InvariantCulture));
            }
        }
        public static void SetWorldData(this TGIS_LayerPixel layer, double x, double y)
        {
            CDLAB.WinCan.SDK.GIS.GIS.WorldFile worldData = new CDLAB.WinCan.SDK.GIS.GIS.WorldFile();
            // A = 1 and E = -1 make each pixel one map unit wide and high, with Y decreasing down
            // the rows. C and F carry the given x and y as the reference position, and B and D are
            // not set here.
            worldData.A = 1;
            worldData.E = -1;
            worldData.C = x;
            worldData.F = y;
            // The layer is reopened after the save so it reloads its placement from the file just
            // written.
            layer.SaveWorldFile(worldData);
            ((TGIS_Layer)layer).ReOpen();
        }

        public static CDLAB.WinCan.SDK.GIS.GIS.WorldFile ReadWorldFile(this TGIS_LayerPixel layer)
        {
            return CDLAB.WinCan.SDK.GIS.GIS.WorldFile.ReadWorldData(((TGIS_Layer)layer).Path);
        }
        public static void RemoveWorldFile(this TGIS_LayerPixel layer)
        {
            string path = CDLAB.WinCan.SDK.GIS.GIS.WorldFile.GetWorldFilePath(((TGIS_Layer)layer).Path);
            // Checking first makes the call do nothing for a layer that has no world file.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
