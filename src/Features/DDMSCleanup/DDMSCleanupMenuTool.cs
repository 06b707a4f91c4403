/*
 * Runs a licensed cleanup ribbon tab for DDMS and GDMS layers in a TatukGIS map viewer. It shows
 * or hides the tab, switches the viewer into split or document-transfer modes, toggles a fixed
 * catchment reference layer, opens a link-data dialog, and validates then zips layers for export.
 * The host calls UpdateMenuItems to capture the toolbar manager, then routes clicks through
 * ButtonStateClicked and ToolClick, each of which returns false for keys it does not own. When a
 * vector layer is added, a one-shot paint handler is hooked to it; on that layer's first paint, a
 * DDMS or GDMS layer gets a transfer tooltip and the tab buttons are re-enabled or disabled. One
 * LinkDataProvider holds the chosen LINKDATA file and is shared by the transfer action tool and
 * those tooltips.
 */
using CDLAB.Core.Helpers;
using CDLAB.GISValidator;
using CDLAB.Net.Enums;
using CDLAB.TatukWrapper;
using CDLAB.TatukWrapper.Validation;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Classes;
using PeldeVex.Extensions;
using PeldeVex.Features.Helpers;
using PeldeVex.Features.LayerDataValidator;
using PeldeVex.Features.MenuTools;
using PeldeVex.Forms.LinkData;

namespace PeldeVex.Features.DDMSCleanup
{
    public class DdmsCleanUpMenuTool : ICustomMenuTool
    {
        private const string CLASS_NAME = "WinCanMapVX.Features.DDMSCleanup.DdmsCleanUpMenuTool";

        /// <summary>
        /// Host form whose viewer, layer list and undo manager every action here works on.
        /// </summary>
        private MainForm_Ribbon _mainForm;
        /// <summary>
        /// Created only when the module is licensed, so it stays null otherwise; it is shared with
        /// each transfer action tool and each DDMS tooltip built here.
        /// </summary>
        private LinkDataProvider _dataProvider;
        /// <summary>
        /// Captured by UpdateMenuItems; UpdateButtonsEnabled reads it, so that call has to come
        /// before any layer paint or removal reaches it.
        /// </summary>
        private UltraToolbarsManager _tlbrManager;

        public DdmsCleanUpMenuTool(MainForm_Ribbon mainForm)
        {
            _mainForm = mainForm;
            // Layer events are wired only under a licence, so without one no button state is ever
            // recomputed by this class.
            if (WinCan_MapLicence.HaveLiceseFor(Modules.DDMSCleanup))
            {
                _mainForm.GISViewer.LayerAddEvent += OnLayerAdded;
                _mainForm.GISViewer.LayerDeleteEvent += OnLayerRemoved;
                _dataProvider = new LinkDataProvider();
            }
        }

