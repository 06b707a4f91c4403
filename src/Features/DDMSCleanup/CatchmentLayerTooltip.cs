using System.Windows.Forms;
using TORLATIX.Core.Logs;
using PeldeVex.Features.LayerTooltip;
using PeldeVex.Features.Selection;
using ConverterTileTextureMap;
using TORLATIX.SDK.GIS.Helpers;
using TORLATIX.SDK.GIS.Layers.Vector;
using TORLATIX.WinCan.SDK.GIS.Helpers;
using TORLATIX.WinCan.SDK.GIS.Layers.Vector;
using TORLATIX.Core.UI;
using WinCanMapVX.TGIS.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Features.DDMSCleanup
{
    public class CatchmentLayerTooltip : LayerTooltipAbstract
    {
        public CatchmentLayerTooltip(TGIS_LayerVector layer) : base(layer)
        {
        }

        /// <summary>
        /// A null return means the shape shows no tooltip.
        /// </summary>
        protected override string GetTooltipText(TGIS_Shape shape)
        {
            object catid = shape.GetField("CATID");
            
            // Shapes with no CATID value get no tooltip instead of the text "CATID: " with nothing
            // after it.
            if (catid == null)
            {
                return null;
            }
            return string.Format("CATID: {0}", catid);
        }
    }
   
}
