/*
 * Sends the selected shapes of a non-WinCan layer to WinCan VX as sections or nodes, using the
 * layer's WinCan field mapping. Transfer validates the selection and caches the mapping, selection
 * and target coordinate system in fields. It then fills the form's model and shows the form
 * modally. When the user presses Transfer, the shapes are sent one by one on a background task,
 * and the model counts them. Cancel only raises a flag on the shared model, which the loop checks
 * before each shape. Once the task finishes, the form is told on the UI thread, after any error
 * has been reported.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.UI.TansferTo;
using TatukGIS.NDK;
using PeldeVex.Integration.VX;

namespace PeldeVex
{
    public partial class TransferToWinCan
    {
        /// <summary>
        /// Mapping keys for a section's start and end node. A section mapping containing both keys
        /// enables node generation on the form.
        /// </summary>
        public const string NODE_START_KEY = "nodeFromKey";
        public const string NODE_END_KEY = "nodeToKey";

        /// <summary>
        /// Scope passed to every Translation.Txt lookup in this class. The third argument of each
        /// lookup is its fallback text.
        /// </summary>
        private const string CLASS_NAME = "CDLAB.App.WinCanMapVX.Forms.TransferToWinCanForm.TransferToWinCan";

        private TransferToWinCanForm _transferForm;
        private TransferToWinCanModel _model;

        private WinCan_Selection _selection;
        private WinCan_Mapping _mapping;

        private VxConnector _vxConnector;
        private TGIS_CSCoordinateSystem _destinationCS;

        private ILogger _logger = Logger.Get<TransferToWinCan>(VXComponent.Map);

        public TransferToWinCan(VxConnector vxConnector)
        {
            _vxConnector = vxConnector;
        }

        public void Transfer(WinCan_Selection selection, TGIS_CSCoordinateSystem cs)
        {
            _selection = selection;

            // CheckConditions also sets _mapping, so it must run before the switch below reads it.
            if (!CheckConditions()) return;

            // A null target system is replaced by a newly constructed TGIS_CSCoordinateSystem, and
            // shapes are then converted to that.
            _destinationCS = cs ?? new TGIS_CSCoordinateSystem();

            _transferForm = new TransferToWinCanForm();
            _model = _transferForm.Model;
            _model.ItemsTransfered = 0;
            // The model's target count is the selection count. The loop raises ItemsTransfered
            // toward it, for example from 0 to 5 when 5 shapes are sent.
            _model.ItemsToTransfer = _selection.Count;
            _model.LayerFields = selection.Layer.GetFiledsNames();

            switch (_mapping.m_WinCanMappingType)
            {
                case WinCanMappingType.sections:
                    _model.IsSectionLayer = true;
                    if (_mapping.ContainsKey(NODE_START_KEY) && _mapping.ContainsKey(NODE_END_KEY))
                        _model.CanGenerateNodesFromSectionLayer = true;
                    break;
                case WinCanMappingType.manholes:
                    _model.IsSectionLayer = false;
                    break;
                // With any other mapping type, the method returns after the form is created but
                // before it is shown, and no handlers are attached.
                default:
                    MessageBox.Show(Translation.Txt(CLASS_NAME, "MissingMappingType", "Layer needs a Section or Manhole mapping"));
                    return;
            }

            _transferForm.PrapareControl(PrepareTransferFormCustomizations());

            if (selection.Layer.LacksZCoordinate())
                _transferForm.AddMissingZCoordinateMessage();

            // Handlers are attached before ShowDialog because that call blocks until the form
            // closes.
            _transferForm.CancelingTransfer += TransferFormOnCancelingTransfer;
            _transferForm.TransferPressed += TransferFormOnTransferPressed;

            _transferForm.ShowDialog();
        }

        private TransferToWinCanFormCustomization PrepareTransferFormCustomizations()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(TransferToWinCanForm));
            return new TransferToWinCanFormCustomization()
            {
                HeaderText = Translation.Txt(CLASS_NAME, "TransferFormHeaderText", "Transfer to WinCan"),
                OptionUpstream = Translation.Txt(CLASS_NAME, "TransferFormUpstream", "Upstream"),
                OptionDownstream = Translation.Txt(CLASS_NAME, "TransferFormDownstream", "Downstream"),
                ButtonTransfer = Translation.Txt(CLASS_NAME, "TransferFormTransfer", "Transfer"),
                ButtonCancel = Translation.Txt(CLASS_NAME, "TransferFormCancel", "Cancel"),
                ButtonTransferImage = global::WinCan.SharedResources.Resources.ButtonIcon32x32("Ok"),
                ButtonCancelImage = global::WinCan.SharedResources.Resources.ButtonIcon32x32("Cancel"),
                OptionTakeZFromField = Translation.Txt(CLASS_NAME, "TransferFormOptionTakeZFromField", "Take Z coordinate from field"),
                OptionTakeZFromShape = Translation.Txt(CLASS_NAME, "TransferFormOptionTakeZFromShape", "Take Z coordinate from shape"),
                OptionGenerateMissingNodes = Translation.Txt(CLASS_NAME, "TransferFormOptionGenerateMissingNodes", "Generate missing nodes"),
                LabelShapeDirection = Translation.Txt(CLASS_NAME, "TransferFormLabelShapeDirection", "Section points direction"),
                LableSectionsReadyForTansfer = Translation.Txt(CLASS_NAME, "TransferFormLableSectionsReadyForTansfer", "{0} sections are ready for transfer to VX"),
                LableNodesReadyForTansfer = Translation.Txt(CLASS_NAME, "TransferFormLableNodesReadyForTansfer", "{0} nodes are ready for transfer to VX"),
                LabelNoZCoordinate = Translation.Txt(CLASS_NAME, "TransferFormLabelNoZCoordinate", "Shape files doesn't contains Z coordinate"),
                LabelMarkShapeAsFixed = Translation.Txt(CLASS_NAME, "TransferFormLabelMarkShapeAsFixed", "Mark shape as fixed"),
                DialogCancelTransferTitle = Translation.Txt(CLASS_NAME, "TransferFormDialogCancelTransferTitle", "Cancel transfer to WinCan"),
                DialogCancelTransferMessage = Translation.Txt(CLASS_NAME, "TransferFormDialogCancelTransferMessage", "Transfer process to WinCan is active. Do you want to break transferring data?")
            };
        }

        /// <summary>
        /// Runs when the user presses Transfer on the form. The transfer runs on a background task,
        /// so the UI stays responsive.
        /// </summary>
        private void TransferFormOnTransferPressed(object sender, EventArgs eventArgs)
        {
            var form = (TransferToWinCanForm)sender;
            Task
                .Factory
                .StartNew(() =>
                {
                    // The layer type chosen in Transfer decides the entity type: sections, or
                    // nodes for a manhole mapping.
                    if (_model.IsSectionLayer)
                        TransferSections();
                    else
                        TransferNodes();
                })
                .ContinueWith(x =>
                {
                    // An exception thrown by any send ends the loop and faults the task. It is
                    // logged and shown here, and shapes sent before it stay sent.
                    if (x.IsFaulted)
                    {
                        _logger.Exception(x.Exception, "Error during transfer to WinCan");

                        var message = Translation.Txt(CLASS_NAME, "TransferToWinCanErrorMsg", "Error during transfer to WinCan, operation aborted\nPlease check logs for details");
                        var caption = Translation.Txt(CLASS_NAME, "TransferToWinCanErrorCaption", "Transfer to WinCan");
                        MessageBox.Show(_transferForm, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // TransferCompleted runs whether the task failed or not. The continuation uses
                    // the synchronization context captured here, which is the UI context when the
                    // event is raised on the UI thread.
                    form.TransferCompleted();
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void TransferFormOnCancelingTransfer(object sender, EventArgs eventArgs)
        {
            // Read by TransferShapes before each shape. A shape already being sent finishes first.
            _model.CancelTransfer = true;
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure shows its own message and returns
        /// false. The order is: layer present, layer not a WinCan layer, VX connected, something
        /// selected, and mapping available.
        /// </summary>
        private bool CheckConditions()
        {
            TGIS_LayerVector layer = _selection.Layer;
            if (layer == null)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "PleaseSelectLayerToTransfer", "Please select layer to transfer"));
                return false;
            }

            if (VxLayersHandler.IsWinCanLayer(layer))
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "PleaseSelectNotWinCanLayer", "Transfer feature is not available for WinCan layers"));
                return false;
            }

            if (!_vxConnector.IsConnected)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "MissingVXConnectionMessage", "Missing connection to WinCan VX"));
                return false;
            }


            if (_selection.Count == 0)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "NothingSelectedToTransfer", "Please select shapes to transfer"));
                return false;
            }

            // A UserObject that is not a MapVxLayerData, or that has no mapping, leaves _mapping
            // null and stops the transfer.
            var vxLayerData = layer.UserObject as MapVxLayerData;
            _mapping = vxLayerData?.WinCanMapping;
            if (_mapping == null)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "MissingMapping", "Layer needs a mapping"));
                return false;
            }

            return true;
        }

        private void TransferSections()
        {
            TransferShapes(CDLAB.WinCan.MQ.EntityType.Section);
        }

        private void TransferNodes()
        {
            TransferShapes(CDLAB.WinCan.MQ.EntityType.Node);
        }

        /// <summary>
        /// Sends each selected shape as a new VX object: every mapped VX field gets the value of
        /// its layer field, and the geometry goes as WKT in the destination system. Stops before
        /// the next shape once the user cancels.
        /// </summary>
        private void TransferShapes(CDLAB.WinCan.MQ.EntityType entityType)
        {
            foreach (TGIS_Shape shape in _selection.SelectedShapes)
            {
                if (_model.CancelTransfer)
                    break;

                var fields = new System.Collections.Generic.Dictionary<string, object>();
                // Each mapping entry pairs a VX field name (Key) with a layer field name (Value).
                // Entries whose layer field does not exist (FindField returns -1) are skipped. For
                // example, with an entry "NodeNo" to "ID" and an ID value of 17, the sent fields
                // hold NodeNo = 17.
                foreach (var mappedField in _mapping)
                {
                    if (_selection.Layer.FindField(mappedField.Value) != -1)
                        fields[mappedField.Key] = shape.GetField(mappedField.Value);
                }
                // Set after the mapped fields, so it overwrites a mapped entry with the same key.
                // The shape is copied into the target system before export.
                fields["OBJ_Shape_WKT"] = shape.CreateCopyCS(_destinationCS).ExportToWKT();

                _vxConnector.SendToWinCanVX(entityType, fields);
                // The count rises only after a send returns, so it counts completed sends.
                _model.ItemsTransfered++;
            }
        }
    }
}