        public void UpdateMenuItems(UltraToolbarsManager tlbrManager)
        {
            // Stored for later enable/disable updates, whichever licence branch follows.
            _tlbrManager = tlbrManager;

            bool have_DDMSCleanup_license = WinCan_MapLicence.HaveLiceseFor(Modules.DDMSCleanup);
            if (!have_DDMSCleanup_license)
            {
                foreach (RibbonTab tab in tlbrManager.Ribbon.Tabs)
                {
                    if (tab.Key == "DDMS")
                    {
                        tab.Visible = false;
                    }
                }
            }
            else
            {
                foreach (RibbonTab tab in tlbrManager.Ribbon.Tabs)
                {
                    if (tab.Key == "DDMS")
                    {
                        tab.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the key belongs to this tool, so the caller can stop routing; any
        /// other key returns false untouched.
        /// </summary>
        public bool ButtonStateClicked(ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "DDMS_CLEANUP_SPLIT":
                    if ((e.Tool as StateButtonTool).Checked)
                    {
                        // Checking the split button puts the viewer into split mode with a
                        // dedicated action tool, and the context menu is cleared so right clicks
                        // go to that tool.
                        _mainForm.MAPVXGisViewer.m_ExtendedMode = ExtendedViewerMode.gisDdmsSplitDrainageSystem;
                        _mainForm.MAPVXGisViewer.ActionTool = new DdmsSplitDrainageSystemsActionTool(_mainForm.MAPVXGisViewer);
                        _mainForm.GISViewer.ContextMenuStrip = null;
                    }
                    else
                    {
                        // Unchecking returns the viewer to user-defined mode with no action tool.
                        _mainForm.MAPVXGisViewer.m_ExtendedMode = ExtendedViewerMode.gisUserDefined;
                        _mainForm.MAPVXGisViewer.ActionTool = null;
                    }

                    break;
                case "DDMS_CLEANUP_TRANSFER":

                    TransferToolClicked((StateButtonTool)e.Tool);

                    break;
                default:
                    return false;
            }

            return true;
        }

        public void ViewerKeyPressed(KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// The action tool is installed before the file is chosen; if the dialog is cancelled or
        /// the file is rejected, the button is unchecked again.
        /// </summary>
        private void TransferToolClicked(StateButtonTool transferButton)
        {
            if ((transferButton).Checked)
            {
                MessageBox.Show("Transfer operation will completely replace any existing attached documents and/or priority registers associated with the asset, with the new documents/registers. The two sets of attachments will not be merged.");

                _mainForm.MAPVXGisViewer.m_ExtendedMode = ExtendedViewerMode.gisDdmsTransferDocuments;
                _mainForm.MAPVXGisViewer.ActionTool = new DdmsTransferToActionTool(_mainForm.MAPVXGisViewer, _dataProvider);
                _mainForm.GISViewer.ContextMenuStrip = null;

                if (!LoadLinkFile())
                {
                    transferButton.Checked = false;
                    return;
                }
            }
            else
            {
                _mainForm.MAPVXGisViewer.m_ExtendedMode = ExtendedViewerMode.gisUserDefined;
                _mainForm.MAPVXGisViewer.ActionTool = null;
                // Forgets the chosen LINKDATA file, so the next activation asks for one again.
                _dataProvider.ClearLinkDataFilePath();
            }
        }

        private bool LoadLinkFile()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = "";
            dialog.Filter = "LINKDATA.dbf|LINKDATA.dbf|*.dbf|*.dbf";
            dialog.Title = "Select LINKDATA file";
            // The first vector layer flagged as DDMS seeds the dialog, so the user starts in that
            // layer's folder with LINKDATA.dbf preselected.
            TGIS_LayerVector ddmsLayer = _mainForm.GISViewer.Items
                .FirstOrDefault(x =>
                    x is TGIS_LayerVector vectorLayer && vectorLayer.IsDdmsLayer()) as TGIS_LayerVector;
            if (ddmsLayer is not null)
            {
                // Cuts the layer path at its last backslash, e.g. "D:\maps\pipes.shp" gives
                // "D:\maps".
                dialog.InitialDirectory = ddmsLayer.Path.Substring(0, ddmsLayer.Path.LastIndexOf("\\"));
                dialog.FileName = "LINKDATA.dbf";
            }

            if (dialog.ShowDialog(_mainForm) != DialogResult.OK)
            {
                return false;
            }

            // A cancelled dialog returns false above; otherwise the provider's verdict on the file
            // decides whether transfer mode stays on.
            return _dataProvider.SetLinkDataFile(dialog.FileName);
        }


        /// <summary>
        /// Same contract as ButtonStateClicked: true only for the four plain button keys handled
        /// below.
        /// </summary>
        public bool ToolClick(string toolKey)
        {
            switch (toolKey)
            {
                case "DDMS_CLEANUP_ADD_HE_LAYER":
                    ToggleCatchmentLayer();
                    break;
                case "DDMS_CLEANUP_EXPORT":
                    ValidateAndExportToDdms();
                    break;
                case "DDMS_LINK_DATA":
                    LinkData();
                    break;
                case "DDMS_VALIDATE":
                    Validate();
                    break;
                default:
                    return false;
            }

            return true;
        }

        private void LinkData()
        {
            var linkDataVM = new LinkDataViewModel(
                _mainForm.MAPVXGisViewer.Selection.Layer,
                _mainForm.GISDataLinker);

            // An empty path from the view model ends the action before any dialog is shown.
            if (String.IsNullOrEmpty(linkDataVM.SelectedPath))
                return;

            var linkDataWindow = new LinkDataDialog()
            {
                DataContext = linkDataVM,
                Title = CDLAB.Core.Translation.Txt(CLASS_NAME, "LinkDataForLayer",
                                    "Link data for layer") + " " +
                                _mainForm.MAPVXGisViewer.Selection.Layer.Caption
            };
            linkDataWindow.ShowDialog();
        }

        /// <summary>
        /// Returns true only when validation passes; a failed run instead opens a non-modal results
        /// window that still lets the user export.
        /// </summary>
        private bool Validate()
        {
            var layersToExport = GetLayersForExport();
            if (layersToExport.Count == 0)
            {
                MessageBox.Show("No layer for export found.");
                return false;
            }
            // The SUPP_SCH-based name wins; the dated GDMS name is the fallback, and both can be
            // null.
            string exportFileName = GetDdmsDefaultZipName(layersToExport) ?? GetDefaultGdmsZipName(layersToExport);


            // Layers are saved to disk before validation, since the validator reads files from the
            // layer path rather than the open layers.
            layersToExport.ForEach(layer => layer.SaveAll());

            // Saving commits edits, so the undo history is cleared along with it.
            _mainForm.UndoManager.Clear();

            // One GDMS layer among the exports makes the whole run use the GDMS rule set.
            var layerType = layersToExport.Any(layer => layer.IsGdmsLayer()) ? "GDMS" : "DDMS";

            var splittedPath = (layersToExport.FirstOrDefault() as TGIS_Layer)?.Path;
            var validator = new GisLayersValidation(
                new ValidationDataProvider(
                    path: splittedPath,
                    documentsPath: CDLAB.Core.VXRootPathsProvider.DocumentsRootPath),
                    false, false, layerType);

            var progressDialog = ValidationProgessBoxProvider.PrepareProgressDialog(validator, _mainForm);

            // The task is created cold so its continuation can be attached before it starts. The
            // continuation closes the progress dialog on the UI thread, which ends the modal
            // ShowDialog below; by then the task is finished and Result does not block.
            Task<ValidationResult> validationTask = new Task<ValidationResult>(() =>
            {
                return validator.ValidateLayers();
            });

            validationTask.ContinueWith(ancestor =>
            {
                progressDialog.Close();
            }, TaskScheduler.FromCurrentSynchronizationContext());

            validationTask.Start();
            progressDialog.ShowDialog();

            ValidationResult validationResult = validationTask.Result;

            if (!validationResult.IsValid)
            {
                ValidationResultsForm validationDialog = new ValidationResultsForm(
                    validationResult.Output,
                    validator.CustomColumns);

                validationDialog.Standard = layerType;
                validationDialog.LayersPath = splittedPath;
                validationDialog.MainForm = _mainForm;
                validationDialog.Owner = _mainForm;


                // Captures exportFileName, so the name chosen in the save dialog replaces the
                // default for this window.
                validationDialog.ExportClicked += (s, e) =>
                {
                    using (var saveFileDialog = new SaveFileDialog())
                    {
                        saveFileDialog.Filter = "zip archive (*.zip)|*.zip";
                        saveFileDialog.Title = "Export to zip archive";
                        saveFileDialog.FileName = exportFileName;
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            exportFileName = saveFileDialog.FileName;
                            ExportDdmsOrGdmsLayers(layersToExport, exportFileName);
                            validationDialog.Close();
                        }
                    }
                };

                // The window is shown modelessly, so it is disposed when it closes rather than in
                // a using block.
                validationDialog.FormClosed += (s, e) =>
                {
                    validationDialog.Dispose();
                };

                validationDialog.Show();

                return false;
            }

            return true;
        }

        /// <summary>
        /// Only a clean validation exports straight away; a failed one leaves export to the results
        /// window.
        /// </summary>
        private void ValidateAndExportToDdms()
        {
            if (Validate())
            {
                var layersToExport = GetLayersForExport();
                // Recomputed here because Validate keeps its list and default name to itself.
                string exportFileName = GetDdmsDefaultZipName(layersToExport) ?? GetDefaultGdmsZipName(layersToExport);
                ExportDdmsOrGdmsLayers(layersToExport, exportFileName);
            }
        }

        /// <summary>
        /// Writes each layer's main file plus its .shx and .dbf companions into one zip, with
        /// entries named by file name only.
        /// </summary>
        private static void ExportDdmsOrGdmsLayers(List<TGIS_LayerVector> layersToExport, string exportFileName)
        {
            // A null name, e.g. neither default name could be built, silently skips the export.
            if (string.IsNullOrEmpty(exportFileName))
            {
                return;
            }

            var exportFile = new FileInfo(exportFileName);
            if (exportFile.Exists)
            {
                var dialogResult = MessageBox.Show($"The file '{exportFile.FullName}' already exists. Do you want to overwritte it?", "", MessageBoxButtons.OKCancel);

                if (dialogResult != DialogResult.OK)
                {
                    return;
                }
                // The old archive is deleted first because the stream below uses CreateNew, which
                // throws when the file exists.
                try
                {
                    exportFile.Delete();
                }
                catch
                {
                    MessageBox.Show($"The file '{exportFile.FullName}' is used by other application and can't be overwrite.", exportFile.FullName);
                    return;
                }

            }

            // The inner using disposes the archive first, writing its directory to the stream
            // before the outer using closes the file.
            using (var zipStream = new FileStream(exportFileName, FileMode.CreateNew))
            using (var archive = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
            {
                layersToExport.ForEach(layer =>
                {
                    var fileDir = new FileInfo(layer.Path);
                    var directory = fileDir.DirectoryName;
                    var fileName = fileDir.Name;

                    archive.CreateEntryFromFile(fileDir.FullName, fileName);

                    // Swaps the extension to reach the companion files; for example,
                    // "roads.shp" becomes "roads.shx" and then "roads.dbf". Only the extension
                    // is changed, so the base name is kept as it is. A
                    // missing companion file throws from CreateEntryFromFile.
                    fileName = Path.ChangeExtension(fileName, "shx");
                    archive.CreateEntryFromFile(Path.Combine(directory, fileName), fileName);

                    fileName = Path.ChangeExtension(fileName, "dbf");
                    archive.CreateEntryFromFile(Path.Combine(directory, fileName), fileName);
                });
            }

            // Opens the folder that holds the archive in Explorer once it has been written; a
            // system without Explorer (Mono outside Windows) leaves it closed.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                Process.Start("explorer.exe", exportFile.DirectoryName);
        }

        /// <summary>
        /// Collects every vector layer in the viewer that is DDMS or GDMS, in viewer order; an
        /// empty list means nothing to export.
        /// </summary>
        private List<TGIS_LayerVector> GetLayersForExport()
        {
            var layersToExport = new List<TGIS_LayerVector>();
            foreach (var layerAbs in _mainForm.GISViewer.Items)
            {
                if (layerAbs is TGIS_LayerVector layer)
                    if (layer.IsDdmsOrGdmsLayer())
                        layersToExport.Add(layer);
            }

            return layersToExport;
        }

        /// <summary>
        /// Takes the first layer that has a SUPP_SCH field and scans its shapes until one has a
        /// non-null value, e.g. "A17" gives "A17.zip" in that layer's folder. A layer whose values
        /// are all null passes the search to the next layer; null means no layer gave a name.
        /// </summary>
        private string GetDdmsDefaultZipName(List<TGIS_LayerVector> layersToExport)
        {
            foreach (var layer in layersToExport)
            {
                if (layer.Fields.Exists(x => x.Name == "SUPP_SCH"))
                {
                    string name = null;
                    layer.ForEach(TGIS_Utils.GisWholeWorld(), "", null, string.Empty, true, 1, (TGIS_Shape shape, ref bool abort) =>
                    {
                        var rename = shape.GetFieldEx("SUPP_SCH");
                        if (rename != DBNull.Value)
                        {
                            name = rename.ToString() + ".zip";
                            // Stops the scan at the first usable value.
                            abort = true;
                        }
                    });
                    if (name != null)
                    {
                        var fileDir = new FileInfo(layer.Path);
                        return Path.Combine(fileDir.DirectoryName, name);
                    }
                }
            }

            return null;

        }
        private string GetDefaultGdmsZipName(List<TGIS_LayerVector> layersToExport)
        {
            // Uses the folder of the first layer with an INSTRUMENT field and names the zip after
            // today's date in yyyy_MM_dd form; null when no layer has that field.
            string layerPath = layersToExport?.FirstOrDefault(x => x.Fields.Exists(y => y.Name == "INSTRUMENT"))?.Path;
            if (layerPath == null)
            {
                return null;
            }

            string directoryName = Path.GetDirectoryName(layerPath); string name = $"{DateTime.Now.ToString("yyyy_MM_dd")}.zip";
            return Path.Combine(directoryName, name);
        }

        /// <summary>
        /// Acts as a toggle: if the fixed catchment shapefile is already loaded it is removed,
        /// otherwise it is added read-only with its own tooltip.
        /// </summary>
        private void ToggleCatchmentLayer()
        {
            var fileName = Path.Combine(CDLAB.Core.VXRootPathsProvider.DocumentsRootPath, "WinCanMapVX", "CustomProjections", "HE", "HE_DrainCatch_2019.shp");
            foreach (var layerAbs in _mainForm.GISViewer.Items)
            {
                if (layerAbs is TGIS_LayerVector vector && vector.Path == fileName)
                {
                    // Returns right after removal so the add branch below only runs when the layer
                    // was absent.
                    _mainForm.GISViewer.Delete(vector.Name);
                    _mainForm.GISViewer.InvalidateWholeMap();
                    return;
                }
            }
            var layer = _mainForm.WinCanLayer.AddLayer(fileName);
            if (layer != null)
            {
                var userObject = (MapVxLayerData)layer.UserObject!;
                userObject.LayerTooltipTool = new CatchmentLayerTooltip((TGIS_LayerVector)layer);
                userObject.ReadOnly = true;
            }

            _mainForm.GISViewer.InvalidateWholeMap();

        }

        private void OnLayerAdded(object _sender, TGIS_LayerEventArgs _e)
        {
            if (!(_e.Layer is TGIS_LayerVector newLayer))
            {
                return;
            }

            // Whether a layer is DDMS or GDMS is decided later, in OnPaintLayer, on its first
            // paint.
            newLayer.PaintLayerEvent += OnPaintLayer;
        }

        private void OnLayerRemoved(object _sender, TGIS_LayerEventArgs _e)
        {
            if (!(_e.Layer is TGIS_LayerVector newLayer))
            {
                return;
            }

            if (!newLayer.IsDdmsOrGdmsLayer())
            {
                return;
            }

            // The removed layer is passed as the one to ignore, so it does not count as present
            // when buttons are re-enabled.
            UpdateButtonsEnabled(newLayer);
        }

        private void UpdateButtonsEnabled(TGIS_LayerVector ignoreLayer = null)
        {

            // Any other DDMS or GDMS vector layer enables the split, transfer and export buttons;
            // validate also needs rule files, and link data also needs its own licence.
            var isLayerPresent = _mainForm.GISViewer.Items.Any(x => x is TGIS_LayerVector ddmsLayer && ddmsLayer != ignoreLayer && ddmsLayer.IsDdmsOrGdmsLayer());
            var canValidate = isLayerPresent && DdmsValidationFilesExists;

            var tools = _tlbrManager.Tools;
            tools["DDMS_CLEANUP_SPLIT"].SharedProps.Enabled = isLayerPresent;
            tools["DDMS_CLEANUP_TRANSFER"].SharedProps.Enabled = isLayerPresent;
            tools["DDMS_VALIDATE"].SharedProps.Enabled = canValidate;
            tools["DDMS_CLEANUP_EXPORT"].SharedProps.Enabled = isLayerPresent;
            tools["DDMS_LINK_DATA"].SharedProps.Enabled = isLayerPresent && WinCan_MapLicence.HaveLiceseFor(Modules.Linked_Data);

        }

        /// <summary>
        /// Null until first read, then caches whether validation rule files exist.
        /// </summary>
        bool? _ddmsValidationFilesExists = null;

        /// <summary>
        /// Checked once per instance: rule files added to the folder later are not seen until a new
        /// instance is built.
        /// </summary>
        private bool DdmsValidationFilesExists
        {
            get
            {
                if (!_ddmsValidationFilesExists.HasValue)
                {
                    DirectoryInfo validationFolder = new DirectoryInfo(Path.Combine(CDLAB.Core.VXRootPathsProvider.DocumentsRootPath,
                                               "WinCanMapVX", "LayerValidation", "DDMS"));
                    if (!validationFolder.Exists)
                        _ddmsValidationFilesExists = false;
                    else
                        _ddmsValidationFilesExists = validationFolder.EnumerateFiles("Validate_*.xml", SearchOption.TopDirectoryOnly).Any();
                }

                return _ddmsValidationFilesExists.Value;
            }
        }

        private void OnPaintLayer(object sender, TGIS_LayerEventArgs e)
        {
            // Detaches itself first, so this setup runs once per layer, on its first paint.
            e.Layer.PaintLayerEvent -= OnPaintLayer;
            if (!(e.Layer is TGIS_LayerVector ddmsLayer))
            {
                return;
            }

            if (ddmsLayer.IsDdmsOrGdmsLayer())
            {
                var userData = ddmsLayer.UserObject as MapVxLayerData;
                // A layer without MapVxLayerData gets a fresh one so the tooltip has a place to be
                // stored.
                if (userData == null)
                {
                    userData = new MapVxLayerData();
                    ddmsLayer.UserObject = userData;
                }
                userData.LayerTooltipTool = new DdmsTransferToLayerTooltip(ddmsLayer, _dataProvider);

                UpdateButtonsEnabled();
            }
        }
    }
}
