namespace PeldeVex.Features.Helpers
{
    using System;
    using CDLAB.Core.Logs;
    using CDLAB.WinCan;
    using TatukGIS.NDK;
    using TatukGIS.NDK.WinForms;

    /// <summary>
    /// The log helpers.
    /// </summary>
    internal static class LogHelpers
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private static ILogger _logger;

        /// <summary>
        /// Initializes static members of the <see cref="LogHelpers"/> class.
        /// </summary>
        static LogHelpers()
        {
            _logger = Logger.Get("LogHelpers", VXComponent.WinCanMapVX);
        }

        #region public methods

        /// <summary>
        /// The log layers.
        /// </summary>
        /// <param name="className">
        /// The class name.
        /// </param>
        /// <param name="methodName">
        /// The method name.
        /// </param>
        /// <param name="GISViewer">
        /// The g is viewer.
        /// </param>
        /// <param name="comment">
        /// The comment.
        /// </param>
        internal static void LogLayers(string className, string methodName, TGIS_ViewerWnd GISViewer, string comment = "")
        {
            // className and methodName are accepted but never written to the log; only the comment
            // and the layer details are.
            _logger.Info("-- layers -- " + comment);
            _logger.Info(string.Format("GisViewer CS: {0}, EPSG: {1}", GISViewer.CS.ToString(), GISViewer.CS.EPSG));
            // Only items that are TGIS_Layer are logged; other TGIS_LayerAbstract entries in the
            // viewer are skipped silently.
            foreach (TGIS_LayerAbstract item in GISViewer.Items)
            {
                var layer = item as TGIS_Layer;
                if (layer != null)
                {
                    // Visibility is tested against the viewer's current extent, so the same layer
                    // can log differently after a pan or zoom.
                    _logger.Info(string.Format("layer: {0}  CS: {1}, EPSG: {2}, visible: {3}", layer.Name, layer.CS.ToString(), layer.CS.EPSG, layer.IsVisible(GISViewer.Extent)));
                }
            }
        }

        /// <summary>
        /// The log shape.
        /// </summary>
        /// <param name="className">
        /// The class name.
        /// </param>
        /// <param name="methodName">
        /// The method name.
        /// </param>
        /// <param name="shape">
        /// The shape.
        /// </param>
        /// <param name="comment">
        /// The comment.
        /// </param>
        internal static void LogShape(string className, string methodName, TGIS_Shape shape, string comment = "")
        {
            // Every value comes from the shape itself, so a null shape throws here before anything
            // is logged.
            _logger.Info($"{comment} Label: {shape.Params.Labels.Value}, Type: {shape.GetType()}, Shape: {shape.ExportToWKT()}");
            _logger.Info($"parts: {shape.GetNumParts()}, points: {shape.GetNumPoints()}");
        }

        #endregion
    }
}
