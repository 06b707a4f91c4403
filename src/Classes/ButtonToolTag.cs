/*
 * A toolbar button tag that carries license requirements, an optional layer-type filter and a
 * custom-handling flag on top of VxComplexButtonTag. The constructors turn Modules values into
 * integer license slots. The static factories wrap one composite tag, joined by Or for
 * subscription tiers or by And when every listed module is needed. EnabledByLicense passes
 * WinCan_MapLicence.HaveLiceseFor to the base CheckLicense.
 */
using CDLAB.Core.UI;
using CDLAB.Net.Enums;
using System.Linq;
using PeldeVex.Integration.VX;

namespace PeldeVex.Classes
{
    public class ButtonToolTag : VxComplexButtonTag
    {
        /// <summary>
        /// The order is significant: GetSubscriptionTag accepts the requested module and every
        /// module listed after it.
        /// </summary>
        private static readonly Modules[] subscriptions = new Modules[] { Modules.MAP_VIEWER_Demo, Modules.MAP_VIEWER, Modules.WINCAN_MAP_PRO };
        public ButtonToolTag()
        { 
        }

        public ButtonToolTag(LayerType layerType, params Modules[] licenseSlots) : this(licenseSlots)
        {
            MatchingLayers = layerType;
        }

        /// <summary>
        /// An explicit null argument to the params array skips adding slots.
        /// </summary>
        public ButtonToolTag(params Modules[] licenseSlots) 
        {
            if (licenseSlots!=null)
                AddLicenseSlots(licenseSlots.Select(x=>(int)x));
        }

        public ButtonToolTag(bool customHandling, params Modules[] licenseSlots) : this(licenseSlots)
        {
            CustomHandling = customHandling;
        }

        public ButtonToolTag(VxComplexButtonTag[] tags, bool enableOnlyWithProject, LogicalJoin logicalJoin) : base(tags, enableOnlyWithProject, logicalJoin)
        {
        }

        public static ButtonToolTag GetSubscriptionTag(Modules minimumSubscriptionRequired)
        {            
            // SkipWhile drops the entries before the requested module. For MAP_VIEWER the tag
            // accepts MAP_VIEWER or WINCAN_MAP_PRO. A module missing from the array leaves an
            // empty Or list.
            var tag = VxButtonTagBuilder.Or(subscriptions.SkipWhile(x=>x!=minimumSubscriptionRequired).Cast<int>().ToArray());

            return new ButtonToolTag(new[] { tag },false, LogicalJoin.Or);
        }

        public static ButtonToolTag CreateAllModluesRequired(bool customHandling, LayerType layerType,params Modules[] modules)
        {
            var tag = VxButtonTagBuilder.And(modules.Cast<int>().ToArray());
            return new ButtonToolTag(new[] { tag },false, LogicalJoin.And) { CustomHandling = customHandling, MatchingLayers = layerType };
        }

        public LayerType MatchingLayers { get; set; }
        public bool EnabledByLicense => CheckLicense(WinCan_MapLicence.HaveLiceseFor);
    }
}
