/*
 * Holds the auto-numbering settings for a node layer and turns them into the matching numbering
 * method object.
 */
using TatukGIS.NDK;

namespace PeldeVex.Features.NodeAutoFormat
{
    class NodeAutoNumberConfig
    {
        private const string OS_MANHOLE_KEY = "osmanhole";
        private const string IRISH_GRID_KEY = "irish_grid";
        private const string AUTO_INCREMENT_Key = "autoincrement";

        public TGIS_LayerVector NodeLayer;

        public string AutonumberFormat;
        public string AutonumberMethodName;
        public string CounterFormat;

        /// <summary>
        /// Default range for auto-increment numbering. These two fields are passed only to
        /// AutoIncrement.
        /// </summary>
        public int AutonumberMin = 0;
        public int AutonumberMax = 1000000;

        public double PositionX;
        public double PositionY;

        /// <summary>
        /// Returns null when no layer or format is set, or when AutonumberMethodName matches none
        /// of the three keys exactly. The string switch is case-sensitive, and a null name falls to
        /// the default case. The two grid-based methods receive the counter format and position,
        /// while auto-increment receives the min and max range instead.
        /// </summary>
        public AutoNumberMethodBase GetAutoNumberMethod()
        {
            if (NodeLayer == null || string.IsNullOrEmpty(AutonumberFormat))
            {
                return null;
            }
            switch (AutonumberMethodName)
            {
                case OS_MANHOLE_KEY:
                    return new OsManhole(NodeLayer, AutonumberFormat, CounterFormat, PositionX, PositionY);
                case IRISH_GRID_KEY:
                    return new IrishGrid(NodeLayer, AutonumberFormat, CounterFormat, PositionX, PositionY);
                case AUTO_INCREMENT_Key:
                    return new AutoIncrement(NodeLayer, AutonumberFormat, AutonumberMin, AutonumberMax);
                default:
                    return null;
            }
        }
    }
}
