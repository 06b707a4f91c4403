using CDLAB.Net.Enums;
using Infragistics.Win.UltraWinToolbars;
using System.Linq;
using System.Windows.Forms;
using PeldeVex.Classes;
using PeldeVex.Integration.VX;

namespace PeldeVex
{
    public partial class MainForm_Ribbon : Form
    {
        /// <summary>
        /// Tags the tools whose enabled state depends on a licence module or on the selection.
        /// Tools without a tag keep whatever state their own code gives them.
        /// </summary>
        private void SetTagsForRibbonItems()
        {
            var tools = tlbrManager.Tools.All.Cast<ToolBase>().ToDictionary(t => t.Key, t => t);

            // Both delete buttons are enabled by SelectionChanged, which reads their tags; deleting
            // an object needs a WinCan layer.
            UpdateToolTag(tools, "DELETE_SELECTION", new ButtonToolTag(true));
            UpdateToolTag(tools, "DELETE_OBJECT", new ButtonToolTag(true) { MatchingLayers = LayerType.WinCan });

            // Undo and redo follow the undo stack (UndoManager events).
            UpdateToolTag(tools, "UNDO", new ButtonToolTag(true, Modules.UndoRedo));
            UpdateToolTag(tools, "REDO", new ButtonToolTag(true, Modules.UndoRedo));

            // The DDMS tab is shown only with the cleanup licence. Its layer tools are enabled by
            // DdmsCleanUpMenuTool when a DDMS layer is present; linking data also needs Linked_Data.
            UpdateToolTag(tools, "DDMS_CLEANUP_ADD_HE_LAYER", new ButtonToolTag(Modules.DDMSCleanup));
            UpdateToolTag(tools, "DDMS_CLEANUP_SPLIT", new ButtonToolTag(true, Modules.DDMSCleanup));
            UpdateToolTag(tools, "DDMS_CLEANUP_TRANSFER", new ButtonToolTag(true, Modules.DDMSCleanup));
            UpdateToolTag(tools, "DDMS_VALIDATE", new ButtonToolTag(true, Modules.DDMSCleanup));
            UpdateToolTag(tools, "DDMS_CLEANUP_EXPORT", new ButtonToolTag(true, Modules.DDMSCleanup));
            UpdateToolTag(tools, "DDMS_LINK_DATA", ButtonToolTag.CreateAllModluesRequired(true, LayerType.NotDefined, Modules.DDMSCleanup, Modules.Linked_Data));

            UpdateToolTag(tools, "PRILAVEX_EXPORT_DIALOG", new ButtonToolTag(Modules.WinCanRCParser));
            UpdateToolTag(tools, "TILES", new ButtonToolTag(Modules.MapTiles));
        }
    }
}
