/*
 * Turns XML messages into actions on a TatukGIS map viewer. ParseXML passes each Message subtree
 * to ProcessValvaRiaMessage, which reads the first Action text and calls one handler. Most
 * handlers look up shapes by key in the viewer's m_Sections (by section name) or m_ValvaRiaObjects
 * (by section or observation id), then select, flash, delete or reposition them; others build
 * attribute queries against layers or change zoom, layer params or the EPSG code. Process1301 and
 * Process1302 load section data through ProcessSection or ProcessNewSection, ProcessInspection and
 * ProcessSectionObservation. The getXLayer helpers must set the layer fields before any section is
 * parsed, because each new section or observation is given those layers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Drawing;
using CDLAB.Core_VX;
using TatukGIS.NDK.WinForms;
using TatukGIS.NDK;
using System.Windows.Forms;
using TatukGIS.RTL;
using System.Xml.Schema;
using System.Linq;

namespace PeldeVex
{
    /// <summary>
    /// Holds the viewer, its map control, four layer references and a manhole queue, all shared by
    /// the handlers below. One instance can process any number of messages, and m_NetworkControl is
    /// replaced on every stream parse.
    /// </summary>
    class WinCan_Xml
    {
        MAPVXGisViewer m_MAPVXGisViewer;
        /// <summary>
        /// The viewer's map control, taken once in the constructor and used for lookups, zooming
        /// and redraws.
        /// </summary>
        TatukGIS.NDK.WinForms.TGIS_ViewerWnd m_GISViewer;
        /// <summary>
        /// These four layer fields are set by the getXLayer helpers and by Process1810. Section
        /// parsing and AddManhole read them, so a null field at that point makes new sections or
        /// manholes fail.
        /// </summary>
        TGIS_LayerVector SectionLayer;
        TGIS_LayerVector SectionBaseLayer;
        TGIS_LayerVector ObservationLayer;
        public TGIS_LayerVector ManholeLayer;
        /// <summary>
        /// Filled by ProcessCoords while Process1301 reads its sections, then sorted, reduced to
        /// one entry per id and turned into manhole shapes. Process1301 clears it before reading.
        /// </summary>
        List<Manhole> Manholelist = new List<Manhole>();
        /// <summary>
        /// Null after ParseXML(string), so in that case a ResetNetworkControl message does nothing.
        /// </summary>
        NetworkControl m_NetworkControl = null;
        /// <summary>
        /// Keyed by section name (the OBJECTNO text). It holds root sections, branch sections and
        /// the empty placeholders that ProcessSectionObservation creates for branches not yet read.
        /// </summary>
        Dictionary<string, ValvaRia_Section> m_Sectionlist;
        /// <summary>
        /// Keyed by SectionId for sections and by observation id for observations. Each handler
        /// casts the entry it finds to the kind it expects, so an id of the other kind throws
        /// InvalidCastException.
        /// </summary>
        Dictionary<string, object> m_ValvaRiaObjectList;

        public WinCan_Xml(MAPVXGisViewer p_viewer)
        {
            m_MAPVXGisViewer = p_viewer;
            m_GISViewer = m_MAPVXGisViewer.m_GISViewer;
            // These fields hold the same dictionary objects as the viewer's m_Sections and
            // m_ValvaRiaObjects. Clearing or adding here changes the viewer's data, and the
            // handlers below use both names for the same dictionaries.
            m_Sectionlist = m_MAPVXGisViewer.m_Sections;
            m_ValvaRiaObjectList = m_MAPVXGisViewer.m_ValvaRiaObjects;
        }
        /// <summary>
        /// Opens the file for reading, with other readers allowed, and parses it with no
        /// NetworkControl. The stream is closed when parsing returns or throws.
        /// </summary>
        public void ParseXML(string xmlfile)
        {
            using (FileStream fs = new FileStream(xmlfile, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read))
            {
                ParseXML(fs, null);
            }
        }
        /// <summary>
        /// Comments, processing instructions and whitespace nodes are dropped, so a handler's
        /// reader.Read() after an element start usually lands on that element's text. An
        /// XmlException ends parsing quietly, and messages already handled keep their effects.
        /// Other exceptions, such as FormatException from a bad number, reach the caller.
        /// </summary>
        public void ParseXML(Stream xmlstream, NetworkControl p_networkcontrol)
        {
            m_NetworkControl = p_networkcontrol;

            var settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = true;
            settings.IgnoreWhitespace = true;

            XmlReader reader = XmlReader.Create(xmlstream, settings);

            try
            {
                // ReadSubtree confines each handler to its own Message, so a handler's
                // ReadToFollowing loop stops at the end of the message and never takes elements
                // from the next one.
                while (reader.ReadToFollowing("Message"))
                {
                    XmlReader subtreeReader = reader.ReadSubtree();
                    ProcessValvaRiaMessage(subtreeReader);

                }
            }
            catch (XmlException)
            {
            }

        }

        #region new version

        /// <summary>
        /// Dispatches on the text of the first Action element in the message. If the Action element
        /// is missing or empty, the value read matches no case and the default does nothing.
        /// Handlers continue from the position just after the Action text, and ReadToFollowing only
        /// moves forward. So every Id, SectionId or other element a handler reads must come after
        /// Action in the message.
        /// </summary>
        public void ProcessValvaRiaMessage(XmlReader reader)
        {
            reader.ReadToFollowing("Action");
            reader.Read();
            string eleName = reader.Value;

            switch (eleName)
            {
                // A full reload: Process1301 recreates the four layers and empties both
                // dictionaries before reading the sections.
                case "MessageType":
                    Process1301(reader);
                    break;
                // An incremental load: Process1302 reads one section into the existing layers and
                // dictionaries.
                case "Sections":
                    Process1302(reader);
                    break;
                case "SelectedValvaRiaPipes":
                    Process1401(reader);
                    break;
                case "FlashValvaRiaPipes":
                    Process1402(reader);
                    break;
                case "ZoomToValvaRiaPipes":
                    Process1403(reader);
                    break;
                case "ShowTransformInspectionSection":
                    Process1404(reader);
                    break;
                case "SelectedInspectionSection":
                    Process1411(reader);
                    break;
                case "FlashInspectionSection":
                    Process1412(reader);
                    break;
                case "ZoomToInspectionSection":
                    Process1413(reader);
                    break;
                case "ShowTransformInspectionPage":
                    Process1414(reader);
                    break;
                case "DeleteObservation":
                    Process1415(reader);
                    break;
                case "SelectedInspectionObservations":
                    Process1421(reader);
                    break;
                case "FlashInspectionObservations":
                    Process1422(reader);
                    break;
                case "ZoomToInspectionObservations":
                    Process1423(reader);
                    break;
                case "ShowTransformInspectionObservation":
                    Process1424(reader);
                    break;
                case "DeleteObservation2":
                    Process1425(reader);
                    break;
                case "UpdateDataObservation":
                    Process1426(reader);
                    break;
                case "AddNewObservation":
                    Process1427(reader);
                    break;
                case "SelectValvaRiaObjectsWithQuery":
                    Process1431(reader);
                    break;
                case "SelectValvaRiaObjectType":
                    Process1432(reader);
                    break;
                case "SelectedMapObjects":
                    Process1441(reader);
                    break;
                case "FlashMapObjects":
                    Process1442(reader);
                    break;
                case "ZoomToMapObjects":
                    Process1443(reader);
                    break;
                // DoEvents only lets queued window messages such as pending repaints run. Nothing
                // is redrawn explicitly here.
                case "RefreshView":
                    Application.DoEvents();
                    break;
                case "ZoomIn":
                    Process1801(reader);
                    break;
                case "ZoomOut":
                    Process1802(reader);
                    break;
                case "ZoomEast":
                    // Centring on a screen edge point pans the view by half the viewport. This
                    // case centres on the middle of the right edge, so with a width of 800 pixels
                    // the view moves 400 pixels to the right.
                    m_GISViewer.CenterViewport(m_GISViewer.ScreenToMap(new Point(m_GISViewer.Width, m_GISViewer.Height / 2)));
                    break;
                case "ZoomSouth":
                    // Middle of the bottom edge. With a height of 600 pixels, the view moves 300
                    // pixels down. ZoomWest below uses the middle of the left edge in the same
                    // way.
                    m_GISViewer.CenterViewport(m_GISViewer.ScreenToMap(new Point(m_GISViewer.Width / 2, m_GISViewer.Height)));
                    break;
                case "ZoomWest":
                    m_GISViewer.CenterViewport(m_GISViewer.ScreenToMap(new Point(0, m_GISViewer.Height / 2)));
                    break;
                case "ZoomNorth":
                    // Centres on the middle of the top edge.
                    m_GISViewer.CenterViewport(m_GISViewer.ScreenToMap(new Point(m_GISViewer.Width / 2, 0)));
                    break;
                // Only writes a line to the network control's list box, and only when ParseXML was
                // given a NetworkControl.
                case "ResetNetworkControl":
                    if (m_NetworkControl != null)
                    {
                        m_NetworkControl.AddListboxLine("ResetNetworkControl");
                    }
                    break;
                case "Zoom80Percent":
                    m_MAPVXGisViewer.SetSelectedExtent(0.8);
                    break;
                case "SetConfig":
                    Process1809(reader);
                    break;
                case "SetSettings":
                    Process1810(reader);
                    break;
                // Raises the main form and makes it topmost, then shows a modal dialog sized to
                // the form's client area that displays the server's pipe name. ShowDialog blocks
                // this thread until the dialog is closed, so later messages wait. TopMost is reset
                // only after the dialog closes.
                case "ShowPipeName":
                    m_MAPVXGisViewer.m_MainForm.BringToFront();
                    m_MAPVXGisViewer.m_MainForm.TopMost = true;
                    PipeNameForm myform = new PipeNameForm();
                    myform.Width = m_MAPVXGisViewer.m_MainForm.ClientRectangle.Width;
                    myform.Height = m_MAPVXGisViewer.m_MainForm.ClientRectangle.Height;

                    myform.label1.Text = m_MAPVXGisViewer.m_MainForm.m_Server.PipeName;
                    myform.ShowDialog(m_MAPVXGisViewer.m_MainForm);
                    m_MAPVXGisViewer.m_MainForm.TopMost = false;
                    break;
                // Action names with no case are ignored without error.
                default:
                    break;
            }

        }

        /// <summary>
        /// Selects the section shape for each Id in the message, looking the Id up in m_Sections.
        /// The legend and the viewer's SelectionLayer are switched to the layer named
        /// SelectionLayer first, even when that lookup returns null; in that case nothing is
        /// selected. Nothing is deselected beforehand, so the selection grows. Shapes already
        /// selected are skipped, so this path adds no duplicates. After all Ids the map is redrawn
        /// once, and a visible info panel shows the whole selection.
        /// </summary>
        public void Process1401(XmlReader reader)
        {
            TGIS_Shape FoundShape;

            // Get returns null when no layer has that name. The explicit cast throws
            // InvalidCastException if the layer with that name is not a vector layer.
            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");
            m_MAPVXGisViewer.m_GISLegend.GIS_Layer = SelectionLayer;
            m_MAPVXGisViewer.SelectionLayer = SelectionLayer;

            while (reader.ReadToFollowing("Id"))
            {
                reader.Read();
                string sectionstring = reader.Value;

                if (m_MAPVXGisViewer.m_Sections.Count() > 0)
                {
                    if (SelectionLayer != null)
                    {

                        // Scans every entry and yields at most one key, because dictionary keys
                        // are unique. It therefore acts as a key test using ordinal,
                        // case-sensitive string equality; for example, "S1" does not match "s1".
                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_Sections.Where((mykey) => mykey.Key == sectionstring).Select(mykey => mykey.Key);
                        foreach (string mysection in mylist)
                        {
                            FoundShape = m_MAPVXGisViewer.m_Sections[mysection].m_SectionShape;
                            // A shape that is no longer attached to a layer is skipped.
                            if (FoundShape.Layer != null)
                            {
                                if (!FoundShape.IsSelected)
                                {
                                    FoundShape.IsSelected = true;
                                    m_MAPVXGisViewer.m_Selection.Add(FoundShape);
                                }
                            }
                        }
                    }
                }
            }

            // One redraw after all Ids, rather than one per shape.
            m_GISViewer.Update();
            if (m_MAPVXGisViewer.m_InfoControl.Visible)
            {
                m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
            }
        }

        /// <summary>
        /// Flashes each section named by an Id without changing the selection, the legend or the
        /// viewer's SelectionLayer. The SelectionLayer lookup only gates the work: if no layer has
        /// that name, nothing flashes. Shapes flash one after another in message order, and no
        /// redraw follows.
        /// </summary>
        public void Process1402(XmlReader reader)
        {
            TGIS_Shape FoundShape;

            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");

            while (reader.ReadToFollowing("Id"))
            {
                reader.Read();
                string sectionstring = reader.Value;

                if (m_MAPVXGisViewer.m_Sections.Count() > 0)
                {
                    if (SelectionLayer != null)
                    {

                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_Sections.Where((mykey) => mykey.Key == sectionstring).Select(mykey => mykey.Key);
                        foreach (string mysection in mylist)
                        {
                            FoundShape = m_MAPVXGisViewer.m_Sections[mysection].m_SectionShape;
                            if (FoundShape.Layer != null)
                            {
                                FoundShape.Flash();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as Process1401, but each newly selected shape is also flashed with
        /// Flash(1, 100) before it is added. Shapes that are already selected are neither flashed
        /// nor added again. The visible extent is not changed here.
        /// </summary>
        public void Process1403(XmlReader reader)
        {
            TGIS_Shape FoundShape;

            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");
            m_MAPVXGisViewer.m_GISLegend.GIS_Layer = SelectionLayer;
            m_MAPVXGisViewer.SelectionLayer = SelectionLayer;

            while (reader.ReadToFollowing("Id"))
            {
                reader.Read();
                string sectionstring = reader.Value;

                if (m_MAPVXGisViewer.m_Sections.Count() > 0)
                {
                    if (SelectionLayer != null)
                    {

                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_Sections.Where((mykey) => mykey.Key == sectionstring).Select(mykey => mykey.Key);
                        foreach (string mysection in mylist)
                        {
                            FoundShape = m_MAPVXGisViewer.m_Sections[mysection].m_SectionShape;
                            if (FoundShape.Layer != null)
                            {
                                if (!FoundShape.IsSelected)
                                {
                                    FoundShape.IsSelected = true;
                                    FoundShape.Flash(1, 100);
                                    m_MAPVXGisViewer.m_Selection.Add(FoundShape);
                                }
                            }
                        }
                    }
                }
            }
            m_GISViewer.Update();
            if (m_MAPVXGisViewer.m_InfoControl.Visible)
            {
                m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
            }
        }

        /// <summary>
        /// Sets ValvariaPosition to the point at the given distance along the section named by Id.
        /// Only the first Id and the Position after it are read.
        /// </summary>
        public void Process1404(XmlReader reader)
        {
            double sectionlength;

            TGIS_Point zoompoint = new TGIS_Point();

            // With no sections loaded, the message is ignored and nothing more is read from it.
            if (m_MAPVXGisViewer.m_Sections.Count() == 0)
            {
                return;
            }

            TGIS_Shape FoundShape;
            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");

            // The section is looked up by name in m_Sections, not by SectionId. Position must come
            // after Id, because the reader only moves forward.
            if (reader.ReadToFollowing("Id"))
            {
                reader.Read();
                string sectionstring = reader.Value;

                if (reader.ReadToFollowing("Position"))
                {
                    reader.Read();
                    string positionstring = reader.Value;
                    // Parsing uses the current culture; under a culture with a comma decimal
                    // separator, "12,5" gives 12.5. Non-numeric text throws FormatException, which
                    // reaches the caller of ParseXML.
                    sectionlength = Convert.ToDouble(positionstring);


                    if (SelectionLayer != null)
                    {

                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_Sections.Where((mykey) => mykey.Key == sectionstring).Select(mykey => mykey.Key);
                        foreach (string mysection in mylist)
                        {
                            FoundShape = m_MAPVXGisViewer.m_Sections[mysection].m_SectionShape;
                            if (FoundShape.Layer != null)
                            {
                                // A position of zero or less leaves ValvariaPosition unchanged.
                                // The section shape must be an arc, or the cast throws.
                                if (sectionlength > 0)
                                {
                                    zoompoint = ((TGIS_ShapeArc)FoundShape).GetPointOnLine(sectionlength, 0);
                                    m_MAPVXGisViewer.WincanPosition = zoompoint;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as Process1401, but the keys are SectionId values and the lookup uses
        /// m_ValvaRiaObjects. The entry found is cast to ValvaRia_Section, so each SectionId must
        /// belong to a section.
        /// </summary>
        public void Process1411(XmlReader reader)
        {
            TGIS_Shape FoundShape;

            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");
            m_MAPVXGisViewer.m_GISLegend.GIS_Layer = SelectionLayer;
            m_MAPVXGisViewer.SelectionLayer = SelectionLayer;

            while (reader.ReadToFollowing("SectionId"))
            {
                reader.Read();
                string sectionstring = reader.Value;

                if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() > 0)
                {
                    if (SelectionLayer != null)
                    {

                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_ValvaRiaObjects.Where((mykey) => mykey.Key == sectionstring).Select(mykey => mykey.Key);
                        foreach (string mysection in mylist)
                        {
                            // The object's m_SectionShape is assumed non-null. Its Layer is tested
                            // next, not the shape itself.
                            FoundShape = ((ValvaRia_Section)m_MAPVXGisViewer.m_ValvaRiaObjects[mysection]).m_SectionShape;
                            if (FoundShape.Layer != null)
                            {
                                if (!FoundShape.IsSelected)
                                {
                                    FoundShape.IsSelected = true;
                                    m_MAPVXGisViewer.m_Selection.Add(FoundShape);
                                }
                            }
                        }
                    }
                }
            }

            m_GISViewer.Update();
            if (m_MAPVXGisViewer.m_InfoControl.Visible)
            {
                m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
            }

        }

        /// <summary>
        /// Flashes the sections named by SectionId, looked up in m_ValvaRiaObjects. Selection,
        /// legend and SelectionLayer are left as they are, and a missing SelectionLayer means
        /// nothing flashes.
        /// </summary>
        public void Process1412(XmlReader reader)
        {
            TGIS_Shape FoundShape;

            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");

            while (reader.ReadToFollowing("SectionId"))
            {
                reader.Read();
                string sectionstring = reader.Value;

                if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() > 0)
                {
                    if (SelectionLayer != null)
                    {

                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_ValvaRiaObjects.Where((mykey) => mykey.Key == sectionstring).Select(mykey => mykey.Key);
                        foreach (string mysection in mylist)
                        {
                            FoundShape = ((ValvaRia_Section)m_MAPVXGisViewer.m_ValvaRiaObjects[mysection]).m_SectionShape;
                            if (FoundShape.Layer != null)
                            {
                                FoundShape.Flash();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects and flashes each newly selected section named by SectionId, as Process1403 does
        /// for names. Already selected shapes are left alone, and the extent is not changed.
        /// </summary>
        public void Process1413(XmlReader reader)
        {
            TGIS_Shape FoundShape;

            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");
            m_MAPVXGisViewer.m_GISLegend.GIS_Layer = SelectionLayer;
            m_MAPVXGisViewer.SelectionLayer = SelectionLayer;

            while (reader.ReadToFollowing("SectionId"))
            {
                reader.Read();
                string sectionstring = reader.Value;

                if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() > 0)
                {
                    if (SelectionLayer != null)
                    {

                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_ValvaRiaObjects.Where((mykey) => mykey.Key == sectionstring).Select(mykey => mykey.Key);
                        foreach (string mysection in mylist)
                        {
                            FoundShape = ((ValvaRia_Section)m_MAPVXGisViewer.m_ValvaRiaObjects[mysection]).m_SectionShape;
                            if (FoundShape.Layer != null)
                            {
                                if (!FoundShape.IsSelected)
                                {
                                    FoundShape.IsSelected = true;
                                    FoundShape.Flash(1, 100);
                                    m_MAPVXGisViewer.m_Selection.Add(FoundShape);
                                }
                            }
                        }
                    }
                }
            }
            m_GISViewer.Update();
            if (m_MAPVXGisViewer.m_InfoControl.Visible)
            {
                m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
            }
        }

        /// <summary>
        /// Moves the viewer's WincanPosition to the point Position units along the section with the
        /// given SectionId, looked up in m_ValvaRiaObjects. Position must be above zero and below
        /// the shape's Length(). For a shape with Length() 40, Position 12.5 is used, while 0, -3
        /// or 40 leave WincanPosition unchanged. The early exit tests m_Sections, although the
        /// lookup uses m_ValvaRiaObjects. The shape must be an arc for the cast to succeed.
        /// </summary>
        public void Process1414(XmlReader reader)
        {
            double sectionlength;

            TGIS_Point zoompoint = new TGIS_Point();

            if (m_MAPVXGisViewer.m_Sections.Count() == 0)
            {
                return;
            }

            TGIS_Shape FoundShape;
            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");

            // Only the first SectionId is used, and Position must follow it.
            if (reader.ReadToFollowing("SectionId"))
            {
                reader.Read();
                string sectionstring = reader.Value;

                if (reader.ReadToFollowing("Position"))
                {
                    reader.Read();
                    string positionstring = reader.Value;
                    sectionlength = Convert.ToDouble(positionstring);


                    if (SelectionLayer != null)
                    {

                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_ValvaRiaObjects.Where((mykey) => mykey.Key == sectionstring).Select(mykey => mykey.Key);
                        foreach (string mysection in mylist)
                        {
                            FoundShape = ((ValvaRia_Section)m_MAPVXGisViewer.m_ValvaRiaObjects[mysection]).m_SectionShape;
                            if (FoundShape.Layer != null)
                            {
                                if ((sectionlength > 0) && (FoundShape.Length() > sectionlength))
                                {
                                    zoompoint = ((TGIS_ShapeArc)FoundShape).GetPointOnLine(sectionlength, 0);
                                    m_MAPVXGisViewer.WincanPosition = zoompoint;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes one section, named by SectionId, from the map and from both dictionaries.
        /// Nothing happens when no layer is named SelectionLayer or the id is unknown. The id must
        /// belong to a section, or the cast throws.
        /// </summary>
        public void Process1415(XmlReader reader)
        {
            if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() == 0)
            {
                return;
            }

            string sectionstring;
            TGIS_Point zoompoint = new TGIS_Point();
            TGIS_Shape myshape;
            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");

            if (reader.ReadToFollowing("SectionId"))
            {
                reader.Read();
                sectionstring = reader.Value;

                if (SelectionLayer != null)
                {
                    object myobject;
                    if (m_MAPVXGisViewer.m_ValvaRiaObjects.TryGetValue(sectionstring, out myobject))
                    {
                        myshape = ((ValvaRia_Section)myobject).m_SectionShape;
                        // Deletes the section's own shape, its base shape when it has one, and
                        // every observation shape, then drops the section and its observations
                        // from both maps.
                        myshape.Delete();

                        if (((ValvaRia_Section)myobject).m_SectionShapeBase != null)
                        {
                            myshape = ((ValvaRia_Section)myobject).m_SectionShapeBase;
                            myshape.Delete();
                        }
                        foreach (object myobservation in ((ValvaRia_Section)myobject).m_SectionInspection.m_observations.Values)
                        {
                            myshape = ((ValvaRia_Observation)myobservation).m_ObservationShape;
                            myshape.Delete();
                            string myobservationid = ((ValvaRia_Observation)myobservation).m_ObservationId;
                            object mymapped;
                            // An observation id is removed only when it still maps to this very
                            // observation object. So an id that another object now uses keeps that
                            // object's entry, and an observation with a null id is skipped.
                            if (myobservationid != null && m_MAPVXGisViewer.m_ValvaRiaObjects.TryGetValue(myobservationid, out mymapped) && mymapped == myobservation)
                            {
                                m_MAPVXGisViewer.m_ValvaRiaObjects.Remove(myobservationid);
                            }
                        }

                        // m_Sections is keyed by section name and m_ValvaRiaObjects by SectionId,
                        // so each removal uses its own key.
                        m_Sectionlist.Remove(((ValvaRia_Section)myobject).m_SectionName);
                        m_MAPVXGisViewer.m_ValvaRiaObjects.Remove(sectionstring);
                        m_GISViewer.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Selects observation shapes for each ObservationId in the message, with the legend and
        /// SelectionLayer switched to the layer named SelectionLayerInspection. As in Process1401,
        /// earlier selections stay, already selected shapes are skipped, and the info panel is
        /// refreshed once at the end. Each id must belong to an observation, or the cast throws.
        /// </summary>
        public void Process1421(XmlReader reader)
        {
            TGIS_Shape FoundShape;

            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayerInspection");
            m_MAPVXGisViewer.m_GISLegend.GIS_Layer = SelectionLayer;
            m_MAPVXGisViewer.SelectionLayer = SelectionLayer;

            while (reader.ReadToFollowing("ObservationId"))
            {
                reader.Read();
                string observationstring = reader.Value;

                if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() > 0)
                {
                    if (SelectionLayer != null)
                    {

                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_ValvaRiaObjects.Where((mykey) => mykey.Key == observationstring).Select(mykey => mykey.Key);
                        foreach (string myobservation in mylist)
                        {
                            FoundShape = ((ValvaRia_Observation)m_MAPVXGisViewer.m_ValvaRiaObjects[myobservation]).m_ObservationShape;
                            if (FoundShape.Layer != null)
                            {
                                if (!FoundShape.IsSelected)
                                {
                                    FoundShape.IsSelected = true;
                                    m_MAPVXGisViewer.m_Selection.Add(FoundShape);
                                }
                            }
                        }
                    }
                }
            }

            m_GISViewer.Update();
            if (m_MAPVXGisViewer.m_InfoControl.Visible)
            {
                m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
            }

        }

        /// <summary>
        /// Flashes each observation named by ObservationId without touching the selection. If no
        /// layer is named SelectionLayerInspection, nothing flashes.
        /// </summary>
        public void Process1422(XmlReader reader)
        {
            TGIS_Shape FoundShape;

            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayerInspection");

            while (reader.ReadToFollowing("ObservationId"))
            {
                reader.Read();
                string observationstring = reader.Value;

                if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() > 0)
                {
                    if (SelectionLayer != null)
                    {

                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_ValvaRiaObjects.Where((mykey) => mykey.Key == observationstring).Select(mykey => mykey.Key);
                        foreach (string myobservation in mylist)
                        {
                            FoundShape = ((ValvaRia_Observation)m_MAPVXGisViewer.m_ValvaRiaObjects[myobservation]).m_ObservationShape;
                            if (FoundShape.Layer != null)
                            {
                                FoundShape.Flash();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the observations named by ObservationId and flashes each one that is newly
        /// selected. Already selected ones are neither flashed nor added again, and the extent is
        /// not changed.
        /// </summary>
        public void Process1423(XmlReader reader)
        {
            TGIS_Shape FoundShape;

            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayerInspection");
            m_MAPVXGisViewer.m_GISLegend.GIS_Layer = SelectionLayer;
            m_MAPVXGisViewer.SelectionLayer = SelectionLayer;

            while (reader.ReadToFollowing("ObservationId"))
            {
                reader.Read();
                string observationstring = reader.Value;

                if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() > 0)
                {
                    if (SelectionLayer != null)
                    {

                        IEnumerable<string> mylist = m_MAPVXGisViewer.m_ValvaRiaObjects.Where((mykey) => mykey.Key == observationstring).Select(mykey => mykey.Key);
                        foreach (string myobservation in mylist)
                        {
                            FoundShape = ((ValvaRia_Observation)m_MAPVXGisViewer.m_ValvaRiaObjects[myobservation]).m_ObservationShape;
                            if (FoundShape.Layer != null)
                            {
                                if (!FoundShape.IsSelected)
                                {
                                    FoundShape.IsSelected = true;
                                    FoundShape.Flash(1, 100);
                                    m_MAPVXGisViewer.m_Selection.Add(FoundShape);
                                }
                            }
                        }
                    }
                }
            }
            m_GISViewer.Update();
            if (m_MAPVXGisViewer.m_InfoControl.Visible)
            {
                m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
            }
        }

        /// <summary>
        /// Sets ValvariaPosition to the location of one observation.
        /// </summary>
        public void Process1424(XmlReader reader)
        {
            TGIS_Point zoompoint = new TGIS_Point();
            TGIS_Shape myshape;

            // With nothing loaded, the message is ignored.
            if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() == 0)
            {
                return;
            }

            // This handler gates on the layer named SelectionLayer, while the other observation
            // handlers use SelectionLayerInspection.
            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");

            if (reader.ReadToFollowing("ObservationId"))
            {
                reader.Read();
                string observationstring = reader.Value;

                if (SelectionLayer != null)
                {

                    IEnumerable<string> mylist = m_MAPVXGisViewer.m_ValvaRiaObjects.Where((mykey) => mykey.Key == observationstring).Select(mykey => mykey.Key);
                    foreach (string myobservation in mylist)
                    {
                        myshape = ((ValvaRia_Observation)m_MAPVXGisViewer.m_ValvaRiaObjects[myobservation]).m_ObservationShape;
                        if (myshape.Layer != null)
                        {
                            // Observation shapes are points, and their first point becomes
                            // ValvariaPosition.
                            zoompoint = ((TGIS_ShapePoint)myshape).GetFirstPoint();
                            m_MAPVXGisViewer.WincanPosition = zoompoint;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes one observation named by ObservationId. Its shape is deleted, it is removed from
        /// its section's m_observations and from m_ValvaRiaObjects, and RenderShape then runs on
        /// the section that getRootsection returns before the map is redrawn. If the id is unknown,
        /// or no layer is named SelectionLayerInspection, nothing changes.
        /// </summary>
        public void Process1425(XmlReader reader)
        {
            if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() == 0)
            {
                return;
            }

            string observationstring;
            TGIS_Point zoompoint = new TGIS_Point();
            TGIS_Shape myshape;
            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayerInspection");

            if (reader.ReadToFollowing("ObservationId"))
            {
                reader.Read();
                observationstring = reader.Value;

                if (SelectionLayer != null)
                {
                    object myobject;
                    if (m_MAPVXGisViewer.m_ValvaRiaObjects.TryGetValue(observationstring, out myobject))
                    {
                        myshape = ((ValvaRia_Observation)myobject).m_ObservationShape;
                        myshape.Delete();

                        ValvaRia_Section section = ((ValvaRia_Observation)myobject).m_section;
                        // Both removals use the message id. That is the key under which
                        // Process1427 and ProcessSectionObservation store an observation in both
                        // collections.
                        section.m_SectionInspection.m_observations.Remove(observationstring);
                        m_MAPVXGisViewer.m_ValvaRiaObjects.Remove(observationstring);
                        section.getRootsection().RenderShape();
                        m_GISViewer.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the attributes of one observation from the elements that follow ObservationId
        /// in the message. Clear() runs first, and then each element name and its text are added.
        /// If a Station element is present, m_ObservationDistance is read again from it; otherwise
        /// the previous distance stays. Unlike Process1427, m_observationType is not recomputed
        /// from Code_Type here. The section tree is then rendered again from its root.
        /// </summary>
        public void Process1426(XmlReader reader)
        {

            if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() == 0)
            {
                return;
            }

            string observationstring,myvariable, myvalue;
            TGIS_Point zoompoint = new TGIS_Point();
            TGIS_Shape myshape;
            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayerInspection");

            if (reader.ReadToFollowing("ObservationId"))
            {
                reader.Read();
                observationstring = reader.Value;

                if (SelectionLayer != null)
                {
                    object myobject;
                    if (m_MAPVXGisViewer.m_ValvaRiaObjects.TryGetValue(observationstring, out myobject))
                    {
                        ((ValvaRia_Observation)myobject).Clear();

                        // Each element node after ObservationId becomes one pair: its name and the
                        // Value of the node that follows it, which is the element's text when it
                        // has any. Non-element nodes, including the text just read, are skipped.
                        while (reader.Read()) // Items
                        {
                            XmlNodeType nType = reader.NodeType;

                            if (nType != XmlNodeType.Element)
                                continue;

                            myvariable = reader.Name;

                            reader.Read();
                            myvalue = reader.Value;
                            ((ValvaRia_Observation)myobject).Add(myvariable, myvalue);

                        }
                        if (((ValvaRia_Observation)myobject).ContainsKey("Station"))
                        {
                            ((ValvaRia_Observation)myobject).m_ObservationDistance = Convert.ToDouble(((ValvaRia_Observation)myobject)["Station"]);
                        }
                        ((ValvaRia_Observation)myobject).m_section.getRootsection().RenderShape();
                        m_GISViewer.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new observation under the section whose SectionId comes before ObservationId
        /// in the message. A missing SectionId, or one not found in m_ValvaRiaObjects, drops the
        /// message. The observation is built on the SelectionLayerInspection layer, whereas parsed
        /// observations use ObservationLayer. Every element after ObservationId becomes an
        /// attribute. Station and Code_Type also set the distance and the type flags.
        /// </summary>
        public void Process1427(XmlReader reader)
        {

            if (m_MAPVXGisViewer.m_ValvaRiaObjects.Count() == 0)
            {
                return;
            }

            string observationstring = "", myvariable, myvalue, sectionstring;
            object currentsection;
            TGIS_Point zoompoint = new TGIS_Point();
            TGIS_Shape myshape;
            TGIS_LayerVector SelectionLayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayerInspection");

            if (reader.ReadToFollowing("SectionId"))
            {
                reader.Read();
                sectionstring = reader.Value;

                // Nothing is needed on success; the out value is what this step is for.
                if (m_MAPVXGisViewer.m_ValvaRiaObjects.TryGetValue(sectionstring, out currentsection))
                {
                }
                else
                {
                    return;
                }
            }
            else
            {
                return;
            }

            if (reader.ReadToFollowing("ObservationId"))
            {
                reader.Read();
                observationstring = reader.Value;

                if (SelectionLayer != null)
                {
                    ValvaRia_Observation currentobservation = new ValvaRia_Observation(SelectionLayer);
                    currentobservation.m_ObservationId = observationstring;
                    // The cast requires SectionId to name a section, not an observation.
                    currentobservation.m_section = (ValvaRia_Section)currentsection;

                        while (reader.Read()) // Items
                        {
                            XmlNodeType nType = reader.NodeType;

                            if (nType != XmlNodeType.Element)
                                continue;

                            myvariable = reader.Name;

                            reader.Read();
                            myvalue = reader.Value;
                            currentobservation.Add(myvariable, myvalue);

                        }
                        if (currentobservation.ContainsKey("Station"))
                        {
                            currentobservation.m_ObservationDistance = Convert.ToDouble(currentobservation["Station"]);
                        }
                        if (currentobservation.ContainsKey("Code_Type"))
                        {
                            int myint;
                            try
                            {
                                // Text that is not an int, such as "abc" or an empty value, falls
                                // back to 0 through the catch.
                                myint = Convert.ToInt32(currentobservation["Code_Type"]);
                            }
                            catch
                            {
                                myint = 0;
                            }
                            // The integer is cast straight to CodeTypeFlag, so each set bit is
                            // read as a flag whether or not the enum names it.
                            currentobservation.m_observationType = ((CodeTypeFlag)myint);
                        }

                        ((ValvaRia_Section)currentsection).m_SectionInspection.m_observations.Add(observationstring, currentobservation);
                        m_MAPVXGisViewer.m_ValvaRiaObjects.Add(observationstring, currentobservation);
                        currentobservation.m_section.getRootsection().RenderShape();
                        m_GISViewer.Update();
                }
            }
        }

        /// <summary>
        /// Selects the first shape whose fields match every element value in the message. The layer
        /// named SelectionLayer is tried first, using element names as field names directly. If it
        /// is missing or finds nothing, each vector layer whose mapping type is sections is tried,
        /// after the element names are translated through that layer's WinCan_Mapping. Only the
        /// SelectionLayer path deselects first; a hit on a mapped layer is added to the existing
        /// selection. The first hit ends the method.
        /// </summary>
        public void Process1431(XmlReader reader)
        {
            string myvalue = "";
            string myname = "";
            string location_id = "";
            string section_id = "";
            WinCan_Mapping property_mapping = null;
            TGIS_Shape TestShape = null;
            TGIS_LayerVector mylayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");

            
            Dictionary<string, string> myvalues = new Dictionary<string, string>();
            Dictionary<string, string> retranslatedvalues = new Dictionary<string, string>();

            // Every element after Action becomes a name/value term. A repeated element name throws
            // ArgumentException from Dictionary.Add.
            while (reader.Read()) // Items
            {
                XmlNodeType nType = reader.NodeType;

                if (nType != XmlNodeType.Element)
                    continue;

                myname = reader.Name;

                reader.Read();
                myvalue = reader.Value;
                myvalues.Add(myname, myvalue);
            }
            // A message that holds only Action yields no terms and selects nothing.
            if (myvalues.Count == 0)
            {
                return;
            }
            string myquery;
            int m;

            if (mylayer != null)
            {
                myquery = "";

                m = 0;
                // Builds a filter such as "LocationId"='A''B' and "UpNode"=12. String fields are
                // quoted, with embedded apostrophes doubled. Values for other field types are
                // inserted as given, and names with no matching field are skipped.
                foreach (KeyValuePair<string, string> kvp in myvalues)
                {
                    string mykey = kvp.Key;
                    string myvalue2 = kvp.Value;

                    int f = mylayer.FindField(mykey);

                    if (f != -1)
                    {
                        if (mylayer.FieldInfo(f).FieldType == TGIS_FieldType.String)
                        {
                            myquery = myquery + '"' + mykey + '"' + "='" + myvalue2.Replace("'", "''") + '\'';
                        }
                        else
                        {
                            myquery = myquery + '"' + mykey + '"' + "=" + myvalue2;
                        }
                        // " and " is added unless this is the last dictionary entry, and skipped
                        // entries count toward that test. With terms X (field found) and Y (no
                        // field), X gets a trailing " and " that the next step removes.
                        if (m != (myvalues.Count - 1))
                        {
                            myquery += " and ";
                        }
                    }
                   

                    m += 1;
                }
                // Drops a trailing " and " of 5 characters that remains when the last terms had no
                // matching field.
                if (myquery.EndsWith(" and "))
                {
                    myquery = myquery.Substring(0, myquery.Length - 5);
                }
                // The search covers the viewer's Extent and returns the first matching shape or
                // null.
                TestShape = mylayer.FindFirst(m_GISViewer.Extent, myquery);
                if (TestShape != null)
                {
                    m_MAPVXGisViewer.SelectionLayer = mylayer;
                    m_MAPVXGisViewer.m_GISLegend.GIS_Layer = mylayer;
                    m_MAPVXGisViewer.m_Selection.DeselectAll();
                    // The object returned by MakeEditable, not the shape that was found, is the
                    // one marked selected and stored in m_Selection.
                    TestShape = TestShape.MakeEditable();
                    TestShape.IsSelected = true;
                    m_MAPVXGisViewer.m_Selection.Add(TestShape);

                    m_MAPVXGisViewer.Update();
                    if (m_MAPVXGisViewer.m_InfoControl.Visible)
                    {
                        m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
                    }
                    return;
                }
            }

                
            // Layers are tried in viewer order, and the first match wins. Any non-null UserObject
            // on a vector layer is cast to WinCan_ObjectList, so any other UserObject type throws
            // here.
            foreach (TGIS_LayerAbstract myuserlayer in m_GISViewer.Items)
            {
                if (myuserlayer is TGIS_LayerVector)
                {
                    if (myuserlayer.UserObject != null)
                    {
                        property_mapping = ((WinCan_ObjectList)myuserlayer.UserObject).GetMapping();
                        if (property_mapping != null)
                        {
                            if (property_mapping.m_WinCanMappingType == WinCanMappingType.sections)
                            {
                                // retranslatedvalues is reused for each layer. Clearing it keeps
                                // one layer's translated names out of the next layer's query. Two
                                // message names that map to the same field make Add throw.
                                retranslatedvalues.Clear();
                                foreach (KeyValuePair<string, string> kvp in myvalues)
                                {
                                    string mykey = kvp.Key;
                                    string myvalue2 = kvp.Value;

                                    if (property_mapping.ContainsKey(mykey))
                                    {
                                        retranslatedvalues.Add(property_mapping[mykey], myvalue2);
                                    }
                                }
                                    myquery = "";

                                    m = 0;
                                    foreach (KeyValuePair<string, string> kvp in retranslatedvalues)
                                    {
                                        string mykey = kvp.Key;
                                        string myvalue2 = kvp.Value;

                                        int f = ((TGIS_LayerVector)myuserlayer).FindField(mykey);

                                        if (f != -1)
                                        {
                                            if (((TGIS_LayerVector)myuserlayer).FieldInfo(f).FieldType == TGIS_FieldType.String)
                                            {
                                                myquery = myquery + '"' + mykey + '"' + "='" + myvalue2.Replace("'", "''") + '\'';
                                            }
                                            else
                                            {
                                                myquery = myquery + '"' + mykey + '"' + "=" + myvalue2;
                                            }
                                            if (m != (retranslatedvalues.Count - 1))
                                            {
                                                myquery += " and ";
                                            }
                                        }
                                      

                                        m += 1;
                                    }
                                    if (myquery.EndsWith(" and "))
                                    {
                                        myquery = myquery.Substring(0, myquery.Length - 5);
                                    }
                                    TestShape = ((TGIS_LayerVector)myuserlayer).FindFirst(m_GISViewer.Extent, myquery);
                                    if (TestShape != null)
                                    {
                                        m_MAPVXGisViewer.SelectionLayer = (TGIS_LayerVector)myuserlayer;
                                        m_MAPVXGisViewer.m_GISLegend.GIS_Layer = (TGIS_LayerAbstract)myuserlayer;

                                        TestShape = TestShape.MakeEditable();
                                        TestShape.IsSelected = true;
                                        m_MAPVXGisViewer.m_Selection.Add(TestShape);

                                        m_MAPVXGisViewer.Update();
                                        if (m_MAPVXGisViewer.m_InfoControl.Visible)
                                        {
                                            m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
                                        }
                                        return;
                                    }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first shape whose LocationId equals the first Id in the message. The layer
        /// named SelectionLayer is searched first, using the field LocationId. Then each
        /// sections-mapped layer is searched, using the field name its mapping gives for
        /// LocationId; a mapped name that is empty is skipped. Only the SelectionLayer path
        /// deselects first.
        /// </summary>
        public void Process1431_old(XmlReader reader)
        {
            string location_id = "";
            string mydim = "";
            WinCan_Mapping property_mapping = null;
            TGIS_Shape TestShape = null;
            TGIS_LayerVector mylayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayer");

            
            if (reader.ReadToFollowing("Id"))
            {

                reader.Read();

                location_id = reader.Value;

                if (mylayer != null)
                {
                    mydim = "LocationId";

                    // Builds LocationId='value' with apostrophes doubled; an Id of O'Neil gives
                    // LocationId='O''Neil'.
                    TestShape = mylayer.FindFirst(m_GISViewer.Extent, mydim + '=' + "'" + location_id.Replace("'", "''") + "'");
                    if (TestShape != null)
                    {
                        m_MAPVXGisViewer.SelectionLayer = mylayer;
                        m_MAPVXGisViewer.m_GISLegend.GIS_Layer = (TGIS_LayerAbstract)mylayer;
                        m_MAPVXGisViewer.m_Selection.DeselectAll();
                        TestShape = TestShape.MakeEditable();
                        TestShape.IsSelected = true;
                        m_MAPVXGisViewer.m_Selection.Add(TestShape);

                        m_MAPVXGisViewer.Update();
                        if (m_MAPVXGisViewer.m_InfoControl.Visible)
                        {
                            m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
                        }
                        return;
                    }
                }

                foreach (TGIS_LayerAbstract mylayer2 in m_GISViewer.Items)
                {
                    if (mylayer2 is TGIS_LayerVector)
                    {
                        if (mylayer2.UserObject != null)
                        {
                            property_mapping = ((WinCan_ObjectList)mylayer2.UserObject).GetMapping();
                            if (property_mapping != null)
                            {
                                if (property_mapping.m_WinCanMappingType == WinCanMappingType.sections)
                                {
                                    if (property_mapping.ContainsKey("LocationId"))
                                    {
                                        mydim = property_mapping["LocationId"];
                                        if (mydim != "")
                                        {
                                            TestShape = ((TGIS_LayerVector)mylayer2).FindFirst(m_GISViewer.Extent, mydim + '=' + "'" + location_id.Replace("'", "''") + "'");
                                            if (TestShape != null)
                                            {
                                                m_MAPVXGisViewer.SelectionLayer = (TGIS_LayerVector)mylayer2;
                                                m_MAPVXGisViewer.m_GISLegend.GIS_Layer = (TGIS_LayerAbstract)mylayer2;

                                                TestShape = TestShape.MakeEditable();
                                                TestShape.IsSelected = true;
                                                m_MAPVXGisViewer.m_Selection.Add(TestShape);

                                                m_MAPVXGisViewer.Update();
                                                if (m_MAPVXGisViewer.m_InfoControl.Visible)
                                                {
                                                    m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
                                                }
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the first shape whose TransformId matches the Id text. The layer named
        /// SelectionLayerTransform is tried first, then each manholes-mapped layer using the field
        /// name its mapping gives for TransformId. Each search covers that layer's own Extent.
        /// Neither path clears the existing selection.
        /// </summary>
        public void Process1432(XmlReader reader)
        {
            string location_id = "";
            string mydim = "";
            WinCan_Mapping property_mapping = null;
            TGIS_Shape TestShape = null;
            TGIS_LayerVector mylayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayerTransform");


            if (reader.ReadToFollowing("Id"))
            {

                reader.Read();

                location_id = reader.Value;

                if (mylayer != null)
                {
                    mydim = "TransformId";

                    // Here the Id is inserted unquoted, so 17 gives TransformId=17. Mapped layers
                    // below use a quoted value instead, as in Field='17'.
                    TestShape = mylayer.FindFirst(mylayer.Extent, mydim + "=" + location_id);
                    if (TestShape != null)
                    {
                        m_MAPVXGisViewer.SelectionLayer = mylayer;
                        m_MAPVXGisViewer.m_GISLegend.GIS_Layer = (TGIS_LayerAbstract)mylayer;
                        TestShape = TestShape.MakeEditable();
                        TestShape.IsSelected = true;
                        m_MAPVXGisViewer.m_Selection.Add(TestShape);

                        m_MAPVXGisViewer.Update();
                        if (m_MAPVXGisViewer.m_InfoControl.Visible)
                        {
                            m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
                        }
                        return;
                    }
                }

                foreach (TGIS_LayerAbstract mylayer2 in m_GISViewer.Items)
                {
                    if (mylayer2 is TGIS_LayerVector)
                    {
                        if (mylayer2.UserObject != null)
                        {
                            property_mapping = ((WinCan_ObjectList)mylayer2.UserObject).GetMapping();
                            if (property_mapping != null)
                            {
                                if (property_mapping.m_WinCanMappingType == WinCanMappingType.manholes)
                                {
                                    if (property_mapping.ContainsKey("TransformId"))
                                    {
                                        mydim = property_mapping["TransformId"];
                                        if (mydim != "")
                                        {
                                            TestShape = ((TGIS_LayerVector)mylayer2).FindFirst(mylayer2.Extent, mydim + '=' + "'" + location_id.Replace("'", "''") + "'");
                                            if (TestShape != null)
                                            {
                                                m_MAPVXGisViewer.SelectionLayer = (TGIS_LayerVector)mylayer2;
                                                m_MAPVXGisViewer.m_GISLegend.GIS_Layer = (TGIS_LayerAbstract)mylayer2;

                                                TestShape = TestShape.MakeEditable();
                                                TestShape.IsSelected = true;
                                                m_MAPVXGisViewer.m_Selection.Add(TestShape);

                                                m_MAPVXGisViewer.Update();
                                                if (m_MAPVXGisViewer.m_InfoControl.Visible)
                                                {
                                                    m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
                                                }
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each MapProObjectId, selects every shape on the SelectionLayerTransform layer whose
        /// SECTION_MA_UNIQUE_ID equals the id, searching the layer's full Extent. The id is
        /// inserted unquoted, so 42 gives SECTION_MA_UNIQUE_ID = 42. The legend and SelectionLayer
        /// are switched even when the layer is missing, and the selection only grows.
        /// </summary>
        public void Process1441(XmlReader reader)
        {
            string myvalue;
            TGIS_Shape myshape;
            TGIS_LayerVector mylayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayerTransform");
            m_MAPVXGisViewer.m_GISLegend.GIS_Layer = mylayer;
            m_MAPVXGisViewer.SelectionLayer = mylayer;
            
            while (reader.ReadToFollowing("MapProObjectId"))
            {
                reader.Read();
                myvalue = reader.Value;

                if (mylayer != null)
                {
                    TGIS_LayerVectorEnumerator myenum = mylayer.Loop(mylayer.Extent, "SECTION_MA_UNIQUE_ID = " + myvalue).GetEnumerator();
                   while (myenum.MoveNext())
                    {
                        myshape = myenum.GetCurrent();
                        // IsSelected is tested on the enumerated shape. The object that
                        // MakeEditable returns is the one selected and stored.
                        if (!myshape.IsSelected)
                        {
                            myshape = myshape.MakeEditable();
                            myshape.IsSelected = true;
                            m_MAPVXGisViewer.m_Selection.Add(myshape);
                        }
                    }
                }
            }
            m_MAPVXGisViewer.m_GISViewer.Update();
            if (m_MAPVXGisViewer.m_InfoControl.Visible)
            {
                m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
            }
        }

        /// <summary>
        /// Flashes every shape matching each MapProObjectId without selecting anything. The legend
        /// and SelectionLayer still switch to SelectionLayerTransform, and the map and info panel
        /// are refreshed afterwards.
        /// </summary>
        public void Process1442(XmlReader reader)
        {
            string myvalue;
            TGIS_Shape myshape;
            TGIS_LayerVector mylayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayerTransform");
            m_MAPVXGisViewer.m_GISLegend.GIS_Layer = mylayer;
            m_MAPVXGisViewer.SelectionLayer = mylayer;

            while (reader.ReadToFollowing("MapProObjectId"))
            {
                reader.Read();
                myvalue = reader.Value;

                if (mylayer != null)
                {
                    TGIS_LayerVectorEnumerator myenum = mylayer.Loop(mylayer.Extent, "SECTION_MA_UNIQUE_ID = " + myvalue).GetEnumerator();
                    while (myenum.MoveNext())
                    {
                        myshape = myenum.GetCurrent();
                        myshape.Flash();
                    }
                }
            }
            m_MAPVXGisViewer.m_GISViewer.Update();
            if (m_MAPVXGisViewer.m_InfoControl.Visible)
            {
                m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
            }
        }

        /// <summary>
        /// Flashes every matching shape and also selects those not yet selected. This combines
        /// Process1442 and Process1441 in one pass.
        /// </summary>
        public void Process1443(XmlReader reader)
        {
            string myvalue;
            TGIS_Shape myshape;
            TGIS_LayerVector mylayer = (TGIS_LayerVector)m_MAPVXGisViewer.m_GISViewer.Get("SelectionLayerTransform");
            m_MAPVXGisViewer.m_GISLegend.GIS_Layer = mylayer;
            m_MAPVXGisViewer.SelectionLayer = mylayer;

            while (reader.ReadToFollowing("MapProObjectId"))
            {
                reader.Read();
                myvalue = reader.Value;

                if (mylayer != null)
                {
                    TGIS_LayerVectorEnumerator myenum = mylayer.Loop(mylayer.Extent, "SECTION_MA_UNIQUE_ID = " + myvalue).GetEnumerator();
                    while (myenum.MoveNext())
                    {
                        myshape = myenum.GetCurrent();
                        myshape.Flash();

                        if (!myshape.IsSelected)
                        {
                            myshape = myshape.MakeEditable();
                            myshape.IsSelected = true;
                            m_MAPVXGisViewer.m_Selection.Add(myshape);
                        }
                    }
                }
            }
            m_MAPVXGisViewer.m_GISViewer.Update();
            if (m_MAPVXGisViewer.m_InfoControl.Visible)
            {
                m_MAPVXGisViewer.m_InfoControl.showdata(m_MAPVXGisViewer.m_Selection);
            }
        }

        /// <summary>
        /// Zooms by 1.25 about the viewport centre, which uses integer division; a width of 801
        /// gives x = 400. Process1802 uses 0.8, which is 1/1.25.
        /// </summary>
        public void Process1801(XmlReader reader)
        {
            m_GISViewer.ZoomBy(1.25, m_GISViewer.Width / 2, m_GISViewer.Height / 2, 1);
        }
        public void Process1802(XmlReader reader)
        {
            m_GISViewer.ZoomBy(0.8, m_GISViewer.Width / 2, m_GISViewer.Height / 2, 1);
        }
        /// <summary>
        /// Passes the text of every UserMessage element after LayerName, one string each in message
        /// order, to ParamsList.LoadFromStrings on the vector layer with that name, then updates
        /// the viewer. If the layer is missing, nothing is changed and the UserMessage values are
        /// not read. Each value is also echoed to the console.
        /// </summary>
        public void Process1809(XmlReader reader)
        {
            string myvalue, mylayername;
            TGIS_LayerVector mylayer;
            TGIS_Strings parlist = new TGIS_Strings();
            if (reader.ReadToFollowing("LayerName"))
            {
                reader.Read();
                mylayername = reader.Value;
                mylayer = (TGIS_LayerVector)m_GISViewer.Get(mylayername);
                if (mylayer == null)
                {
                    return;
                }

                while (reader.ReadToFollowing("UserMessage"))
                {
                    reader.Read();
                    myvalue = reader.Value;
                    parlist.Add(myvalue);
                    Console.WriteLine(myvalue);
                }
                mylayer.ParamsList.LoadFromStrings(parlist);
                m_MAPVXGisViewer.Update();
            }
        }
        /// <summary>
        /// Stores the EPSG text in the viewer settings, replacing any earlier value, and applies
        /// the code to each of the four named layers that exists. The getXLayer helpers read this
        /// setting whenever they create a layer, so later reloads keep the code. A non-integer
        /// value throws FormatException before the settings change.
        /// </summary>
        public void Process1810(XmlReader reader)
        {
            string myvalue;
            int myepsg = 0;
            if (reader.ReadToFollowing("EPSG"))
            {
                reader.Read();
                myvalue = reader.Value;
                myepsg = Convert.ToInt32(myvalue);
                if(m_MAPVXGisViewer.m_Settings.ContainsKey("EPSG"))
                {
                    m_MAPVXGisViewer.m_Settings["EPSG"] = myvalue;
                }
                else
                {
                    m_MAPVXGisViewer.m_Settings.Add("EPSG", myvalue);
                }
                // The layer fields are reassigned from these lookups, so a layer that does not
                // exist leaves its field null.
                SectionBaseLayer = (TGIS_LayerVector)m_GISViewer.Get(m_MAPVXGisViewer.SectionBaseLayer_name);
                if (SectionBaseLayer != null)
                {
                    SectionBaseLayer.SetCSByEPSG(myepsg);
                }
                SectionLayer = (TGIS_LayerVector)m_GISViewer.Get(m_MAPVXGisViewer.SectionLayer_name);
                if (SectionLayer != null)
                {
                    SectionLayer.SetCSByEPSG(myepsg);
                }
                ObservationLayer = (TGIS_LayerVector)m_GISViewer.Get(m_MAPVXGisViewer.ObservationLayer_name);
                if (ObservationLayer != null)
                {
                    ObservationLayer.SetCSByEPSG(myepsg);
                }
                ManholeLayer = (TGIS_LayerVector)m_GISViewer.Get(m_MAPVXGisViewer.ManholeLayer_name);
                if (ManholeLayer != null)
                {
                    ManholeLayer.SetCSByEPSG(myepsg);
                }
            }
        }

        
        #endregion

        #region old version
        /// <summary>
        /// Rebuilds everything from one message. The draw control's lists are cleared, the four
        /// layers are recreated empty, and m_Sections, m_ValvaRiaObjects and Manholelist are
        /// emptied. Each Section element goes to ProcessSection under its SectionId attribute. Then
        /// one manhole shape is made per distinct node id, root sections are rendered, and the view
        /// is fitted to the section base layer. The layers must be recreated before parsing,
        /// because each ValvaRia_Section receives the current layer fields.
        /// </summary>
        public void Process1301(XmlReader reader)
        {
            string mysection = "";
            m_MAPVXGisViewer.m_MainForm.winCanDrawControl1.clearlists();
            getSectionLayer(true);
            getObservationLayer(true);
            getManholeLayer(true);
            getSectionBaseLayer(true);
            m_Sectionlist.Clear();
            m_ValvaRiaObjectList.Clear();
            Manholelist.Clear();

            // Lock is paired with Unlock in the finally block, so an exception while parsing still
            // unlocks the viewer.
            m_GISViewer.Lock();
            try
            {

            while (reader.ReadToFollowing("Section"))
            {
                // When a Section has no SectionId attribute, mysection keeps the id of the
                // previous section, or the empty string for the first one.
                if (reader.MoveToAttribute("SectionId"))
                {
                    if (reader.ReadAttributeValue())
                    {
                        mysection = reader.Value;
                    }
                }
                // ReadSubtree must be called on an element, so the reader moves back from the
                // attribute to the Section element first.
                reader.MoveToElement();
                XmlReader subtreeReader = reader.ReadSubtree();
                ProcessSection(subtreeReader, mysection);
            }
            // Sorting by id puts equal ids next to each other, and the backward pass then keeps
            // the first of each run. For example, ids B, A, B sort to A, B, B and end as A, B.
            // List.Sort is not stable, so when one id has different coordinates, the point kept
            // does not follow document order.
            Manholelist.Sort(delegate(Manhole s1, Manhole s2) { return s1.id.CompareTo(s2.id); });

            for (int i = Manholelist.Count - 1; i >= 1; i--)
            {
                if (Manholelist[i].id == Manholelist[i - 1].id)
                {
                    Manholelist.RemoveAt(i);
                }
            }
            // Each manhole becomes an XYZM point added to ManholeLayer. The shape returned by
            // AddShape is the one whose fields are set.
            foreach (Manhole mymanhole in Manholelist)
            {
                TGIS_Shape mymanholeshape;
                mymanholeshape = null;
                mymanholeshape = new TGIS_ShapePoint(TGIS_DimensionType.XYZM);
                mymanholeshape.AddPart();
                mymanholeshape.AddPoint3D(mymanhole.point3D);
                mymanholeshape = ManholeLayer.AddShape(mymanholeshape);
                mymanholeshape.SetField("MA_UNIQUE_ID", mymanhole.id);
                mymanholeshape.SetField("PR_TYPE", 32);
            }

            // Only root sections are rendered here. Sections that ProcessSectionObservation marked
            // as branches are not rendered directly.
            foreach (ValvaRia_Section mysection_item in m_Sectionlist.Values)
            {
                if (mysection_item.m_isrootsection)
                {
                    mysection_item.RenderShape();
                }
            }

            SectionLayer.RecalcExtent();
            }
            finally
            {
                m_GISViewer.Unlock();
            }
            // Fits the view to the section base layer's extent, converted from that layer's
            // coordinate system into the viewer's.
            m_GISViewer.VisibleExtent = m_GISViewer.CS.ExtentFromCS(SectionBaseLayer.CS, SectionBaseLayer.Extent);
            m_MAPVXGisViewer.m_MainForm.SetSnappingLayers();
            m_GISViewer.Update();
        }

        /// <summary>
        /// Adds one section to the existing layers, creating any layer that is missing, and keeps
        /// both dictionaries. Only the first Section element in the message is read. Its manholes
        /// are created at once by ProcessCoordsNEW instead of being queued. Afterwards RenderShape
        /// runs on whatever getRootsection returns for the section with that SectionId.
        /// </summary>
        public void Process1302(XmlReader reader)
        {
            string mysection = "";
            ValvaRia_Section mycurrentsection = null;
            getSectionLayer((false));
            getObservationLayer((false));
            getManholeLayer((false));
            getSectionBaseLayer((false));
            m_GISViewer.Lock();

            if (reader.ReadToFollowing("Section"))
            {
                if (reader.MoveToAttribute("SectionId"))
                {
                    if (reader.ReadAttributeValue())
                    {
                        mysection = reader.Value;
                    }
                }
                reader.MoveToElement();
                XmlReader subtreeReader = reader.ReadSubtree();
                ProcessNewSection(subtreeReader, mysection);
            }

            // If the message had no Section, mysection is still empty and the lookup uses the
            // empty string.
            if (m_ValvaRiaObjectList.ContainsKey(mysection))
            {
                mycurrentsection = (ValvaRia_Section)m_ValvaRiaObjectList[mysection];
            }

            if (mycurrentsection != null)
            {
                if (mycurrentsection.getRootsection() != null)
                {
                    mycurrentsection.getRootsection().RenderShape();
                }
            }
            SectionLayer.RecalcExtent();
            m_GISViewer.Unlock();
            m_GISViewer.Update();
        }

        /// <summary>
        /// Finds or creates the section named by the first OBJECTNO text, then fills it from the
        /// rest of the Section subtree. Elements before OBJECTNO are not stored. An existing
        /// section with entries (Count() greater than 0) is left as it is. An existing empty one,
        /// such as a branch placeholder added by ProcessSectionObservation, is filled in.
        /// Coordinates go to ProcessCoordsNEW, Inspection to ProcessInspection, and any other
        /// element is stored as a name/value pair.
        /// </summary>
        public void ProcessNewSection(XmlReader reader, string currentsectionid)
        {
            ArrayList mypile = new ArrayList();
            string myelement;
            string myvalue;


            ValvaRia_Section mysection = null;
            reader.ReadToFollowing("OBJECTNO");
            reader.Read();
            myvalue = reader.Value;

            if (m_Sectionlist.ContainsKey(myvalue))
            {
                mysection = m_Sectionlist[myvalue];
                if (mysection.Count() > 0)
                {
                    return;
                }
            }

            if (mysection == null)
            {
                mysection = new ValvaRia_Section(SectionBaseLayer, SectionLayer, ManholeLayer, this.m_MAPVXGisViewer);
                mysection.m_SectionName = myvalue;
                m_Sectionlist.Add(mysection.m_SectionName, mysection);
            }
            // The SectionId is set and registered only when no object already holds that key.
            // Otherwise the section is not reachable by id, and m_SectionId keeps whatever it had.
            if (!m_ValvaRiaObjectList.ContainsKey(currentsectionid))
            {
                mysection.m_SectionId = currentsectionid;
                m_ValvaRiaObjectList.Add(mysection.m_SectionId, mysection);
            }

            while (reader.Read()) // Items
            {
                XmlNodeType nType = reader.NodeType;

                if (nType != XmlNodeType.Element)
                    continue;

                myelement = reader.Name;

                switch (myelement)
                {
                    case "COORDS3D":
                        ProcessCoordsNEW(reader.ReadSubtree(), mysection);
                        break;
                    case "Inspection":
                        ProcessInspection(reader.ReadSubtree(), mysection, currentsectionid);
                        break;
                    default:
                        reader.Read();
                        myvalue = reader.Value;
                        mysection.Add(myelement, myvalue);
                        break;
                }
            }
        }

        /// <summary>
        /// Works like ProcessNewSection, except that coordinates go to ProcessCoords. ProcessCoords
        /// only queues manholes in Manholelist, and Process1301 turns them into shapes after every
        /// section has been read.
        /// </summary>
        public void ProcessSection(XmlReader reader, string currentsectionid)
        {
            ArrayList mypile = new ArrayList();
            string myelement;
            string myvalue;


            ValvaRia_Section mysection = null;
            reader.ReadToFollowing("OBJECTNO");
            reader.Read();
            myvalue = reader.Value;
            if (m_Sectionlist.ContainsKey(myvalue))
            {
                mysection = m_Sectionlist[myvalue];
                if (mysection.Count() > 0)
                {
                    return;
                }
            }

            if (mysection == null)
            {
                mysection = new ValvaRia_Section(SectionBaseLayer, SectionLayer, ManholeLayer, this.m_MAPVXGisViewer);
                mysection.m_SectionName = myvalue;
                m_Sectionlist.Add(mysection.m_SectionName, mysection);
            }
            if (!m_ValvaRiaObjectList.ContainsKey(currentsectionid))
            {
                mysection.m_SectionId = currentsectionid;
                m_ValvaRiaObjectList.Add(mysection.m_SectionId, mysection);
            }

            while (reader.Read()) // Items
            {
                XmlNodeType nType = reader.NodeType;

                if (nType != XmlNodeType.Element)
                    continue;

                myelement = reader.Name;

                switch (myelement)
                {
                    case "COORDS3D":
                        ProcessCoords(reader.ReadSubtree(), mysection);
                        break;
                    case "Inspection":
                        ProcessInspection(reader.ReadSubtree(), mysection, currentsectionid);
                        break;
                    // MODELLVARIANTE is stored the same way as the default case.
                    case "MODELLVARIANTE":
                        reader.Read();
                        myvalue = reader.Value;
                        mysection.Add(myelement, myvalue);
                        break;
                    default:
                        reader.Read();
                        myvalue = reader.Value;
                        mysection.Add(myelement, myvalue);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds a MODELLVARIANTE entry of the form TRANSFORM;ID;POINTSHAPE; so ID 7 and POINTSHAPE
        /// P give "TRANSFORM;7;P;". A missing ID defaults to "0" and a missing POINTSHAPE to an
        /// empty string. An empty element adds nothing, and POINTSHAPE must come after ID.
        /// </summary>
        public void ProcessTransform(XmlReader reader, ValvaRia_Section currentsection, string currentsectionid)
        {
            if (!reader.IsEmptyElement)
            {
                string IDval = "0";
                string myPointshape = "";

                if (reader.ReadToFollowing("ID"))
                {
                    reader.Read();
                    IDval = reader.Value;
                }

                if (reader.ReadToFollowing("POINTSHAPE"))
                {
                    reader.Read();
                    myPointshape = reader.Value;
                }

                currentsection.Add("MODELLVARIANTE", "TRANSFORM;" + IDval + ";" + myPointshape + ";");
            }
        }

        /// <summary>
        /// For each COORD3D, its own text is the node id and the next X, Y and Z texts are its
        /// coordinates, parsed with the current culture. The node is added to the section, and a
        /// manhole shape is created for it unless one with that id already exists.
        /// </summary>
        public void ProcessCoordsNEW(XmlReader reader, ValvaRia_Section currentsection)
        {
            while (reader.ReadToFollowing("COORD3D"))
            {
                reader.Read();
                string point_id = reader.Value;
                reader.ReadToFollowing("X");
                reader.Read();
                double X = Convert.ToDouble(reader.Value);
                reader.ReadToFollowing("Y");
                reader.Read();
                double Y = Convert.ToDouble(reader.Value);
                reader.ReadToFollowing("Z");
                reader.Read();
                double Z = Convert.ToDouble(reader.Value);
                currentsection.m_SectionNodes.Add(point_id, new TatukGIS.NDK.TGIS_Point3D(X, Y, Z));
                AddManhole(point_id, new TatukGIS.NDK.TGIS_Point3D(X, Y, Z));
            }
        }


        /// <summary>
        /// Reads the same COORD3D layout as ProcessCoordsNEW, but queues each node in Manholelist
        /// instead of creating a shape. This lets Process1301 create a node shared by several
        /// sections only once.
        /// </summary>
        public void ProcessCoords(XmlReader reader, ValvaRia_Section currentsection)
        {
            while (reader.ReadToFollowing("COORD3D"))
            {
                reader.Read();
                string point_id = reader.Value;
                reader.ReadToFollowing("X");
                reader.Read();
                double X = Convert.ToDouble(reader.Value);
                reader.ReadToFollowing("Y");
                reader.Read();
                double Y = Convert.ToDouble(reader.Value);
                reader.ReadToFollowing("Z");
                reader.Read();
                double Z = Convert.ToDouble(reader.Value);
                currentsection.m_SectionNodes.Add(point_id, new TatukGIS.NDK.TGIS_Point3D(X, Y, Z));
                // Every field of the local struct is assigned before it is added, as C# requires
                // for an unassigned struct local. The list stores a copy.
                Manhole mymanhole;
                mymanhole.id = point_id;
                mymanhole.point3D = new TatukGIS.NDK.TGIS_Point3D(X, Y, Z);
                Manholelist.Add(mymanhole);
            }
        }

        /// <summary>
        /// Creates a manhole shape only when no shape with this id exists, so a node shared by
        /// sections appears once. The id goes into the query quoted.
        /// </summary>
        private void AddManhole(string p_manhole_id, TatukGIS.NDK.TGIS_Point3D p_manhole_location)
        {
            TatukGIS.NDK.TGIS_Shape TestShape = null;
            // An id of N'1 gives MA_UNIQUE_ID = 'N''1'.
            TestShape = ManholeLayer.FindFirst(ManholeLayer.Extent, "MA_UNIQUE_ID = '" + p_manhole_id.Replace("'", "''") + "'");
            if (TestShape == null)
            {
                TestShape = ManholeLayer.CreateShape(TGIS_ShapeType.Point);
                TestShape.AddPart();
                TestShape.AddPoint3D(p_manhole_location);
                TestShape.SetField("MA_UNIQUE_ID", p_manhole_id);
                TestShape.SetField("PR_TYPE", 32);
            }
        }

        /// <summary>
        /// Walks one Inspection subtree. Each OBSERVATION2 element goes to
        /// ProcessSectionObservation, with its ID attribute as the observation id. Every other
        /// element's text is written under its name both to the section's inspection and to the
        /// section itself. The indexer assignment replaces an earlier value of the same name.
        /// </summary>
        public void ProcessInspection(XmlReader reader, ValvaRia_Section currentsection, string currentsectionid)
        {
            string myelement;
            string myvalue;
            string mygroupid = "";

            while (reader.Read()) // Insp
            {
                XmlNodeType nType = reader.NodeType;

                if (nType != XmlNodeType.Element)
                    continue;

                myelement = reader.Name;

                switch (myelement)
                {
                    // The first element the subtree reader returns is the Inspection element
                    // itself, and it is skipped.
                    case "Inspection":
                        break;
                    case "OBSERVATION2":
                        {
                            // GetAttribute returns null when ID is absent.
                            // ProcessSectionObservation then does not put the observation in
                            // m_ValvaRiaObjects.
                            mygroupid = reader.GetAttribute("ID");
                            XmlReader Mysubreader4 = reader.ReadSubtree();
                            ProcessSectionObservation(Mysubreader4, currentsection, currentsectionid, mygroupid);
                            break;
                        }
                    default:
                        reader.Read();
                        myvalue = reader.Value;
                        currentsection.m_SectionInspection[myelement] = myvalue;
                        currentsection[myelement] = myvalue;
                        break;
                }
            }
        }

        /// <summary>
        /// Joins the first X, Y and Z texts with semicolons into one COORDS3D value; X 1.5, Y 2 and
        /// Z 0.3 give "1.5;2;0.3". The numbers stay as text and are not parsed.
        /// </summary>
        public void ProcessObservationCoords(XmlReader reader, ValvaRia_Observation currentobservation)
        {
            reader.ReadToFollowing("X");
            reader.Read();
            string myvalue = reader.Value;
            reader.ReadToFollowing("Y");
            reader.Read();
            myvalue = myvalue + ";" + reader.Value;
            reader.ReadToFollowing("Z");
            reader.Read();
            myvalue = myvalue + ";" + reader.Value;
            currentobservation.Add("COORDS3D", myvalue);
        }

        /// <summary>
        /// Builds an observation on ObservationLayer from one OBSERVATION2 subtree and registers it
        /// in the section's m_observations before filling it. It is also put in m_ValvaRiaObjects
        /// when the id is non-null and not already a key. Each element becomes a name/value pair.
        /// Code_Type also sets m_observationType, and Station sets m_ObservationDistance.
        /// Afterwards, connection and intruding-pipe observations are linked to their branch
        /// sections.
        /// </summary>
        public void ProcessSectionObservation(XmlReader reader, ValvaRia_Section currentsection, string currentsectionid, string currentobservationid)
        {
            string myelement;
            string myvalue;
            long code_type;

            ValvaRia_Observation currentobservation = new ValvaRia_Observation(ObservationLayer);
            currentobservation.m_ObservationId = currentobservationid;
            currentsection.m_SectionInspection.m_observations.Add(currentobservationid, currentobservation);
            currentobservation.m_section = currentsection;

            if (currentobservationid != null)
            {
                if (!m_ValvaRiaObjectList.ContainsKey(currentobservationid))
                {
                    m_ValvaRiaObjectList.Add(currentobservationid, currentobservation);
                }
            }

            // On the first pass the new subtree reader has not been read yet, so its NodeType is
            // None. In a do-while, continue jumps to the reader.Read() condition, so every node is
            // still visited.
            do
            {
                XmlNodeType nType = reader.NodeType;

                if (nType != XmlNodeType.Element)
                    continue;

                myelement = reader.Name;

                switch (myelement)
                {
                    // Skips the OBSERVATION2 root element of the subtree.
                    case "OBSERVATION2":
                        break;
                    case "COORDS3D":
                        XmlReader mysubreader = reader.ReadSubtree();
                        ProcessObservationCoords(mysubreader, currentobservation);
                        break;
                    case "Code_Type":
                        reader.Read();
                        myvalue = reader.Value;
                        currentobservation.Add(myelement, myvalue);
                        // A blank or all-whitespace Code_Type becomes 0, and non-integer text also
                        // gives 0 through the catch. The observation keeps the raw, untrimmed
                        // text.
                        myvalue = myvalue.Trim();
                        if (myvalue == "")
                        {
                            myvalue = "0";
                        }
                        try
                        {
                            code_type = Convert.ToInt32(myvalue);
                        }
                        catch
                        {
                            code_type = 0;
                        }
                        currentobservation.m_observationType = ((CodeTypeFlag)code_type);
                        break;
                    case "Station":
                        reader.Read();
                        myvalue = reader.Value;
                        currentobservation.Add(myelement, myvalue);
                        // Station is parsed with the current culture; non-numeric text throws
                        // FormatException and ends the parse.
                        currentobservation.m_ObservationDistance = Convert.ToDouble(myvalue);
                        break;
                    default:
                        reader.Read();
                        myvalue = reader.Value;
                        currentobservation.Add(myelement, myvalue);
                        break;
                }
            } while (reader.Read());

            // Connection and intruding-pipe observations may name a branch section in
            // Local_section_ID. The text is replaced by the section object itself, or by null when
            // it is empty, so anything reading that key later gets a ValvaRia_Section, not a name.
            if (currentobservation.m_observationType.HasFlag(CodeTypeFlag.ConnectionType) || currentobservation.m_observationType.HasFlag(CodeTypeFlag.IntrudingPipeType))
            {
                //Poke out branches
                if (currentobservation.ContainsKey("Local_section_ID"))
                {
                    myvalue = currentobservation["Local_section_ID"].ToString();
                    if (myvalue == "")
                    {
                        currentobservation["Local_section_ID"] = null;
                    }
                    else
                    {
                        // An already parsed branch section is reused and marked as a branch of
                        // this section. Otherwise an empty placeholder is registered under the
                        // branch name. A later Section with that OBJECTNO finds the placeholder in
                        // m_Sections and fills it if its Count() is 0.
                        if (m_Sectionlist.ContainsKey(myvalue))
                        {
                            currentobservation["Local_section_ID"] = m_Sectionlist[myvalue];
                            m_Sectionlist[myvalue].m_isrootsection = false;
                            m_Sectionlist[myvalue].m_ParentSection = currentsection;
                        }
                        else
                        {
                            ValvaRia_Section mylocalsection = new ValvaRia_Section(SectionBaseLayer, SectionLayer, ManholeLayer, this.m_MAPVXGisViewer);
                            mylocalsection.m_SectionName = myvalue;
                            mylocalsection.m_isrootsection = false;
                            mylocalsection.m_ParentSection = currentsection;
                            currentobservation["Local_section_ID"] = mylocalsection;
                            m_Sectionlist.Add(mylocalsection.m_SectionName, mylocalsection);
                        }
                    }
                }
            }
        }

        #endregion

        #region Tatukmanagement

        /// <summary>
        /// Returns the vector layer registered under SectionLayer_name, or builds a new one. With
        /// clearexisting true, an existing layer is deleted from the viewer and replaced by an
        /// empty one. With false, an existing layer is returned as it is. New layers take their
        /// coordinate system from the stored EPSG setting, or 0 when none is stored, and get a
        /// fixed field set and black lines.
        /// </summary>
        private TGIS_LayerVector getSectionLayer(Boolean clearexisting)
        {

            SectionLayer = (TGIS_LayerVector)m_GISViewer.Get(m_MAPVXGisViewer.SectionLayer_name);
            if (SectionLayer != null)
            {
                if (clearexisting)
                {
                    m_GISViewer.Delete(m_MAPVXGisViewer.SectionLayer_name);
                }
                else
                {
                    return SectionLayer;
                }
            }

            SectionLayer = new TGIS_LayerVector();
            SectionLayer.Name = m_MAPVXGisViewer.SectionLayer_name;
            SectionLayer.Caption = "Sections";
            int epsg = 0;
            if (m_MAPVXGisViewer.m_Settings.ContainsKey("EPSG"))
            {
                epsg = Convert.ToInt32(m_MAPVXGisViewer.m_Settings["EPSG"]);
            }
            SectionLayer.SetCSByEPSG(epsg);
            
            SectionLayer.AddField("UniqueId", TGIS_FieldType.String, 32, 0);
            SectionLayer.AddField("SeName", TGIS_FieldType.String, 256, 0);
            SectionLayer.AddField("LocationId", TGIS_FieldType.String, 32, 0);
            SectionLayer.AddField("UpNode", TGIS_FieldType.Number, 16, 0);
            SectionLayer.AddField("UpNoteType", TGIS_FieldType.String, 16, 0);
            SectionLayer.AddField("UpNodeLoc", TGIS_FieldType.String, 256, 0);
            SectionLayer.AddField("Material", TGIS_FieldType.String, 8, 0);
            SectionLayer.AddField("WidthDepth", TGIS_FieldType.Number, 16, 0);
            SectionLayer.AddField("Width", TGIS_FieldType.Number, 16, 3);
            SectionLayer.AddField("Depth", TGIS_FieldType.Number, 16, 3);
            SectionLayer.AddField("UpHoehe", TGIS_FieldType.Number, 16, 3);
            SectionLayer.AddField("DnNode", TGIS_FieldType.String, 8, 0);
            SectionLayer.AddField("DnNodeType", TGIS_FieldType.String, 16, 0);
            SectionLayer.AddField("DnNodeLoc", TGIS_FieldType.String, 16, 0);
            SectionLayer.AddField("UserField1", TGIS_FieldType.String, 8, 0);
            SectionLayer.AddField("UserField2", TGIS_FieldType.String, 8, 0);
            SectionLayer.AddField("UserField3", TGIS_FieldType.Number, 16, 0);
            SectionLayer.AddField("UserField4", TGIS_FieldType.Number, 16, 3);
            SectionLayer.AddField("OIDate", TGIS_FieldType.Boolean, 0, 0);
            SectionLayer.AddField("Length", TGIS_FieldType.Number, 16, 3);
            TGIS_ParamsSectionVector mypara = new TGIS_ParamsSectionVector();
            mypara.Line.Color = Color.Black;
            SectionLayer.Params.Assign(mypara);
            m_GISViewer.Add(SectionLayer);

            return SectionLayer;
        }

        /// <summary>
        /// Same find-or-recreate rule as getSectionLayer, for observations. New layers get their
        /// fields and a dark green circle marker, and are added to the viewer after the layers
        /// created before them.
        /// </summary>
        private TGIS_LayerVector getObservationLayer(Boolean clearexisting)
        {
            ObservationLayer = (TGIS_LayerVector)m_GISViewer.Get(m_MAPVXGisViewer.ObservationLayer_name);
            if (ObservationLayer != null)
            {
                if (clearexisting)
                {
                    m_GISViewer.Delete(m_MAPVXGisViewer.ObservationLayer_name);
                }
                else
                {
                    return ObservationLayer;
                }
            }
            ObservationLayer = new TGIS_LayerVector();
            ObservationLayer.Name = m_MAPVXGisViewer.ObservationLayer_name;
            ObservationLayer.Caption = "Observation";
            int epsg = 0;
            if (m_MAPVXGisViewer.m_Settings.ContainsKey("EPSG"))
            {
                epsg = Convert.ToInt32(m_MAPVXGisViewer.m_Settings["EPSG"]);
            }
            ObservationLayer.SetCSByEPSG(epsg);
            ObservationLayer.AddField("UniqueId", TGIS_FieldType.String, 32, 0);
            ObservationLayer.AddField("UniMPId", TGIS_FieldType.String, 32, 0);
            // On this layer MA_UNIQUE_ID is a number field, while the manhole layer stores it as a
            // string.
            ObservationLayer.AddField("MA_UNIQUE_ID", TGIS_FieldType.Number, 32, 0);
            ObservationLayer.AddField("WsTplXKat", TGIS_FieldType.String, 64, 0);
            ObservationLayer.AddField("WsTplClsKz", TGIS_FieldType.String, 256, 0);
            ObservationLayer.AddField("Station", TGIS_FieldType.Number, 16, 4);
            ObservationLayer.AddField("X", TGIS_FieldType.Number, 16, 4);
            ObservationLayer.AddField("Y", TGIS_FieldType.Number, 16, 4);
            ObservationLayer.AddField("Z", TGIS_FieldType.Number, 16, 4);
            ObservationLayer.AddField("XKoordinate", TGIS_FieldType.Number, 16, 4);
            ObservationLayer.AddField("YKoordinate", TGIS_FieldType.Number, 16, 4);
            ObservationLayer.AddField("GPSHeight", TGIS_FieldType.Number, 16, 4);
            ObservationLayer.AddField("WsTplUtg08", TGIS_FieldType.String, 256, 0);
            TGIS_ParamsSectionVector mypara = new TGIS_ParamsSectionVector();
            mypara.Marker.Style = TGIS_MarkerStyle.Circle;
            mypara.Marker.Size = -6;
            mypara.Marker.Color = Color.DarkGreen;
            mypara.Marker.SmartSize = 0;
            ObservationLayer.Params.Assign(mypara);
            m_GISViewer.Add(ObservationLayer);

            return ObservationLayer;
        }

        /// <summary>
        /// Same find-or-recreate rule, for manholes. MA_UNIQUE_ID is a string field, which is why
        /// AddManhole compares it with a quoted value.
        /// </summary>
        private TGIS_LayerVector getManholeLayer(Boolean clearexisting)
        {
            ManholeLayer = (TGIS_LayerVector)m_GISViewer.Get(m_MAPVXGisViewer.ManholeLayer_name);
            if (ManholeLayer != null)
            {
                if (clearexisting)
                {
                    m_GISViewer.Delete(m_MAPVXGisViewer.ManholeLayer_name);
                }
                else
                {
                    return ManholeLayer;
                }
            }
            ManholeLayer = new TGIS_LayerVector();
            ManholeLayer.Name = m_MAPVXGisViewer.ManholeLayer_name;
            ManholeLayer.Caption = "Manholes";
            int epsg = 0;
            if (m_MAPVXGisViewer.m_Settings.ContainsKey("EPSG"))
            {
                epsg = Convert.ToInt32(m_MAPVXGisViewer.m_Settings["EPSG"]);
            }
            ManholeLayer.SetCSByEPSG(epsg);
            ManholeLayer.AddField("MA_UNIQUE_ID", TGIS_FieldType.String, 32, 0);
            ManholeLayer.AddField("PR_TYPE", TGIS_FieldType.Number, 32, 0);
            TGIS_ParamsSectionVector mypara = new TGIS_ParamsSectionVector();
            mypara.Marker.Style = TGIS_MarkerStyle.Circle;
            mypara.Marker.Size = -10;
            mypara.Marker.Color = Color.DodgerBlue;
            ManholeLayer.Params.Assign(mypara);
            m_GISViewer.Add(ManholeLayer);

            return ManholeLayer;
        }

        /// <summary>
        /// Same find-or-recreate rule, for the layer Process1301 uses to fit the view after a
        /// reload.
        /// </summary>
        private TGIS_LayerVector getSectionBaseLayer(Boolean clearexisting)
        {
            SectionBaseLayer = (TGIS_LayerVector)m_GISViewer.Get(m_MAPVXGisViewer.SectionBaseLayer_name);
            if (SectionBaseLayer != null)
            {
                if (clearexisting)
                {
                    m_GISViewer.Delete(m_MAPVXGisViewer.SectionBaseLayer_name);
                }
                else
                {
                    return SectionBaseLayer;
                }
            }
            SectionBaseLayer = new TGIS_LayerVector();
            SectionBaseLayer.Name = m_MAPVXGisViewer.SectionBaseLayer_name;
            SectionBaseLayer.Caption = "Section Startvectors";
            int epsg = 0;
            if (m_MAPVXGisViewer.m_Settings.ContainsKey("EPSG"))
            {
                epsg = Convert.ToInt32(m_MAPVXGisViewer.m_Settings["EPSG"]);
            }
            SectionBaseLayer.SetCSByEPSG(epsg);
            SectionBaseLayer.AddField("UniqueId", TGIS_FieldType.String, 32, 0);
            SectionBaseLayer.AddField("LocationId", TGIS_FieldType.String, 32, 0);
            SectionBaseLayer.AddField("UpNode", TGIS_FieldType.String, 32, 0);
            SectionBaseLayer.AddField("LittleAxis", TGIS_FieldType.String, 32, 0);
            TGIS_ParamsSectionVector mypara = new TGIS_ParamsSectionVector();
            mypara.Line.Color = Color.Black;
            SectionBaseLayer.Params.Assign(mypara);
            m_GISViewer.Add(SectionBaseLayer);

            return SectionBaseLayer;
        }

        #endregion

        /// <summary>
        /// Node queued by ProcessCoords for Process1301: the node id and its 3D location. As a
        /// value type, each list entry is an independent copy.
        /// </summary>
        private struct Manhole
        {
            public string id;
            public TatukGIS.NDK.TGIS_Point3D point3D;
        }

    }
}
