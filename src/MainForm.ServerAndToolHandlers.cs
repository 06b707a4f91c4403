/*
 * Handles the main form's toolbar and menu commands and hosts a named-pipe message server. Most
 * handlers either set the viewer's m_ExtendedMode or forward to a viewer method. Pane toggles show
 * or close docked panes through ultraDockManager1. startWincanServer picks a pipe name not yet
 * listed under \\.\pipe\, replaces any running server and subscribes HandleWinCanMessage. Incoming
 * messages are marshalled to the UI thread, then handed to WinCan_Xml.ParseXML as a UTF-8 stream.
 * Closing the form stops and detaches the server and disconnects the viewer's message client if it
 * is running.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinStatusBar;
using PeldeVex.Features.ShapeData;




namespace PeldeVex
{
    public partial class MainForm : Form
    {        
        /// <summary>
        /// Rotate
        /// </summary>
        private void RotateClick(object sender, EventArgs e)
        {
            m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gis3Drotate;
        }


        #region WinCanServer

        /// <summary>
        /// Stops the server and unsubscribes HandleWinCanMessage while the form is going away; the
        /// viewer's client is disconnected only while its m_Running flag is true.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_Server != null)
            {
                m_Server.Stop();
                m_Server.NewClientMessage -= HandleWinCanMessage;
            }
            if (m_MAPVXGISViewer.m_WinCanMsgClient.m_Running) {
                m_MAPVXGISViewer.m_WinCanMsgClient.disconnect();
            }
        }

        private void startWincanServerClick(object sender, EventArgs e)
        {
            startWincanServer();
        }

        /// <summary>
        /// Assumes m_Server is non-null, which startWincanServer checks before calling; the
        /// unsubscription pairs with the subscription made there, and m_Server keeps the stopped
        /// instance.
        /// </summary>
        public void stopWincanServer()
        {
                m_Server.Stop();

                m_Server.NewClientMessage -= HandleWinCanMessage;
        }

        //With _InterProcessServer
        public string startWincanServer()
        {
            // Each entry is a full pipe path, so the loop below reduces it to the bare name before
            // the comparisons.
            string[] pipes = Directory.GetFiles(@"\\.\pipe\");
            string serverName = "WINCAN_VX_MESSAGE_SERVER";
            bool alreadyExists = false;
            int serverCount = 0;

            for (int i = 0; i < pipes.Count(); i++)
            {
                pipes[i] = Path.GetFileName(pipes[i]);
            }

            // Example: if WINCAN_VX_MESSAGE_SERVER and WINCAN_VX_MESSAGE_SERVER1 both exist, the
            // while loop tries suffix 1, finds it taken, and settles on WINCAN_VX_MESSAGE_SERVER2;
            // matching is exact, case-sensitive string equality.
            string newServerName = serverName;

            for (int i = 0; i < pipes.Count(); i++)
            {
                if (pipes[i] == newServerName)
                {
                    alreadyExists = true;
                }
            }

            // Each pass tries the next numeric suffix and rescans the whole list, ending at the
            // first unused name; names are checked only against the snapshot taken above.
            while(alreadyExists) {                
                serverCount++;
                newServerName = serverName + serverCount.ToString();
                alreadyExists = false;
                for (int i = 0; i < pipes.Count(); i++)
                {
                    if (pipes[i] == newServerName)
                    {
                        alreadyExists = true;
                    }
                }
            }



            // An earlier server is stopped and its handler detached before the replacement is
            // created, so the old instance stays subscribed to HandleWinCanMessage no longer.
            if (m_Server != null)
            {
                stopWincanServer();
            }

            m_Server = new WinCan_InterprocessServer(newServerName);
            m_Server.NewClientMessage += new WinCan_InterprocessServer.NewMessageHandler(HandleWinCanMessage);

            m_Server.Run();

            // The chosen name is returned to callers; startWincanServerClick ignores it.
            return newServerName;
        }


        private delegate void ProcessMsgCallback(string message);


        /// <summary>
        /// If called off the UI thread, Invoke blocks the caller until the UI thread has run this
        /// same method with the same message, which then takes the else branch; DoEvents pumps
        /// pending window messages after each processed message.
        /// </summary>
        private void HandleWinCanMessage(string message)
        {
            if (this.InvokeRequired)
            {
                ProcessMsgCallback d = new ProcessMsgCallback(HandleWinCanMessage);
                this.Invoke(d, new object[] { message });
            }
            else
            {
                ProcessWinCanMessage(message);
                Application.DoEvents();
            }
        }

        private void ProcessWinCanMessage(string message)
        {
            // A new WinCan_Xml is built for every message, bound to the current viewer, and the
            // text is encoded as UTF-8 bytes so ParseXML can read it from a stream together with
            // networkControl1.
            MemoryStream mStrm = new MemoryStream(Encoding.UTF8.GetBytes(message));

            WinCan_Xml xmlIface = new WinCan_Xml(m_MAPVXGISViewer);
            xmlIface.ParseXML(mStrm, networkControl1);
        }

        #endregion WinCanServer

        private void ultraDockManager1_PaneHidden(object sender, PaneHiddenEventArgs e)
        {
            // Acts only when the hidden pane is actually closed and hosts a LayerDataControl; it
            // clears that layer's TagPointer and disposes the pane, while other hidden panes are
            // left alone.
            if (((ControlPaneEventArgs)e).Pane.Closed)
                if (((ControlPaneEventArgs)e).Pane.Control is LayerDataControl)
                {
                    ((TGIS_LayerAbstract)((LayerDataControl)((ControlPaneEventArgs)e).Pane.Control).m_DataLayer).TagPointer = null;
                    ((ControlPaneEventArgs)e).Pane.Dispose();
                };
        }

        private void legendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The legend, network, output-extent and mini-map handlers share one toggle: close the
            // pane if its control is visible, otherwise show it.
            if (GISLegend.Visible)
            {
                ultraDockManager1.PaneFromControl(GISLegend).Close();
            }
            else
            {
                ultraDockManager1.PaneFromControl(GISLegend).Show();
            }
        }

        private void findSectionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Forms.FindSectionsForm form = new Forms.FindSectionsForm(m_MAPVXGISViewer);
            form.Show();

        }

        private void tbExperimental_Click(object sender, EventArgs e)
        {
        }

        private void menuExportDXF_Click(object sender, EventArgs e)
        {
            m_MAPVXGISViewer.gis_ExportDXF();
        }

        private void tbWinCanNetwork_Click(object sender, EventArgs e)
        {
            if (!networkControl1.Visible)
            {
                // When it is shown, the pane is also made the selected tab so it comes to the
                // front of its group.
                DockableControlPane netPane = ultraDockManager1.PaneFromControl(networkControl1);
                netPane.Show();
                netPane.IsSelectedTab = true;
            }
            else
            {
                ultraDockManager1.PaneFromControl(networkControl1).Close();
            }
        }

        private void tsOutputExtent_Click(object sender, EventArgs e)
        {
            if (!outputExtentControl1.Visible)
            {
                DockableControlPane opPane = ultraDockManager1.PaneFromControl(outputExtentControl1);
                opPane.Show();
                opPane.IsSelectedTab = true;
                // Opening this pane also switches the viewer to output-extent drawing; closing it
                // leaves the current mode unchanged.
                m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisDrawOutputExtent;
            }
            else
            {
                ultraDockManager1.PaneFromControl((outputExtentControl1)).Close();
            }
        }

        private void timer1_Tick_1(object sender, EventArgs e)
        {
            // Clears TopMost and stops the timer, so each start of timer1 acts once.
            TopMost = false;
            timer1.Stop();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            GISViewer.PrintClipboard();
        }


        private void tsSetWincanPosition_Click(object sender, EventArgs e)
        {
            m_MAPVXGISViewer.SetWinCanPosition();
        }

        private void attributeMappingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_MAPVXGISViewer.ShowWinCanMappingEx();
        }

        private void transferToWinCanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_MAPVXGISViewer.TransferToWinCan();
        }

        private void saveLayoutInProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_MAPVXGISViewer.SaveLayoutInProject();
        }

        private void tsRotateSection_Click(object sender, EventArgs e)
        {
            m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisRotateSectionVertexEx;
        }

        private void attributeMappingTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
          
        }

        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_MAPVXGISViewer.gis_ExportLayer();
        }

        private void drawCircleToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Makes the clicked item the split button's default before switching the viewer to
            // circle-by-center drawing.
            SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
            m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisDrawCircleCenter;
        }

        private void revertChangesToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Revert and save both act on m_WinCan_Layer.
            m_WinCan_Layer.RevertLayer();
        }

        private void puLegendSaveData_Click(object sender, EventArgs e)
        {
            m_WinCan_Layer.SaveLayer();
        }

        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (!miniMapControl1.Visible)
            {
                DockableControlPane opPane = ultraDockManager1.PaneFromControl(miniMapControl1);
                opPane.Show();
                opPane.IsSelectedTab = true;
                // Opening the mini-map pane sets the same output-extent drawing mode as the
                // output-extent pane.
                m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisDrawOutputExtent;
            }
            else
            {
                ultraDockManager1.PaneFromControl((miniMapControl1)).Close();
            }
        }

        private void sendLocationMessageToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // As with circle drawing, the clicked item becomes the split button's default before
            // point-message drawing mode is set.
            SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
            m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisDrawPointMessage;
        }

        private void gpsControl1_Load(object sender, EventArgs e)
        {

        }

        private void tsSelect_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        private void selectionToWinCanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_MAPVXGISViewer.SelectionToWinCan();
        }

        private void GISViewer_LayerAdd(object _sender, TGIS_LayerEventArgs _e)
        {

        }



        protected override void Dispose(bool disposing)
        {
            // components are disposed only on an explicit Dispose, not during finalization; the
            // base class then releases the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
