/*
 * Imports a user-chosen ISYBAU sewer XML file into three new vector layers in EPSG 25832: pipes as
 * 3D arcs, manholes as 3D points, and observation points. The two public methods differ only in
 * the XML element that marks a pipe's geometry. One forward pass with XmlTextReader drives a small
 * state machine. Element starts record which value the next text node holds, text nodes fill the
 * current point and attributes, and end elements finish the current shape. Each pipe vertex also
 * becomes an observation point carrying the most recent point attribute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using TatukGIS.NDK;
using TatukGIS.RTL;

namespace PeldeVex.Classes
{
    class WinCan_Isybau
    {
        private readonly WinCan_Layer m_WinCan_Layer;

        public WinCan_Isybau(WinCan_Layer wincan_layer)
        {
            m_WinCan_Layer = wincan_layer;
        }

        public void AddIsybau2013Layer()
        {
            AddIsybauLayer("Kanten");
        }

        public void AddIsybau2006Layer()
        {
            AddIsybauLayer("Polygone");

        }

        /// <summary>
        /// elementName is the element whose start opens a new pipe arc and whose end adds that arc
        /// to the pipe layer.
        /// </summary>
        private void AddIsybauLayer(string elementName)
        {

            OpenFileDialog myDialog = new OpenFileDialog();

            // Cancelling returns before any layer is created.
            if (myDialog.ShowDialog() == DialogResult.Cancel)
                return;

            //Vector Object Name & Caption
            TGIS_LayerVector LayerVectorMh = new TGIS_LayerVector();
            LayerVectorMh.Name = "ISYBAU_LAYER_MH";
            LayerVectorMh.Caption = "Isybau_manholes";
            //Set new Destination Corrdinate System EPSG 25832 
            LayerVectorMh.SetCSByEPSG(25832);

            //Clear all Vector Table fields
            LayerVectorMh.Fields.Clear();
            //Add any number of fields
            LayerVectorMh.AddField("OBJECTID", TGIS_FieldType.String, 32, 0);


            //Vector Object Name & Caption
            TGIS_LayerVector LayerVectorKt = new TGIS_LayerVector();
            LayerVectorKt.Name = "ISYBAU_LAYER";
            LayerVectorKt.Caption = "Isybau_pipes";
            //Set new Destination Corrdinate System EPSG 25832 
            LayerVectorKt.SetCSByEPSG(25832);

            //Clear all Vector Table fields
            LayerVectorKt.Fields.Clear();
            //Add any number of fields
            LayerVectorKt.AddField("OBJECTID", TGIS_FieldType.String, 32, 0);
            LayerVectorKt.AddField("KNOTENZULAUF", TGIS_FieldType.String, 32, 0);
            LayerVectorKt.AddField("KNOTENABLAUF", TGIS_FieldType.String, 32, 0);

            //Vector Object Name & Caption
            TGIS_LayerVector LayerVectorObs = new TGIS_LayerVector();
            LayerVectorObs.Name = "ISYBAU_LAYER_OBS";
            LayerVectorObs.Caption = "Isybau_observations";
            //Set new Destination Corrdinate System EPSG 25832 
            LayerVectorObs.SetCSByEPSG(25832);

            //Clear all Vector Table fields
            LayerVectorObs.Fields.Clear();
            //Add any number of fields
            LayerVectorObs.AddField("P_ATTR", TGIS_FieldType.String, 32, 0);

            // The layers are added to the map before parsing, so the shapes added later appear in
            // them.
            m_WinCan_Layer.AddLayer(LayerVectorKt);
            m_WinCan_Layer.AddLayer(LayerVectorObs);

            //Add Layer to the map Object

            m_WinCan_Layer.AddLayer(LayerVectorMh);
            m_WinCan_Layer.RefreshLegend();

            //Define Shape variable   
            TGIS_Shape myShape = null;
            TGIS_Point3D point3d = new TGIS_Point3D();
            TGIS_Point point;
            // With a null XmlResolver the reader does not fetch external resources referenced by
            // the file.
            XmlTextReader reader = new XmlTextReader(myDialog.FileName);
            reader.XmlResolver = null;
            // Codes for the value expected in the next text node: 2 object name, 3 Rechtswert (X),
            // 4 Hochwert (Y), 5 Punkthoehe (Z), 6 point attribute, 7 and 8 the two node
            // references, 0 none.
            int attributPosition = 0;
            // X values already added to the current pipe; a vertex whose X is already in this list
            // is skipped.
            List<double> points = new List<double>();
            string objectId = "";
            // True while inside an AbwassertechnischeAnlage element; names and node references are
            // read only then.
            bool anlage = false;
            string attributtext = "";
            string zulauf = "";
            string ablauf = "";
            // Counts the further points seen inside a manhole, so that only the manhole's first
            // point is used.
            int secondpoint = 0;
            // Limits objectId to the first Objektbezeichnung inside each AbwassertechnischeAnlage.
            int cntPoint = 0;
            // Kind of shape being built: 1 pipe, 2 manhole, 0 none.
            int Field = 0;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element: // The node is an element. 
                        if (reader.Name == "AbwassertechnischeAnlage")
                        {
                            anlage = true;
                        }
                        // Pipe fields take the values read so far, so the node references must
                        // come before the geometry element in the file to be filled in.
                        if (reader.Name == elementName & anlage) //add Point and Polyline to the Shape 
                        {
                            myShape = LayerVectorKt.CreateShape(TGIS_ShapeType.Arc, TGIS_DimensionType.XYZ);
                            myShape.AddPart();
                            myShape.SetField("OBJECTID", objectId);
                            myShape.SetField("KNOTENZULAUF", zulauf);
                            myShape.SetField("KNOTENABLAUF", ablauf);
                            Field = 1;

                        }

                        if (reader.Name == "Knoten" & anlage) //add Point to the Manholes Shape
                        {

                            myShape = LayerVectorMh.CreateShape(TGIS_ShapeType.Point, TGIS_DimensionType.XYZ);
                            myShape.AddPart();
                            myShape.SetField("OBJECTID", objectId);
                            Field = 2;

                        }
                        if (reader.Name == "Objektbezeichnung")
                        {
                            attributPosition = 2;
                        }
                        if (reader.Name == "Rechtswert")
                        {
                            attributPosition = 3;
                        }
                        if (reader.Name == "Hochwert")
                        {
                            attributPosition = 4;
                        }
                        if (reader.Name == "Punkthoehe")
                        {
                            attributPosition = 5;
                        }
                        if (reader.Name == "PunktattributAbwasser")
                        {
                            attributPosition = 6;
                        }
                        if (reader.Name == "KnotenZulauf")
                        {
                            attributPosition = 7;
                        }
                        if (reader.Name == "KnotenAblauf")
                        {
                            attributPosition = 8;
                        }
                        break;

                    case XmlNodeType.Text: //Display the text in each element.

                        // Later Objektbezeichnung values in the same AbwassertechnischeAnlage are
                        // ignored because cntPoint is no longer 0.
                        if (attributPosition == 2 & anlage & cntPoint == 0)
                        {
                            objectId = reader.Value;
                            cntPoint = cntPoint + 1;
                        }
                        // A new X means the buffered point is complete, so it is added before a
                        // new one is started; a non-zero X marks a buffered point. Example for a
                        // two-point pipe: X1 starts point 1, Y1 and Z1 fill it, X2 adds point 1
                        // and starts point 2, and the end element adds point 2.
                        if (attributPosition == 3 && myShape != null)
                        {
                            if (point3d.X != 0) //add 2.th Point
                            {
                                if (Field == 1 && !points.Contains(point3d.X))
                                {
                                    TGIS_Point P1 = new TGIS_Point(point3d.X, point3d.Y);
                                    myShape.AddPoint3D(point3d);
                                    TGIS_Shape myObsShape = LayerVectorObs.CreateShape(TGIS_ShapeType.Point, TGIS_DimensionType.XY);
                                    myObsShape.AddPart();
                                    myObsShape.AddPoint(P1);
                                    myObsShape.SetField("P_ATTR", attributtext);
                                    LayerVectorObs.AddShape(myObsShape);

                                    points.Add(point3d.X);
                                }

                                // A manhole takes only its first point: it is added when the
                                // second X arrives. secondpoint then stops the end element from
                                // adding the point again.
                                if (Field == 2)
                                {
                                    if (secondpoint == 0)
                                    {
                                        myShape.AddPoint3D(point3d);
                                    }

                                    secondpoint++;
                                }
                            }
                            point3d = new TGIS_Point3D();
                            point3d.X = Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
                        }
                        if (attributPosition == 4 && myShape != null)
                        {
                            point3d.Y = Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
                        }
                        if (attributPosition == 5 && myShape != null)
                        {
                            point3d.Z = Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
                        }
                        // The attribute is applied when the point is added. A point's attribute
                        // must therefore come after its coordinates and before the next Rechtswert
                        // to be attached to that point.
                        if (attributPosition == 6 && myShape != null)
                        {
                            attributtext = reader.Value;
                        }
                        if (attributPosition == 7 & anlage)
                        {
                            zulauf = reader.Value;
                        }
                        if (attributPosition == 8 & anlage)
                        {
                            ablauf = reader.Value;
                        }
                        // Clearing the code after every text node means only the text directly
                        // after a recognised element is used.
                        attributPosition = 0;
                        break;
                    case XmlNodeType.EndElement:
                        // Adds the last buffered point and stores the arc, but only when a point
                        // is buffered; otherwise the arc is dropped without being added to the
                        // layer.
                        if (reader.Name == elementName && myShape != null)//add Shape to the Shape-Layer and empty the Shape object
                        {
                            if (point3d.X != 0)
                            {
                                myShape.AddPoint3D(point3d);
                                LayerVectorKt.AddShape(myShape);
                                TGIS_Point P1 = new TGIS_Point(point3d.X, point3d.Y);
                                TGIS_Shape myObsShape = LayerVectorObs.CreateShape(TGIS_ShapeType.Point, TGIS_DimensionType.XY);
                                myObsShape.AddPart();
                                myObsShape.AddPoint(P1);
                                myObsShape.SetField("P_ATTR", attributtext);
                                LayerVectorObs.AddShape(myObsShape);
                            }
                            // Clears the per-pipe point buffer and the X list so the next pipe
                            // starts empty.
                            point3d = new TGIS_Point3D();
                            points.Clear();
                            myShape = null;
                        }
                        // A manhole with a single point gets it here. The shape is added to the
                        // manhole layer even when it has no point.
                        if (reader.Name == "Knoten" && myShape != null) //add Shape to the Manholes-Layer and empty the Shape object
                        {
                            if (secondpoint == 0 && point3d.X != 0)
                            {
                                myShape.AddPoint3D(point3d);
                            }
                            LayerVectorMh.AddShape(myShape);
                            point3d = new TGIS_Point3D();
                            myShape = null;
                        }
                        // Resets the per-object values so the next AbwassertechnischeAnlage starts
                        // with a fresh name and counters.
                        if (reader.Name == "AbwassertechnischeAnlage")
                        {
                            objectId = "";
                            attributtext = "";
                            zulauf = "";
                            anlage = false;
                            cntPoint = 0;
                            Field = 0;
                            secondpoint = 0;
                        }
                        attributPosition = 0;
                        break;
                }
            }


            // Sets the pipe layer's draw order to 10 once all shapes are loaded, then redraws the
            // map.
            LayerVectorKt.ZOrder = 10;
            m_WinCan_Layer.Refresh();
        }
    }
}
