/*
 * Diagnostic dialog that writes the viewer's current selection or its layers to the log. The
 * selection handler first logs how many shapes are selected and then each shape in turn; the
 * layers handler logs the layers of the viewer's GISViewer.
 */
using CDLAB.Core;
using PeldeVex.Features.Helpers;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PeldeVex.Forms
{
    public partial class ServiceTools : Form
    {
        /// <summary>
        /// Context name passed with every log entry.
        /// </summary>
        private const string CLASS_NAME = "MapVX.ServiceTools";

        private MAPVXGisViewer m_MAPVXGisViewer;

        public ServiceTools(MAPVXGisViewer MAPVXGisViewer)
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_MAPVXGisViewer = MAPVXGisViewer;
        }

        private void btnLogSelectedShapes_Click(object sender, EventArgs e)
        {
            var selection = m_MAPVXGisViewer.Selection;
            clsLogging.WriteForcedMsg(clsLogging.enmMsgTypes.Stndrd, 
                CLASS_NAME, "LogSelectedShapes", $"selected shapes: {selection.SelectedShapes.Count}");
            foreach (var sh in selection.SelectedShapes)
            {
                LogHelpers.LogShape(CLASS_NAME, "LogSelectedShapes", sh, "");
            }
        }

        private void btnProjectLayers_Click(object sender, EventArgs e)
        {
            LogHelpers.LogLayers(CLASS_NAME, "ProjectLayers", m_MAPVXGisViewer.GISViewer, "");
        }
    }
}
