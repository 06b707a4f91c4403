/*
 * These are the viewer's command handlers, called from menus, toolbars and drag-and-drop. They
 * work on state they share: GISViewer, the current Selection and SelectionLayer, m_Settings and
 * VxConnector. Most handlers check that a layer or selection exists, open a modal form, and on OK
 * refresh the map with GISViewer.Update or InvalidateWholeMap. The select-by-attributes form
 * raises QueryChanged back into this class, which applies its selection, filter or zoom. Other
 * handlers turn the GPS position, layer styles or picked shapes into messages sent through
 * VxConnector, or write layers to export files.
 */
using System.Collections.Generic;
using System.Diagnostics;
using CDLAB.WinCan.SDK.GIS.Model;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using PeldeVex.Features.ReversibleCommands.LayerShapeCommands;
using PeldeVex.Features.ReversibleCommands.VxShapeCommands;
using PeldeVex.Forms;
using PeldeVex.Forms.Filter;
using PeldeVex.Integration.GeoDatabase;
using CDLAB.WinCan.SDK.GIS.GIS;
using System;
using System.Linq;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.MQ;
using PeldeVex.Integration.VX;
using System.ServiceProcess;
using System.Text;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using CDLAB.Core.Logs;
using System.Reflection;
using System.Drawing;

namespace PeldeVex
{
    public partial class MAPVXGisViewer
    {
        private static Dictionary<string, string> m_translations = new Dictionary<string, string>();
        /// <summary>
        /// The message is translated once, when the static fields are initialized. GPStoValvaRia
        /// and LocateVX show it when VxConnector is not connected.
        /// </summary>
        public static string MissingVXConnectionMessage = CDLAB.Core.Translation.Txt(CLASS_NAME, "MissingVXConnectionMessage", "Missing connection to ValvaRia VX");

        /// <summary>
        /// Invalidates changes to the given point.
        /// </summary>
        /// <param name="atpoint">Point to invalidate</param>
        public void InvalidatePoint(TGIS_Point atpoint)
        {
            // The map point is converted to screen pixels, and a 64 by 64 pixel square centred on
            // it is repainted. For example, screen point (100, 200) invalidates the rectangle from
            // (68, 168) to (132, 232).
            var p = GISViewer.MapToScreen(atpoint);
            GISViewer.Invalidate(new Rectangle(p.X - 32, p.Y - 32, 64, 64));
        }

        /// <summary>
        /// Changes the visible area of the map so, that all selected elements are visible if possible.
        /// </summary>
        public void SetSelectedExtent()
        {
            // In 3D view the visible extent is left unchanged.
            if (GISViewer.View3D)
                return;
            // SelectedExtent is expressed in the selection layer's coordinate system, so
            // ExtentFromCS converts it to the viewer's system before it is applied. With nothing
            // selected, the view stays as it is.
            if (Selection.Count != 0)
                GISViewer.VisibleExtent =
                    GISViewer.CS.ExtentFromCS(Selection.Layer.CS, Selection.SelectedExtent());
        }   

        /// <summary>
        /// Changes the visible area of the map so, that all visible elements are in center.
        /// </summary>
        public void FullExtent()
        {
            GISViewer.FullExtent();
        }

        /// <summary>
        /// Copies the current selection into the Selection buffer, where gis_Paste later reads it.
        /// The call does nothing in 3D view.
        /// </summary>
        public void gis_Copy()
        {
            if (GISViewer.View3D)
                return;
            Selection.CopyToBuffer();
        }

        public void gis_Paste()
        {
            if (GISViewer.View3D)
                return;
            Selection.PasteFromBuffer();
        }

        /// <summary>
        /// Only a vector selection layer opens the bulk update dialog. No layer, or a layer of any
        /// other kind, returns without showing anything.
        /// </summary>
        public void gis_BulkUpdateField()
        {
            if (SelectionLayer == null) return;
            var vcLayer = SelectionLayer as TGIS_LayerVector;
            if (vcLayer == null) return;
            // The form is created on first use and then reused, keeping the VxConnector it was
            // given at creation. The target layer is reassigned on every call so that it follows
            // the current selection.
            if (BulkUpdateForm == null)
            {
                BulkUpdateForm = new BulkUpdateForm();
                BulkUpdateForm.VxConnector = VxConnector; 
            }
                
            BulkUpdateForm.m_BulkUpdateLayer = vcLayer;
            if (BulkUpdateForm.ShowDialog() == DialogResult.OK)
                GISViewer.Update();
        }

