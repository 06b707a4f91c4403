/*
 * Names three layer groups: node detail, measurement and original manhole layers.
 */
namespace PeldeVex.Forms
{
    public enum LayerVisibility
    {
        NodeDetailLayers,
        MeasurementLayers,
        OriginalManholesLayer,
    }
}
