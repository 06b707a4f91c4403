/*
 * Shows a catchment shape's CATID as its tooltip text, such as "CATID: 42", and returns null when
 * the shape has no CATID value.
 */
using System.Windows.Forms;
using CDLAB.Core.Logs;
using PeldeVex.Features.LayerTooltip;
using CDLAB.Core.UI;
using TatukGIS.NDK;

namespace PeldeVex.Features.DDMSCleanup
{
    public class CatchmentLayerTooltip : LayerTooltipAbstract
    {
        public CatchmentLayerTooltip(TGIS_LayerVector layer) : base(layer)
        {
        }

        protected override string GetTooltipText(TGIS_Shape shape)
        {
            object catid = shape.GetField("CATID");
            
            if (catid == null)
            {
                return null;
            }
            return string.Format("CATID: {0}", catid);
        }
    }
   
}
