/*
 * Builds one group layer for a rehab variant and creates line and point sub-layers under it on
 * demand, one per job position, caching each by name so later calls return the same layer. Every
 * new sub-layer takes its coordinate system from the supplied function and its fields from the
 * supplied action, and is linked to the group and added to the viewer.
 */
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using TatukGIS.RTL;

namespace PeldeVex.Integration.VX
{
    internal class RemediationLayer
    {
        /// <summary>
        /// Created and added to the viewer in the constructor, before any sub-layer, which
        /// FinalizeLayerCreation relies on when it attaches sub-layers.
        /// </summary>
        public TGIS_LayerVector GroupLayer;

        private readonly TGIS_ViewerWnd _tatukViewer;

        private readonly Func<TGIS_CSCoordinateSystem> _getCoordinateSystemFunction;
        private readonly Action<TGIS_LayerVector, List<ShapeFieldDefinition>> _setFieldsAction;
        private readonly List<ShapeFieldDefinition> _shapeFields;

        /// <summary>
        /// Keyed by layer Name; the "_L_" and "_P_" parts keep line and point layers for the same
        /// position apart.
        /// </summary>
        private Dictionary<string, TGIS_LayerVector> _remediationLayers { get; }

        public RemediationLayer(string rehabVariant, TGIS_ViewerWnd tatukViewer, Func<TGIS_CSCoordinateSystem> getCoordinateSystemFunction, Action<TGIS_LayerVector, List<ShapeFieldDefinition>> setFieldsAction, List<ShapeFieldDefinition> shapeFields)
        {
            _tatukViewer = tatukViewer;
            _getCoordinateSystemFunction = getCoordinateSystemFunction;
            _setFieldsAction = setFieldsAction;
            _shapeFields = shapeFields;
            _remediationLayers = new Dictionary<string, TGIS_LayerVector>();

            PrepareGroupLayer(rehabVariant);
        }

        private void PrepareGroupLayer(string rehabVariant)
        {
            // The name comes only from the variant, so two instances built for the same variant
            // give their groups the same name.
            GroupLayer = new TGIS_LayerVector
            {
                Name = $"WinCan_Remediations_{rehabVariant}",
                Caption = rehabVariant,
                CS = _getCoordinateSystemFunction(),
                SubLayers = new TObjectList<TGIS_LayerAbstract>(),
                Collapsed = false
            };

            _tatukViewer.Add(GroupLayer);
        }

        public TGIS_LayerVector GetLineRemediationLayer(JobPosition jobPosition)
        {
            // Positions that share prefix, variants and Text1 share one layer, and the layer keeps
            // the color of the first position that created it.
            var layerName = $"{WinCan_Settings.WinCanLayerPrefix}_L_{jobPosition.RehabVariants}_{jobPosition.Text1}";

            if (_remediationLayers.TryGetValue(layerName, out TGIS_LayerVector layer))
            {
                return layer;
            }

            layer = new TGIS_LayerVector
            {
                Name = layerName,
                Caption = jobPosition.Text1,
                ZOrder = 500
            };

            layer.Params.Line.Width = -4;
            // A missing color becomes 0, and Color.FromArgb(0) is fully transparent black.
            layer.Params.Line.Color = Color.FromArgb(jobPosition.Color.GetValueOrDefault()).ToTatukColor();
            layer.Params.Line.OutlineWidth = -4;
            layer.Params.Line.ShowLegend = true;

            FinalizeLayerCreation(layer);

            return layer;
        }

        public TGIS_LayerVector GetPointRemediationLayer(JobPosition jobPosition)
        {
            var layerName = $"{WinCan_Settings.WinCanLayerPrefix}_P_{jobPosition.RehabVariants}_{jobPosition.Text1}";

            if (_remediationLayers.TryGetValue(layerName, out TGIS_LayerVector layer))
            {
                return layer;
            }

            layer = new TGIS_LayerVector
            {
                Name = layerName,
                Caption = jobPosition.Text1,
                ZOrder = 400
            };

            layer.Params.Marker.Style = TGIS_MarkerStyle.Circle;
            layer.Params.Marker.Size = -12;
            layer.Params.Marker.OutlineWidth = -1;
            layer.Params.Marker.ShowLegend = true;
            FinalizeLayerCreation(layer);

            return layer;
        }

        private void FinalizeLayerCreation(TGIS_LayerVector layer)
        {
            // The coordinate system is fetched anew for each layer, so each layer gets the value
            // current when it is created.
            layer.CS = _getCoordinateSystemFunction();


            _setFieldsAction(layer, _shapeFields);

            // The parent link is set both ways before the layer is added to the viewer, and the
            // cache entry is written last.
            GroupLayer.SubLayers.Add(layer);
            layer.ParentLayer = GroupLayer;
            layer.Viewer = GroupLayer.Viewer;
            _tatukViewer.Add(layer);
            _remediationLayers[layer.Name] = layer;
        }
    }
}
