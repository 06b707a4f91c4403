/*
 * A reversible command that moves the link-data row of one asset onto another asset's DDMS
 * reference through LinkDataProvider, then offers to delete the source shape. ExecuteCommand
 * stores both previous rows before changing anything, and undo relies on them, so an undo must
 * follow a forward run.
 */
using System.Runtime.CompilerServices;

namespace PeldeVex.Features.DDMSCleanup
{
    using System.Windows.Forms;
    using PeldeVex.Features.ReversibleCommands;
    using TatukGIS.NDK;
    using PeldeVex.Features.ReversibleCommands.LayerShapeCommands;

    internal class DdmsTransferToCommand : ReversibleCommand
    {
        private readonly LinkDataProvider _dataProvider;
        private readonly string _transferToAssetRef;
        private readonly string _transferFromAssetRef;
        private readonly long _transferFromShapeId;
        private readonly long _transferToShapeId;
        private readonly string _linkDataFolder;
        /// <summary>
        /// Source document count as text, "0" when the source has none; it is used only in the
        /// confirmation message.
        /// </summary>
        private string _transferedDocuments;
        /// <summary>
        /// Rows read before the transfer; a row with a null ASSET_REF stands for a reference that
        /// had no row.
        /// </summary>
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
        /// Moves the source asset's link data to the destination: the destination row stays,
        /// takes the source's priority when it has one and the sum of both document counts, and
        /// the source row is removed. Afterwards the user may delete the source shape. Undo puts
        /// both previous rows back.
        /// </summary>
        protected override bool ExecuteCommand(bool undo)
        {
            if (undo)
            {
                // The merged row is removed first so the old rows can be added back, because
                // AddLinkedData throws when the reference still has a row.
                _dataProvider.DeleteLinkedData(_transferToAssetRef, _linkDataFolder);
                // References that had no row before the transfer are not re-created.
                if (_oldToAssetLinkData.ASSET_REF != null)
                {
                    _dataProvider.AddLinkedData(_oldToAssetLinkData, _linkDataFolder);
                }
                if (_oldFromAssetLinkData.ASSET_REF != null)
                {
                    _dataProvider.AddLinkedData(_oldFromAssetLinkData, _linkDataFolder);
                }
                return true;
            }

            // Both rows are read from the folder given to the command, not from the provider's
            // current folder.
            _oldFromAssetLinkData = _dataProvider.GetLinkedData(_transferFromAssetRef, _linkDataFolder);
            _oldToAssetLinkData = _dataProvider.GetLinkedData(_transferToAssetRef, _linkDataFolder);
            _transferedDocuments = _oldFromAssetLinkData.NUM_DOCS ?? "0";

            // Priority comes from the source first, while SUPP_REF, ASSET_TYPE and ITEM_TY_CO
            // prefer the destination. Example: source NUM_DOCS "3" and destination NUM_DOCS "2"
            // leave the provider storing "5", the sum of both.
            var destination = new LinkDataRowModel
            {
                ASSET_REF = _transferToAssetRef,
                PRIREGSTAT = _oldFromAssetLinkData.PRIREGSTAT ?? _oldToAssetLinkData.PRIREGSTAT,
                NUM_DOCS = _oldToAssetLinkData.NUM_DOCS,
                SUPP_REF = _oldToAssetLinkData.SUPP_REF ?? _oldFromAssetLinkData.SUPP_REF,
                ASSET_TYPE = _oldToAssetLinkData.ASSET_TYPE ?? _oldFromAssetLinkData.ASSET_TYPE,
                ITEM_TY_CO = _oldToAssetLinkData.ITEM_TY_CO ?? _oldFromAssetLinkData.ITEM_TY_CO
            };
            // The provider keeps the row passed second and deletes the one passed first.
            _dataProvider.TransferDocuments(_oldFromAssetLinkData, destination, _linkDataFolder);

            MessageBox.Show(_mainForm, $"{_transferedDocuments} document(s) transferred from {_transferFromAssetRef} to {_transferToAssetRef}", "Transfer documents");
            // The deletion runs as its own DeleteLayerShapeCommand, separate from this command's
            // undo.
            AskToDeleteFromShape();
            return true;
        }

        private string GetAssetFields()
        {
            if (!Layer.Fields.Exists(x => x.Name == "ASSET_REF"))
            {
                return "PIPE_REFER";
            }

            return "ASSET_REF";
        }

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
