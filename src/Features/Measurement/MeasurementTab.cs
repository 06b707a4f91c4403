using CDLAB.Net.Enums;
using Infragistics.Win.UltraWinToolbars;
using PeldeVex.Classes;

namespace PeldeVex.Features.Measurement
{
    internal static class MeasurementTab
    {
        /// <summary>
        /// Enables or disables measurement ribbon tab visibility according to licensing.
        /// </summary>
        /// <param name="tlbrManager">Toolbar manager containing tabs to update.</param>
        public static void UpdateTabVisibility(UltraToolbarsManager tlbrManager)
        {
            // A null manager is ignored, leaving tabs as they are.
            if (tlbrManager == null) return;

            // Iterate ribbon tabs and update visibility per tab key.
            foreach (RibbonTab ribbonTab in tlbrManager.Ribbon.Tabs)
            {
                // Only the HatagAnalysis tab is affected; all other tabs keep their visibility.
                if (ribbonTab.Key == Modules.HatagAnalysis.ToString())
                {
                    ribbonTab.Visible = WinCan_MapLicence.HaveLiceseFor(Modules.HatagAnalysis);
                }
            }
        }
    }
}
