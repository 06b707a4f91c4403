/*
 * Manages the layers of a TatukGIS map viewer: adding them from files, creating, removing with
 * save prompts, reordering, saving and loading their style files, exporting them, and showing
 * their data in panes docked through an Infragistics dock manager. Most commands act on m_Layer,
 * the current layer, which is set from outside and falls back to the top layer when the current
 * one is removed. m_modifiedLayerThemes records layers whose style changed; the legend event and
 * the properties dialog add to it, and the theme prompts, saves and directory loads take layers
 * out again. Ordinary vector layers keep their own LayerDataControl in TagPointer, and all
 * ValvaRia layers share one grid pane held in m_vxDataControl. Map selection changes decide which
 * section measurements stay visible and, when the shared grid exists, what it shows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.Core.LOGIC;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Format;
using CDLAB.WinCan.SDK.GIS.Model;
using CDLAB.WinCan.SDK.GIS.UI;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using TatukGIS.RTL;
using PeldeVex.Classes;
using PeldeVex.Classes.LayerExport;
using PeldeVex.Classes.Layers;
using PeldeVex.Features.Helpers;
using PeldeVex.Features.ShapeData;
using PeldeVex.Integration.VX;
using Translation = CDLAB.Core.Translation;

namespace PeldeVex {
    /// <summary>
    /// Class methods for handling layers
    /// </summary>
    public partial class WinCan_Layer {

        /// <summary>
        /// Scope key passed to every Translation.Txt call in this class, so the translated texts
        /// are looked up under this string and not under the class name.
        /// </summary>
        private const string CLASS_NAME = "TORLATIX.App.ValvaRiaMap.VX.ValvaRia_Layer";
        /// <summary>
        /// Errors caught while closing panes or adding layers are logged here instead of being
        /// thrown to the caller.
        /// </summary>
        private readonly Logger _logger = Logger.Get(nameof(WinCan_Layer), VXComponent.WinCanMap);

        /// <summary>
        /// Current layer used by save, revert, reorder, properties, extent and data-panel commands.
        /// It may be null, and every command that reads it checks for that first, except
        /// LoadProperties() when it builds its dialog title.
        /// </summary>
        public TatukGIS.NDK.TGIS_Layer m_Layer {
            get;
            set;
        }

        private Infragistics.Win.UltraWinDock.UltraDockManager m_Dockmanager;

        /// <summary>
        /// Built over the viewer's item list. LoadVxLayersParamsListFromWinCanProjectExt skips any
        /// layer whose name this manager holds as a temporary key.
        /// </summary>
        public readonly TmpLayerParamsManager ParamsManager;

        private readonly TatukGIS.NDK.WinForms.TGIS_ControlLegend m_GISLegend;
        private readonly MAPVXGisViewer m_MAPVXGisViewer;
        private readonly TGIS_ViewerWnd m_GISViewer;
        /// <summary>
        /// Single dock pane hosting the GridDataViewer shared by all ValvaRia layers. It stays null
        /// until the first ShowVxLayerData call and is set back to null by CloseAllDataPanels.
        /// </summary>
        private Infragistics.Win.UltraWinDock.DockableControlPane m_vxDataControl;

        /// <summary>
        /// Layers whose style changed since they were last saved or loaded. Being a set, repeated
        /// change events for one layer leave a single entry.
        /// </summary>
        private HashSet<TGIS_Layer> m_modifiedLayerThemes;

        /// <summary>
        /// p_viewer.GISViewer must already exist, because its Items list is read at once to build
        /// ParamsManager. From then on, selection changes, legend parameter changes and dock pane
        /// button clicks are routed to this object.
        /// </summary>
        public WinCan_Layer( TGIS_ControlLegend p_legend, MAPVXGisViewer p_viewer, Infragistics.Win.UltraWinDock.UltraDockManager p_dockmanager ) {
            m_GISLegend = p_legend;
            m_MAPVXGisViewer = p_viewer;
            m_GISViewer = p_viewer.GISViewer;
            m_Dockmanager = p_dockmanager;
            m_modifiedLayerThemes = new HashSet<TGIS_Layer>();

            ParamsManager = new TmpLayerParamsManager(m_GISViewer.Items);

            m_MAPVXGisViewer.Selection.SelectionChanged += Selection_SelectionChanged;

            p_legend.LayerParamsChangeEvent += OnLayerParamsChangeEvent;

            m_Dockmanager.AfterPaneButtonClick += Dockmanager_AfterPaneButtonClick;
        }

        /// <summary>
        /// CloseButton clicked.
        /// </summary>
        private void Dockmanager_AfterPaneButtonClick(object sender, Infragistics.Win.UltraWinDock.PaneButtonEventArgs e) {

            // Only the Close button is handled. Other pane buttons keep the dock manager's default
            // behaviour.
            if ( e.Button == Infragistics.Win.UltraWinDock.PaneButton.Close ) {

                var dockablePane = e.Pane as Infragistics.Win.UltraWinDock.DockableControlPane;

                // Only panes that host a LayerDataControl are torn down here. The shared ValvaRia
                // grid pane hosts a GridDataViewer, so it is only closed and stays in
                // m_vxDataControl, ready to be shown again.
                if ( dockablePane != null && dockablePane.Control is LayerDataControl ) {
                    // The control is disposed and detached before the pane is closed and removed
                    // from the dock manager's list.
                    dockablePane.Control?.Dispose();
                    dockablePane.Control = null;

                    dockablePane.Close();
                    m_Dockmanager.ControlPanes.Remove(dockablePane);
                }
            }
        }

        /// <summary>
        /// A style change made through the legend marks the layer. CloseLayer and
        /// AskAndSaveVxThemeChanges read these marks later to decide whether to ask about saving.
        /// </summary>
        private void OnLayerParamsChangeEvent(object sender, TGIS_LayerEventArgs e) {
            m_modifiedLayerThemes.Add(e.Layer);
        }

        /// <summary>
        /// The point, line and polygon variants differ only in the shape type passed to
        /// LayerNewForm. The legend is repainted afterwards.
        /// </summary>
        public void NewPointLayer() {

            LayerNewForm f = new LayerNewForm(m_MAPVXGisViewer, TGIS_ShapeType.Point);

            m_GISLegend.Invalidate();
        }

        public void NewLineLayer() {

            LayerNewForm f = new LayerNewForm(m_MAPVXGisViewer, TGIS_ShapeType.Arc);

            m_GISLegend.Invalidate();
        }

        public void NewPolygonLayer() {
            LayerNewForm f = new LayerNewForm(m_MAPVXGisViewer, TGIS_ShapeType.Polygon);

            m_GISLegend.Invalidate();
        }

        /// <summary>
        /// Restructuring applies only to vector layers. An empty viewer returns silently, and any
        /// other layer type, including a null m_Layer, shows a message instead.
        /// </summary>
        public void LayerRestructure() {

            TGIS_LayerVector LayerVector;

            if ( m_GISViewer.IsEmpty )
                return;

            if ( m_Layer is TGIS_LayerVector )
                LayerVector = (TGIS_LayerVector)m_Layer;
            else {

                string title = Translation.Txt(CLASS_NAME, "RestructureLayerFailTitle", "Restructure Layer");
                MessageBox.Show(Translation.Txt(CLASS_NAME, "RestructureLayerFailMsg", "Cannot restructure selected layer."), title,
                    MessageBoxButtons.OK);
                return;
            }

            LayerNewForm f = new LayerNewForm(m_GISViewer, LayerVector);
        }

        /// <summary>
        /// A layer counts as unsaved when the GIS library reports pending changes or when its user
        /// object is MapVxLayerData with HasChanges set. A layer without such a user object depends
        /// on MustSave alone.
        /// </summary>
        public bool MustSaveEx(TGIS_Layer p_layer) {
            if (p_layer.MustSave())
                return true;

            var mapVxLayerData = p_layer.UserObject as MapVxLayerData;
            if (mapVxLayerData != null && mapVxLayerData.HasChanges)
                return true;

            return false;
        }

        /// <summary>
        /// Returns true when the layer was removed or the ValvaRia data was cleared, and false for
        /// a null layer or when the user declines or cancels. With allowCancel false the prompts
        /// offer only Yes and No, so the user cannot stop the removal.
        /// </summary>
        public bool CloseLayer(TGIS_Layer layer, bool allowCancel = true) {
            if (layer == null)
                return false;

            // A ValvaRia layer is not removed on its own. Confirming clears all VX data, and the
            // current layer moves to the top layer.
            if (VxLayersHandler.IsWinCanLayer(layer)) {
                string title = Translation.Txt(CLASS_NAME, "RemovingValvaRiaLayerTitle", "Removing ValvaRia layer");

                string question = Translation.Txt(CLASS_NAME, "RemovingValvaRiaLayerConfirmMessage",
                    "Do you want to remove all ValvaRia layers?");

                var response = MessageBox.Show(null, question, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (response == DialogResult.Yes) {
                    // The theme question comes before ClearVXData, while the ValvaRia layers are
                    // still in the viewer list that SaveVxLayersThemeChanges walks. This branch
                    // never calls RemoveLayer itself.
                    AskAndSaveVxThemeChanges();
                    m_MAPVXGisViewer.VxConnector.ClearVXData();

                    if (layer == m_Layer) {
                        m_Layer = GetTopLayer();
                    }

                    return true;
                } else {
                    return false;
                }
            }

            // Answering No to a prompt below throws away that change but still removes the layer.
            // Only Cancel returns early.
            var showCancelBtn = allowCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo;

            if (MustSaveEx(layer)) {
                string title = Translation.Txt(CLASS_NAME, "DeletingLayerTitle", "Save layer");

                var pquestion = Translation.Txt(CLASS_NAME, "DeletingLayerConfirmSaveMessage",
                    "Layer changed. Do you want to save the data?");

                var response = MessageBox.Show(null, pquestion, title, showCancelBtn, MessageBoxIcon.Question);

                if (response == DialogResult.Cancel)
                    return false;

                if (response == DialogResult.Yes) {
                    layer.SaveAll();
                }
            }


            // Undo commands recorded for the layer are dropped so the undo history holds nothing
            // for a layer that is about to leave the viewer.
            var vectorLayer = layer as TGIS_LayerVector;
            if (vectorLayer != null) {
                m_MAPVXGisViewer.MainForm.UndoManager.RemoveLayerCommands(vectorLayer);
            }

            if (m_modifiedLayerThemes.Contains(layer)) {
                string title = Translation.Txt(CLASS_NAME, "RemovingLayerSaveThemeChanges", "Save theme changes");
                string pquestion = Translation.Txt(CLASS_NAME, "RemovingLayerSaveThemeChangesMessage",
                                                   "Theme for layer {0} is changed. Do you want to save changes?", layer.Caption);

                var l_response = MessageBox.Show(null, pquestion, title, showCancelBtn, MessageBoxIcon.Question);

                if (l_response == DialogResult.Cancel)
                    return false;

                if (l_response == DialogResult.Yes) {
                    // The style is written to the layer's ConfigName, the same file the layer
                    // reads its style from.
                    layer.ParamsList.SaveToFile(layer.ConfigName);
                }
            }


            // Removal runs only after both prompts, so a Cancel answer leaves the layer, its data
            // pane and its files untouched.
            RemoveLayer(layer);

            // Layers whose name begins with the Vivax prefix also reset the shared VivaxLayer
            // state.
            if (layer.Name.StartsWith(VivaxLayer.VivaxLayerName)) {
                VivaxLayer.Clear();
            }

            // Errors while cleaning up are ignored. The layer has already left the viewer, so the
            // method still reports success.
            try {
                RemovedLayerCleanUp(layer);
            } catch { }

            return true;
        }

        /// <summary>
        /// Image layers whose file lies in the ValvaRia project map folder, where CopyToProjectMap
        /// puts imported images, have their world file removed and the image file deleted. Images
        /// stored anywhere else are left on disk. CSV layers are only disposed, and other layer
        /// types need no cleanup.
        /// </summary>
        private void RemovedLayerCleanUp(TGIS_Layer layer) {

            if (layer == null)
                return;

            TGIS_LayerPixel imageLayer = layer as TGIS_LayerPixel;
            if (imageLayer != null && imageLayer?.Path != null && IsInVxProjectFolder(imageLayer.Path)) {

                imageLayer.RemoveWorldFile();
                // The layer is disposed before File.Delete runs, which fails while the file is
                // still open.
                imageLayer.Dispose();

                System.IO.File.Delete(layer.Path);
            } else if (layer is MapCsvLayer) {
                layer.Dispose();
            }
        }

        /// <summary>
        /// Plain, case-sensitive substring test that applies only while connected to VX. For
        /// example, with a module path of C:\Proj\Map, the path C:\Proj\Map\ortho.tif matches.
        /// </summary>
        private bool IsInVxProjectFolder(String path) {
            return m_MAPVXGisViewer.VxConnector.IsConnected && path.Contains(m_MAPVXGisViewer.VxLayers.GetVxMapModulePath());
        }

        /// <summary>
        /// Asks a single question covering all ValvaRia layers. Whether the answer is Yes or No,
        /// their entries are cleared so the question is not repeated, while entries for other
        /// layers are kept.
        /// </summary>
        public void AskAndSaveVxThemeChanges() {
            if ( IsVxLayersThemeChanged ) {
                string title = Translation.Txt(CLASS_NAME, "RemovingValvaRiaLayerThemeChangedTitle", "Removing ValvaRia layer");

                string pquestion = Translation.Txt(CLASS_NAME, "RemovingValvaRiaLayerThemeChangedMessage",
                    "Theme for ValvaRia layers was changed. Do you want to save it?");

                var response = MessageBox.Show(null, pquestion, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (response == DialogResult.Yes) {
                    SaveVxLayersThemeChanges();
                }

                ClearVxLayerThemeChanges();
            }
        }

        /// <summary>
        /// True as soon as any tracked layer is a ValvaRia layer.
        /// </summary>
        public bool IsVxLayersThemeChanged => m_modifiedLayerThemes.Any(x => VxLayersHandler.IsWinCanLayer(x));

        /// <summary>
        /// Writes the style of every ValvaRia layer in the viewer, not only the changed ones, to
        /// its ConfigName. The target folder is created first. Layers with no ConfigName are
        /// skipped.
        /// </summary>
        public void SaveVxLayersThemeChanges() {
            foreach ( var layer in m_GISViewer.Items.OfType<TGIS_Layer>() ) {
                if ( VxLayersHandler.IsWinCanLayer(layer) && !String.IsNullOrEmpty(layer.ConfigName)) {

                    FileInfo file = new FileInfo(layer.ConfigName);
                    Directory.CreateDirectory(file.DirectoryName);

                    layer.ParamsList.SaveToFile(layer.ConfigName);
                }
            }
        }

        /// <summary>
        /// Applies layer data stored in the project extension to the viewer layers, matching them
        /// by name. Nothing happens when the extension or its list is missing or empty.
        /// </summary>
        public void LoadVxLayersParamsListFromWinCanProjectExt() {

            if ( m_MAPVXGisViewer.WinCanProjectExtension?.LayersData?.Count > 0 ) {

                // Number of viewer layers beyond those stored in the extension. For example, 12
                // layers in the viewer and 9 stored give an offset of 3, which is passed to
                // UpdateLayer.
                var layerDataToLoadOffset = m_GISViewer.Items.Count - m_MAPVXGisViewer.WinCanProjectExtension.LayersData.Count;

                for ( int i = 0; i < m_GISViewer.Items.Count; i++ ) {

                    var layer = m_GISViewer.Items[i] as TGIS_Layer;
                    // Layers registered as temporary in ParamsManager keep their current
                    // parameters.
                    if ( layer != null && !ParamsManager.ContainsTmpKey(layer.Name) ) {
                        var layerData = m_MAPVXGisViewer.WinCanProjectExtension.LayersData.FirstOrDefault(l => l.Name == layer.Name);
                        layerData?.UpdateLayer(layer, layerDataToLoadOffset);
                    }
                }
            }
        }

        /// <summary>
        /// Only ValvaRia layers still present in the viewer are unmarked. A ValvaRia layer no
        /// longer in the viewer keeps its entry.
        /// </summary>
        public void ClearVxLayerThemeChanges() {
            foreach ( var layer in m_GISViewer.Items.OfType<TGIS_Layer>() ) {
                if ( VxLayersHandler.IsWinCanLayer(layer) && m_modifiedLayerThemes.Contains(layer) )
                    m_modifiedLayerThemes.Remove(layer);
            }
        }

        public void ClearAllLayerChanges() {
            m_modifiedLayerThemes.Clear();
        }

        /// <summary>
        /// Closes and disposes the data pane of each layer that has one, then the shared ValvaRia
        /// grid pane. Every dispose and remove step has its own try block, so one failure is logged
        /// and the remaining panes are still processed.
        /// </summary>
        public void CloseAllDataPanels() {

            if ( m_GISViewer.Items.Count != 0 ) {

                for ( int i = 0; i < m_GISViewer.Items.Count; i++ ) {

                    // The cast assumes every viewer item is a TGIS_Layer.
                    TGIS_Layer layer = (TGIS_Layer)m_GISViewer.Items[i];

                    if ( layer.TagPointer != null ) {

                        var dockablePane = m_Dockmanager.PaneFromControl(layer.TagPointer as LayerDataControl);
                        bool dockablePaneIsVisible = dockablePane.IsVisible;
                        if ( dockablePaneIsVisible ) {
                            dockablePane.Close();
                        }

                        try {
                            // TagPointer is cleared first, so ShowDataPanel later builds a new
                            // control instead of reaching for the disposed one.
                            layer.TagPointer = null;
                            dockablePane.Control.Dispose();
                        } catch ( Exception exc ) {
                            _logger.Exception(exc, $"{nameof(CloseAllDataPanels)}(): {nameof(dockablePane)}.Control, {nameof(dockablePaneIsVisible)}: {dockablePaneIsVisible}");
                        }
                        try {
                            m_Dockmanager.ControlPanes.Remove(dockablePane);
                            dockablePane.Dispose();
                        } catch ( Exception exc ) {
                            _logger.Exception(exc, $"{nameof(CloseAllDataPanels)}(): {nameof(dockablePane)}, {nameof(dockablePaneIsVisible)}: {dockablePaneIsVisible}");
                        }
                    }
                }
            }

            if ( m_vxDataControl != null ) {
                try {
                    if ( m_vxDataControl.IsVisible ) {
                        m_vxDataControl.Close();
                    }
                    m_vxDataControl.Control.Dispose();
                    m_vxDataControl.Dispose();
                } catch ( Exception exc ) {
                    _logger.Exception(exc, $"{nameof(CloseAllDataPanels)}(): {nameof(m_vxDataControl)}");
                }
                // Reset even when disposing failed, so the next ShowVxLayerData builds a fresh
                // grid pane.
                m_vxDataControl = null;
            }
        }

        /// <summary>
        /// Takes the layer out of the viewer without asking, together with its data panel. When
        /// it was the current layer, the top layer becomes current.
        /// </summary>
        public void RemoveLayer(TGIS_Layer layer) {
            // The data pane is removed before the layer leaves the viewer, and TagPointer is
            // cleared so nothing keeps a reference to the disposed control.
            var layerDataControl = layer.TagPointer as LayerDataControl;
            if ( layerDataControl != null ) {
                var dockablePane = m_Dockmanager.PaneFromControl(layerDataControl);
                layer.TagPointer = null;
                dockablePane?.Close();
                m_Dockmanager.ControlPanes.Remove(dockablePane);
                layerDataControl.Dispose();
            }

            // The viewer deletes the layer by its name.
            m_GISViewer.Delete(layer.Name);

            if ( layer == m_Layer ) {
                m_Layer = GetTopLayer();
            }

            m_GISViewer.InvalidateWholeMap();
        }

        /// <summary>
        /// Only layers with a path are reloaded from their source. If the layer's data grid is
        /// open, it is reloaded too so it matches the reverted shapes.
        /// </summary>
        public void RevertLayer() {

            if ( m_Layer != null && m_Layer.Path != "" ) {
                m_Layer.RevertAll();
                m_GISViewer.InvalidateWholeMap();

                if ( m_Layer.TagPointer != null ) {
                    ((LayerDataControl)m_Layer.TagPointer).ShowData();
                }
            }
        }

        /// <summary>
        /// Image layers are never saved here. After a vector layer is saved, its undo commands are
        /// dropped, just as CloseLayer does.
        /// </summary>
        public void SaveLayer() {

            if ( m_Layer != null && !(m_Layer is TGIS_LayerPixel) ) {

                m_Layer.SaveAll();

                var layerVector = m_Layer as TGIS_LayerVector;
                if ( layerVector != null ) {
                    m_MAPVXGisViewer.MainForm.UndoManager.RemoveLayerCommands(layerVector);
                }
            }
        }

        /// <summary>
        /// Z-order 0 is the top of the drawing stack. Each of the four reorder methods saves the
        /// project extensions afterwards so the new order is kept with the project.
        /// </summary>
        public void LayerTop() {
            if ( m_Layer != null ) {

                m_Layer.ZOrder = 0;

                m_GISViewer.InvalidateWholeMap();
                m_MAPVXGisViewer.SaveWinCanProjectExtensions();
            }
        }

        public void LayerUp() {
            if ( m_Layer != null ) {

                // The top is 0, so moving by -1 goes one step toward the top and moving by +1 one
                // step toward the bottom.
                m_Layer.Move(-1);
                m_GISViewer.InvalidateWholeMap();
                m_MAPVXGisViewer.SaveWinCanProjectExtensions();
            }
        }

        public void LayerDown() {
            if ( m_Layer != null ) {

                m_Layer.Move(1);
                m_GISViewer.InvalidateWholeMap();
                m_MAPVXGisViewer.SaveWinCanProjectExtensions();
            }
        }

        public void LayerBottom() {
            if ( m_Layer != null ) {

                // The largest int is used as the z-order, the counterpart to 0 in LayerTop.
                m_Layer.ZOrder = Int32.MaxValue;

                m_GISViewer.InvalidateWholeMap();
                m_MAPVXGisViewer.SaveWinCanProjectExtensions();
            }
        }

        public void ShowLayerProperties() {

            if ( m_Layer != null ) {
                // The layer is marked as having a changed theme only when the dialog is confirmed
                // with OK.
                if ( TGIS_ControlLegendForm.ShowLayerProperties(m_Layer, m_GISLegend) == DialogResult.OK ) {
                    m_modifiedLayerThemes.Add(m_Layer);
                }
            }
        }

        /// <summary>
        /// Topmost layer
        /// </summary>
        private TGIS_Layer GetTopLayer() {

            TGIS_Layer layer = null;

            foreach ( TGIS_LayerAbstract l in m_GISViewer.Items ) {
                layer = (TGIS_Layer)l;
                if ( layer.ZOrder == 0 ) {
                    return layer;
                }
            }

            return null;
        }

        /// <summary>
        /// Acts on the layer selected in the legend rather than on m_Layer. Cancelling the dialog
        /// writes nothing, and the layer's ConfigName is not changed.
        /// </summary>
        public void SaveProperties() {

            if ( m_GISLegend.GIS_Layer == null )
                return;

            SaveFileDialog dlg = new SaveFileDialog {
                Filter = "Layer Properties|*.ini",
                DefaultExt = "ini",
                Title = "Saving properties for : " + m_GISLegend.GIS_Layer.Caption,
                FileName = m_GISLegend.GIS_Layer.Name + ".ini"
            };

            if ( dlg.ShowDialog() != DialogResult.Cancel ) {
                m_GISLegend.GIS_Layer.ParamsList.SaveToFile(dlg.FileName);
            }

            dlg.Dispose();
        }

        /// <summary>
        /// The filename "default" is a keyword. It saves the style of a known ValvaRia layer to a
        /// fixed file under RootFolder\WinCanMapVX, and does nothing for other layer names. Other
        /// values save to the given path. In both cases ConfigName is updated so the layer's style
        /// file follows the save. The file names match the ones read by
        /// LoadPropertiesFromDirectory.
        /// </summary>
        public void SaveProperties(string p_filename) {

            if ( m_Layer != null ) {

                if ( p_filename == "default" ) {
                    string directory = V9DataStructure.RootFolder;
                    directory = Path.Combine(directory, "WinCanMapVX");
                    string filename = null;

                    switch ( m_Layer.Name ) {

                    case "WinCan_Sections":
                        filename = Path.Combine(directory, "sections.ini");
                        m_Layer.ParamsList.SaveToFile(filename);
                        m_Layer.ConfigName = filename;
                        break;

                    case "WinCan_Manholes":
                        filename = Path.Combine(directory, "nodes.ini");
                        m_Layer.ParamsList.SaveToFile(filename);
                        m_Layer.ConfigName = filename;
                        break;

                    case "WinCan_OriginalManholes":
                        filename = Path.Combine(directory, "nodesoriginal.ini");
                        m_Layer.ParamsList.SaveToFile(filename);
                        m_Layer.ConfigName = filename;
                        break;

                    case "WinCan_Observations":
                        filename = Path.Combine(directory, "observations.ini");
                        m_Layer.ParamsList.SaveToFile(filename);
                        m_Layer.ConfigName = filename;
                        break;

                    case "WinCan_Inspections":
                        filename = Path.Combine(directory, "inspections.ini");
                        m_Layer.ParamsList.SaveToFile(filename);
                        m_Layer.ConfigName = filename;
                        break;

                    case "WinCan_Manhole_Inspections":
                        filename = Path.Combine(directory, "nodeinspections.ini");
                        m_Layer.ParamsList.SaveToFile(filename);
                        m_Layer.ConfigName = filename;
                        break;

                    case "WinCan_Manhole_Observations":
                        filename = Path.Combine(directory, "nodeobservations.ini");
                        m_Layer.ParamsList.SaveToFile(filename);
                        m_Layer.ConfigName = filename;
                        break;

                    }
                } else {
                    m_Layer.ParamsList.SaveToFile(p_filename);
                    m_Layer.ConfigName = p_filename;
                }
            }
        }

        /// <summary>
        /// Loads a chosen style file into the legend's selected layer. Unlike
        /// LoadPropertiesFromDirectory, it neither changes ConfigName nor removes the layer from
        /// the modified set.
        /// </summary>
        public void LoadProperties() {

            if ( m_GISLegend.GIS_Layer == null )
                return;

            OpenFileDialog dlg = new OpenFileDialog {
                DefaultExt = "ini",
                Filter = "Layer Properties|*.ini",
                Title = "Loading properties for : " + m_Layer.Caption,
                FileName = m_GISLegend.GIS_Layer.Name + ".ini",
            };

            if ( dlg.ShowDialog() != DialogResult.Cancel ) {
                // Parameters are cleared and reset to defaults before loading, so any key missing
                // from the file takes its default value instead of keeping the old one.
                m_GISLegend.GIS_Layer.ParamsList.Clear();
                m_GISLegend.GIS_Layer.ParamsList.ClearAndSetDefaults();
                m_GISLegend.GIS_Layer.ParamsList.LoadFromFile(dlg.FileName);
            }

            dlg.Dispose();

            // The viewer is updated even when the dialog was cancelled.
            m_MAPVXGisViewer.Update();
        }

        /// <summary>
        /// Same reset-then-load sequence as LoadProperties(), applied to the current layer with the
        /// given file. A null m_Layer does nothing.
        /// </summary>
        public void LoadProperties(string p_filename) {

            if ( m_Layer != null ) {
                m_Layer.ParamsList.Clear();
                m_Layer.ParamsList.ClearAndSetDefaults();
                m_Layer.ParamsList.LoadFromFile(p_filename);
                m_MAPVXGisViewer.Update();
            }
        }

        /// <summary>
        /// Remediation styles sit two levels down: wrapper sublayers hold the styled sublayers.
        /// Each one reads directory\remediation_layers/&lt;name&gt;.ini when that file exists.
        /// Missing files are skipped, and the modified set is not touched.
        /// </summary>
        public void LoadRemediationLayers( string directory, TGIS_Layer layer ) {

            var remediationsLayerDir = Path.Combine(directory, "remediation_layers");

            foreach ( TGIS_Layer wrapperRemLayer in layer.SubLayers ) {
                foreach ( TGIS_Layer remLayer in wrapperRemLayer.SubLayers ) {
                    var filename = remediationsLayerDir + "/" + remLayer.Name + ".ini";
                    if ( System.IO.File.Exists(filename) ) {
                        remLayer.ParamsList.Clear();
                        remLayer.ParamsList.ClearAndSetDefaults();
                        remLayer.ParamsList.LoadFromFile(filename);
                        remLayer.ConfigName = filename;
                    }
                }
            }
        }

        /// <summary>
        /// Only known ValvaRia layer names are mapped to style files, and a missing file leaves the
        /// layer unchanged. A loaded style counts as saved, so the layer leaves the modified-theme
        /// set.
        /// </summary>
        public void LoadPropertiesFromDirectory( string directory ) {

            foreach ( TGIS_Layer layer in m_GISViewer.Items.Cast<TGIS_Layer>() ) {

                // The remediations layer only forwards the load to its sublayers. Its own style is
                // not loaded.
                if ( layer.Name == "WinCan_Remediations" ) {
                    LoadRemediationLayers(directory, layer);
                    continue;
                }

                // An empty string marks a name with no style file, and such layers are skipped by
                // the test below.
                string filename = string.Empty;
                switch ( layer.Name ) {

                case "WinCan_Sections":
                    filename = Path.Combine(directory, "sections.ini");
                    break;

                case "WinCan_Manholes":
                    filename = Path.Combine(directory, "nodes.ini");
                    break;

                case "WinCan_OriginalManholes":
                    filename = Path.Combine(directory, "nodesoriginal.ini");
                    break;

                case "WinCan_Observations":
                    filename = Path.Combine(directory, "observations.ini");
                    break;

                case "WinCan_Inspections":
                    filename = Path.Combine(directory, "inspections.ini");
                    break;

                case "WinCan_Manhole_Inspections":
                    filename = Path.Combine(directory, "nodeinspections.ini");
                    break;

                case "WinCan_Manhole_Observations":
                    filename = Path.Combine(directory, "nodeobservations.ini");
                    break;
                }

                if ( !string.IsNullOrEmpty(filename) && System.IO.File.Exists(filename) ) {
                    layer.ParamsList.Clear();
                    layer.ParamsList.ClearAndSetDefaults();
                    layer.ParamsList.LoadFromFile(filename);
                    layer.ConfigName = filename;

                    if ( m_modifiedLayerThemes.Contains(layer) ) {
                        m_modifiedLayerThemes.Remove(layer);
                    }
                }
            }

            m_MAPVXGisViewer.Update();
        }

        /// <summary>
        /// The layer extent is converted from the layer's coordinate system into the viewer's
        /// before it becomes the visible extent. The viewer is updated even when no layer is
        /// current.
        /// </summary>
        public void LayerExtent() {

            if ( m_Layer != null ) {
                m_GISViewer.VisibleExtent = m_GISViewer.CS.ExtentFromCS(m_Layer.CS, m_Layer.Extent).EnsureExtentIsValid();
            }

            m_GISViewer.Update();
        }

        public void AddLayer( TGIS_LayerVector layer ) {
            m_GISViewer.Add(layer);
        }

        public void Refresh() {
            m_GISViewer.InvalidateWholeMap();
            m_MAPVXGisViewer.Update();
        }

        public void RefreshLegend() {
            m_GISLegend.Invalidate();
        }
        public void NewLayer() {

            LayerNewForm f = new LayerNewForm(m_MAPVXGisViewer);

            m_GISLegend.Invalidate();
        }

        /// <summary>
        /// Returns the new layer, or null when it could not be created or loading threw. Exceptions
        /// are logged rather than thrown, and GIS error number 9 also shows a warning that names
        /// the file.
        /// </summary>
        public TGIS_Layer AddLayer(string filename) {
            TGIS_Layer layer = null;

            try {

                FileInfo fileInfo = new FileInfo( filename );

                m_GISViewer.UseRTree = true;

                // While connected, images are copied into the project map folder first, so the
                // layer opens the copy. RemovedLayerCleanUp later deletes that copy.
                if ( m_MAPVXGisViewer.VxConnector.IsConnected && IsImage(fileInfo) ) {
                    fileInfo = CopyToProjectMap(fileInfo);
                }

                // A substring test on the extension, so ".csv" selects MapCsvLayer. Every other
                // file goes to the library's layer factory.
                if (fileInfo.Extension.Contains("csv")) {
                    layer = new MapCsvLayer(fileInfo.FullName);
                } else {
                    layer = TGIS_Utils.GisCreateLayer(null, fileInfo.FullName);
                }

                if ( layer == null )
                    return null;

                var layerVector = layer as TGIS_LayerVector;

                // Vector layers ignore per-shape parameters and draw with the layer style. DXF
                // layers keep theirs.
                if ( layerVector != null && !(layer is TGIS_LayerDXF) ) {
                    layerVector.IgnoreShapeParams = true;
                }

                m_GISViewer.Add(layer);

                // DXF units are scaled only after the layer is in the viewer.
                if ( layer is TGIS_LayerDXF layerDxf ) {
                    ScaleDxfLayer(layerDxf, fileInfo);
                }

                if ( layer is TGIS_LayerPixel imageLayer ) {
                    UpdateGisImageLayer(imageLayer);

                    // Images take the VX coordinate system while connected and the viewer's
                    // otherwise, and are placed at the bottom so they stay under the vector
                    // layers.
                    imageLayer.CS = m_MAPVXGisViewer.VxConnector.IsConnected ? m_MAPVXGisViewer.VxLayers.VxCoordinateSystem : m_GISViewer.CS;
                    imageLayer.ZOrder = Int32.MaxValue;
                }

                //Prida do legendy jako zanoreny layer
                if ( m_GISLegend.Mode == TGIS_ControlLegendMode.Groups ) {
                    m_GISViewer.Hierarchy.Groups[0].AddLayer(layer);
                }

                m_MAPVXGisViewer.AddWinCanObjectList( layer );

                //For Project with filter modify sublayers
                if (layer is TGIS_LayerProject layerProject )
                {
                    // Project layers get their SubLayers rebuilt from their items, so every item
                    // appears as a sublayer.
                    layerProject.SubLayers = new TObjectList<TGIS_LayerAbstract>();
                    foreach (var item in layerProject.Items)
                    {
                        layerProject.SubLayers.Add(item);
                    }
                }
            } catch (EGIS_Exception E) when ( E.ErrNo == 9 ) {
                string title = Translation.Txt(CLASS_NAME, "OpenLayerFailedTitle", "Failed to load all layer data");

                string message = Translation.Txt(CLASS_NAME, "OpenLayerFailedMessage",
                        "Failed to load all data from file {0}", filename);
                // RefCode is reported as the line number of the structure error, and only when it
                // is positive.
                if ( E.RefCode > 0 ) {
                    message += "\r\n" + Translation.Txt(CLASS_NAME, "OpenLayerFailedError",
                        "File structure error at line {0}", E.RefCode);
                }

                MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                _logger.Exception(E, "Cannot add layer for file:" + filename);
            } catch ( Exception e ) {
                _logger.Exception(e, "Cannot add layer for file:" + filename);
            }

            m_MAPVXGisViewer.AddWinCanObjectList( layer );

            // When this is the only layer in the viewer, the view zooms to its full extent. The
            // early return after a null layer skips this step.
            if ( m_GISViewer.Items.Count == 1 ) {
                m_MAPVXGisViewer.FullExtent();
            }

            return layer;
        }

        /// <summary>
        /// Copies every file in the source folder that shares the base name, overwriting existing
        /// copies, and returns the copy of the chosen file. For ortho.tif, the pattern ortho.* also
        /// brings along files such as ortho.tfw.
        /// </summary>
        private FileInfo CopyToProjectMap( FileInfo file ) {
            var projectMapDir = m_MAPVXGisViewer.VxLayers.GetVxMapModulePath();

            var searchPattern = Path.GetFileNameWithoutExtension(file.Name) + ".*";

            foreach ( var item in file.Directory.GetFiles( searchPattern ) ) {
                System.IO.File.Copy( item.FullName, Path.Combine( projectMapDir, item.Name ), true );
            }

            return new FileInfo( Path.Combine( projectMapDir, file.Name ) );
        }

        /// <summary>
        /// An image with a valid world file keeps its placement. Otherwise its top-left corner is
        /// anchored at the top-left of the current view (XMin, YMax).
        /// </summary>
        private void UpdateGisImageLayer( TGIS_LayerPixel imageLayer ) {
            var worldData = imageLayer.ReadWorldFile();

            if ( worldData.IsValid ) {
                return;
            }

            imageLayer.SetWorldData(m_GISViewer.VisibleExtent.XMin, m_GISViewer.VisibleExtent.YMax);
        }

        /// <summary>
        /// Compares the lower-cased extension, including its dot, with the supported image
        /// extensions.
        /// </summary>
        private bool IsImage( FileInfo file ) {
            var ext = file.Extension.ToLower();
            return CDLAB.WinCan.SDK.GIS.GIS.WorldFile.SupportedImageFileExtensions.Contains( ext );
        }

        /// <summary>
        /// Shapes are scaled about the origin, so every coordinate is multiplied by the factor. For
        /// example, 0.001 turns (2500, 1200) into (2.5, 1.2). A factor of 1 leaves the layer
        /// untouched. The extent is recalculated afterwards so it matches the scaled shapes.
        /// </summary>
        private void ScaleDxfLayer( TGIS_LayerDXF layerDxf, FileInfo file ) {
            double scale = DxfHelper.GetDxfFileUnitScaleFactor(file);
            if ( scale == 1 )
                return;


            foreach ( TGIS_Shape shape in layerDxf.Loop() ) {
                shape.Scale(new TGIS_Point3D(0, 0), scale);
            }
            layerDxf.RecalcExtent();
        }

        /// <summary>
        /// Each file advances the progress bar by one. A file that yields no layer stops the loop,
        /// so any files after it are not added. The view is set to the union of the loaded extents.
        /// Returns false only when the dialog is cancelled.
        /// </summary>
        public bool AddLayers( ToolStripProgressBar p_progressbar ) {

            TGIS_Layer layer;
            TGIS_Extent largestExtent = default(TGIS_Extent);

            OpenFileDialog dlg = new OpenFileDialog {
                Multiselect = true,
                Title = "Select layers to add to project...",
                Filter = TGIS_Utils.GisSupportedFiles(TGIS_FileType.SpatialData, false),
                FilterIndex = 1
            };
            dlg.SetDefaultDirectory(m_MAPVXGisViewer);

            if ( dlg.ShowDialog() == DialogResult.Cancel ) {
                return false;
            }

            string[] failedFiles = new string[ 10 ];
            int numFiledFiles = 0;
            failedFiles[ 0 ] = "";

            foreach ( string filename in dlg.FileNames ) {
                try {
                    p_progressbar.Value += 1;
                    layer = AddLayer(filename);
                    if ( layer == null )
                        break;
                    // The first layer seeds the extent, and each later layer widens it through
                    // GisMaxExtent.
                    if ( TGIS_Utils.GisIsEmptyExtent( largestExtent ) ) {
                        largestExtent = layer.Extent;
                    } else {
                        largestExtent = TGIS_Utils.GisMaxExtent( layer.Extent, largestExtent );
                    }
                } catch ( EGIS_Exception E ) {
                    numFiledFiles++;
                    failedFiles[ numFiledFiles ] = ( filename + "\n\t" + E.Message );
                }
            }

            m_GISViewer.VisibleExtent = largestExtent;
            m_GISViewer.InvalidateWholeMap();
            dlg.Dispose();

            return true;
        }

        public bool AddLayers()
        {
            var supportedFiles = TGIS_Utils.GisSupportedFiles(TGIS_FileType.SpatialData, false);
            // The project-file entry in the filter has its extension replaced in both lower and
            // upper case.
            supportedFiles = supportedFiles.Replace("ttkgp", "ttkwp");
            supportedFiles = supportedFiles.Replace("TTKGP", "TTKWP");

            OpenFileDialog dlg = new OpenFileDialog
            {
                Multiselect = true,
                Title = "Select layers to add to project...",
                Filter = supportedFiles, 
                FilterIndex = 1
            };

            dlg.SetDefaultDirectory(m_MAPVXGisViewer);

            // The dialog is owned by the main form. Any error from a single file shows a message
            // naming that file, and the loop goes on with the next one.
            if (dlg.ShowDialog(m_MAPVXGisViewer.MainForm) == DialogResult.Cancel)
            {
                return false;
            }

            TGIS_Extent largestExtent = default(TGIS_Extent);

            foreach (string filename in dlg.FileNames)
            {

                try
                {

                    TGIS_Layer layer = AddLayer(filename);
                    if (layer == null)
                    {
                        break;
                    }

                    if (TGIS_Utils.GisIsEmptyExtent(largestExtent))
                    {
                        largestExtent = layer.Extent;
                    }
                    else
                    {
                        largestExtent = TGIS_Utils.GisMaxExtent(layer.Extent, largestExtent);
                    }
                }
                catch
                {
                    MessageBox.Show(
                        Translation.Txt(CLASS_NAME, "FailedToAddLayer", "Failed adding layer from file {0}", filename));
                }
            }

            // The view moves to the loaded extent only when the viewer holds exactly one layer
            // afterwards. Otherwise the current view is kept.
            if (m_GISViewer.Items.Count == 1) {
                m_GISViewer.VisibleExtent = largestExtent.EnsureExtentIsValid();
            }

            m_GISViewer.InvalidateWholeMap();
            m_GISViewer.ControlUpdateWholeMap();
            dlg.Dispose();

            return true;
        }

        /// <summary>
        /// No dialog is shown. Files that yield no layer are skipped and the loop continues. The
        /// returned array keeps an empty string at index 0, and failure texts start at index 1. The
        /// visible extent is set even when no file loaded.
        /// </summary>
        public string[] AddLayers( ToolStripProgressBar p_progressbar, string[] p_filenames ) {
            TGIS_Extent largestExtent = default(TGIS_Extent);

            string[] failedFiles = new string[ 10 ];
            int numFiledFiles = 0;
            failedFiles[ 0 ] = "";

            foreach ( string filename in p_filenames ) {
                try {
                    p_progressbar.Value += 1;

                    TGIS_Layer layer = AddLayer(filename);
                    if ( layer == null )
                        continue;
                    if ( TGIS_Utils.GisIsEmptyExtent( largestExtent ) ) {
                        largestExtent = layer.Extent;
                    } else {
                        largestExtent = TGIS_Utils.GisMaxExtent( layer.Extent, largestExtent );
                    }

                } catch ( EGIS_Exception E ) {
                    numFiledFiles++;
                    failedFiles[ numFiledFiles ] = ( filename + "\n\t" + E.Message );
                }
            }

            m_GISViewer.VisibleExtent = largestExtent;

            return failedFiles;
        }

        #region Vyvolâni Datovych panelu pro Editovani dat v Layeru
        /// <summary>
        /// Pixel and group layers have no data panel. All VX layers share one grid viewer, and
        /// remediation sublayers open under "WinCan_Remediations". A vector layer without a panel
        /// gets a new one. An existing panel is shown, brought to the front and refreshed.
        /// </summary>
        public void ShowDataPanel(DataShapeModeType datashapemode) {

            if (m_Layer == null || m_Layer is TGIS_LayerPixel || m_Layer is TGIS_LayerGroup) {
                return;
            }

            if ( VxLayersHandler.IsWinCanLayer(m_Layer) ) {
                string layername = m_Layer.Name;
                // Remediation sublayers are shown in the grid under their parent layer's name.
                if ( VxLayersHandler.IsRemediationSubLayer(layername) ) {
                    layername = "WinCan_Remediations";
                }
                ShowVxLayerData(layername);
                return;
            }

            // A vector layer with no data control yet gets a new one and a pane to hold it.
            if ( m_Layer.TagPointer == null && m_Layer is TGIS_LayerVector ) {
                ShowLayerData();
                return;
            }

            var layerDataControl = m_Layer.TagPointer as LayerDataControl;

            if ( layerDataControl != null) {
                var vxDataControl = m_Dockmanager.PaneFromControl( layerDataControl );
                // A pane out of view is shown and its tab selected. The grid is refreshed in
                // either case.
                if ( !vxDataControl.IsInView ) {
                    vxDataControl.Show();

                    if ( !vxDataControl.IsSelectedTab ) {
                        vxDataControl.IsSelectedTab = true;
                    }
                }

                layerDataControl.RefreshGrid();
            } else {
                // Reached when TagPointer holds something other than a LayerDataControl.
                MessageBox.Show(Translation.Txt(CLASS_NAME, "ShowDataInvalidLayerType", "Selected layer data can't be shown" ));
            }
        }

        /// <summary>
        /// The LayerDataControl stored in TagPointer is how ShowDataPanel, RemoveLayer and
        /// CloseAllDataPanels find this pane later. Every layer's pane is added as a tab under the
        /// dock area keyed LayerDataPanel.
        /// </summary>
        private void ShowLayerData() {

            m_Layer.TagPointer = new LayerDataControl( m_MAPVXGisViewer, (TGIS_LayerVector)m_Layer );

            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane = new Infragistics.Win.UltraWinDock.DockableControlPane( (LayerDataControl)m_Layer.TagPointer );
            dockableControlPane.TextTab = m_Layer.Name;
            dockableControlPane.Text = m_Layer.Name;

            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane;

            // The key may resolve to a group pane or to a dock area pane, and both take the new
            // tab. When neither exists, a bottom dock area 240 pixels high is created with tabbed
            // children.
            if ( m_Dockmanager.PaneFromKey( "LayerDataPanel" ) != null ) {
                if ( m_Dockmanager.PaneFromKey( "LayerDataPanel" ) is Infragistics.Win.UltraWinDock.DockableGroupPane ) {
                    ( (Infragistics.Win.UltraWinDock.DockableGroupPane)m_Dockmanager.PaneFromKey("LayerDataPanel") ).Panes.Add(dockableControlPane);
                    dockableControlPane.IsSelectedTab = true;
                } else {
                    dockAreaPane = (Infragistics.Win.UltraWinDock.DockAreaPane)m_Dockmanager.PaneFromKey( "LayerDataPanel" );
                    dockAreaPane.Panes.Add(dockableControlPane);
                    dockableControlPane.IsSelectedTab = true;
                }
            } else {
                // Create

                dockAreaPane = new Infragistics.Win.UltraWinDock.DockAreaPane(
                    Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, "LayerDataPanel" );

                dockAreaPane.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
                dockAreaPane.Panes.Add( dockableControlPane );

                m_Dockmanager.DockAreas.AddRange( new Infragistics.Win.UltraWinDock.DockAreaPane[] {
                    dockAreaPane
                } );
                dockAreaPane.Size = new Size( 200, 240 );
            }
        }

        /// <summary>
        /// Builds the shared grid pane on first use, then switches the grid to the named layer and
        /// brings the pane into view when it is hidden.
        /// </summary>
        private void ShowVxLayerData( string name ) {

            if ( m_vxDataControl == null ) {
                PrepareVxGridDataPaneControl( name );
            }

            ( (GridDataViewer)m_vxDataControl.Control ).ShowLayer( name );

            if ( !m_vxDataControl.IsInView ) {
                m_vxDataControl.Show();
            }
        }

        /// <summary>
        /// Measurement visibility follows every selection change. The grid is updated only once the
        /// shared ValvaRia pane exists.
        /// </summary>
        private void Selection_SelectionChanged( object sender, EventArgs e ) {
            ShowNewestMeasurements(m_MAPVXGisViewer.Selection.SelectedShapes?.Select(x => x.TagPointer as IGisObject));

            var viewer = m_vxDataControl?.Control as GridDataViewer;
            if ( viewer == null )
                return;

            ShowSelectedOnGridViewer( viewer );
        }

        /// <summary>
        /// Returns when the selection is null, holds more than one object, or no measurement layer
        /// exists. An empty selection goes on with nothing to show, so every measurement shape is
        /// hidden.
        /// </summary>
        internal void ShowNewestMeasurements( IEnumerable<IGisObject> selection ) {

            if ( selection == null || selection.Count() > 1 || m_MAPVXGisViewer.VxLayers.SectionMeasurementLayer == null )
                return;

            var measurements = m_MAPVXGisViewer.VxConnector.GetGisObjects(CDLAB.WinCan.MQ.EntityType.Measurement).Select( s => s as SectionMeasurement );
            var insps = m_MAPVXGisViewer.VxConnector.GetGisObjects(CDLAB.WinCan.MQ.EntityType.SectionInspection).Select( s => s as SectionInspection );

            var mixedSelection = selection.ToArray();

            var selectedSections = mixedSelection.Where( x => x is Section );
            var selectedSecInsps = mixedSelection.Where( x => x is SectionInspection ).ToList();

            if ( selectedSecInsps.Count + selectedSections.Count() > 1 )
                return;

            var selectedMeasurements = mixedSelection.Where( x => x is SectionMeasurement ).Select( x => x as SectionMeasurement ).ToList();

            // A selected section brings in its inspections, and a selected measurement brings in
            // its own inspection. Every measurement of those inspections is then gathered.
            selectedSecInsps.AddRange( insps.Where( x => x.SectionId.In( selectedSections.Select( y => y.Id ).ToArray() ) ) );
            selectedSecInsps.AddRange( insps.Where( x => x.Id.In( selectedMeasurements.Select( y => y.InspectionId ).ToArray() ) ) );

            selectedMeasurements.AddRange( measurements.Where( meas => meas.InspectionId.In( selectedSecInsps.Select( x => x.Id ).ToArray() )
            ) );

            selectedMeasurements = selectedMeasurements.Distinct().ToList();

            // Only the two newest by MeasurementDate stay visible. For example, three measurements
            // of one section leave the two latest shown and hide the oldest.
            var itemsToShow = selectedMeasurements.OrderByDescending( x => x.MeasurementDate ).Take( 2 ).ToArray();

            TGIS_LayerVectorEnumerator enumerator = m_MAPVXGisViewer.VxLayers.SectionMeasurementLayer.Loop( m_MAPVXGisViewer.VxLayers.SectionMeasurementLayer.Extent ).GetEnumerator();

            // The viewer is locked while many shapes change visibility and unlocked before the
            // single full redraw.
            m_GISViewer.Lock();
            while ( enumerator.MoveNext() ) {
                var shp = enumerator.GetCurrent();
                var tagPointer = shp.TagPointer;
                shp.IsHidden = !tagPointer.In( itemsToShow );
            }
            m_GISViewer.Unlock();

            m_GISViewer.InvalidateWholeMap();
        }

        /// <summary>
        /// Acts only when the grid's ShowSelected option is on and the selection layer is a
        /// ValvaRia layer. Selected shapes whose TagPointer is not an IGisObject are left out.
        /// </summary>
        private void ShowSelectedOnGridViewer( GridDataViewer viewer ) {

            if ( viewer.ShowSelected && VxLayersHandler.IsWinCanLayer( m_MAPVXGisViewer.SelectionLayer ) ) {
                List<IGisObject> selectedObjects = m_MAPVXGisViewer.Selection.SelectedShapes.Select( x => x.TagPointer ).OfType<IGisObject>().ToList();

                viewer.ShowObjects( selectedObjects );
            }
        }

        /// <summary>
        /// Docks the grid exactly as ShowLayerData docks a layer pane, wires its four shape-action
        /// events, and stores the pane in m_vxDataControl.
        /// </summary>
        private void PrepareVxGridDataPaneControl( string name ) {

            var dataViewerTranslations = PrepareDataViewerTranslations();

            var gridDataViewer = new GridDataViewer( m_MAPVXGisViewer.VxConnector.GetGridDataProvider(), dataViewerTranslations );

            var dockablePane = new Infragistics.Win.UltraWinDock.DockableControlPane( gridDataViewer );

            gridDataViewer.OnCenterOnShapeClick += GridViewer_OnCenterOnShapeClick;
            gridDataViewer.OnFlashShapeClick += GridViewer_OnFlashShapeClick;
            gridDataViewer.OnZoomToShapeClick += GridViewer_OnZoomToShapeClick;
            gridDataViewer.OnShowSelectedClick += GridViewer_OnShowSelectedClick;


            dockablePane.TextTab = Translation.Txt(CLASS_NAME, "ValvaRiaVXLayersData", "ValvaRia VX Data");

            dockablePane.Text = dockablePane.TextTab;


            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane;

            if ( m_Dockmanager.PaneFromKey( "LayerDataPanel" ) != null ) {
                if ( m_Dockmanager.PaneFromKey( "LayerDataPanel" ) is Infragistics.Win.UltraWinDock.DockableGroupPane ) {
                    ( (Infragistics.Win.UltraWinDock.DockableGroupPane)m_Dockmanager.PaneFromKey( "LayerDataPanel" ) ).Panes.Add( dockablePane );
                    dockablePane.IsSelectedTab = true;
                } else {
                    dockAreaPane = (Infragistics.Win.UltraWinDock.DockAreaPane)m_Dockmanager.PaneFromKey( "LayerDataPanel" );
                    dockAreaPane.Panes.Add( dockablePane );
                    dockablePane.IsSelectedTab = true;
                }
            } else {
                // Create

                dockAreaPane = new Infragistics.Win.UltraWinDock.DockAreaPane(
                    Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, "LayerDataPanel" );

                dockAreaPane.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
                dockAreaPane.Panes.Add( dockablePane );

                m_Dockmanager.DockAreas.AddRange( new Infragistics.Win.UltraWinDock.DockAreaPane[] {
                    dockAreaPane
                } );
                dockAreaPane.Size = new Size( 200, 240 );
            }

            m_vxDataControl = dockablePane;
        }
        /// <summary>
        /// A non-ValvaRia selection layer stops here with a message. An empty selection only shows
        /// a hint, and the grid is still asked to show the selected objects.
        /// </summary>
        private void GridViewer_OnShowSelectedClick( object sender, EventArgs e ) {
            if ( !VxLayersHandler.IsWinCanLayer( m_MAPVXGisViewer.SelectionLayer ) ) {
                MessageBox.Show( Translation.Txt( CLASS_NAME, "OnShowSelectedClickNotVxLayer", "'Show selected' works only on ValvaRia VX layers"));
                return;
            }

            if ( m_MAPVXGisViewer.Selection.Count == 0 ) {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "OnShowSelectedClickNothingIsSelected", "Please select shapes on map"));
            }

            ShowSelectedOnGridViewer( (GridDataViewer)sender );
        }

        /// <summary>
        /// Button and option texts go through translation, while layer names come from
        /// VxLayersHandler captions. The connection-angle text keeps its {0} and {1} placeholders
        /// and is passed on unformatted.
        /// </summary>
        private GridDataViewerTranslations PrepareDataViewerTranslations() {
            return new GridDataViewerTranslations {
                LayerLabel = Translation.Txt(CLASS_NAME, "DataViewer_LayerLabel", "Layer"),

                ShowLabel = Translation.Txt(CLASS_NAME, "DataViewer_ShowLabel1", "Show"),

                CenterOnShapeButton = Translation.Txt(CLASS_NAME, "DataViewer_CenterOnShapeButton", "Center on shape"),
                ZoomToShapeButton = Translation.Txt(CLASS_NAME, "DataViewer_ZoomToShapeButton", "Zoom to shape"),
                ShowInVxButton = Translation.Txt(CLASS_NAME, "DataViewer_ShowInVxButton", "Show in ValvaRia VX"),
                FlashShapeButton = Translation.Txt(CLASS_NAME, "DataViewer_FlashShapeButton", "Flash shape"),

                FilterSelectionButton = Translation.Txt(CLASS_NAME, "DataViewer_FilterSelectionButton", "Filter selection in grid"),

                ShowAllColumns = Translation.Txt(CLASS_NAME, "DataViewer_ShowAllColumns", "Show all columns"),

                WithShapeOption = Translation.Txt(CLASS_NAME, "DataViewer_WithShapeOption", "with shape"),
                WithoutShapeOption = Translation.Txt(CLASS_NAME, "DataViewer_WithoutShapeOption", "without shape"),

                ShowAllOption = Translation.Txt(CLASS_NAME, "DataViewer_ShowAllOption", "all"),
                WithErrorOption = Translation.Txt(CLASS_NAME, "DataViewer_WithErrorOption", "only with errors"),
                WithWarningOption = Translation.Txt(CLASS_NAME, "DataViewer_WithWarningOption", "only with warnings"),

                SelectRowFirstMessage = Translation.Txt(CLASS_NAME, "DataViewer_SelectRowFirstMessage", "Please select row on grid"),

                SectionLayerName = VxLayersHandler.SectionLayerCaption,
                InspectionsLayerName = VxLayersHandler.SectionInspectionLayerCaption,
                ObservationsLayerName = VxLayersHandler.SectionObservationLayerCaption,
                NodeLayerName = VxLayersHandler.NodeLayerCaption,
                NodeInspectionsLayerName = VxLayersHandler.NodeInspectionLayerCaption,
                NodeObservationsLayerName = VxLayersHandler.NodeObservationLayerCaption,
                NodePartsLayerName = VxLayersHandler.NodePartsLayerCaption,
                RemediationLayerName = VxLayersHandler.RemediationLayerCaption,
                WorkOrdersLayerName = VxLayersHandler.WorkOrderLayerCaption,

                ValidationFlagsPassedValidation = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsPassedValidation", "No problems found."),
                ValidationFlagsShapeFromExtenalSource = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsShapeFromExtenalSource", "Shape is imported from external source."),
                ValidationFlagsShapeModifiedManualy = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsShapeModifiedManualy", "Shape was modified by user."),
                ValidationFlagsShapeFromCalculation = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsShapeFromCalculation", "Shape is calculated from observations."),
                ValidationFlagsShape3dgsMeasurement = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsShape3dgsMeasurement", "Shape was measured during inspection."),
                ValidationFlagsMissingCoordinates = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsMissingCoordinates", "Missing shape data."),
                ValidationFlagsInvalidCoordinates = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsInvalidCoordinates", "Item contains invalid shape data."),
                ValidationFlagsMissingZCoordinage = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsMissingZCoordinage", "Shape is missing at least one Z coordinate."),
                ValidationFlagsInvalidHeight = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsInvalidHeight", "Height value is missing or is invalid."),
                ValidationFlagsInvalidLength = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsInvalidLength", "Length value is missing or is invalid."),
                ValidationFlagsInvalidSize1 = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsInvalidSize1", "Missing item size."),
                ValidationFlagsLateralMissingSectionReference = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsLateralMissingSectionReference", "Missing reference to connected section."),
                ValidationFlagsLateralMissingStartObservation = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsLateralMissingStartObservation", "Missing lateral connection observation."),
                ValidationFlagsLateralMissingStartDirection = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsLateralMissingStartDirection", "Not enough data to calculate lateral start direction."),
                ValidationFlagsLateralInvalidConnectionAngle = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsLateralInvalidConnectionAngle", "{0} is invalid connection angle. Expected value should be in range {1}"),
                ValidationFlagsInvalidBendData = Translation.Txt(CLASS_NAME, "ValidationDialog_ValidationFlagsInvalidBendData", "Invalid clock position or bend angle."),
            };
        }

        /// <summary>
        /// A point shape is only centred, keeping the current zoom. Other shapes fill the view and
        /// then the zoom is multiplied by 0.8, so the view becomes 1.25 times wider and leaves a
        /// margin around the shape.
        /// </summary>
        private void GridViewer_OnZoomToShapeClick( object sender, IGisObject gisObject ) {

            var shape = gisObject.ExternalItem as TGIS_Shape;
            if ( shape != null ) {
                if ( shape.ShapeType == TGIS_ShapeType.Point ) {
                    m_GISViewer.Center = shape.Centroid();
                } else {
                    m_GISViewer.VisibleExtent = shape.Extent;
                    m_GISViewer.Zoom *= 0.8;
                }
            }
            else {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "ShapeOperationMissingShape", "There is no shape created for selected row"));
            }

        }

        /// <summary>
        /// Rows without a created shape get a message instead of a flash.
        /// </summary>
        private void GridViewer_OnFlashShapeClick( object sender, IGisObject gisObject ) {

            var shape = gisObject.ExternalItem as TGIS_Shape;
            if ( shape != null ) {
                shape.Flash( 2, 100 );
            } else {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "ShapeOperationMissingShape", "There is no shape created for selected row"));
            }
        }

        private void GridViewer_OnCenterOnShapeClick( object sender, IGisObject gisObject ) {
            var shape = gisObject.ExternalItem as TGIS_Shape;
            if ( shape != null ) {
                m_GISViewer.Center = shape.Centroid();
            } else {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "ShapeOperationMissingShape", "There is no shape created for selected row"));
            }
        }

        #endregion

        #region Zkopirovani obsahu Layeru do Exportniho Layeru

        /// <summary>
        /// Exports the whole layer, all shapes over its full extent, with no mapping layer.
        /// </summary>
        public void ExportLayer(TGIS_Shape firstshape, string filename, TGIS_CSCoordinateSystem mycoordsys, TGIS_Layer selectionLayer, Func<Guid, IGisObject> getNode)
        {
            // An empty extent with fullExtent true makes the layer's own extent the export range.
            ExportLayer(firstshape, filename, mycoordsys, selectionLayer, getNode, true, null, false, default(TGIS_Extent), false);
        }

        /// <summary>
        /// firstshape is only checked for null, as a sign that there is something to export. The
        /// range is the layer extent when fullExtent is set or outputExtent is empty, otherwise
        /// outputExtent. With selectionOnly, the scope filter limits the export to selected shapes.
        /// </summary>
        public void ExportLayer(TGIS_Shape firstshape, string filename, TGIS_CSCoordinateSystem mycoordsys, TGIS_Layer selectionLayer, Func<Guid, IGisObject> getNode, bool fullExtent, TGIS_LayerVector mappingLayer, bool selectionOnly, TGIS_Extent outputExtent, bool clipShapesOnExtent, TGIS_ShapeType selectedShape = TGIS_ShapeType.Unknown)
        {
            TGIS_LayerVector exportLayer = null;
            TGIS_Extent extent = default(TGIS_Extent);

            if (firstshape == null) {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "NoShapeToExport", "No shape for export found."));
                return;
            }

            if (fullExtent == true) {
                extent = selectionLayer.Extent;
            }
            else if (TGIS_Utils.GisIsEmptyExtent(outputExtent)){
                extent = selectionLayer.Extent;
            }
            else
            {
                extent = outputExtent;
            }

            string scope = string.Empty;
            if (selectionOnly) {
                scope = "GIS_SELECTED=true";
            }

            // The format is chosen from the lower-cased extension, so ".SHP" works too. An unknown
            // extension shows the export failure message and writes nothing.
            switch (Path.GetExtension(filename).ToLowerInvariant()) {
                case ".shp":
                    // ValvaRia layers exported to SHP without a mapping layer go through
                    // ShpExportService with the VX field provider, which writes the file itself.
                    if (mappingLayer == null && VxLayersHandler.IsWinCanLayer(selectionLayer)) {
                        var shpExportService = new ShpExportService(m_MAPVXGisViewer.VxConnector.LayerFieldsPovider);
                        shpExportService.ExportToSHP(selectionLayer, mycoordsys, filename, extent, scope, getNode, selectedShape );
                        return;
                    }

                    exportLayer = new ShpExportService().CreateExportLayer(mycoordsys, selectionLayer.CS);
                    break;
                case ".csv":
                    ExportToCSV((TGIS_LayerVector)selectionLayer, filename, extent, scope);
                    return;
                case ".dxf":
                    exportLayer = new TGIS_LayerDXF();
                    break;
                case ".kml":
                    exportLayer = new TGIS_LayerKML();
                    break;
                case ".tab":
                    exportLayer = new TGIS_LayerTAB();
                    // Only TAB export sets a coordinate system here: the requested one when given,
                    // otherwise the source layer's. DXF, KML and JSON get none.
                    if (mycoordsys != null)
                    {
                        exportLayer.CS = mycoordsys;
                    }
                    else
                    {
                        exportLayer.CS = selectionLayer.CS;
                    }
                    break;
                case ".json":
                    exportLayer = new TGIS_LayerJSON();
                    break;
                default:
                    MessageBox.Show(Translation.Txt(CLASS_NAME, "FailedToExport", "Failed to export. Invalid path or export file is already in use"));
                    return;
            }

            exportLayer.Path = filename;

            // With a mapping layer, the output takes its field structure and values are mapped
            // through its MapVxLayerData. Without one, the layer is imported directly, filtered by
            // shape type and optionally clipped to the extent.
            if (mappingLayer != null) {
                exportLayer.ImportStructure(mappingLayer);
                new ExportService().ImportLayerWithMapping(exportLayer, (TGIS_LayerVector)selectionLayer, (mappingLayer.UserObject as MapVxLayerData), extent, scope, getNode);
            } else {
                exportLayer.ImportLayer((TGIS_LayerVector)selectionLayer, extent, selectedShape, scope, clipShapesOnExtent);
            }

            exportLayer.SaveAll();
            exportLayer.Dispose();
        }

        /// <summary>
        /// Any failure while opening or writing shows the export failure message. Rows written
        /// before the failure stay in the file, which the using block closes.
        /// </summary>
        private void ExportToCSV(TGIS_LayerVector exportLayer, String path, TGIS_Extent extent, string scope) {
            try {
                using ( var file = new StreamWriter(path) ) {
                    WriteToCSV(exportLayer, file, extent, scope);
                }
            } catch {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "FailedToExport", "Failed to export. Invalid path or export file is already in use"));
            }
        }

        private void WriteToCSV(TGIS_LayerVector exportLayer, StreamWriter file, TGIS_Extent extent, string scope) {

            // Eight fixed columns come first, followed by one column per layer field, named by
            // NewName when it is set.
            file.Write("\"X\",\"Y\",\"Z\",\"X2\",\"Y2\",\"Z2\",\"Length\",\"Length3D\"");

            foreach (TGIS_FieldInfo o in exportLayer.Fields) {
                file.Write(",\"" + (o.NewName ?? o.Name) + "\"");
            }
            file.Write("\r\n");

            TGIS_LayerVectorEnumerator enumerator = exportLayer.Loop(extent, scope).GetEnumerator();

            while (enumerator.MoveNext()) {
                TGIS_Shape current = enumerator.GetCurrent();

                // Multipoints, shapes with at most one point, and shapes not tied to a GIS object
                // are written in stored point order.
                bool startFromFirstPoint = current is TGIS_ShapeMultiPoint || current.GetNumPoints() <= 1 || !(current.TagPointer is IGisObject);

                if ( !startFromFirstPoint ) {
                    SectionInspection inspection = current.TagPointer as SectionInspection;
                    if ( inspection != null ) {
                        // An inspection whose IsUpstream is true is written from its last point to
                        // its first, so its start columns hold the stored end point.
                        startFromFirstPoint = !inspection.IsUpstream;
                    }
                }

                TGIS_Point3D startPoint = startFromFirstPoint ? current.GetFirstPoint3D() : current.GetLastPoint3D();

                // X and Y are written with up to six decimals. Z uses a 0 pattern, so it always
                // has a leading digit.
                file.Write(startPoint.X.ToString("#.######", CultureInfo.InvariantCulture) + "," + startPoint.Y.ToString("#.######", CultureInfo.InvariantCulture) + "," + startPoint.Z.ToString("0.######", CultureInfo.InvariantCulture));

                if ( current.GetNumPoints() > 1) {

                    TGIS_Point3D endPoint = startFromFirstPoint ? current.GetLastPoint3D() : current.GetFirstPoint3D();

                    file.Write("," + endPoint.X.ToString( "#.######", CultureInfo.InvariantCulture) + "," + endPoint.Y.ToString("#.######", CultureInfo.InvariantCulture) + "," + endPoint.Z.ToString("0.######", CultureInfo.InvariantCulture));
                } else {
                    // Shapes with a single point write zeros for the end columns.
                    file.Write(",0,0,0");
                }

                // Both lengths are quoted and rounded to two decimals. The 2D length comes from
                // the library, the 3D one from Length3D.
                file.Write(",\"" + current.Length().ToString( "0.##", CultureInfo.InvariantCulture ) + "\",\"" + Length3D( current ).ToString( "0.##", CultureInfo.InvariantCulture ) + "\"");

                foreach (var item in exportLayer.Fields) {
                    var fieldValue = current.GetField(item.NewName ?? item.Name);
                    if (fieldValue == null) {
                        file.Write(",");

                    } else {
                        // Numeric fields that parse as numbers are written unquoted with up to
                        // three decimals. Numbers that fail to parse, and all other field types,
                        // are written in quotes. A null value leaves the cell empty.
                        if ( item.FieldType == TGIS_FieldType.Float || item.FieldType == TGIS_FieldType.Number ) {

                            if ( double.TryParse( fieldValue.ToString(), out double outputValue ) ) {
                                file.Write("," + outputValue.ToString( "#.###", CultureInfo.InvariantCulture ));
                                continue;
                            } else {
                                file.Write( ",\"" + fieldValue + "\"" );
                            }
                        }else {
                            file.Write(",\"" + fieldValue + "\"");
                        }
                    }
                }

                file.Write("\r\n");
            }
        }

        /// <summary>
        /// Adds up the 3D distances between consecutive points within each part. Separate parts are
        /// never joined. For example, the points (0,0,0), (3,4,0), (3,4,12) give 5 + 12 = 17.
        /// </summary>
        public double Length3D(TGIS_Shape shape) {
            double totalLength = 0.0;
            int numParts = shape.GetNumParts();
            for (int part = 0; part < numParts; part++) {
                TGIS_Point3D previousPoint = shape.GetPoint3D(part, 0);
                int partSize = shape.GetPartSize(part);
                for (int point = 1; point < partSize; point++) {
                    TGIS_Point3D currentPoint = shape.GetPoint3D(part, point);
                    totalLength += TGIS_Utils.GisPoint2Point3D(previousPoint, currentPoint);
                    previousPoint = currentPoint;
                }
            }
            return totalLength;
        }

        #endregion

        /// <summary>
        /// Removes every layer that is not a ValvaRia layer.
        /// </summary>
        internal void ClearLayers() {
            m_GISViewer.Items.RemoveAll( layer => !VxLayersHandler.IsWinCanLayer( layer as TGIS_Layer ) );
            // The selection layer is dropped when it was one of the removed layers, so it never
            // points at a layer outside the viewer.
            if ( !VxLayersHandler.IsWinCanLayer( m_MAPVXGisViewer.SelectionLayer ) ) {
               m_MAPVXGisViewer.SelectionLayer = null;
            }
        }

        /// <summary>
        /// The Vivax layer is created in the viewer's coordinate system and added only when
        /// creation succeeds. VivaxLayer is then given the layer, or null, to fill, and the map is
        /// refreshed.
        /// </summary>
        internal void AddVivaxCSVLayer() {

            TGIS_LayerVector newLayer = null;
            TGIS_LayerVector layer = VivaxLayer.Create( m_GISViewer.CS );

            if ( layer != null ) {
                m_GISViewer.Add( layer );
                newLayer = layer;
            }

            VivaxLayer.AddVivaxCSVLayer( newLayer );
            Refresh();
        }

        /// <summary>
        /// Same sequence as AddVivaxCSVLayer, except that VivaxLayer fills the layer from the API
        /// instead of a CSV file.
        /// </summary>
        internal void AddVivaxLayerFromApi() {

            TGIS_LayerVector newLayer = null;
            TGIS_LayerVector layer = VivaxLayer.Create(m_GISViewer.CS);

            if (layer != null) {
                m_GISViewer.Add(layer);
                newLayer = layer;
            }

            VivaxLayer.AddVivaxLayerFromApi(newLayer);
            Refresh();
        }
    }

}
