/*
 * Plain data holder with no logic: change and read-only flags, a tooltip tool and a WinCan_Mapping
 * object.
 */
using CDLAB.WinCan.SDK.GIS;

namespace PeldeVex
{
	public class MapVxLayerData
	{
		public bool HasChanges { get; set; } = false;

		public bool ReadOnly { get; set; }

		public PeldeVex.Features.LayerTooltip.LayerTooltipAbstract LayerTooltipTool
		{
			get; set;
		}

		public WinCan_Mapping WinCanMapping
		{
			get;set;
		}



	}
}
