/*
 * Builds one XML exchange message per pipe section and sends each one through the viewer's WinCan
 * message client. The constructor fills two layer pickers from the viewer's vector layers. The arc
 * layers with a mapping become the section choices, and the point layers with a mapping become the
 * manhole choices. okButton_Click validates the choices, then runs either TransferLayer (every
 * shape in the section layer) or TransferSelection (the viewer's shared m_Selection). Both build
 * the same XML and apply the same logging rules. The dialog closes with OK only when the output
 * list ends with the literal "Transfer successful." line.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using Microsoft.Win32;
using IMapExportPlugin;

namespace PeldeVex.Forms
{
    public partial class TransferToWinCanForm : Form
    {
        /// <summary>
        /// Host viewer, shared for the form's lifetime. Its m_GISViewer, SelectionLayer,
        /// m_Selection, m_WinCan_FieldCatalog and m_WinCanMsgClient are all read by the methods
        /// below.
        /// </summary>
        MAPVXGisViewer m_MAPVXGisViewer;

        /// <summary>
        /// Captions set by InitializeComponent are overwritten here with translated texts, so the
        /// designer strings only show if a translation lookup returns them unchanged.
        /// </summary>
        public TransferToWinCanForm(MAPVXGisViewer p_MAPVXGisViewer)
        {
            InitializeComponent();
            m_MAPVXGisViewer = p_MAPVXGisViewer;
            this.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.AddShape);
            btnOk.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.OK);
            btnCancel.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.Cancel);

            lblSectionsLayer.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.Plugin_MAPVX_TransferPipes_Layer);
            lblLogField.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.Plugin_MAPVX_LogTransfers_Log_Field);
            lblLogString.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.Plugin_MAPVX_LogTransfers_Log_Value);
            gbOptions.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.Plugin_MAPVX_Transfer_Options);
            cbSelectionOnly.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.Selection);
            cbLogTransfer.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.Plugin_MAPVX_LogTransfers_Log_Transfers);
            cbSkipLogged.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.Plugin_MAPVX_LogTransfers_Skip_logged);
            rbFromManholes.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.Plugin_MAPVX_TransferPipes_Coordinate_derivation_Manholes);
            rbFromSectionShape.Text = CDLAB.Core.Translation.Txt(Globals.Trans_Key, CDLAB.Core.MessageType.Caption, (Int32)CDLAB.Core.MessageId.Plugin_MAPVX_TransferPipes_Coordinate_derivation_Section);


            // find layers
            cbSections.Items.Clear();
            cbManholes.Items.Clear();
            // Two separate passes over the same layer list: arc-capable layers go to cbSections,
            // point-capable ones to cbManholes. A layer whose SupportedShapes has both flags is
            // listed in both combos.
            if (m_MAPVXGisViewer.m_GISViewer.Items.Count > 0)
            {
                for (int i = 0; i < m_MAPVXGisViewer.m_GISViewer.Items.Count; i++)
                {
                    TGIS_LayerAbstract l = (TGIS_LayerAbstract)m_MAPVXGisViewer.m_GISViewer.Items[i];
                    if (l is TGIS_LayerVector)
                    {
                        if (((TGIS_LayerVector)l).SupportedShapes.HasFlag(TGIS_ShapeType.Arc))
                        {
                            // Any non-null UserObject is cast to WinCan_ObjectList, so a layer
                            // carrying some other user object makes this cast throw. Layers
                            // without a mapping (GetMapping() null) are left out, because the
                            // transfer needs one.
                            if (l.UserObject != null)
                            {
                                if (((WinCan_ObjectList)l.UserObject).GetMapping() != null)
                                {
                                    cbSections.Items.Add(l.Caption);
                                    // The section layer that matches the viewer's current
                                    // selection layer is preselected. "Selection only" starts
                                    // checked only when that selection holds at least one shape.
                                    if (l == m_MAPVXGisViewer.SelectionLayer)
                                    {
                                        // Setting SelectedIndex raises
                                        // cbSections_SelectedIndexChanged (wired in
                                        // InitializeComponent), so FillLogCombobox already runs
                                        // during construction for the preselected layer.
                                        cbSections.SelectedIndex = cbSections.Items.Count - 1;
                                        cbSelectionOnly.Checked = (m_MAPVXGisViewer.m_Selection.Count > 0);
                                    }
                                }
                            }
                        }
                    }
                }
                // Same filter as the section pass, but with the Point flag. Nothing is preselected
                // here, so in manholes mode the user must pick a layer, or okButton_Click rejects
                // the input.
                for (int i = 0; i < m_MAPVXGisViewer.m_GISViewer.Items.Count; i++)
                {
                    TGIS_LayerAbstract l = (TGIS_LayerAbstract)m_MAPVXGisViewer.m_GISViewer.Items[i];
                    if (l is TGIS_LayerVector)
                    {
                        if (((TGIS_LayerVector)l).SupportedShapes.HasFlag( TGIS_ShapeType.Point))
                        {
                            if (l.UserObject != null)
                            {
                                if (((WinCan_ObjectList)l.UserObject).GetMapping() != null)
                                {
                                    cbManholes.Items.Add(l.Caption);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the log-field choices from the section layer currently selected. Clearing the
        /// items also resets cbLogField.SelectedIndex to -1, so any earlier log-field choice is
        /// lost whenever the section layer changes.
        /// </summary>
        private void FillLogCombobox()
        {
            // Runs only from the selection-change handler, so SelectedItem is non-null here. The
            // caption is resolved back to a layer through the viewer, which makes layer captions
            // act as keys.
            TGIS_LayerVector l = (TGIS_LayerVector)m_MAPVXGisViewer.GetLayerFromCaption(cbSections.SelectedItem.ToString());

            cbLogField.Items.Clear();
            for (int i = 0; i < l.Fields.Count; i++)
            {
                // Only string-typed fields are offered, since the transfer writes the text of
                // tbLogString into the chosen field and compares its value with "".
                if (((TGIS_FieldInfo)l.FieldInfo(i)).FieldType == TGIS_FieldType.String)
                {
                    cbLogField.Items.Add(((TGIS_FieldInfo)l.FieldInfo(i)).NewName);
                }
            }
        }

        /// <summary>
        /// Sends every shape of the chosen section layer. It validates the mappings first, then
        /// counts the shapes for the progress bar. For each shape it builds an XML message in
        /// memory, and then sends it or skips it according to the log options. Each early return
        /// leaves a message other than "Transfer successful." as the last list line, which
        /// okButton_Click uses to keep the dialog open.
        /// </summary>
        private void TransferLayer()
        {
            TGIS_LayerVector l;
            TGIS_LayerVector l2 = null;
            WinCan_Mapping m;
            WinCan_Mapping m2 = null;

            listBox1.Items.Clear();

            // A layer is found again by its caption, so two layers with the same caption resolve
            // to whichever one GetLayerFromCaption returns.
            l = (TGIS_LayerVector)m_MAPVXGisViewer.GetLayerFromCaption(cbSections.SelectedItem.ToString());
            listBox1.Items.Add("Layer: " + l.Caption);
            if (rbFromManholes.Checked)
            {
                l2 = (TGIS_LayerVector)m_MAPVXGisViewer.GetLayerFromCaption(cbManholes.SelectedItem.ToString());
                listBox1.Items.Add("Layer: " + l2.Caption);
            }

            // The mapping works as a dictionary from WinCan key names to this layer's field names,
            // as its use with GetField below shows.
            m = ((WinCan_ObjectList)l.UserObject).GetMapping();
            if (rbFromManholes.Checked)
            {
                m2 = ((WinCan_ObjectList)l2.UserObject).GetMapping();
                // In manholes mode both mappings must cover the catalog's required fields. The
                // manhole layer is checked first, and the first failure stops the transfer before
                // anything is sent.
                if (m2.HasAllRequiredFields(m_MAPVXGisViewer.m_WinCan_FieldCatalog) == false)
                {
                    listBox1.Items.Add(l2.Caption + " missing required fields.");
                    return;
                }
                if (m.HasAllRequiredFields(m_MAPVXGisViewer.m_WinCan_FieldCatalog) == false)
                {
                    listBox1.Items.Add(l.Caption + " missing required fields.");
                    return;
                }
            }
            else
            {
                // In shape mode only WINCANVX_ID is needed, because the end IDs are optional below
                // and coordinates come from the geometry itself.
                if (m.ContainsKey("WINCANVX_ID") == false)
                {
                    listBox1.Items.Add(l.Caption + " missing id field.");
                    return;
                }
            }

            TGIS_Shape s;
            TGIS_Shape s2;
            string wincan;
            string add;

            int j = 0;
            int total = 0;

            // First pass only counts shapes to size the progress bar. A new enumerator is needed
            // for the second pass because this one is used up.
            TGIS_LayerVectorEnumerator le = l.Loop(l.Extent).GetEnumerator();
            while (le.MoveNext()) { total = total + 1; }

            toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Maximum = total;

            le = l.Loop(l.Extent).GetEnumerator();
            while (le.MoveNext())
            {
                s = le.GetCurrent();
                // A null current shape ends the loop early. The final progress value and the
                // success line are still written after the loop.
                if (s == null) break;

                j = j + 1;
                toolStripProgressBar1.Value = j;

                // Each shape gets its own stream and writer, so every SendMSgString call carries
                // one complete document with one Section. No XML declaration is written, because
                // WriteStartDocument is never called.
                MemoryStream str = new MemoryStream();
                using (XmlTextWriter writer = new XmlTextWriter(str, Encoding.UTF8))
                {
                    // wincan vx header
                    writer.WriteStartElement("cdiCoreExchange");
                    writer.WriteElementString("ExchangeOperation", "Add");
                    writer.WriteElementString("ExchangeOwner", "Add");
                    writer.WriteStartElement("ObjectIdentifier");
                    writer.WriteAttributeString("type", "win-CAN");
                    // The header values are fixed and identical for every message; only the
                    // Objects part varies per shape.
                    writer.WriteValue((Int32)2302);
                    writer.WriteEndElement();

                    // wincan vx objects collection
                    writer.WriteStartElement("Objects");

                    // wincan vx section header + wincanvx_id
                    writer.WriteStartElement("Section");
                    // The section's ID is read through the mapped field name. If the mapping lacks
                    // WINCANVX_ID the indexer fails, which the shape-mode check above and the
                    // required-field check in manholes mode rule out first.
                    writer.WriteElementString("SectionID", s.GetField(m["WINCANVX_ID"]).ToString());

                    if (rbFromManholes.Checked)
                    {
                        // wincan vx upstream manhole header
                        writer.WriteStartElement("ManholeStart");

                        // Here the end IDs are read without a ContainsKey check, so this mode
                        // relies on the mapping holding WINCANVX_IDST and WINCANVX_IDEN.
                        wincan = s.GetField(m["WINCANVX_IDST"]).ToString();
                        // Builds an attribute filter with single quotes doubled. Example: ID A'7
                        // and mapped ID field F give F = 'A''7'. The search is limited to the
                        // section's extent, so a manhole outside the section's bounding box is not
                        // found.
                        s2 = l2.FindFirst(s.Extent, m2["WINCANVX_ID"] + " = " + "'" + wincan.Replace("'", "''") + "'");
                        // When no manhole matches, no ManholeID element is written for that end,
                        // and the section is still sent.
                        if (s2 != null)
                        {
                            // wincan vx upstream manhole
                            writer.WriteStartElement("ManholeID");
                            writer.WriteElementString("ManholeID", wincan );
                            writer.WriteElementString("MapX", s2.GetFirstPoint3D().X.ToString() );
                            writer.WriteElementString("MapY", s2.GetFirstPoint3D().Y.ToString() );
                            // X and Y come from the manhole point's geometry, but Z comes from the
                            // manhole's mapped MapZ attribute.
                            writer.WriteElementString("MapZ", s2.GetField(m2["MapZ"]).ToString() );
                            writer.WriteEndElement();
                        }

                        wincan = s.GetField(m["WINCANVX_IDEN"]).ToString();
                        s2 = l2.FindFirst(s.Extent, m2["WINCANVX_ID"] + " = " + "'" + wincan.Replace("'", "''") + "'");
                        if (s2 != null)
                        {
                            // wincan vx downstream manhole
                            writer.WriteStartElement("ManholeID");
                            writer.WriteElementString("ManholeID", wincan );
                            writer.WriteElementString("MapX", s2.GetFirstPoint3D().X.ToString() );
                            writer.WriteElementString("MapY", s2.GetFirstPoint3D().Y.ToString() );
                            writer.WriteElementString("MapZ", s2.GetField(m2["MapZ"]).ToString() );
                            writer.WriteEndElement();
                        }

                        // wincan vx upstream manhole tag
                        writer.WriteEndElement();
                    }
                    else
                    {
                        // wincan vx upstream manhole header
                        writer.WriteStartElement("ManholeStart");

                        // Shape mode writes both ends even when no ID is mapped; the ManholeID is
                        // then empty and only the coordinates identify the end.
                        if (m.ContainsKey("WINCANVX_IDST"))
                        {
                            wincan = s.GetField(m["WINCANVX_IDST"]).ToString();
                        }
                        else
                        {
                            wincan = "";
                        }
                        writer.WriteStartElement("ManholeID");
                        writer.WriteElementString("ManholeID", wincan );
                        // Upstream end is taken from the section's first vertex, including its Z,
                        // so the line's digitising direction decides which end is upstream.
                        writer.WriteElementString("MapX", s.GetFirstPoint3D().X.ToString() );
                        writer.WriteElementString("MapY", s.GetFirstPoint3D().Y.ToString() );
                        writer.WriteElementString("MapZ", s.GetFirstPoint3D().Z.ToString());
                        writer.WriteEndElement();

                        // lower end
                        if (m.ContainsKey("WINCANVX_IDEN"))
                        {
                            wincan = s.GetField(m["WINCANVX_IDEN"]).ToString();
                        }
                        else
                        {
                            wincan = "";
                        }
                        writer.WriteStartElement("ManholeID");
                        writer.WriteElementString("ManholeID", wincan );
                        // Downstream end is taken from the last vertex. For a section from (0,0)
                        // to (10,5), the downstream MapX is 10 and MapY is 5.
                        writer.WriteElementString("MapX", s.GetLastPoint3D().X.ToString() );
                        writer.WriteElementString("MapY", s.GetLastPoint3D().Y.ToString() );
                        writer.WriteElementString("MapZ", s.GetLastPoint3D().Z.ToString());
                        writer.WriteEndElement();

                        // wincan vx upstream manhole seperator
                        writer.WriteEndElement();
                    }

                    // wincan vx section WKT
                    writer.WriteElementString("Coordinates", s.ExportToWKT() );

                    // wincanvx FLEX fields
                    foreach (string key in m.Keys)
                    {
                       // Every mapping key becomes an element name, so the XML also repeats
                       // WINCANVX_ID (already sent as SectionID) and any end-ID keys, each with
                       // the value of its mapped field.
                       writer.WriteElementString(key, s.GetField(m[key]).ToString() );
                    }

                    // wincan vx section trailer
                    writer.WriteEndElement();

                    // wincan vx objects collection trailer
                    writer.WriteEndElement();

                    // wincanvx trailer
                    writer.WriteEndElement();
                    // Flush pushes the buffered text into the memory stream, which must happen
                    // before the stream is read back.
                    writer.Flush();

                    // The read happens inside the using block, because disposing the XmlTextWriter
                    // closes the underlying stream. The reader has not read anything yet when the
                    // stream is rewound, so ReadToEnd starts at the first byte. The
                    // encoding-detection flag lets it consume a UTF-8 byte-order mark.
                    StreamReader r = new StreamReader(str, Encoding.UTF8, true);
                    str.Seek(0, SeekOrigin.Begin);
                    add = "";
                    add = r.ReadToEnd();
                }


                // Send rules: logging off, or no log field chosen, always sends. Otherwise, with
                // "skip logged" checked, only shapes whose log field is empty are sent. When a log
                // value is typed, it is also written into that field before sending. Example: log
                // value "done" with skip on sends a shape whose field is "" and sets it to "done",
                // but sends nothing for a shape that already holds "done".
                if (cbLogTransfer.Checked == true)
                {
                    if ( cbLogField.SelectedIndex != -1 )
                    {
                        if ( tbLogString.Text == "" )
                        {
                            if ( cbSkipLogged.Checked == true )
                            {
                                // The skip test treats any non-empty text in the log field as
                                // already transferred, whatever value it holds.
                                if ( s.GetField(cbLogField.Items[cbLogField.SelectedIndex].ToString()).ToString() == "" )
                                {
                                    m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                                }
                            }
                            else
                            {
                                m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                            }
                        }
                        else
                        {
                            if ( cbSkipLogged.Checked == true )
                            {
                                if ( s.GetField(cbLogField.Items[cbLogField.SelectedIndex].ToString()).ToString() == "" )
                                {
                                    // The shape is made editable before SetField, and s is
                                    // reassigned to the editable instance that receives the log
                                    // value.
                                    s = s.MakeEditable();
                                    s.SetField(cbLogField.Items[cbLogField.SelectedIndex].ToString(), tbLogString.Text );
                                    m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                                }
                            }
                            else
                            {
                                s = s.MakeEditable();
                                s.SetField(cbLogField.Items[cbLogField.SelectedIndex].ToString(), tbLogString.Text );
                                m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                            }
                        }
                    }
                    else
                    {
                        // With logging checked but no field chosen there is nothing to record or
                        // test, so the shape is sent as if logging were off.
                        m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                    }
                }
                else
                {
                    m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                }
            }
            // The bar is forced to full even when the loop stopped early at a null shape. DoEvents
            // lets the form repaint it before the method returns.
            toolStripProgressBar1.Value = toolStripProgressBar1.Maximum;
            Application.DoEvents();
            // This exact text is the success marker that okButton_Click compares with the last
            // list line, so changing it also requires changing the checks there.
            listBox1.Items.Add("Transfer successful.");
        }

        /// <summary>
        /// Same message building and send rules as TransferLayer. The shapes come from the viewer's
        /// shared m_Selection list instead of from a layer loop. Their fields are read through the
        /// mapping of the layer chosen in cbSections.
        /// </summary>
        private void TransferSelection()
        {
            TGIS_LayerVector l;
            TGIS_LayerVector l2 = null;
            WinCan_Mapping m;
            WinCan_Mapping m2 = null;

            listBox1.Items.Clear();

            l = (TGIS_LayerVector)m_MAPVXGisViewer.GetLayerFromCaption(cbSections.SelectedItem.ToString());
            listBox1.Items.Add("Layer: " + l.Caption);
            if (rbFromManholes.Checked)
            {
                l2 = (TGIS_LayerVector)m_MAPVXGisViewer.GetLayerFromCaption(cbManholes.SelectedItem.ToString());
                listBox1.Items.Add("Layer: " + l2.Caption);
            }

            listBox1.Items.Add("Selection from " + l.Caption + ":");
            // An empty selection only writes a hint and does not end with the success marker, so
            // the dialog stays open.
            if (m_MAPVXGisViewer.m_Selection.Count == 0)
            {
                listBox1.Items.Add("No m_Selection present +");
                listBox1.Items.Add("Use selection tool to make a m_Selection.");
            }
            else
            {
                m = ((WinCan_ObjectList)l.UserObject).GetMapping();
                if (rbFromManholes.Checked)
                {
                    m2 = ((WinCan_ObjectList)l2.UserObject).GetMapping();
                    if (m2.HasAllRequiredFields(m_MAPVXGisViewer.m_WinCan_FieldCatalog) == false)
                    {
                        listBox1.Items.Add(l2.Caption + " missing required fields.");
                        return;
                    }
                    if (m.HasAllRequiredFields(m_MAPVXGisViewer.m_WinCan_FieldCatalog) == false)
                    {
                        listBox1.Items.Add(l.Caption + " missing required fields.");
                        return;
                    }
                }
                else
                {
                    if (m.ContainsKey("WINCANVX_ID") == false)
                    {
                        listBox1.Items.Add(l.Caption + " missing id field.");
                        return;
                    }
                }

                toolStripProgressBar1.Minimum = 0;
                // The selection count sizes the bar directly, so no counting pass is needed.
                // Example: three selected shapes give Maximum 3 and values 1, 2, 3.
                toolStripProgressBar1.Maximum = m_MAPVXGisViewer.m_Selection.Count;
                toolStripProgressBar1.Value = 0;

                TGIS_Shape s;
                TGIS_Shape s2;
                string wincan;
                string add;

                for (Int32 i = 0; i < m_MAPVXGisViewer.m_Selection.Count; i++)
                {
                    MemoryStream str = new MemoryStream();
                    using (XmlTextWriter writer = new XmlTextWriter(str, Encoding.UTF8))
                    {
                        // wincan vx header
                        writer.WriteStartElement("cdiCoreExchange");
                        writer.WriteElementString("ExchangeOperation", "Add");
                        writer.WriteElementString("ExchangeOwner", "Add");
                        writer.WriteStartElement("ObjectIdentifier");
                        writer.WriteAttributeString("type", "win-CAN");
                        writer.WriteValue((Int32)2302);
                        writer.WriteEndElement();

                        // wincan vx objects collection
                        writer.WriteStartElement("Objects");

                        // Selection entries are cast to TGIS_Shape, so the list is expected to
                        // hold shapes only.
                        s = (TGIS_Shape)m_MAPVXGisViewer.m_Selection[i];
                        // Breaking here leaves the current writer with open elements and sends
                        // nothing for this entry. The progress bar is still set to full and the
                        // success line is still added after the loop.
                        if (s == null) break;

                        // Progress is advanced by one per shape reached, not from i, so it still
                        // matches the shapes processed when a break happens.
                        toolStripProgressBar1.Value = toolStripProgressBar1.Value + 1;

                        // wincan vx section header + wincanvx_id
                        writer.WriteStartElement("Section");
                        writer.WriteElementString("SectionID", s.GetField(m["WINCANVX_ID"]).ToString());

                        if (rbFromManholes.Checked)
                        {
                            // look for upper end manhole
                            writer.WriteStartElement("ManholeStart");
                            // Same manhole lookup as in TransferLayer: the ID is read from the
                            // mapped field, quotes are doubled, and the search is limited to the
                            // section's extent.
                            wincan = s.GetField(m["WINCANVX_IDST"]).ToString();
                            s2 = l2.FindFirst(s.Extent, m2["WINCANVX_ID"] + " = " + "'" + wincan.Replace("'", "''") + "'");
                            if (s2 != null)
                            {
                                // wincan vx upstream manhole
                                writer.WriteStartElement("ManholeID");
                                writer.WriteElementString("ManholeID", wincan );
                                writer.WriteElementString("MapX", s2.GetFirstPoint3D().X.ToString() );
                                writer.WriteElementString("MapY", s2.GetFirstPoint3D().Y.ToString() );
                                writer.WriteElementString("MapZ", s2.GetField(m2["MapZ"]).ToString() );
                                writer.WriteEndElement();
                            }

                            wincan = s.GetField(m["WINCANVX_IDEN"]).ToString();
                            s2 = l2.FindFirst(s.Extent, m2["WINCANVX_ID"] + " = " + "'" + wincan.Replace("'", "''") + "'");
                            if (s2 != null)
                            {
                                // wincan vx downstream manhole
                                writer.WriteStartElement("ManholeID");
                                writer.WriteElementString("ManholeID", wincan );
                                writer.WriteElementString("MapX", s2.GetFirstPoint3D().X.ToString() );
                                writer.WriteElementString("MapY", s2.GetFirstPoint3D().Y.ToString() );
                                writer.WriteElementString("MapZ", s2.GetField(m2["MapZ"]).ToString() );
                                writer.WriteEndElement();
                            }
                            // wincan vx upstream manhole tag
                            writer.WriteEndElement();
                        }
                        else
                        {
                            // wincan vx upstream manhole header
                            writer.WriteStartElement("ManholeStart");

                            // Shape mode again: the ends come from the first and last vertices,
                            // with an empty ID when the mapping has no end-ID key.
                            if (m.ContainsKey("WINCANVX_IDST"))
                            {
                                wincan = s.GetField(m["WINCANVX_IDST"]).ToString();
                            }
                            else
                            {
                                wincan = "";
                            }
                            writer.WriteStartElement("ManholeID");
                            writer.WriteElementString("ManholeID", wincan );
                            writer.WriteElementString("MapX", s.GetFirstPoint3D().X.ToString() );
                            writer.WriteElementString("MapY", s.GetFirstPoint3D().Y.ToString() );
                            writer.WriteElementString("MapZ", s.GetFirstPoint3D().Z.ToString() );
                            writer.WriteEndElement();

                            // lower end
                            if (m.ContainsKey("WINCANVX_IDEN"))
                            {
                                wincan = s.GetField(m["WINCANVX_IDEN"]).ToString();
                            }
                            else
                            {
                                wincan = "";
                            }
                            writer.WriteStartElement("ManholeID");
                            writer.WriteElementString("ManholeID", wincan );
                            writer.WriteElementString("MapX", s.GetLastPoint3D().X.ToString() );
                            writer.WriteElementString("MapY", s.GetLastPoint3D().Y.ToString() );
                            writer.WriteElementString("MapZ", s.GetLastPoint3D().Z.ToString() );
                            writer.WriteEndElement();

                            // wincan vx upstream manhole seperator
                            writer.WriteEndElement();
                        }

                        // wincan vx section WKT
                        writer.WriteElementString("Coordinates", s.ExportToWKT() );

                        // wincanvx FLEX fields
                        foreach (string key in m.Keys)
                        {
                            writer.WriteElementString(key, s.GetField(m[key]).ToString() );
                        }

                        // wincan vx section trailer
                        writer.WriteEndElement();

                        // wincan vx objects collection trailer
                        writer.WriteEndElement();

                        // wincanvx trailer
                        writer.WriteEndElement();
                        writer.Flush();

                        StreamReader r = new StreamReader(str, Encoding.UTF8, true);
                        str.Seek(0, SeekOrigin.Begin);
                        add = "";
                        add = r.ReadToEnd();
                    }


                    // Same decision table as in TransferLayer, including writing the log value
                    // into the shape before sending.
                    if (cbLogTransfer.Checked == true)
                    {
                        if ( cbLogField.SelectedIndex != -1 )
                        {
                            if ( tbLogString.Text == "" )
                            {
                                if ( cbSkipLogged.Checked == true )
                                {
                                    if ( s.GetField(cbLogField.Items[cbLogField.SelectedIndex].ToString()).ToString() == "" )
                                    {
                                        m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                                    }
                                }
                                else
                                {
                                    m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                                }
                            }
                            else
                            {
                                if ( cbSkipLogged.Checked == true )
                                {
                                    if ( s.GetField(cbLogField.Items[cbLogField.SelectedIndex].ToString()).ToString() == "" )
                                    {
                                        s = s.MakeEditable();
                                        s.SetField(cbLogField.Items[cbLogField.SelectedIndex].ToString(), tbLogString.Text );
                                        m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                                    }
                                }
                                else
                                {
                                    s = s.MakeEditable();
                                    s.SetField(cbLogField.Items[cbLogField.SelectedIndex].ToString(), tbLogString.Text);
                                    m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                                }
                            }
                        }
                        else
                        {
                            m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                        }
                    }
                    else
                    {
                        m_MAPVXGisViewer.m_WinCanMsgClient.SendMSgString(add);
                    }
                }
                // Ends with the same success marker that okButton_Click checks.
                toolStripProgressBar1.Value = toolStripProgressBar1.Maximum;
                Application.DoEvents();
                listBox1.Items.Add("Transfer successful.");
            }
        }

        /// <summary>
        /// Checks that the needed layers are chosen, runs one of the two transfers, and closes with
        /// OK only on success. Otherwise the dialog stays open with the messages in listBox1.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // check
            if ( rbFromManholes.Checked == true )
            {
                // Manholes mode needs both layers. Shape mode needs only the section layer,
                // because cbManholes is never read in that mode.
                if ( cbSections.SelectedItem == null || cbManholes.SelectedItem == null )
                {
                    listBox1.Items.Clear();
                    listBox1.Items.Add("Incorrect selections. Please select correct layer.");
                    return;
                }
            }
            else
            {
                if ( cbSections.SelectedItem == null )
                {
                    listBox1.Items.Clear();
                    listBox1.Items.Add("Incorrect selections. Please select correct layer.");
                    return;
                }
            }

            // The "Selection only" checkbox alone picks the source. Its starting state comes from
            // the constructor's check for a non-empty selection.
            if ( cbSelectionOnly.Checked == true )
            {
                TransferSelection();
                // Success is read from the last list line. The transfer methods always add at
                // least one line first, so Count - 1 is a valid index.
                if (listBox1.Items[listBox1.Items.Count - 1].ToString() == "Transfer successful.")
                    DialogResult = DialogResult.OK;
            }
            else
            {
                TransferLayer();
                if (listBox1.Items[listBox1.Items.Count - 1].ToString() == "Transfer successful.")
                    DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Keeps the log-field choices in step with the chosen section layer, since only its string
        /// fields can be used for logging.
        /// </summary>
        private void cbSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillLogCombobox();
        }
    }
}
