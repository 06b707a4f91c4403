using System.IO;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Win.UltraWinToolbars;

namespace PeldeVex.Forms.RibbonBar
{
    /// <summary>
    /// Per-user ribbon customization: which tools are shown. The state is kept in
    /// RibbonCustomization\&lt;FileName&gt; under the settings folder as
    /// &lt;RibbonCustomization&gt;&lt;Tool Key="..." Visible="false" /&gt;...; a missing file
    /// leaves the ribbon as it is.
    /// </summary>
    public class MapRibbonBarCustomization
    {
        private const string FOLDER_NAME = "RibbonCustomization";
        private readonly bool _isViewerMode;
        private readonly UltraToolbarsManager _toolbarsManager;

        public MapRibbonBarCustomization(bool isViewerMode, UltraToolbarsManager toolbarsManager)
        {
            _isViewerMode = isViewerMode;
            _toolbarsManager = toolbarsManager;
        }

        /// <summary>
        /// File name of the user's customization, e.g. "operator.xml".
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// True when the user may show and hide tools; only then is the state saved.
        /// </summary>
        public bool RibbonAllowShowHide { get; set; }

        private string FilePath => Path.Combine(WinCan_Settings.SettingsDirectoryPath, FOLDER_NAME, FileName);

        /// <summary>
        /// Applies the saved visibility to the tools that exist; unknown keys are skipped.
        /// </summary>
        public void UpdateRibbonCustomization()
        {
            if (!File.Exists(FilePath))
                return;

            foreach (var tool in XDocument.Load(FilePath).Root.Elements("Tool"))
            {
                var key = (string)tool.Attribute("Key");
                if (key != null && _toolbarsManager.Tools.Exists(key))
                    _toolbarsManager.Tools[key].SharedProps.Visible = (bool?)tool.Attribute("Visible") ?? true;
            }
        }

        /// <summary>
        /// Saves the current visibility of all tools for the user. In the VX viewer mode the
        /// saved customization is only read.
        /// </summary>
        public void TerminateRibbonCustomization()
        {
            if (!RibbonAllowShowHide || _isViewerMode)
                return;

            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            new XElement("RibbonCustomization",
                _toolbarsManager.Tools.All.Cast<ToolBase>().Select(t =>
                    new XElement("Tool", new XAttribute("Key", t.Key), new XAttribute("Visible", t.SharedProps.Visible))))
                .Save(FilePath);
        }
    }
}
