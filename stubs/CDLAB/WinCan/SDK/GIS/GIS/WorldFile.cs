// Stand-in for the maker's SDK (CDLAB): world files of images (six lines A, D, B, E, C, F beside the image), read and written for real.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CDLAB.WinCan.SDK.GIS.GIS
{
    public class WorldFile
    {
        /// <summary>Image extensions that can carry a world file.</summary>
        public static readonly string[] SupportedImageFileExtensions = { ".tif", ".tiff", ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }
        public double D { get; set; }
        public double E { get; set; }
        public double F { get; set; }
        public double ScaleX { get => A; set => A = value; }
        public double ScaleY { get => E; set => E = value; }
        public double TopLeftX { get => C; set => C = value; }
        public double TopLeftY { get => F; set => F = value; }
        /// <summary>Read from a world file whose pixel sizes are not zero.</summary>
        public bool IsValid => A != 0 && E != 0;

        /// <summary>The world file beside the image: extension of first and last letter plus "w" (.tif → .tfw).</summary>
        public static string GetWorldFilePath(string imagePath)
        {
            var ext = Path.GetExtension(imagePath);
            return Path.ChangeExtension(imagePath, ext.Length >= 3 ? ext.Substring(1, 1) + ext.Substring(ext.Length - 1) + "w" : "wld");
        }

        /// <summary>The image's world file; an empty (invalid) one when there is none or it does not hold six numbers.</summary>
        public static WorldFile ReadWorldData(string imagePath)
        {
            var path = GetWorldFilePath(imagePath);
            if (!File.Exists(path))
                return new WorldFile();
            var v = File.ReadAllLines(path).Where(l => l.Trim().Length > 0)
                .Select(l => double.TryParse(l.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : double.NaN).ToArray();
            if (v.Length < 6 || v.Any(double.IsNaN))
                return new WorldFile();
            return new WorldFile { A = v[0], D = v[1], B = v[2], E = v[3], C = v[4], F = v[5] };
        }

        public static void SaveWorldFile(string imagePath, WorldFile data)
        {
            File.WriteAllLines(GetWorldFilePath(imagePath), new[] { data.A, data.D, data.B, data.E, data.C, data.F }.Select(d => d.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
