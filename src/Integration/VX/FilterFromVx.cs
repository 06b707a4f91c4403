/*
 * Applies a WinCan VX filter to the map by first hiding every shape on the WinCan vector layers
 * and then unhiding only the shapes the VX side reports as filtered. ClearFilter undoes this by
 * unhiding all shapes on the same layers. Both passes pick layers through
 * VxLayersHandler.IsWinCanLayer and repaint the whole map when done.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using CDLAB.Core;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using static PeldeVex.MAPVXGisViewer;

namespace PeldeVex.Integration.VX
{
    public class FilterFromVx
    {
        const string CLASS_NAME = "PeldeVex.Integration.VX.FilterFromVx";
        private VxConnector _vxConnector;
        private TGIS_ViewerWnd _tatukViewer;
        public FilterFromVx(VxConnector connector, TGIS_ViewerWnd tatukViewer)
        {
            _vxConnector = connector;
            _tatukViewer = tatukViewer;
        }
        /// <summary>
        /// Declared async void, so callers cannot await it and the method returns at the first
        /// await before the filter is applied.
        /// </summary>
        public async void FilterFromWinCan()
        {
            if (!_vxConnector.IsConnected)
            {
                MessageBox.Show(MissingVXConnectionMessage); return;
            }
            // The cast assumes that HandleFeature yields a Task<FilterFromVxResult> for the
            // MapFilterFromVX feature type.
            var result = await (Task<FilterFromVxResult>)_vxConnector.HandleFeature(FeatureType.MapFilterFromVX);
            if (!result.IsFilterActive)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME,"NoDataToFilter","No data to filter. Please check if filter is active in WinCan VX."));
                return;
            }
            // Hiding everything first means any shape missing from FilteredItems stays hidden;
            // items whose ExternalItem is not a TGIS_Shape are skipped and unhide nothing.
            this.HideAll();
            foreach (IGisObject item in result.FilteredItems)
            {
                var shape = item.ExternalItem as TGIS_Shape;
                if (shape != null)
                {
                    shape.IsHidden = false;
                }
            }
            _tatukViewer.InvalidateWholeMap();
        }
        public void ClearFilter()
        {
            // Only vector layers recognised as WinCan layers are touched, so other layers keep
            // their visibility; each layer is walked over its full extent.
            foreach (TGIS_LayerVector layer in _tatukViewer.Items.Where(x=> ((x as TGIS_LayerVector) != null) && VxLayersHandler.IsWinCanLayer(x as TGIS_LayerVector)))
            {
                foreach (var item in layer.Loop(layer.Extent))
                {
                    item.IsHidden = false;
                }
            }
            _tatukViewer.InvalidateWholeMap();
        }
        private void HideAll()
        {
            foreach (TGIS_LayerVector layer in _tatukViewer.Items.Where(x => ((x as TGIS_LayerVector) != null) && VxLayersHandler.IsWinCanLayer(x as TGIS_LayerVector)))
            {
                foreach (var item in layer.Loop(layer.Extent))
                {
                    item.IsHidden = true;
                }
            }
        }
    }
}
