using System.Runtime.CompilerServices;

namespace PeldeVex.Features.DDMSCleanup
{
    using System.Windows.Forms;
    using PeldeVex.Features.ReversibleCommands;
    using TatukGIS.NDK;
    using PeldeVex.Features.ReversibleCommands.LayerShapeCommands;

    /// <summary>
    /// Reversible command that moves link data between two assets. It keeps the previous rows of
    /// both assets so they can be restored on undo.
    /// </summary>
    internal class DdmsTransferToCommand : ReversibleCommand
    {
        private readonly LinkDataProvider _dataProvider;
        private readonly string _transferToAssetRef;
        private readonly string _transferFromAssetRef;
        private readonly long _transferFromShapeId;
        private readonly long _transferToShapeId;
        private readonly string _linkDataFolder;
        private string _transferedDocuments;
        private LinkDataRowModel _oldToAssetLinkData;
        private LinkDataRowModel _oldFromAssetLinkData;

        public override string Name => "DDMS Transfer documents";

        public DdmsTransferToCommand(TGIS_LayerVector activeLayer,
            long transferFromShapeId,
            long transferToShapeId,
            string transferFromAssetRef,
            string transferToAssetRef,
            MainForm_Ribbon mainForm,
            LinkDataProvider dataProvider,
            string linkDataFolder) : base(activeLayer, mainForm)
        {
            _transferFromShapeId = transferFromShapeId;
            _transferToShapeId = transferToShapeId;
            _transferFromAssetRef = transferFromAssetRef;
            _transferToAssetRef = transferToAssetRef;
            _linkDataFolder = linkDataFolder;
            _dataProvider = dataProvider;
        }

        /// <summary>
        /// The asset key field is ASSET_REF when the layer has it; otherwise PIPE_REFER is assumed.
        /// </summary>
        private string GetAssetFields()
        {
            if (!Layer.Fields.Exists(x => x.Name == "ASSET_REF"))
            {
                return "PIPE_REFER";
            }

            return "ASSET_REF";
        }

        /// <summary>
        /// Deleting the source shape runs as its own DeleteLayerShapeCommand, apart from the
        /// transfer itself.
        /// </summary>
        private void AskToDeleteFromShape()
        {
            var result = MessageBox.Show(_mainForm, $"Do you want to delete asset {_transferFromAssetRef}?", "Delete asset", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                var command = new DeleteLayerShapeCommand(Layer.GetShape(_transferFromShapeId), _mainForm);
                command.Execute();
            }
        }
    }
}