        /// <summary>
        /// A drag is accepted, with the copy effect, only when it carries dropped files. Anything
        /// else is refused.
        /// </summary>
        private void GisDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void GisDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {

                // Each dropped path is handled in turn, and a path that does not exist as a file
                // is skipped.
                string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);

                foreach (string s in filenames)
                {
                    if (File.Exists(s))
                    {
                        // The world file data is read before the layer is added. If the new layer
                        // is a pixel layer without valid world data, it is placed at the drop
                        // position instead.
                        WorldFile worldfile = WorldFile.ReadWorldData(s);
                        var rlayer = MainForm.WinCanLayer.AddLayer(s) as TGIS_LayerPixel;


                        if (rlayer != null && !worldfile.IsValid)
                        {
                            // The drag event gives screen coordinates, so they are converted to
                            // client coordinates and then to map coordinates before being used as
                            // the raster's world position.
                            var pt = GISViewer.PointToClient(new Point(e.X, e.Y));
                            var ptm = GISViewer.ScreenToMap(pt);

                            rlayer.SetWorldData(ptm.X, ptm.Y);
                        }
                    }
                }
                // Once all files are added, the snapping layers are recomputed. If the legend has
                // no current layer, the last item in the viewer becomes the legend's layer.
                MainForm.SetSnappingLayers();
                if (Legend.GIS_Layer == null && GISViewer.Items.Count > 0)
                    Legend.GIS_Layer = (TGIS_Layer)GISViewer.Items[GISViewer.Items.Count - 1];
                GISViewer.InvalidateWholeMap();
            }
        }

        /// <summary>
        /// With no layer, a message is shown. A non-vector layer does nothing. A vector layer opens
        /// the query form as a modal dialog.
        /// </summary>
        public void GisSelectByAttributes()
        {
            if (SelectionLayer == null)
            {
                MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "msgPleaseSelectLayer", "Please select Layer"));
                return;
            }
            if (SelectionLayer is TGIS_LayerVector)
            {
                try
                {
                    // The form is kept in m_selectByAttributesForm, which SelectByAttributeForm
                    // exposes only while the dialog is open. Each query action raises
                    // QueryChanged, which runs SelectByAttributesForm_QueryChanged.
                    this.m_selectByAttributesForm = new QueryForm((TGIS_LayerVector)this.SelectionLayer, this.VxConnector, this, this.GisDataLinker);
                    this.m_selectByAttributesForm.SelectionToValvaRia = new Action(SelectionToWinCan);
                    this.m_selectByAttributesForm.QueryChanged += SelectByAttributesForm_QueryChanged;
                    this.m_selectByAttributesForm.ShowDialog();
                }
                finally
                {
                    // The finally block saves settings, unhooks the handler and disposes the form
                    // even when the dialog throws. It then clears the field, so
                    // SelectByAttributeForm returns null afterwards.
                    this.m_Settings.SaveSettings();
                    this.m_selectByAttributesForm.QueryChanged -= this.SelectByAttributesForm_QueryChanged;
                    this.m_selectByAttributesForm.Dispose();
                    this.m_selectByAttributesForm = null;
                }
            }
        }



        /// <summary>
        /// Applies the action chosen in the selection by attribute form.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event args.</param>
        public void SelectByAttributesForm_QueryChanged(object sender, EventArgs e)
        {
            // The action checks below are exclusive. Each of the first four actions returns at
            // once, and only the remaining actions run a query against the layer.
            QueryForm query_form = sender as QueryForm;

            string query_str = query_form.QueryString;

            // SelectAndZoom runs no query; it only zooms to the shapes that are already selected.
            if (query_form.ActionToDo == QueryForm.SelectedAction.SelectAndZoom)
            {
                SetSelectedExtent();

                return;
            }

            if (query_form.ActionToDo == QueryForm.SelectedAction.DeselectAll)
            {
                Selection.DeselectAll(false);

                return;
            }

            if (query_form.ActionToDo == QueryForm.SelectedAction.Filter)
            {
                // Filter sets the layer Scope to the query string, so only matching shapes are
                // drawn. Clearfilter resets Scope to an empty string.
                Selection.Layer.Scope = query_str;

                GISViewer.InvalidateWholeMap();

                return;
            }
            if (query_form.ActionToDo == QueryForm.SelectedAction.Clearfilter)
            {
                Selection.Layer.Scope = "";

                GISViewer.InvalidateWholeMap();

                return;
            }
            // When the visible-extent box is checked, the query covers only the current view;
            // otherwise it covers GisWholeWorld. SelectionsType is passed through to
            // SelectByQuery.
            if (query_form.cbVisibleExtent.Checked)
            {
                Selection.SelectByQuery(GISViewer.VisibleExtent, query_str, query_form.SelectionsType);
            }
            else
            {
                Selection.SelectByQuery(TatukGIS.NDK.TGIS_Utils.GisWholeWorld(), query_str, query_form.SelectionsType);
            }

            if (this.InfoControl.Visible)
            {
                InfoControl.ShowData(Selection.SelectedShapes);
            }

            query_form.UpdateSelectedCount();

            // An empty result shows a message and returns before the map is repainted. The message
            // differs depending on whether only the current selection was searched.
            if (Selection.Count == 0)
            {
                if (query_form.SelectionOnly)
                {
                    MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "msgNoResultsForSubselect", "No matching element found in current selection"));
                    return;
                }
                else
                {
                    MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "msgNoResultsForSubselect", "No matching element found"));
                    return;
                }
            }

            GISViewer.InvalidateWholeMap();
        }

        /// <summary>
        /// Deselects all elements.
        /// </summary>
        public void DeselectAll()
        {
            Selection.DeselectAll(false);

            //Clears information.
            if (this.InfoControl.Visible)
            {
                // The info panel is refreshed with the now empty selection, and only if it is
                // visible.
                InfoControl.ShowData(Selection.SelectedShapes);
            }
        }

        /// <summary>
        /// Selects all elements.
        /// </summary>
        public void SelectAll()
        {
            Selection.SelectAll();

            if (InfoControl.Visible)
            {
                InfoControl.ShowData(Selection.SelectedShapes);
            }
        }

        /// <summary>
        /// Inverts the selection.
        /// </summary>
        public void InvertSelection()
        {
            // The viewer is updated because inverting changes which shapes are drawn as selected.
            // Unlike SelectAll and DeselectAll, this method does not refresh the info panel.
            Selection.InvertSelection();

            GISViewer.Update();            
        }
        /// <summary>
        /// Inverts the polyline direction.
        /// </summary>
        public void InvertShapeDirectionForSelection()
        {
            if (Selection.Count == 0)
                return;

            // On WinCan layers only WinCan_Sections may be reversed, and other WinCan layers
            // are silently ignored. The two command types are reversible commands for WinCan and
            // plain layers.
            if (VxLayersHandler.IsWinCanLayer(Selection.Layer))
            {
                if (Selection.Layer.Name != "WinCan_Sections")
                    return;
                // Each command receives the selected shapes, the layer and MainForm, and runs
                // immediately through Execute.
                new Features.ReversibleCommands.VxShapeCommands.InvertDirectionVxCommand(Selection.SelectedShapes, Selection.Layer, MainForm).Execute();
            }
            else
            {
                new Features.ReversibleCommands.LayerShapeCommands.InvertDirectionLayerCommand(Selection.SelectedShapes, Selection.Layer, MainForm).Execute();
            }
        }

        /// <summary>
        /// Show heatmap form.
        /// </summary>
        public void gis_CreateHeatmap()
        {
            if (SelectionLayer == null) return;

            // The heatmap form receives the selection layer as a vector layer, this viewer, and
            // the number of currently selected shapes.
            MakeGridForm mgf = new MakeGridForm((TGIS_LayerVector)SelectionLayer, this, Selection.Count);

            mgf.ShowDialog();
        }

        /// <summary>
        /// Gets layer with specified name. Creates new memory layer if needed.
        /// </summary>
        /// <param name="layerName">Name of the layer to search for.</param>
        /// <returns>Output layer.</returns>
        public TGIS_LayerVector GetOutputLayer(string layerName)
        {
            // search for layer
            TGIS_LayerVector result = (TGIS_LayerVector)GISViewer.Get(layerName);

            // When no layer has this name, a memory vector layer is created with yellow areas,
            // black outlines and black lines. It takes the coordinate system of SelectionLayer, so
            // SelectionLayer must be set whenever a new layer is needed.
            if (result == null)
            {
                // create new layer
                result = new TGIS_LayerVector();
                result.Name = layerName;

                result.Params.Area.Color = TGIS_Color.Yellow;
                result.Params.Area.OutlineColor = TGIS_Color.Black;

                result.Params.Line.Color = TGIS_Color.Black;
                result.Params.Line.Width = -2;

                result.CS = SelectionLayer.CS;
                GISViewer.Add(result);
                // The new memory layer is added to the viewer and the ValvaRia object list, so
                // later calls with the same name find it.
                AddWinCanObjectList(result);
            }

            // Later calls with the same name find the layer already added and return it instead of
            // creating another.
            return result;
        }

        #region Exporting

        /// <summary>
        /// Gets the units for current coordinates systems.
        /// </summary>
        /// <returns>Coordinates system unit.</returns>
        public TGIS_CSUnits GetUnit()
        {
            // A viewer whose CS has the full WKT "UNKNOWN" gives null, so callers must handle a
            // null unit.
            if (GISViewer.CS.FullWKT == "UNKNOWN")
            {
                return null;
            }
            // A CS that is not projected is cast as geographic, so any other CS kind reaching this
            // point would throw an InvalidCastException.
            TGIS_CSUnits csUnit;

            //Projected coordinate system;
            if (GISViewer.CS is TGIS_CSProjectedCoordinateSystem)
                csUnit = ((TGIS_CSProjectedCoordinateSystem)GISViewer.CS).Units;
            else // Geographical coordinate system
                csUnit = ((TGIS_CSGeographicCoordinateSystem)GISViewer.CS).Units;

            return csUnit;
        }

        /// <summary>
        /// Export DXF layer(s) to DWG.
        /// </summary>
        public void ExportDXF()
        {
            // An empty viewer only shows a message.
            if (GISViewer.IsEmpty)
            {
                System.Windows.Forms.MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "NoLayerForExportFound", "No layer found for export."));
                return;
            }

            // Export is refused when every layer in the viewer is a DXF layer. If at least one
            // layer is of another kind, the export form opens.
            bool HasOnlyDXFLayer = GISViewer.Items.All(x => x is TGIS_LayerDXF);
            if (HasOnlyDXFLayer)
            {
                System.Windows.Forms.MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "ExportDxfNotSupported", "Exporting DXF layers is not supported."));
                return;
            }


            ExportDXFForm expfrm = new ExportDXFForm(this);
            if (expfrm.ShowDialog() == DialogResult.OK)
            {
                // refresh the viewer
                GISViewer.Update();
            }
        }

        /// <summary>
        /// Export layer(s) to GeoDatabase.
        /// </summary>
        public void ExportGeoDatabase()
        {
            // Unlike ExportDXF, an empty viewer returns here without a message.
            if (GISViewer.IsEmpty) return;

            ExportToGeoDatabaseDialog gdb_export = new ExportToGeoDatabaseDialog(this);

            if (gdb_export.ShowDialog() == DialogResult.OK)
            {
                // refresh the viewer
                GISViewer.Update();
            }
        }

        /// <summary>
        /// Export Shape(s) to v8.
        /// </summary>
        public void ExportV8()
        {
            if (GISViewer.IsEmpty) return;

            // The V8importForm dialog performs this export, and the viewer is updated only when it
            // closes with OK.
            V8importForm v8_export = new V8importForm(this);

            if (v8_export.ShowDialog() == DialogResult.OK)
            {
                // refresh the viewer
                GISViewer.Update();
            }
        }

        /// <summary>
        /// Export the selected layer to Shapefile or ASCII grid layer.
        /// </summary>
        public void ExportLayer()
        {
            // Without a selection layer, the only possible export is a grid pixel layer selected
            // in the legend, written as an ASCII grid. Any other case returns with no dialog. With
            // a selection layer, LayerExportForm handles the export.
            if (SelectionLayer == null)
            {
                // ASCII grid export always exports 
                // the whole grid file and its layer content
                if (
                    (Legend.GIS_Layer is TGIS_LayerPixel) &&
                    (((TGIS_LayerPixel)Legend.GIS_Layer).IsGridImage)
                    )
                {

                    TGIS_LayerPixel rasterLayer = (TGIS_LayerPixel)Legend.GIS_Layer;

                    string filterDesc = CDLAB.Core.Translation.Txt(CLASS_NAME, "exportLayerFilterLayer", "Layer Properties");
                    SaveFileDialog sfd = new SaveFileDialog()
                    {
                        Filter = $"{filterDesc}|*.asc",
                        DefaultExt = "asc",
                        Title = CDLAB.Core.Translation.Txt(CLASS_NAME, "ExportLayerCaption", "Saving Grid : {0}", Legend.GIS_Layer.Caption),
                        FileName = $"{Legend.GIS_Layer.Name}.asc",
                    };
                    sfd.SetDefaultDirectory(this);
                    
                    // Any dialog result other than Cancel writes the file.
                    if (sfd.ShowDialog() != DialogResult.Cancel)
                    {

                        // One buffer of BitWidth floats holds a single grid row and is reused for
                        // every row.
                        float[] x = new float[rasterLayer.BitWidth];

                        using (StreamWriter sw = new StreamWriter(sfd.FileName, false))
                        {
                            sw.WriteLine("NCOLS " + rasterLayer.BitWidth.ToString());
                            sw.WriteLine("NROWS " + rasterLayer.BitHeight.ToString());
                            sw.WriteLine("XLLCORNER " + rasterLayer.Extent.XMin.ToString());
                            sw.WriteLine("YLLCORNER " + rasterLayer.Extent.YMin.ToString());
                            // A single cell size is derived from the X extent only. For example,
                            // an extent 500 units wide over 250 columns gives CELLSIZE 2.
                            sw.WriteLine("CELLSIZE " +
                                ((rasterLayer.Extent.XMax - rasterLayer.Extent.XMin) / rasterLayer.BitWidth).ToString()
                                );
                            sw.WriteLine("NODATA_VALUE -99999");

                            // Each row is read into the buffer with ReadGridLine and written as
                            // space-separated values. With BitWidth 4, x[0] to x[2] are each
                            // followed by a space and x[3] ends the line.
                            for (int row = 0; row < rasterLayer.BitHeight; row++)
                            {
                                rasterLayer.ReadGridLine(ref x, row, 0, rasterLayer.BitWidth);
                                for (int col = 0; col < rasterLayer.BitWidth - 1; col++)
                                {
                                    sw.Write(x[col]);
                                    sw.Write(" ");
                                }
                                sw.WriteLine(x[rasterLayer.BitWidth - 1]);
                            }
                        }
                        // Write SRID of current coordinate system
                        // into a sidecar file.
                        Legend.GIS_Layer.ParamsList.SaveToFile(sfd.FileName + ".ini");
                        // The layer parameters have just been saved to an .ini file beside the
                        // grid. That file is reopened to add a CS.EPSG key under the "TatukGIS
                        // Layer" section, and UpdateFile writes the change back to disk.
                        var sidecarIniFile = new TatukGIS.NDK.TGIS_IniFile(sfd.FileName + ".ini");
                        sidecarIniFile.WriteString("TatukGIS Layer", "CS.EPSG", rasterLayer.CS.EPSG.ToString());
                        sidecarIniFile.UpdateFile();
                    }
                    // The dialog is disposed whether or not a file was written.
                    sfd.Dispose();
                }
                return;
            }

            LayerExportForm lef = new LayerExportForm(this);

            if (lef.ShowDialog() == DialogResult.OK)
            {
                GISViewer.Update();
            }
        }
        #endregion

        #region Transfere
        /// <summary>
        /// Adds the current GPS position as a point shape on the selection layer. This happens only
        /// when the layer supports points and the position lies inside the viewer extent.
        /// </summary>
        public void GPStoCurrentlayer()
        {
            TGIS_LayerVector vc = (TGIS_LayerVector)SelectionLayer;
            if (vc == null) return;
            // SupportedShapes is a flag set, so a zero result when combined with Point means the
            // layer cannot hold points.
            if (0 == ((SelectionLayer as TGIS_LayerVector).SupportedShapes & TGIS_ShapeType.Point)) return;
            // The position is reduced to 2D for the extent test, but the new shape stores the full
            // 3D point, including Z.
            if (TGIS_Utils.GisIsPointInsideExtent(TGIS_Utils.GisPoint2DFrom3D(m_GpsPosition), GISViewer.Extent))
            {
                TGIS_Shape newshape = vc.CreateShape(TGIS_ShapeType.Point);
                newshape.AddPart();
                newshape.AddPoint3D(m_GpsPosition);
                Update();
            }
        }

        public void GPStoValvaRia()
        {
            // A WGS position whose X and Y are both exactly 0 ends the method before any check or
            // dialog.
            if (m_GpsPositionWGS.X == 0 && m_GpsPositionWGS.Y == 0) return;

            //V VX is not connected
            if (!this.VxConnector.IsConnected)
            {
                System.Windows.Forms.MessageBox.Show(MissingVXConnectionMessage);
                return;
            }

            // newlayer is never added to the viewer. It only carries a coordinate system for the
            // FromWGS conversions below.
            TGIS_LayerVector newlayer = new TGIS_LayerVector();
            TGIS_LayerVector lvc = null;
            int nodeepsg = 0;

            TGIS_Point3D newpoint = new TGIS_Point3D();

            // get valvaria manholes layer


            NodeForm form = new NodeForm();

            form.VxLayers = this.VxLayers;

            form.NodeLayer = (TatukGIS.NDK.TGIS_LayerVector)this.SelectionLayer;

            string nodetypefilename = "";
            // Any dialog result other than OK clears the template name. An empty name skips
            // everything below, so no node form appears.
            if (Utility_Dialogs.GetNodeType("Node Type", "Select Type", m_Settings.NodeTemplates, ref nodetypefilename) != DialogResult.OK)
                nodetypefilename = "";

            if (nodetypefilename != "")
            {
                // The chosen template file is loaded from the NodeTemplates folder under the
                // settings directory to build the form's controls.
                string templatespath = Path.Combine(WinCan_Settings.SettingsDirectoryPath, "NodeTemplates", nodetypefilename);
                form.LoadControls(templatespath);

                // The node EPSG comes from the loaded WinCan_Manholes layer. Only if that layer
                // is absent is the DefaultEPSG setting used. A result of 0 stops the transfer.
                if (null != (lvc = (TGIS_LayerVector)GISViewer.Get("WinCan_Manholes")))
                    nodeepsg = lvc.CS.EPSG;
                else
                {
                    // DefaultEPSG is converted with Convert.ToInt32, which throws if the stored
                    // text is not a number.
                    if (m_Settings.ContainsKey("DefaultEPSG"))
                        nodeepsg = Convert.ToInt32(m_Settings["DefaultEPSG"]);
                }

                if (0 == nodeepsg)
                {
                    MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "msgCoordsystemRequired", "Coordinate system is required"));
                    return;
                }

                // EPSG code 27700 takes the OSTN15 path. Every other nonzero code converts through
                // the layer CS's FromWGS.
                if (nodeepsg == 27700)
                {
                    #region Ordnance Survey OSTN15

                    // WGS84 GPS longitude, latitude and height are in ETRS89 (and not real WGS84)
                    newpoint.X = m_GpsPositionWGS.X;
                    newpoint.Y = m_GpsPositionWGS.Y;
                    newpoint.Z = m_GpsPositionWGS.Z;

                    // ETRS89ToOSGB36 converts X, Y and Z in place. When it returns false, FromWGS
                    // gives a 2D result instead, so Z is restored from the GPS position
                    // afterwards.
                    if (Classes.OSTN15.ETRS89ToOSGB36(ref newpoint.X, ref newpoint.Y, ref newpoint.Z) == false)
                    {
                        // fallback in case the OST helper fails for any reason
                        newlayer.SetCSByEPSG(nodeepsg);
                        var nodecs = TGIS_Utils.GisPoint3DFrom2D(newlayer.CS.FromWGS(new TGIS_Point(m_GpsPositionWGS.X, m_GpsPositionWGS.Y)));
                        newpoint = nodecs;
                    }
                    newpoint.Z = m_GpsPositionWGS.Z;

                    form.tbX.Text = newpoint.X.ToString();
                    form.tbY.Text = newpoint.Y.ToString();
                    form.tbZ.Text = newpoint.Z.ToString();

                    // Only on OK are the form's node fields sent to VX, with
                    // ProtectedGeometryChangeSource set to GpsConfirmed.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        var fields = form.GetNodeFields();
                        fields["ProtectedGeometryChangeSource"] = "GpsConfirmed";
                        this.VxConnector.SendToWinCanVX(EntityType.Node, fields);
                    }

                    #endregion OSTN15
                }
                else
                {
                    // The layer CS is set from the node EPSG, so FromWGS converts the GPS position
                    // into that system before it prefills the form.
                    newlayer.SetCSByEPSG(nodeepsg);
                    // coordinates rounded to layer cs
                    var nodecs = TGIS_Utils.GisPoint3DFrom2D(newlayer.CS.FromWGS(new TGIS_Point(m_GpsPositionWGS.X, m_GpsPositionWGS.Y)));
                    newpoint = nodecs;
                    newpoint.Z = m_GpsPositionWGS.Z;

                    form.tbX.Text = newpoint.X.ToString();
                    form.tbY.Text = newpoint.Y.ToString();
                    form.tbZ.Text = newpoint.Z.ToString();


                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        var fields = form.GetNodeFields();
                        fields["ProtectedGeometryChangeSource"] = "GpsConfirmed";
                        this.VxConnector.SendToWinCanVX(EntityType.Node, fields);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the selection layer's style parameters to VX as a named theme. The layer must
        /// support points or arcs; otherwise the method returns.
        /// </summary>
        public void ThemetoWinCan()
        {
            if (SelectionLayer == null || (
            ((SelectionLayer as TGIS_LayerVector).SupportedShapes & TGIS_ShapeType.Point) == 0 &&
            ((SelectionLayer as TGIS_LayerVector).SupportedShapes & TGIS_ShapeType.Arc) == 0
            )) return;
            string desc = "";

            TransferThemeForm ttf = new TransferThemeForm();
            // The description typed in the form becomes the theme description, and cancelling
            // sends nothing.
            if (ttf.ShowDialog() == DialogResult.OK)
            {
                desc = ttf.tbNewDescription.Text;
            }
            else
                return;//cancel pressed

            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                var tss = new TatukGIS.RTL.TStrings();

                // Each line of the layer's ParamsList becomes one theme element inside a single
                // wcmessage root. For example, three parameter lines give three theme children.
                SelectionLayer.ParamsList.SaveToStrings(tss);
                writer.WriteStartElement("wcmessage");
                for (int i = 0; i < tss.Count; i++)
                {
                    writer.WriteElementString("theme", tss[i]);
                }
                writer.WriteEndElement();

                writer.WriteEndDocument();
                writer.Flush();
            }
            // The XML text is sent only after the writer is disposed, so all content has been
            // flushed into sb.
            this.VxConnector.SendTheme(sb.ToString(), desc);
        }

        #endregion

        /// <summary>
        /// Finds the first shape of the selection layer that intersects p_selectionshape and
        /// flashes it. It then opens the shape's url field in a browser, or asks VX to select the
        /// object linked to it.
        /// </summary>
        public void LocateVX(TGIS_Shape p_selectionshape, bool weblink = false)
        {
            if (SelectionLayer == null)
                return;

            // A connection to ValvaRia VX is needed only when not following a web link.
            if (!weblink && !VxConnector.IsConnected)
            {
                System.Windows.Forms.MessageBox.Show(MissingVXConnectionMessage);
                return;
            }

            // The search is limited to the given shape's extent, with an empty query and the
            // intersect relation. If nothing is found, the method returns silently.
            TGIS_Shape lastfound = ((TGIS_LayerVector)SelectionLayer).FindFirst(p_selectionshape.Extent, "", p_selectionshape, TGIS_Utils.GIS_RELATE_INTERSECT(), true);
            if (lastfound == null)
                return;

            lastfound.Flash(1, 100);

            if (weblink)
            {
                object p = lastfound.GetField("url");
                // Only an absolute http or https URL is opened; any other non-empty value in the
                // url field is ignored.
                if (p != null && p.ToString() != String.Empty)
                {
                    if (Uri.TryCreate(p.ToString(), UriKind.Absolute, out Uri link) &&
                        (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps))
                        System.Diagnostics.Process.Start(link.AbsoluteUri);
                }
            }
            else
            {
                // The select message is sent only for shapes whose TagPointer holds a ValvaRia GIS
                // object.
                if (lastfound.TagPointer is CDLAB.WinCan.SDK.GIS.Model.IGisObject)
                {
                    VxConnector.SendSelectEntityMessage(lastfound.TagPointer as CDLAB.WinCan.SDK.GIS.Model.IGisObject);
                }
            }
        }

        public void ShowSettings()
        {
            // Settings are applied to the connector only when the options dialog closes with OK.
            OptionsForm optionform = new OptionsForm(this.m_Settings, this);
            optionform.ShowDialog();
            if (optionform.DialogResult == DialogResult.OK)
                UpdateAfterSettingsChange();
        }

        private void UpdateAfterSettingsChange()
        {
            // After each confirmed settings change, the generator's NodeOffset follows the
            // ManholeRadius setting, with "0" given as the fallback.
            this.VxConnector.GeneratorOptions.NodeOffset = this.m_Settings["ManholeRadius", "0"];
        }

        public void SetJoins()
        {
            if (SelectionLayer == null)
                return;

            SetJoinsForm sjf = new SetJoinsForm();

            // The join dialog is prefilled with the layer's current JoinPrimary and JoinForeign,
            // and both are written back only on OK.
            sjf.textBox1.Text = (SelectionLayer as TGIS_LayerVector).JoinPrimary;
            sjf.textBox2.Text = (SelectionLayer as TGIS_LayerVector).JoinForeign;

            if (sjf.ShowDialog() == DialogResult.OK)
            {
                (SelectionLayer as TGIS_LayerVector).JoinPrimary = sjf.textBox1.Text;
                (SelectionLayer as TGIS_LayerVector).JoinForeign = sjf.textBox2.Text;
            }
        }

        public void HideSelection()
        {
            // Hiding and unhiding both require a selection layer; otherwise they do nothing.
            if (SelectionLayer == null)
                return;

            Selection.HideSelection();
        }

        public void SelectionUnhideAll()
        {
            if (SelectionLayer == null) return;

            Selection.UnHideAll();
        }

        /// <summary>
        /// Starts the section wizard, using the selected section without a shape if there is one.
        /// </summary>
        internal void gis_CreateSection()
        {

            {
                // When the selected item without a shape is a section, its Section is fetched from
                // VX by key. Each end node is looked up only if its reference is not Guid.Empty,
                // so the wizard may receive none, one or both nodes.
                if (SelectedItemWithMissingShape?.EntityType == EntityType.Section)
                {
                    var section = this.VxConnector.GetObjectByKey(SelectedItemWithMissingShape.Key, EntityType.Section) as Section;
                    var fromNodeReference = section.FromNodeReference;
                    var toNodeReference = section.ToNodeReference;

                    Node nodeFrom = null;
                    Node nodeTo = null;
                    if (fromNodeReference != Guid.Empty)
                    {
                        nodeFrom = this.VxConnector.GetGisObject(fromNodeReference, EntityType.Node) as Node;
                    }
                    if (toNodeReference != Guid.Empty)
                    {
                        nodeTo = this.VxConnector.GetGisObject(toNodeReference, EntityType.Node) as Node;
                    }

                    sectionWizard.ResetAndSetSection(section, nodeFrom, nodeTo, this.VxLayers.Project.IsStrang);
                }
                else
                {
                    // In every other case the wizard is reset without a section.
                    sectionWizard.Reset(this.VxLayers.Project.IsStrang);
                }

                // NextStep returns the viewer mode for the wizard's next step. A null result
                // leaves m_extendedMode unchanged.
                var selectionMode = sectionWizard.NextStep(this.VxConnector);
                if (selectionMode != null)
                    this.m_extendedMode = (ExtendedViewerMode)selectionMode;
            }
        }

        #region public properties
        public QueryForm SelectByAttributeForm { get { return this.m_selectByAttributesForm; } }
        #endregion public properties


        public void ChangeRenderer()
        {
            // The TGIS_Renderer setting names a renderer class. If no such setting exists, the
            // renderer is not touched.
            var found = m_Settings.TryGetValue("TGIS_Renderer", out var newRendererName);
            if (found)
            {
                // The setting is compared with the current renderer's type name, so choosing the
                // active renderer again only logs a message.
                if ( this.GISViewer.Renderer?.GetType().Name == newRendererName)
                {
                    _logger.Info("Renderer already set to " + newRendererName);
                    return;
                }
                    
                _logger.Info("Setting renderer to " + newRendererName);
                switch (newRendererName)
                {
                    case "TGIS_RendererWinForms":
                        this.GISViewer.Renderer = new TGIS_RendererWinForms(); // The default display renderer
                        break;
                    case "TGIS_RendererSkiaSharp":
                        this.GISViewer.Renderer = new TatukGIS.NDK.SkiaSharp.TGIS_RendererSkiaSharp(); // Skia
                        break;
                    case "TGIS_RendererSharpDX":
                        this.GISViewer.Renderer = new TatukGIS.NDK.SharpDX.TGIS_RendererSharpDX(); // DirectX
                        break;
                    // An unknown name logs an error and falls back to the SharpDX renderer, the
                    // same renderer the explicit SharpDX case sets.
                    default:
                        _logger.Error("Unknown renderer name: " + newRendererName + ". Using default instead.");
                        this.GISViewer.Renderer = new TatukGIS.NDK.SharpDX.TGIS_RendererSharpDX(); // DirectX
                        break;
                }
            }

        }

        /// <summary>
        /// Pairs a Node with a TGIS_Shape. Both are set through the constructor and remain settable
        /// afterwards.
        /// </summary>
        public class NodeWithItsShape
        {
            public NodeWithItsShape(Node node, TGIS_Shape shape) 
            { 
                this.Node = node;
                this.Shape = shape;
            }

            public TGIS_Shape Shape { get; set; }
            public Node Node { get; set; }
        }
    }
}
