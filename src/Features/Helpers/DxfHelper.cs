/*
 * Converts the unit declared in a DXF file's header into a factor that turns its coordinates into
 * meters, falling back to 1.0 for other files or unknown units. GetDxfFileUnitScaleFactor filters
 * by extension, ReadDxfFileUnitScaleFactor maps the code through the table, and
 * ReadDxfFileUnitCode scans the text.
 */
using CDLAB.Core;
using CDLAB.TatukWrapper;
using System;
using System.Collections.Generic;
using System.IO;
using TatukGIS.NDK;

namespace PeldeVex.Features.Helpers
{
    public static class DxfHelper
    {
        private const string units = "$INSUNITS";
        private const string unitsGroup = "70";

        /// <summary>
        /// Factors are meters per unit: a file in Feet gets 0.3048, so 100 units become 30.48 m.
        /// </summary>
        private static Dictionary<DxfUnit, double> unitScaleFactors = new Dictionary<DxfUnit, double>()
        {
            { DxfUnit.UnitLess, 1.0 },
            { DxfUnit.Inches, 0.0254 },
            { DxfUnit.Feet, 0.3048 },
            { DxfUnit.Miles, 1609.344 },
            { DxfUnit.Milimeters, 0.001 },
            { DxfUnit.Centimeters, 0.01 },
            { DxfUnit.Meters, 1.0 }
        };

        /// <summary>
        /// Non-DXF files get 1.0; the extension check ignores case.
        /// </summary>
        public static double GetDxfFileUnitScaleFactor(FileInfo file)
        {
            if (!string.Equals(file.Extension, ".dxf", StringComparison.OrdinalIgnoreCase))
                return 1.0;

            return ReadDxfFileUnitScaleFactor(file.FullName);
        }

        private static double ReadDxfFileUnitScaleFactor(string path)
        {
            var unit = (DxfUnit)ReadDxfFileUnitCode(path);
            double scaleFactor;

            if (unitScaleFactors.TryGetValue(unit, out scaleFactor))
                return scaleFactor;

            // Unit codes with no table entry also scale by 1.0.
            return 1.0;
        }

        private static int ReadDxfFileUnitCode(string path)
        {
            using (var sr = new StreamReader(path))
            {
                int unitCode = 0;

                string line;

                while ((line = sr.ReadLine()) != null)
                {
                    // The variable line is followed by a group code line and then the value line;
                    // if the group line lacks 70, scanning resumes after it.
                    if (line.Contains(units))
                    {
                        line = sr.ReadLine();
                        if (line?.Contains(unitsGroup) == true)
                        {
                            // TryParse leaves 0 on a bad or missing value line, and 0 is also
                            // returned when the variable never appears.
                            int.TryParse(sr.ReadLine(), out unitCode);
                            break;
                        }
                    }
                }

                return unitCode;
            }
        }
    }
}
