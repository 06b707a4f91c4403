/*
 * Provides hover text for a DDMS layer from its link data: the constructor picks the layer's
 * reference field, and GetTooltipText looks that reference up through LinkDataProvider.
 */
namespace PeldeVex.Features.DDMSCleanup
{
    using TatukGIS.NDK;
    using PeldeVex.Features.LayerTooltip;

    internal class DdmsTransferToLayerTooltip : LayerTooltipAbstract
    {
        private string _assetKeyField;
        private LinkDataProvider _dataProvider;

        internal DdmsTransferToLayerTooltip(TGIS_LayerVector layer, LinkDataProvider dataProvider) : base(layer)
        {
            _dataProvider = dataProvider;

            // PIPE_REFER wins when both fields exist; a layer with neither cannot get this
            // tooltip, because the constructor throws.
            if (layer.Fields.Exists(x => x.Name == "PIPE_REFER"))
            {
                _assetKeyField = "PIPE_REFER";
            }
            else if (layer.Fields.Exists(x => x.Name == "ASSET_REF"))
            {
                _assetKeyField = "ASSET_REF";

            }
            else
            {
                throw new System.Exception("This is not valid DDMS layer");
            }
        }

        /// <summary>
        /// Shows the asset's DDMS reference with its priority status and document count from the
        /// link data; no tooltip without link data.
        /// </summary>
        protected override string GetTooltipText(TGIS_Shape shape)
        {
            var linkData = _dataProvider.GetLinkedData(shape.GetField(_assetKeyField)?.ToString());
            // Also covers a provider without a link-data folder, which returns null.
            if (linkData?.ASSET_REF == null)
            {
                return null;
            }
            return $"DDMS Ref: {linkData.ASSET_REF}  Priority: {linkData.PRIREGSTAT ?? "-"}  No. Docs: {linkData.NUM_DOCS ?? "0"}";
        }
    }
}
