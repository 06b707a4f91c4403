/*
 * A two-click map tool that moves DDMS link data between two assets on the current selection
 * layer. The first left click goes through SelectAsset and LoadSelectedAssetLinkData, which read
 * the asset's link-data row through LinkDataProvider and may ask the user to confirm. Only when
 * that row is kept in _selectedAssetLinkData does the next left click choose a destination. After
 * an asset-type check, DdmsTransferToCommand performs the transfer and the selection is cleared.
 * _infoText, rebuilt by PrepareInfoText whenever the selection changes, is the on-screen prompt.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Extensions;

namespace PeldeVex.Features.DDMSCleanup
{
    internal partial class DdmsTransferToActionTool : BaseActionTool
    {
        /// <summary>
        /// Uid of the source shape, or -1 when none is chosen; Draw circles it whenever it is not
        /// negative.
        /// </summary>
        private long _selectedAssetId;
        /// <summary>
        /// Non-null only after the source passed the checks in LoadSelectedAssetLinkData; OnMouseUp
        /// uses it to tell the first click from the second.
        /// </summary>
        private LinkDataRowModel _selectedAssetLinkData;
        private LinkDataProvider _dataProvider;
        private string _infoText;

        public DdmsTransferToActionTool(MAPVXGisViewer viewer, LinkDataProvider dataProvider) : base(viewer)
        {
            _selectedAssetId = -1;
            _dataProvider = dataProvider;
            PrepareInfoText();
        }

        public override void OnMouseDown(MouseEventArgs e, TGIS_Point3D position)
        {
            if (e.Button == MouseButtons.Right)
            {
                ClearSelectedData();
                _viewer.GISViewer.InvalidateTopmost();

                return;
            }
        }

        /// <summary>
        /// The first left click picks the asset to transfer from, the next one the asset on the
        /// same layer to transfer to; the transfer runs only between compatible asset types.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e, TGIS_Point3D position)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (_selectedAssetLinkData == null)
            {
                SelectAsset(e.Location);
                return;
            }

            var layer = _viewer.Selection.Layer;
            // The destination must lie within 5 pixels on the same layer as the source; clicking
            // the source itself is ignored.
            var destination = this._viewer.GISViewer.FindNearestShape(e.Location, 5, l => l == layer);
            if (destination == null || destination.Uid == _selectedAssetId)
            {
                return;
            }

            var destinationAssetRef = GetAssetKey(destination.Uid);
            var destinationLinkData = _dataProvider.GetLinkedData(destinationAssetRef);
            // When the destination has no link-data row its ASSET_TYPE is null and the type check
            // is skipped, so the transfer goes ahead.
            if (destinationLinkData.ASSET_TYPE != null && !ValidateDestinationAssetType(_selectedAssetLinkData.ASSET_TYPE, destinationLinkData.ASSET_TYPE))
            {
                MessageBox.Show($"Data of asset type {_selectedAssetLinkData.ASSET_TYPE} cannot be transferred to asset type {destinationLinkData.ASSET_TYPE}", "Selecting transfer to asset");
                return;
            }

            // The command receives both shape Uids and both DDMS references; the selection is
            // cleared after Execute returns, whatever it did.
            new DdmsTransferToCommand(layer, _selectedAssetId, destination.Uid, _selectedAssetLinkData.ASSET_REF, destinationAssetRef,
                _viewer.MainForm, _dataProvider, _dataProvider.LinkDataFolder).Execute();

            ClearSelectedData();
            this._viewer.GISViewer.InvalidateTopmost();
        }

        /// <summary>
        /// Types fall into groups that may exchange data: CU; OU with OF; SO with SB and SK; ST;
        /// and IB. For example, OF to OU passes and CU to ST fails, and any other differing pair,
        /// including one with an unlisted source type, gives false.
        /// </summary>
        private bool ValidateDestinationAssetType(string sourceType, string destinationType)
        {
            if (sourceType == destinationType) { return true; }

            var result = false;
            switch (sourceType)
            {
                case "CU":
                    result = destinationType == "CU";
                    break;
                case "OU":
                case "OF":
                    result = destinationType == "OU" || destinationType == "OF";
                    break;
                case "SO":
                case "SB":
                case "SK":
                    result = destinationType == "SO" || destinationType == "SB" || destinationType == "SK";
                    break;
                case "ST":
                    result = destinationType == "ST";
                    break;
                case "IB":
                    result = destinationType == "IB";
                    break;
            }
            return result;
        }

        private void SelectAsset(Point location)
        {
            // Nothing is chosen unless the selection layer is a DDMS or GDMS layer and a shape
            // lies within 5 pixels of the click; otherwise the id is left unchanged.
            if (_viewer.Selection.Layer != null
                && _viewer.Selection.Layer.IsDdmsOrGdmsLayer())
            {
                var nearestFeature = this._viewer.GISViewer.FindNearestShape(location, 5, layer => layer == this._viewer.Selection.Layer);
                if (nearestFeature != null)
                {
                    _selectedAssetId = nearestFeature.Uid;
                }
            }

            // Loading the link data can reject the asset and reset the id, so the prompt is
            // rebuilt only after it.
            LoadSelectedAssetLinkData();
            PrepareInfoText();

            this._viewer.GISViewer.InvalidateTopmost();
        }

        public override void Draw(TGIS_RendererAbstract renderer)
        {
            var rectangle = new Rectangle(5, 5, 400, 200);
            renderer.CanvasDrawText(rectangle, _infoText);
            // The circle is drawn whenever an id is set, whether or not link data was loaded for
            // it.
            if (_selectedAssetId >= 0)
            {
                var asset = _viewer.Selection.Layer.GetShape(_selectedAssetId);

                renderer.CanvasPen.Width = 3;
                renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
                renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;

                renderer.CanvasPen.Color = TGIS_Color.Red;
                var point = this._viewer.GISViewer.MapToScreen(asset.Centroid());
                renderer.CanvasDrawCircle(point, 10);
            }
        }

        internal void PrepareInfoText()
        {
            if (_selectedAssetLinkData == null) {
                _infoText = "Please select asset to transfer from";
                return;
            }
            
            // Missing priority or document values are replaced by explanatory text rather than
            // left blank.
            _infoText = $"DDMS Ref: {_selectedAssetLinkData.ASSET_REF}\nPriority: {_selectedAssetLinkData.PRIREGSTAT ?? "Asset is not a priority asset"}\nNo. Docs: {_selectedAssetLinkData.NUM_DOCS ?? "No documents are attached to this asset"}\nPlease select asset to transfer data to with mouse left click\nRight mouse button click to cancel";
        }

        internal void LoadSelectedAssetLinkData()
        {
            // A negative id means no shape was picked, so the selection is reset and the first
            // prompt kept.
            if (_selectedAssetId < 0)
            {
                ClearSelectedData();
                return;
            };

            var assetNumber = GetAssetKey(_selectedAssetId);
            var assetLinkData = _dataProvider.GetLinkedData(assetNumber);

            // A NUM_DOCS of null or "0" counts as no documents. An asset with neither documents
            // nor a priority status is rejected here, so at most one of the two confirmations
            // below can follow.
            if (assetLinkData.NUM_DOCS == null || assetLinkData.NUM_DOCS == "0")
            {
                if (assetLinkData.PRIREGSTAT == null)
                {
                    MessageBox.Show("Asset is not a priority asset and no documents are attached to this asset.\nOperation aborted", "Selecting transfer from asset");
                    ClearSelectedData();
                    return;
                }
            }

            if (assetLinkData.NUM_DOCS == null || assetLinkData.NUM_DOCS == "0")
            {
                if (MessageBox.Show("No documents are attached to this asset", "Selecting transfer from asset", MessageBoxButtons.OKCancel) != DialogResult.OK)
                {
                    ClearSelectedData();
                    return;
                }
            }

            if (assetLinkData.PRIREGSTAT == null)
            {
                if (MessageBox.Show("Asset is not a priority asset", "Selecting transfer from asset", MessageBoxButtons.OKCancel) != DialogResult.OK)
                {
                    ClearSelectedData();
                    return;
                }
            }

            _selectedAssetLinkData = assetLinkData;
        }

        /// <summary>
        /// The DDMS reference of a shape on the selection layer: PIPE_REFER where the layer has it,
        /// otherwise ASSET_REF.
        /// </summary>
        private string GetAssetKey(long assetId)
        {
            var layer = _viewer.Selection.Layer;
            var keyField = layer.Fields.Exists(x => x.Name == "PIPE_REFER") ? "PIPE_REFER" : "ASSET_REF";
            return layer.GetShape(assetId).GetField(keyField)?.ToString();
        }

        private void ClearSelectedData()
        {
            _selectedAssetId = -1;
            _selectedAssetLinkData = null;
            PrepareInfoText();
        }
    }
}
