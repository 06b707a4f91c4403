/*
 * Handles the ribbon's tool-value changes, legend and map context-menu clicks, project opening,
 * coordinate system changes, and the progress dialogs shown while VX batches and the init phase
 * run. Snapping is driven by the snap-layer combo boxes and the node/line state buttons:
 * SetSnappingLayers fills the combos from vector layers, ChangeSnapLayerToolValue pushes the
 * chosen layer and snap type to the editor, and the S key cycles the buttons. Batch tracking
 * shares a pending ID set, a completed ID set and one timeout timer per batch.
 * HandleBatchProcessing updates these for start, finish and fault events, and the dialog is shown
 * only while IDs remain pending. Most menu handlers forward a tool key to ToolClick, so menu and
 * ribbon share one code path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using TatukGIS.NDK;
using PeldeVex.Integration.VX;
using CDLAB.Core;
using CDLAB.Core.Helpers;
using CDLAB.Core.Logs;
using CDLAB.Core.UI;
using CDLAB.Core.UI.MessageDialogs;
using CDLAB.TatukWrapper.CoordinateSystem;
using CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models;
using CDLAB.WinCan.Database;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.MQ.Model;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Model;
using PeldeVex.Classes.CoordinateSystem;
using Infragistics.Win.Misc;
using CDLAB.Net;
using CDLAB.WinCan.Monitoring;
using PeldeVex.Integration.GeoDatabase;
using PeldeVex.Forms.Draw;

namespace PeldeVex
{
    public partial class MainForm_Ribbon : Form
    {
        /// <summary>
        /// Only the basic and advanced snap-layer combo boxes react here. Each passes its own node
        /// and line button keys to the shared ChangeSnapLayerToolValue, and every other tool key is
        /// ignored.
        /// </summary>
        private void TlbrManager_ToolValueChanged(object sender, ToolEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "SNAP_LAYER":
                {
                    ChangeSnapLayerToolValue("SNAP_LAYER", "SNAP_NODE", "SNAP_LINE");
                    return;
                }

                case SnapLayerAdvKey:
                {
                    ChangeSnapLayerToolValue(SnapLayerAdvKey, SnapNodeAdvKey, SnapLineAdvKey);
                    return;
                }
            }
        }

        /// <summary>
        /// Finds the layer whose caption matches the combo value. A blank or unknown value, such as
        /// the empty first item added by FillComboBoxToolValueList, clears the editor's snap layer
        /// and leaves the snap type alone.
        /// </summary>
        private void ChangeSnapLayerToolValue(string snapLayerKey, string snapNodeKey, string snapLineKey)
        {
            var comboBoxTool = (ComboBoxTool)tlbrManager.Tools[snapLayerKey];
            var snapLayer = (TGIS_LayerVector)MAPVXGisViewer.GetLayerFromCaption(comboBoxTool.Value?.ToString());
            if (snapLayer == null)
            {
                MAPVXGisViewer.GISViewer.Editor.SnapLayer = null;
                return;
            }
            MAPVXGisViewer.GISViewer.Editor.SnapLayer = snapLayer;

            // The node button takes priority over the line button. If neither is checked, the node
            // button is checked so the toolbar matches the Explicit snap type set on the editor.
            if (((StateButtonTool)tlbrManager.Tools[snapNodeKey]).Checked)
            {
                MAPVXGisViewer.GISViewer.Editor.SnapType = TGIS_EditorSnapType.Explicit;
            }
            else if (((StateButtonTool)tlbrManager.Tools[snapLineKey]).Checked)
            {
                MAPVXGisViewer.GISViewer.Editor.SnapType = TGIS_EditorSnapType.Vertex;
            }
            else
            {
                ((StateButtonTool)tlbrManager.Tools[snapNodeKey]).Checked = true;
                MAPVXGisViewer.GISViewer.Editor.SnapType = TGIS_EditorSnapType.Explicit;
            }
            // Redraws the map so the new snapping state takes effect on screen.
            MAPVXGisViewer.Update();
        }
        
        /// <summary>
        /// Refreshes the draw panel's lists only while it is visible. Manholes lists nodes that
        /// have no shape or a zero shape, and sections lists sections with no shape. Each object
        /// becomes a MissingShapeItem carrying its key, group, asset number and entity type.
        /// </summary>
        private void UpdateDrawPanel(object sender, EventArgs e)
        {
            if (winCanDrawControl1.Visible)
            {
                winCanDrawControl1.lbManholes.DataSource = (from node in VxConnector.GisObjectsWithoutOrZeroShape(EntityType.Node).Select(node => (Node)node) select new MissingShapeItem(node.Key, node.Group, node.AssetNumber, EntityType.Node)).ToList();

                BindingSource bs = new BindingSource();
                bs.DataSource = (from child in VxConnector.GisObjectsWithoutShape(EntityType.Section).Select(section => (Section)section) select new MissingShapeItem(child.Key, child.Group, child.AssetNumber, EntityType.Section)).ToList();
                winCanDrawControl1.lbsections.DataSource = bs;
            }
        }

        /// <summary>
        /// Receives three kinds of events: faulted, finished and started. A fault comes either from
        /// VX or from the batch's timeout timer, which synthesizes a faulted event with itself as
        /// sender. Start and finish may arrive in either order. If finish comes first, its ID is
        /// parked in _completedBatchIds, and the later start consumes that entry and returns
        /// without starting a timer or the dialog.
        /// </summary>
        private void HandleBatchProcessing(object sender, BatchProcessingEventArgs e)
        {
            // Every event for a batch, the timeout itself included, stops and disposes that
            // batch's timer first, so a timeout can fire at most once.
            StopBatchProcessingTimeout(e.BatchId);

            if (e.Faulted)
            {
                // A faulted batch moves from pending to completed. If its start has not been seen
                // yet, the completed entry causes that start to be dropped later.
                _pendingBatchIds.Remove(e.BatchId);
                _completedBatchIds.Add(e.BatchId);
                string caption = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "BatchProcessingErrCap", "Error");
                string message = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "BatchProcessingErrmsg", "Error occured while processing batch data");
                // The timeout timer's Tick passes the timer as sender, which is how a timeout is
                // told apart from a fault reported by VX.
                if (sender is Timer)
                {
                    _logger?.Error($"Timeout occured while processing batch data. BatchId={e.BatchId}");
                    message = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "BatchProcessingTimeoutmsg", "Timeout during communication with VX");
                }
                else
                {
                    _logger?.Error($"Error occured while processing batch data. BatchId={e.BatchId}");
                }
                // The dialog hides only when no other batch is still pending, but the error box is
                // shown in either case.
                HideBatchProcessingDialogWhenCompleted();
                VXMessageBox.Show(this, message, caption, MessageBoxButtons.OK);
                return;
            }

            if (e.Finished)
            {
                _logger?.Debug($"Batch processing finished. BatchId={e.BatchId}");
                // A failed removal means this batch was never marked pending, so its finish
                // arrived before its start. Recording it as completed lets the start branch below
                // discard it.
                if (!_pendingBatchIds.Remove(e.BatchId))
                {
                    _completedBatchIds.Add(e.BatchId);
                }
                HideBatchProcessingDialogWhenCompleted();
                return;
            }

            // A start event for a batch that has already finished consumes the completed entry and
            // skips the timer and the dialog.
            if (_completedBatchIds.Remove(e.BatchId))
                return;

            _pendingBatchIds.Add(e.BatchId);

            // The setting is read as a string with "60000" as its default. An unparsable value
            // falls back to 60000 ms.
            if (!int.TryParse(m_WinCanSettings["BatchProcessingTimeout", "60000"], out int timeoutInMilliseconds))
            {
                Logger.Get<MainForm_Ribbon>(VXComponent.UI).Error("Cannot parse BatchProcessingTimeout value from settings to int. Using 60 seconds as default value");
                timeoutInMilliseconds = 60000;
            }
            
            // A value of zero or less starts no timeout timer, but the progress dialog is still
            // scheduled below.
            if (timeoutInMilliseconds > 0)
            {
                // The timeout grows with batch size. For example, a 60000 ms base and 200 entities
                // give 60000 + 200 × MS_PER_ENTITY_TIMEOUT ms.
                int timeForProcessEntities = timeoutInMilliseconds + (e.EntityCount * MS_PER_ENTITY_TIMEOUT);
                var timer = new Timer();
                // On tick, the handler re-enters this method with a faulted event. Because
                // StopBatchProcessingTimeout runs first there, the timer is stopped and disposed
                // on its first tick.
                timer.Tick += (object s, EventArgs _) => HandleBatchProcessing(s,
                    new BatchProcessingEventArgs
                    {
                        BatchId = e.BatchId,
                        Faulted = true,
                        Finished = false
                    });
                timer.Interval = timeForProcessEntities;
                // Keyed by batch ID so StopBatchProcessingTimeout can find the timer when the
                // batch finishes, faults or times out.
                batchProcessingTimeouts[e.BatchId] = timer;
                timer.Start();
            }

            // An already visible dialog is simply raised. Otherwise the delay timer is started
            // only if it is not already running. HideBatchProcessingDialogWhenCompleted stops it
            // once nothing is pending, so a dialog need not appear for batches that finish
            // quickly.
            if (_batchProcessingDialog.Visible)
            {
                _batchProcessingDialog.BringToFront();
                return;
            }
            if (!_batchProcessingDialogDelayTimer.Enabled)
                _batchProcessingDialogDelayTimer.Start();
        }

        /// <summary>
        /// Stopping the delay timer first makes each delayed show a one-shot. Nothing happens if
        /// all batches completed in the meantime or the dialog has been disposed.
        /// </summary>
        private void ShowBatchProcessingDialogIfPending()
        {
            _batchProcessingDialogDelayTimer.Stop();

            if (_pendingBatchIds.Count == 0 || _batchProcessingDialog.IsDisposed)
                return;

            // Centers the dialog over the main form. For example, with form Left 100, form Width
            // 1000 and dialog Width 400, the dialog's Left is 100 + (1000 − 400) / 2 = 400.
            _batchProcessingDialog.Left = Left + (Width - _batchProcessingDialog.Width) / 2;
            _batchProcessingDialog.Top = Top + (Height - _batchProcessingDialog.Height) / 2;
            if (_batchProcessingDialog.Visible)
            {
                _batchProcessingDialog.BringToFront();
                return;
            }
            _batchProcessingDialog.Show(this);
        }

        /// <summary>
        /// Hides the dialog and cancels any delayed show only when the pending set is empty, so one
        /// finished batch does not hide progress for another still running.
        /// </summary>
        private void HideBatchProcessingDialogWhenCompleted()
        {
            if (_pendingBatchIds.Count > 0)
                return;

            _batchProcessingDialogDelayTimer.Stop();
            _batchProcessingDialog.Hide();
        }

        /// <summary>
        /// Stops, disposes and forgets the batch's timeout timer. An unknown ID is a no-op, which
        /// is the case when timeouts are disabled or the timer was already cleared.
        /// </summary>
        private void StopBatchProcessingTimeout(Guid batchId)
        {
            if (batchProcessingTimeouts.TryGetValue(batchId, out Timer value))
            {
                value.Stop();
                value.Dispose();
                batchProcessingTimeouts.Remove(batchId);
            }
        }

        /// <summary>
        /// While this toggle is on, OnInitPhaseCompleted ignores completion and leaves the init
        /// dialog as it is.
        /// </summary>
        private void OnMessagingPhaseStarted(object sender, EventArgs e)
        {
            antiBlinkToggle.SwitchOn();
        }

        private void OnMessagingPhaseCompleted(object sender, EventArgs e)
        {
            antiBlinkToggle.SwitchOff();
        }

        /// <summary>
        /// The toggle check runs before marshalling to the UI thread. On the UI thread, a visible
        /// init dialog is hidden, and if VX is not connected the receive-messages button is
        /// unchecked so the toolbar reflects the lost connection.
        /// </summary>
        private void OnInitPhaseCompleted(object sender, EventArgs e)
        {
            if (antiBlinkToggle.IsTurnedOn())
                return;
            
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(OnInitPhaseCompleted), sender, e);
                return;
            }

            if (_initPhaseDialog.Visible)
            {
                _initPhaseDialog.Hide();
                if (!VxConnector.IsConnected)
                    ((StateButtonTool)tlbrManager.Tools["RECEIVE_MESSAGES"]).Checked = false;
            }
        }

        /// <summary>
        /// Re-posts itself to the UI thread when raised elsewhere. The dialog is shown and
        /// activated only when hidden, so repeated start events do not re-activate it.
        /// </summary>
        private void OnInitPhaseStarted(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(OnInitPhaseStarted), sender, e);
                return;
            }

            if (!_initPhaseDialog.Visible)
            {
                _initPhaseDialog.Show();
                _initPhaseDialog.Activate();
            }
        }

        /// <summary>
        /// Nothing happens when the basic snap combo is not on the toolbar, and in that case the
        /// advanced combo is not refreshed either. When the map is empty with no items, only the
        /// basic combo is cleared and the method returns before touching the advanced one.
        /// </summary>
        public void SetSnappingLayers()
        {
            if (tlbrManager.Tools.IndexOf("SNAP_LAYER") == -1) return;

            var snapLayerComboBox = (ComboBoxTool)tlbrManager.Tools["SNAP_LAYER"];
            snapLayerComboBox.ValueList.ValueListItems.Clear();

            if (MAPVXGisViewer.GISViewer.IsEmpty && MAPVXGisViewer.GISViewer.Items.Count == 0)
            {
                return;
            }
            FillComboBoxToolValueList(snapLayerComboBox);
            if (tlbrManager.Tools.IndexOf(SnapLayerAdvKey) != -1)
            {
                snapLayerComboBox = (ComboBoxTool)tlbrManager.Tools[SnapLayerAdvKey];
                snapLayerComboBox.ValueList.ValueListItems.Clear();
                FillComboBoxToolValueList(snapLayerComboBox);
            }
        }

        /// <summary>
        /// The blank first entry lets the user choose no snap layer. After it, vector layers not
        /// hidden from the legend are added by caption, in the viewer's item order.
        /// </summary>
        private void FillComboBoxToolValueList(ComboBoxTool combobox)
        {
            combobox.ValueList.ValueListItems.Add(string.Empty);
            TGIS_Layer layer;
            for (int i = 0; i < MAPVXGisViewer.GISViewer.Items.Count; i++)
            {
                layer = ((TGIS_Layer)MAPVXGisViewer.GISViewer.Items[i]);
                if (layer is TGIS_LayerVector && !layer.HideFromLegend)
                {
                    combobox.ValueList.ValueListItems.Add(layer.Caption);
                }
            }
        }

        /// <summary>
        /// Legend selection updates both WinCanLayer.m_Layer and the viewer's selection layer, so
        /// later tools act on the layer picked in the legend.
        /// </summary>
        private void GISLegend_LayerSelect(object _sender, TGIS_LayerEventArgs e)
        {
            WinCanLayer.m_Layer = e.Layer;
            MAPVXGisViewer.SelectionLayer = e.Layer;
        }

        /// <summary>
        /// These legend context-menu handlers forward tool keys to ToolClick, so they behave
        /// exactly like the matching ribbon buttons.
        /// </summary>
        private void MenuLayerShowProps_Click(object sender, EventArgs e)
        {
            ToolClick("LAYER_SHOW_PROPERTIES");
        }

        private void MenuLayerShowJoins_Click(object sender, EventArgs e)
        {
            MAPVXGisViewer.SetJoins();
        }

        private void MenuLayerData_Click(object sender, EventArgs e)
        {
            ToolClick("LAYER_SHOW_DATA");
        }

        private void PuLegendSaveData_Click(object sender, EventArgs e)
        {
            ToolClick("SAVE_LAYER");
        }

        private void MenuLayerTop_Click(object sender, EventArgs e)
        {
            ToolClick("LAYER_TOP");
        }

        private void MenuLayerUp_Click(object sender, EventArgs e)
        {
            ToolClick("LAYER_UP");
        }

        private void MenuLayerDown_Click(object sender, EventArgs e)
        {
            ToolClick("LAYER_DOWN");
        }

        private void MenuLayerBottom_Click(object sender, EventArgs e)
        {
            ToolClick("LAYER_BOTTOM");
        }

        private void RemoveLayerClick(object sender, EventArgs e)
        {
            ToolClick("LAYER_REMOVE");
        }

        /// <summary>
        /// The shape-editing and undo/redo menu items likewise route through ToolClick with their
        /// ribbon tool keys.
        /// </summary>
        private void ShapeEndEditClick(object sender, EventArgs e)
        {
            ToolClick("SHAPE_END_EDIT");
        }

        private void ShapeAddPartClick(object sender, EventArgs e)
        {
            ToolClick("SHAPE_ADD_PART");
        }

        private void ShapeRevertClick(object sender, EventArgs e)
        {
            ToolClick("SHAPE_REVERT");
        }

        private void ShapeDeletePartClick(object sender, EventArgs e)
        {
            ToolClick("SHAPE_DELETE_PART");
        }

        private void ShapeUndoClick(object sender, EventArgs e)
        {
            ToolClick("SHAPE_UNDO");
        }

        private void ShapeRedoClick(object sender, EventArgs e)
        {
            ToolClick("SHAPE_REDO");
        }

        private void UndoClick(object sender, EventArgs e)
        {
            ToolClick("UNDO");
        }

        private void RedoClick(object sender, EventArgs e)
        {
            ToolClick("REDO");
        }
        private void TranslateLateralToConnection(object sender, EventArgs e)
        {
            MAPVXGisViewer.TranslateLateralToConnection();
        }

        private void ResetCalibrationClick(object sender, EventArgs e)
        {
            MAPVXGisViewer.ResetCalibration();
        }

        private void CancelCalibrationClick(object sender, EventArgs e)
        {
            MAPVXGisViewer.CancelCalibration();
        }

        /// <summary>
        /// A new project changes the layer list, so the snap combos are rebuilt and the title drops
        /// any project file name.
        /// </summary>
        private void NewProject_Click(object sender, EventArgs e)
        {
            MAPVXGisViewer.NewProject();
            SetSnappingLayers();
            Text = _mainFormTitle;
        }

        /// <summary>
        /// Stops if the viewer's CheckProject returns false. A confirmed file is opened and added
        /// to the most-recently-used list.
        /// </summary>
        private void OpenProject_Click(object sender, EventArgs e)
        {
            if (!MAPVXGisViewer.CheckProject())
                return;

            // Clearing the file name keeps an earlier selection from being pre-filled.
            openFileDialog1.FileName = "";
            openFileDialog1.Filter = "Project File (*.ttkgp, *.ttkproject)|*.ttkgp;*.ttkproject";
            openFileDialog1.Title = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "OpenProjectDialogCaption", "Open Project File");
            openFileDialog1.SetDefaultDirectory(MAPVXGisViewer);

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string path = openFileDialog1.FileName;
                OpenProjectFile(path);
                AddToMostRecentUsedProjects(path);
            }
        }

        /// <summary>
        /// The imported layers are read before the dialog is disposed, and a null result means
        /// nothing to import. Each layer is added to the viewer and then registered with the WinCan
        /// object list. A failure in either step deletes the layer by name, shows an error and
        /// continues with the rest. The map is zoomed to full extent and repainted afterwards in
        /// every case.
        /// </summary>
        private void ImportGeodatabase()
        {
            IEnumerable<TGIS_LayerAbstract> layers = null;
            using (GeoDatabaseImportDialog _sender = new GeoDatabaseImportDialog())
            {
                _sender.ShowDialog(this);
                layers = _sender.Layers;
            }
            if (layers == null) return;
            
            foreach (var layer in layers)
            {
                try
                {
                    GISViewer.Add(layer);
                    MAPVXGisViewer.AddWinCanObjectList(layer);
                }
                catch
                {
                    string layerName = ((TGIS_Layer)(TGIS_LayerVector)layer).Name;
                    GISViewer.Delete(layerName);

                    string caption = Translation.Msg("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "FailedToReadLayerDefinitionCatpion", "Opening GDB Layer failed");
                    string message = Translation.Msg("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "FailedToReadLayerDefinitionMessage", "Failed to open layer {0}", layerName);
                    VXMessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            GISViewer.FullExtent();
            GISViewer.InvalidateWholeMap();
        }

        /// <summary>
        /// Empty or nonexistent paths are ignored. After opening, the snap combos are rebuilt and
        /// the title gets the file name without extension; for example, "Roads.ttkgp" gives the
        /// base title followed by " -  Roads".
        /// </summary>
        private void OpenProjectFile(string projectFilePath)
        {
            if (projectFilePath == "" || !File.Exists(projectFilePath))
                return;

            MAPVXGisViewer.OpenProject(projectFilePath);
            SetSnappingLayers();
            Text = _mainFormTitle + " -  " + Path.GetFileNameWithoutExtension(projectFilePath);

            // When the legend has no selected layer, the last item in the viewer's list becomes
            // the legend's layer.
            if (GISLegend.GIS_Layer == null & GISViewer.Items.Count > 0)
            {
                GISLegend.GIS_Layer = (TGIS_Layer)GISViewer.Items[GISViewer.Items.Count - 1];
            }

            // AutoReconnect defaults to false, so opening a project closes the network connection
            // unless the setting enables reconnecting.
            bool autoReconnect = m_WinCanSettings["AutoReconnect", false];
            if (autoReconnect)
            {
                networkControl1.ReinitializeConnection();
            }
            else
            {
                networkControl1.CloseConnection();
            }
        }

        private void menuSaveProject_Click(object sender, EventArgs e)
        {
            MAPVXGisViewer.SaveProject();
        }

        private void menuSaveProjectAs_Click(object sender, EventArgs e)
        {
            MAPVXGisViewer.SaveProjectAs();
        }

        private void menuProjection_Click(object sender, EventArgs e)
        {
            ShowChangeProjectionSystem();
        }

        /// <summary>
        /// The dialog is seeded from the VX project when one exists, and otherwise from the
        /// viewer's current coordinate system as a "WKT:"-prefixed string. A null result returns
        /// with no changes.
        /// </summary>
        public void ShowChangeProjectionSystem()
        {
            try
            {
                var project = VxConnector.Project;
                var coordinateSystemData = new CoordinateSystemData
                {
                    Country = project?.Country,
                    SystemCoordinate = project?.CoordinateSystem ?? $"WKT:{GISViewer?.CS?.FullWKT}",
                    Path = project?.Path
                };
                var projectionSystemDialogResult = new CoordinateSystemChanger(coordinateSystemData)
                    .ChangeCoordinateSystem(this);

                if (projectionSystemDialogResult == null)
                {
                    return;
                }

                // Project and ProjectAndVxLayers set the viewer's coordinate system.
                // ProjectAndVxLayers and AllLayers assign it to every vector layer that
                // IsWinCanLayer reports as not a WinCan layer.
                if (projectionSystemDialogResult.DialogResult == DialogResult.OK)
                {
                    if (projectionSystemDialogResult.Destination == CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination.Project ||
                        projectionSystemDialogResult.Destination == CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination.ProjectAndVxLayers)
                    {
                        GISViewer.CS = projectionSystemDialogResult.CoordinateSystem;
                    }
                    
                    if (projectionSystemDialogResult.Destination == CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination.ProjectAndVxLayers ||
                        projectionSystemDialogResult.Destination == CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination.AllLayers)
                    {
                        foreach (TGIS_LayerVector item in MAPVXGisViewer.GISViewer.Items.OfType<TGIS_LayerVector>())
                        {
                            if (!VxLayersHandler.IsWinCanLayer(item))
                            {
                                item.CS = projectionSystemDialogResult.CoordinateSystem;
                            }
                        }
                    }
                }
                // With a VX project open, the user chooses between converting the project's
                // coordinate data through VX, passing EPSG and WKT, or only updating the
                // coordinate system of the VX layers.
                if (project != null)
                {

                    var wantToConverCoordinate = VXMessageBox.Show(Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "ConvertingCoordinateSystemMessage", "Would you like to also convert the current project coordinate data to this EPSG?"), 
                        CDLABCommon.Application.Title , MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (wantToConverCoordinate == DialogResult.Yes)
                    {
                        var isSucceed = (bool?)VxConnector.HandleFeature(FeatureType.ConvertCoordinates, new object[] 
                        { 
                            projectionSystemDialogResult.CoordinateSystem.EPSG,
                            projectionSystemDialogResult.CoordinateSystem.FullWKT
                        });
                        // The feature result is cast to a nullable bool, and only an explicit
                        // false is reported as a failure.
                        if (isSucceed == false)
                        {
                            VXMessageBox.Show(Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "CoordinateSystemInvalid", "Converting failed. Selected coordinate system is incompatible with existing one."));
                        }
                    }
                    else 
                    {
                        MAPVXGisViewer.VxLayers.UpdateCoodinateSystemForVxProject(projectionSystemDialogResult.CoordinateSystem);
                    }
                }
                // The chosen system is stored as the default only when the dialog's option
                // requests it.
                if (projectionSystemDialogResult.SetAsDefaultCoordinateSystem)
                {
                    CoordinateSystemHelper.SetDefaultCoordinateSystem(projectionSystemDialogResult.CoordinateSystem);
                }
            }
            catch (EGIS_Exception ex)
            {
                // Only this error number is turned into a message. Every other EGIS_Exception is
                // rethrown with its original stack.
                if (ex.ErrNo == 20) // Incompatible
                {
                    string caption = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "FailedToChangeProjectionSystemTitle", "Change projection system failed");
                    string message = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "FailedToChangeProjectionSystemMessage", "Selected coordinate system is not compatible with your project data. Some shapes can be out of visible area.");
                    VXMessageBox.Show(this, message, caption);
                    return;
                }
                throw;
            }
        }

        /// <summary>
        /// S or s toggles snapping on the basic buttons, and also on the advanced buttons when both
        /// advanced keys exist. Ctrl+Z and Ctrl+Y are detected from live keyboard state in
        /// System.Windows.Input rather than from KeyChar. Any other key is offered to the custom
        /// tools in order until one marks it handled.
        /// </summary>
        private void GISViewer_KeyPressEx(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar.ToString() == "s" || e.KeyChar.ToString() == "S")
            {
                ToggleSnappOptionsByKey("SNAP_NODE", "SNAP_LINE", e);
                if (tlbrManager.Tools.Exists(SnapLineAdvKey) && tlbrManager.Tools.Exists(SnapNodeAdvKey))
                    ToggleSnappOptionsByKey(SnapNodeAdvKey, SnapLineAdvKey, e);
            }

            if (System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control) && System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Z))  // Z
            {
                e.Handled = true;
                ToolClick("UNDO");
            }
            else if (System.Windows.Input.Keyboard.Modifiers.HasFlag(System.Windows.Input.ModifierKeys.Control) && System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.Y))  // Y
            {
                e.Handled = true;
                ToolClick("REDO");
            }
            else 
            {
                // ToggleSnappOptionsByKey always sets Handled, so an S press never reaches the
                // custom tools.
                if (!e.Handled)
                {
                    foreach (var customTool in _customMenuTools)
                    {
                        customTool.ViewerKeyPressed(e);
                        if (e.Handled)
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Three branches act on the node and line buttons. When node is checked, line is checked;
        /// else when line is checked, it is unchecked; else node is checked. Each branch calls
        /// ToolClick so the tool's own click handling applies the change, and marks the key
        /// handled.
        /// </summary>
        private void ToggleSnappOptionsByKey(string snapNodeKey, string snapLineKey, KeyPressEventArgs e)
        {
            if (((StateButtonTool)tlbrManager.Tools[snapNodeKey]).Checked)
            {
                ((StateButtonTool)tlbrManager.Tools[snapLineKey]).Checked = true;
                ToolClick(snapLineKey);
                e.Handled = true;
            }
            else if (((StateButtonTool)tlbrManager.Tools[snapLineKey]).Checked)
            {
                ((StateButtonTool)tlbrManager.Tools[snapLineKey]).Checked = false;
                ToolClick(snapLineKey);
                e.Handled = true;
            }
            else
            {
                ((StateButtonTool)tlbrManager.Tools[snapNodeKey]).Checked = true;
                ToolClick(snapNodeKey);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The map context-menu items forward their tool keys to ToolClick like the ribbon does.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolClick("EDIT_COPY");
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolClick("EDIT_PASTE");
        }

        private void selectionToWinCanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolClick("WINCAN_TRANSFER");
        }

        private void inspectParcelInWinCanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolClick("INSPECT_PARCEL_IN_WINCAN");
        }

        /// <summary>
        /// Calls the viewer directly rather than going through a ribbon tool key.
        /// </summary>
        private void puMenuMainExplodeInspections_Click(object sender, EventArgs e)
        {
            MAPVXGisViewer.ExplodeInspection();
        }
    }
}
