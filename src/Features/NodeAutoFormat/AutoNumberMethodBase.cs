/*
 * Base for the node auto-numbering methods. Each subclass returns a number through
 * SetManholeNumber, and GetUniqueOsName gives them a shared search for the first number not yet
 * used as an OBJ_Key in the node layer.
 */
using TatukGIS.NDK;

namespace PeldeVex.Features.NodeAutoFormat
{
    abstract class AutoNumberMethodBase
    {
        TGIS_LayerVector _nodeLayer;
        public abstract string SetManholeNumber();

        public AutoNumberMethodBase(TGIS_LayerVector nodeLayer)
        {
            _nodeLayer = nodeLayer;
        }

        /// <summary>
        /// Tries each i from minAutonumber up to maxAutonumber - 1, appending i, formatted with
        /// autoNumberFormat, to osname. It returns the first candidate that no shape in the layer
        /// has as its OBJ_Key, or an empty string when every candidate is taken. Single quotes are
        /// doubled so the key stays a valid quoted literal in the layer filter.
        /// </summary>
        protected string GetUniqueOsName(int minAutonumber, int maxAutonumber, string osname, string autoNumberFormat)
        {
            string retOsname = "";
            TGIS_Shape shp = null;
            TGIS_LayerVectorEnumerator e;
            NodeAutoNumberMethodFormatting formatter = new NodeAutoNumberMethodFormatting();
            for (int i = minAutonumber; i < maxAutonumber; i++)
            {
                shp = null;
                e = _nodeLayer.Loop(TGIS_Utils.GisWholeWorld(), "OBJ_Key = '" + (osname + string.Format(formatter, autoNumberFormat, i)).Replace("'", "''") + "'").GetEnumerator();
                while (e.MoveNext())
                {
                    shp = e.GetCurrent();
                }
                if (shp == null)
                {
                    retOsname = osname + string.Format(formatter, autoNumberFormat, i);
                    break;
                }
            }
            return retOsname;
        }
    }
}
