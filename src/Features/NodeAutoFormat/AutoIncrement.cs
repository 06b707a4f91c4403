/*
 * Numbers manholes by plain counting. It passes the configured minimum, maximum and format to
 * GetUniqueOsName with an empty prefix, and falls back to the format applied to the maximum when
 * that returns null or empty.
 */
using System;
using TatukGIS.NDK;

namespace PeldeVex.Features.NodeAutoFormat
{
    internal class AutoIncrement : AutoNumberMethodBase
    {
        private string _autonumberFormat;
        private int _autonumberMin;
        private int _autonumberMax;

        public AutoIncrement(TGIS_LayerVector nodeLayer, string autonumberFormat, int autonumberMin, int autonumberMax)
 : base(nodeLayer)
        {
            _autonumberFormat = autonumberFormat;
            _autonumberMin = autonumberMin;
            _autonumberMax = autonumberMax;
        }

        public override string SetManholeNumber()
        {
            string result = GetUniqueOsName(_autonumberMin, _autonumberMax, "", _autonumberFormat);
            if (!String.IsNullOrEmpty(result))
            {
                return result;
            }

            // For example, a format of "MH{0}" with a maximum of 999 gives "MH999".
            return String.Format(_autonumberFormat, _autonumberMax);
        }
    }

}
