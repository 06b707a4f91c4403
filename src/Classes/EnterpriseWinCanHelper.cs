/*
 * Validates a shape transfer from an enterprise layer before it starts. It reads the current
 * selection and shows a translated message box for the first check that fails. The VxConnector
 * passed to the constructor is kept for use by the transfer.
 */
using CDLAB.Core;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Logging;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Integration.VX;

namespace PeldeVex.Classes
{
    public class EnterpriseWinCanHelper
    {
        private const string CLASS_NAME = "WinCanMapVX.Classes.EnterpriseWinCanHelper";

        private VxConnector _vxConnector;
        private WinCan_Selection _selection;

        public EnterpriseWinCanHelper(VxConnector vxConnector)
        {
            _vxConnector = vxConnector;
        }

        /// <summary>
        /// The checks run in order: a layer is selected, it is not a WinCan layer, and it has at
        /// least one selected shape. It returns false at the first failure, so the user sees only
        /// one message.
        /// </summary>
        private bool CheckConditions()
        {
            var selectedEnterpriseLayer = _selection.Layer;


            if (selectedEnterpriseLayer is null)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "PleaseSelectLayerToTransfer", "Please select enterprise layer to transfer"));
                return false;
            }
            if (VxLayersHandler.IsWinCanLayer(selectedEnterpriseLayer))
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "PleaseSelectNotWinCanLayer", "Transfer feature is not available for WinCan layers"));
                return false;
            }
            if (_selection.Count == 0)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "NothingSelectedToTransfer", "Please select shapes"));
                return false;
            }
            return true;
        }
    }
}
