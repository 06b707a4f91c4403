using System.Collections.Generic;

using System.Runtime.CompilerServices;
using System.Windows.Forms;

using PeldeVex.Extensions;

using TatukGIS.NDK;
using PeldeVex.Features.ReversibleCommands;

using PeldeVex.Features.Layers;

namespace PeldeVex.Features.DDMSCleanup
{
    /// <summary>
    /// Reversible command that splits the drainage system at the base node by moving the chosen
    /// pipe sections.
    /// </summary>
    internal class DdmsSplitDrainageSystemsCommand : ReversibleCommand
    {
        private readonly TGIS_LayerVector _pipesLayer;
        private readonly long _baseNodeId;
        private readonly List<long> _splitSectionsIds;
        private TGIS_Shape _ghostNode;

        public override string Name => "DDMS Split Drainage Systems";

        public DdmsSplitDrainageSystemsCommand(TGIS_Shape baseNode, TGIS_LayerVector pipesLayer, List<long> splitSectionsIds, MainForm_Ribbon mainForm) : base(baseNode.Layer, mainForm)
        {
            // Only the node's Uid is kept, so the command looks the node up again by id instead of
            // keeping the shape object.
            _baseNodeId = baseNode.Uid;
            _pipesLayer = pipesLayer;
            _splitSectionsIds = splitSectionsIds;
        }

        private void Refresh()
        {
            _mainForm.MAPVXGisViewer.Update();
            // The layer's data panel refreshes only when a LayerDataControl is attached through
            // TagPointer.
            if (Layer.TagPointer != null)
            {
                ((ShapeData.LayerDataControl)Layer.TagPointer).ShowData();
            }
        }
    }
}
