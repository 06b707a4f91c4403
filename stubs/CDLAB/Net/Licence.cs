// Stand-in for the maker's SDK (CDLAB): client of the licence server. There is no server here, so every key is refused: no key reaches Free mode and no module or feature is granted.
using System;
using System.Collections.Generic;
using System.Linq;
using CDLAB.Net.Enums;

namespace CDLAB.Net
{
    public enum LicMode
    {
        Invalid,
        Free
    }

    public enum LicResult
    {
        False,
        True
    }

    public class Net
    {
        public Net(string key, bool online, string productName)
        {
            KeyMode = LicMode.Invalid;
        }

        public static string DocumentsRootPath { get; set; } = CDLAB.Core.VXRootPathsProvider.DocumentsRootPath;

        public LicMode KeyMode { get; }

        public LicResult? CheckModule(Modules module) => LicResult.False;

        public LicResult? CheckFeature(int feature) => LicResult.False;

        public bool CheckProductName(string productName) => false;
    }
}

namespace CDLAB.Net.Enums
{
    public enum Modules
    {
        Advanced = 1, DDMSCleanup, Entry, ExecuteRibbonAdvancedCustomization, Expert, GisWorkFlow, Linked_Data,
        MapInspectionDirectionChange, S3DMap, VX, Webserver, WinCanRCParser, DDMS_12408_CleanUp, HatagAnalysis,
        MAP_VIEWER, MAP_VIEWER_Demo, MapTiles, UndoRedo, WINCAN_MAP_PRO, WincanAddinManage_Extend
    }

    public enum LogicalJoin
    {
        And,
        Or
    }

    /// Tag of a ribbon tool naming the licence slots (module numbers) it needs, alone or joined with other tags.
    public class VxComplexButtonTag
    {
        private readonly List<int> licenseSlots = new List<int>();
        private readonly VxComplexButtonTag[] tags;
        private readonly LogicalJoin logicalJoin;

        public VxComplexButtonTag()
        {
        }

        public VxComplexButtonTag(VxComplexButtonTag[] tags, bool enableOnlyWithProject, LogicalJoin logicalJoin)
        {
            this.tags = tags;
            this.logicalJoin = logicalJoin;
            EnableOnlyWithProject = enableOnlyWithProject;
        }

        public bool CustomHandling { get; set; }

        public bool EnableOnlyWithProject { get; }

        public bool LicenseSlotRequired => licenseSlots.Count > 0 || (tags != null && tags.Any(t => t.LicenseSlotRequired));

        public void AddLicenseSlots(IEnumerable<int> slots) => licenseSlots.AddRange(slots);

        public bool CheckLicense(Func<int, bool> hasLicenseFor)
        {
            if (tags != null && tags.Length > 0)
            {
                return logicalJoin == LogicalJoin.And ? tags.All(t => t.CheckLicense(hasLicenseFor)) : tags.Any(t => t.CheckLicense(hasLicenseFor));
            }

            if (licenseSlots.Count == 0)
            {
                return true;
            }

            return logicalJoin == LogicalJoin.And ? licenseSlots.All(hasLicenseFor) : licenseSlots.Any(hasLicenseFor);
        }

        internal static VxComplexButtonTag FromSlots(int[] slots, LogicalJoin join)
        {
            var tag = new VxComplexButtonTag(null, false, join);
            tag.AddLicenseSlots(slots);
            return tag;
        }
    }

    public static class VxButtonTagBuilder
    {
        public static VxComplexButtonTag And(params int[] slots) => VxComplexButtonTag.FromSlots(slots, LogicalJoin.And);

        public static VxComplexButtonTag Or(params int[] slots) => VxComplexButtonTag.FromSlots(slots, LogicalJoin.Or);
    }
}
