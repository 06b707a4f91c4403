/*
 * Imports Vivax locator points into TatukGIS vector layers as labelled 3D points, either from a
 * CSV file or from an API import wizard. Both paths build a label-to-point dictionary and pass it
 * to AddVivaxPoints. They then set the layer coordinate system from an EPSG code when one is
 * found. The CSV paths already imported are kept in a static list until Clear runs. A static
 * counter numbers the layers made by Create.
 */
using CDLAB.Core;
using CDLAB.WinCan.SDK.GIS.Logging;
using CDLAB.WinCan.VivaxApiClient;
using ExportDwgModels;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Forms;

namespace PeldeVex.Classes
{
    internal static class VivaxLayer
    {
        /// <summary>
        /// Compared by exact string, so the same file reached by a differently written path is
        /// loaded again. Only CSV imports are recorded here.
        /// </summary>
        static List<string> LoadedVivaxFiles = new List<string>();
        internal static readonly string VivaxLayerName = "Vivax";
        /// <summary>
        /// Starts at 1 and rises with each Create, giving Vivax_1, Vivax_2 and so on. Clear does
        /// not reset it.
        /// </summary>
        internal static int count = 1;
        private static readonly ILogger _logger = Logger.Get<WinCan_Layer>();

        public static void AddVivaxCSVLayer(TGIS_LayerVector layer)
        {
            // Default column indexes, used when the header names no Easting or Northing column.
            // The label is always column 0, and without an EPSG column no code is read.
            int northShiftPosition = 7;
            int eastShiftPosition = 8;
            int labelPosition = 0;
            int? epsgCodePosition = null;
            string filePath = null;

            using (OpenFileDialog oPF = new OpenFileDialog() { Title = "Select Vivax CSV file", Filter = "CSV files (*.csv)|*.csv|All files(*.*)|*.*" })
            {
                if (oPF.ShowDialog() == DialogResult.OK)
                    filePath = oPF.FileName;
            }

            if (filePath == null)
                return;

            // A file already recorded is only logged, so importing it again does not duplicate its
            // points.
            if (LoadedVivaxFiles.Contains(filePath))
            {
                _logger.Info("Vivax CSV file already loaded: " + filePath);
                return;
            }

            int lineNum = 0;
            int? epsgCode = null;

            Dictionary<string, TGIS_Point3D> vivaxPointList = new Dictionary<string, TGIS_Point3D>(15);
            try
            {
                _logger.Info("Reading vivax csv file: " + filePath);
                using (System.IO.FileStream reader = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                using (System.IO.TextReader csvReader = new System.IO.StreamReader(reader))
                {
                    // Reads the header. In an empty file ReadLine returns null, so line.Length
                    // throws, and the outer catch logs the exception.
                    string line = csvReader.ReadLine();
                    lineNum++;
                    if (line.Length > 0)
                    {
                        string[] parts = line.Split(new char[] { ',' });

                        for (int i = 0; i < parts.Length; i++)
                        {
                            // Header names are trimmed of spaces and double quotes and matched by
                            // case-insensitive prefix. A later matching column overrides an
                            // earlier one.
                            string str = parts[i].Trim().Trim('"');

                            if (str.StartsWith("Easting", StringComparison.OrdinalIgnoreCase))
                            {
                                eastShiftPosition = i;
                            }
                            else if (str.StartsWith("Northing", StringComparison.OrdinalIgnoreCase))
                            {
                                northShiftPosition = i;
                            }
                            else if (str.StartsWith("EPSG", StringComparison.OrdinalIgnoreCase))
                            {
                                epsgCodePosition = i;
                            }
                        }
                    }

                    bool readDataOk = false;

                    line = csvReader.ReadLine();
                    lineNum++;
                    while (line != null)
                    {
                        if (line.Length > 0)
                        {
                            string[] parts = line.Split(new char[] { ',' });

                            // Rows with ten or fewer fields are skipped without a log entry.
                            // Fields are split without quote handling.
                            if (parts.Length > 10)
                            {
                                readDataOk = true;
                                double? x = parts[eastShiftPosition].ToDouble();
                                if (!x.HasValue)
                                {
                                    _logger.Error(string.Format("Error in line {0} parsing X coordinate: {1}", lineNum, parts[eastShiftPosition]));
                                    readDataOk = false;
                                }

                                double? y = parts[northShiftPosition].ToDouble();
                                if (!y.HasValue)
                                {
                                    _logger.Error(string.Format("Error in line {0} parsing Y coordinate: {1}", lineNum, parts[northShiftPosition]));
                                    readDataOk = false;
                                }

                                string lab = parts[labelPosition];
                                if(epsgCodePosition.HasValue)
                                {
                                    // Read from every data row, so the last row's value is kept,
                                    // even from rows whose coordinates failed to parse.
                                    epsgCode = parts[epsgCodePosition.Value].ToInteger();
                                }

                                if (readDataOk)
                                {
                                    if (vivaxPointList.Keys.Contains(lab))
                                        lab = lab + "_L" + lineNum;

                                    vivaxPointList.Add(lab, new TGIS_Point3D(x.Value, y.Value, 0));
                                }
                            }
                        }

                        line = csvReader.ReadLine();
                        lineNum++;
                    }
                }

                // Runs before the null check. AddVivaxPoints itself returns on a null layer, and
                // the path is then not recorded.
                AddVivaxPoints(vivaxPointList, epsgCode, layer);

                if (layer == null)
                    return;

                LoadedVivaxFiles.Add(filePath);
                // The coordinates are stored as read. Only the layer's coordinate system changes
                // to match the file's EPSG code.
                if (epsgCode != null)
                    layer.SetCSByEPSG(epsgCode.Value);
            }

            catch (Exception ex)
            {
                _logger.Exception(ex, "");
            }
        }

        /// <summary>
        /// Does nothing for an empty dictionary, a null layer, or a layer without point support.
        /// Each entry becomes one XYZ point shape labelled with its key. The first point is drawn
        /// in red to mark the start. If CreateShape returns null, the loop stops and keeps the
        /// points already added, and exceptions are logged and not rethrown.
        /// </summary>
        private static void AddVivaxPoints(Dictionary<string, TGIS_Point3D> vivaxPointList, int? epsg, TGIS_LayerVector layer)
        {
            if (vivaxPointList.Count > 0)
            {
                bool first = true;
                try
                {
                    if (layer == null || !layer.SupportedShapes.HasFlag(TGIS_ShapeType.Point))
                        return;


                    foreach (var point in vivaxPointList)
                    {

                        TGIS_Shape ls = layer.CreateShape(TGIS_ShapeType.Point, TGIS_DimensionType.XYZ);

                        if (ls == null) return;

                        ls.AddPart();
                        ls.AddPoint3D(point.Value);

                        if (first)
                        {
                            ls.Params.Marker.Color = TGIS_Color.Red;
                            ls.Params.Labels.Font.Color = TGIS_Color.Red;
                            first = false;
                        }

                        ls.Params.Labels.Value = point.Key;
                    }

                }
                catch (Exception ex)
                {
                    _logger.Exception(ex, "adding points to layer");
                    return;
                }
            }
        }

        public static TGIS_LayerVector Create(TGIS_CSCoordinateSystem defaultCs)
        {
            // Supports points, multipoints, arcs and polygons, and sits at ZOrder 9999 to draw
            // above most layers. The parameter list is reset before the dash-dot line and lime pin
            // marker defaults are set.
            TGIS_LayerVector layer = new TGIS_LayerVector();
            layer.SupportedShapes = (layer.SupportedShapes | TGIS_ShapeType.Point | TGIS_ShapeType.MultiPoint |
                                     TGIS_ShapeType.Arc | TGIS_ShapeType.Polygon);
            layer.Name = VivaxLayerName + "_" + count;
            layer.Caption = VivaxLayerName + "_" + count;
            layer.ZOrder = 9999;
            layer.ParamsList.Clear();
            layer.ParamsList.ClearAndSetDefaults();

            layer.Params.Line.Style = TGIS_PenStyle.DashDot;
            layer.Params.Marker.Color = TGIS_Color.Lime;
            layer.Params.Marker.Style = TGIS_MarkerStyle.PinUp;
            count++;

            return layer;
        }
        /// <summary>
        /// Shows the wizard, and only on OK applies its correction and adds every record as a
        /// point. Each point uses longitude, latitude and, as height, altitudeMsl minus
        /// antennaHeight.
        /// </summary>
        public static void AddVivaxLayerFromApi(TGIS_LayerVector layer)
        {
            var viewModel = new VivaxApiImportWizardViewModel();
            using (var apiForm = new VivaxApiImportWizard(viewModel))
            {
                apiForm.ShowDialog();
                if (apiForm.DialogResult == DialogResult.OK)
                {
                    viewModel.ApplyTiffCorrection();

                    var vivaxPointList = new Dictionary<string, TGIS_Point3D>();
                    for (int i = 0; i < viewModel.Records.Count; i++)
                    {
                        // Records are keyed by their index text. A repeated index gets the
                        // record's list position appended. For example, index 3 at positions 0 and
                        // 1 gives keys "3" and "3_L1".
                        if (!vivaxPointList.TryGetValue(viewModel.Records[i].index.ToString(), out TGIS_Point3D val))
                        {
                            vivaxPointList[viewModel.Records[i].index.ToString()] = new TGIS_Point3D
                                (viewModel.Records[i].longitude, viewModel.Records[i].latitude, viewModel.Records[i].altitudeMsl - viewModel.Records[i].antennaHeight);
                        }
                        else
                        {
                            vivaxPointList[viewModel.Records[i].index.ToString() + "_L" + i] = new TGIS_Point3D
                                (viewModel.Records[i].longitude, viewModel.Records[i].latitude, viewModel.Records[i].altitudeMsl - viewModel.Records[i].antennaHeight);
                        }
                    }

                    // The first record with a non-zero datumWkid supplies the EPSG code. When
                    // there is none, the layer keeps its coordinate system.
                    int? epsg = viewModel.Records.FirstOrDefault(r => r.datumWkid != 0)?.datumWkid;
                    AddVivaxPoints(vivaxPointList, viewModel.Records.FirstOrDefault()?.datumWkid, layer);
                    if(epsg.HasValue)
                        layer.SetCSByEPSG(epsg.Value);
                }
            }
        }

        /// <summary>
        /// Only forgets which CSV paths were loaded. Layers, points and the name counter are left
        /// as they are.
        /// </summary>
        internal static void Clear()
        {
            LoadedVivaxFiles.Clear();
        }
    }
}
