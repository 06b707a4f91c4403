/*
 * Lays out an inspected pipe section and its observations as 3D geometry on GIS vector layers. A
 * root section first takes a start point and direction from its stored manhole nodes. RenderShape
 * then walks the observations in list order, moving a point along that direction by scaled
 * distance steps. At each observation it places a point shape, adds bend vertices to the section
 * polyline, and places and renders child sections hung off connection observations. String
 * attributes from the section, its inspection and each observation are copied onto shape fields,
 * and observation coordinates are sent as XML text through the viewer's message client only when
 * they change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TatukGIS.NDK;
using System.Windows.Media.Media3D;
using System.Drawing;
using System.Media;
using System.Xml;
using System.Threading;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using Points;
using Quaternions;
using IFEX;

namespace PeldeVex
{
    /// <summary>
    /// Holds the section's string attributes (manhole ids, film transformation, inspection
    /// metadata) in the dictionary it derives from, next to the geometry state used while
    /// rendering. RenderShape reads manhole_start_id and manhole_end_id through the indexer, so
    /// those keys must exist before node-based placement runs.
    /// </summary>
    public class ValvaRia_Section : Dictionary<string, string>
    {
        /// <summary>
        /// Followed upward by getRootsection when this section is not flagged as root.
        /// </summary>
        public ValvaRia_Section m_ParentSection;
        /// <summary>
        /// The observation that placed this section. Its OBS_Distance becomes the ParentID field of
        /// each observation shape; while null, ParentID is written as -1.
        /// </summary>
        public ValvaRia_Observation m_ParentObservation;

        public string m_SectionName;
        public string m_SectionId;

        /// <summary>
        /// True from the constructor. Root sections take their start and direction from their own
        /// manhole nodes and get the extra start offset. Non-root sections are positioned by a
        /// parent's RenderShape.
        /// </summary>
        public bool m_isrootsection;

        /// <summary>
        /// Owns the observation list and flags such as reverse; RenderShape adds reverse as "false"
        /// when it is missing.
        /// </summary>
        public ValvaRia_Inspection m_SectionInspection;

        /// <summary>
        /// Node coordinates keyed by manhole id; their count selects how a root section finds its
        /// start point and direction.
        /// </summary>
        public Dictionary<string, TGIS_Point3D> m_SectionNodes;

        /// <summary>
        /// Polyline through the observation points, deleted and rebuilt on each draw.
        /// </summary>
        public TGIS_Shape m_SectionShape;
        /// <summary>
        /// Line between the two manhole nodes, placed on the base layer.
        /// </summary>
        public TGIS_Shape m_SectionShapeBase;

        /// <summary>
        /// A zero magnitude means the section is not placed yet, which sends RenderShape into
        /// node-based placement instead of drawing.
        /// </summary>
        public Vector3 m_Vstartnode;
        /// <summary>
        /// Direction of travel; drawing is skipped while its magnitude is zero.
        /// </summary>
        public Vector3 m_Vdirection;
        /// <summary>
        /// Added to the first point of root sections only.
        /// </summary>
        public Vector3 m_Voffset;
        /// <summary>
        /// Multiplies each distance step between observations; read from rollingfactor and reset to
        /// 1 when film_transformation is empty.
        /// </summary>
        public double m_Vscalefactor;
        /// <summary>
        /// Distance between the two nodes. Placement sets -1 when the end node is not stored and
        /// -10 when both nodes coincide, so those cases can be told apart by value.
        /// </summary>
        public double m_NodeToNodePipeLenght;

        public Vector3 m_ClockDirection;

        public Vector3 m_ParentDirection;

        public TGIS_Shape m_StartNodeShape;
        public TGIS_Shape m_EndNodeShape;

        /// <summary>
        /// Target layers for section polylines, node-to-node base lines and manhole points
        /// respectively.
        /// </summary>
        public TGIS_LayerVector m_Sectionlayer;
        public TGIS_LayerVector m_SectionBaseLayer;
        public TGIS_LayerVector m_ManholesLayer;

        MAPVXGisViewer m_MAPVXGisviewer;

        /// <summary>
        /// Roll applied to the walking direction before observations are placed; read from
        /// filmtounrol.
        /// </summary>
        public double m_TransformRotation;
        public double m_TransformScale;

        /// <summary>
        /// Stores the three target layers and the viewer, and starts as a root section with unit
        /// scale, no roll, an empty node map, empty name and id, and a new inspection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValvaRia_Section(TGIS_LayerVector SectionBaseLayer, TGIS_LayerVector SectionLayer, TGIS_LayerVector ManholeLayer, MAPVXGisViewer p_MAPVXGisviewer)
        {
            m_ParentSection = null;
            m_ParentObservation = null;
            m_SectionShape = null;
            m_SectionShapeBase = null;
            m_Vscalefactor = 1.0d;
            m_NodeToNodePipeLenght = 0.0d;
            m_ParentDirection = new Vector3(0.0d, 0.0d, 0.0d);

            m_TransformRotation = 0.0d;
            m_TransformScale = 1.0d;

            m_MAPVXGisviewer = p_MAPVXGisviewer;

            m_SectionName = "";
            m_SectionId = "";
            m_SectionInspection = new ValvaRia_Inspection();

            m_SectionNodes = new Dictionary<string, TGIS_Point3D>();
            m_isrootsection = true;

            m_Sectionlayer = SectionLayer;
            m_SectionBaseLayer = SectionBaseLayer;
            m_ManholesLayer = ManholeLayer;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValvaRia_Observation getBendObservationFromIndex(int i)
        {
            return null;

        }

        /// <summary>
        /// Follows m_ParentSection links until a section flagged as root is found. Returns null
        /// when a non-root section has no parent, so callers must handle null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValvaRia_Section getRootsection()
        {
            if (m_isrootsection)
            {
                return this;
            }
            else
            {
                if (m_ParentSection != null)
                {
                    return m_ParentSection.getRootsection();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds an XML fragment with the observation id and the point rounded to two decimals and
        /// sends it through the viewer's message client. For example, (1.234, 5, 0) gives x 1.23, y
        /// 5.00, z 0.00.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void sendCoordsMessage_old(string currentObservationId, Vector3 currentpoint){
            string msg = "<ObservationStartCoord>\r\n";
            msg += "<observation_id>"+currentObservationId+"</observation_id>\r\n";

            msg += "<x>" + String.Format("{0:0.00}", (currentpoint.X)) + "</x>\r\n";
            msg += "<y>" + String.Format("{0:0.00}", (currentpoint.Y)) + "</y>\r\n";
            msg += "<z>" + String.Format("{0:0.00}", (currentpoint.Z)) + "</z>\r\n";
            msg += "</ObservationStartCoord>\r\n";

            m_MAPVXGisviewer.m_WinCanMsgClient.SendMSgString(msg);
        }


        /// <summary>
        /// Sends coordinates only when they differ from the last ones sent for this observation.
        /// The last value is cached as a coordinate string under point3d in the observation itself,
        /// so re-rendering an unchanged layout sends nothing, while the first call for an
        /// observation always sends.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void sendCoordsMessage(ValvaRia_Observation currentobservation, Vector3 currentpoint)
        {
            string pointstr = currentpoint.ToCoordsString();
            Object o;
            if (currentobservation.TryGetValue("point3d", out o))
            {
                if (pointstr != o.ToString())
                {
                    currentobservation["point3d"] = pointstr;
                    sendCoordsMessage_old(currentobservation.m_ObservationId, currentpoint);
                }
            }else
            {
                // First report for this observation: cache the string, then send.
                currentobservation.Add("point3d", pointstr);
                sendCoordsMessage_old(currentobservation.m_ObservationId, currentpoint);
            }           
        }

        /// <summary>
        /// Places a point shape for a manhole node. With no shape, it creates one on the manhole
        /// layer and sets id and an IconID. With an existing shape, it clears the geometry, moves
        /// it to the new location and sets a different IconID, without setting id again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TGIS_Shape AddNodeToManholes(TGIS_Shape p_shape, string p_node_id, TGIS_Point3D p_node_location)
        {
            if (p_shape == null)
            {
                p_shape = m_ManholesLayer.CreateShape(TGIS_ShapeType.Point);
                p_shape.AddPart();
                p_shape.AddPoint3D(p_node_location);
                p_shape.SetField("id", p_node_id);
                p_shape.SetField("IconID", 222);
            }
            else
            {
                // Reset drops the old point so the shape holds only the new location.
                p_shape.Reset();
                p_shape.AddPart();
                p_shape.AddPoint3D(p_node_location);
                p_shape.SetField("IconID", 444);
            }
            return p_shape;
        }

        /// <summary>
        /// Works in two phases selected by m_Vstartnode. While that vector is zero, a root section
        /// picks a start node and direction from m_SectionNodes and calls itself again, reaching
        /// the drawing phase; a non-root section with a zero start does nothing. Once placed, with
        /// a nonzero direction and at least one observation, it rebuilds the section polyline and
        /// every observation point, renders child sections and writes shape fields. A rerun
        /// replaces the section shapes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RenderShape()
        {
            TGIS_Point3D p_node_location;
            // i is the current observation distance and i_old the previous one; after the loop i
            // holds the last distance, which feeds the length field.
            double i = 0.0d;
            double i_old = 0.0d;
            double manhole_offset = 0.0d;
            bool fullscale = true;

            // When the key is missing it is added empty, so the later copy onto the shape field
            // finds it.
            if (this.ContainsKey("film_transformation"))
            {
                if (this["film_transformation"] != "")
                {
                    // The stored value is a run of XML elements without a single root; wrapping it
                    // in DocumentElement lets XmlReader parse it.
                    XmlReader reader = XmlReader.Create(new StringReader("<DocumentElement>" + this["film_transformation"] + "</DocumentElement>"));

                    // ReadToFollowing only moves forward, so rollingfactor is read only if it
                    // comes after filmtounrol. If filmtounrol is absent the reader reaches the
                    // end, rollingfactor is not read, and the current values stay.
                    if (reader.ReadToFollowing("filmtounrol"))
                    {
                        m_TransformRotation = Convert.ToDouble(reader.ReadString());
                    }
                    if (reader.ReadToFollowing("rollingfactor"))
                    {
                        m_Vscalefactor = Convert.ToDouble(reader.ReadString());
                    };
                }
                else
                {
                    // An empty transformation means no roll and unit scale.
                    m_TransformRotation = 0.0d;
                    m_Vscalefactor = 1.0d;
                }
            }
            else this.Add("film_transformation", "");


            // Optional distance along the direction added before the first point of a root
            // section.
            if (m_MAPVXGisviewer.m_Settings.ContainsKey("extrastartofset"))
            {
                manhole_offset = Convert.ToDouble(m_MAPVXGisviewer.m_Settings["extrastartofset"]);
            }

            // Outside fullextent mode, bends in a root section also turn the walking direction; in
            // fullextent mode root sections walk in a straight line.
            fullscale = m_MAPVXGisviewer.m_Settings["zoom_inspection_mode"] == "fullextent";

            // Placement phase, which only does work for a root section.
            if (m_Vstartnode.Magnitude == 0.0d)
            {                
                if (m_isrootsection == true)
                {

                    switch (m_SectionNodes.Count)
                    {
                        // No nodes: nothing is drawn. The section and any non-empty manhole ids
                        // are only registered with the main form's draw control.
                        case 0:
                            m_NodeToNodePipeLenght = 0.0d;
                            this.m_MAPVXGisviewer.m_MainForm.winCanDrawControl1.addSection(m_SectionName, m_SectionId);
                            if (this["manhole_start_id"] == "")
                            {
                            }
                            else
                            {
                                this.m_MAPVXGisviewer.m_MainForm.winCanDrawControl1.addManhole(this["manhole_start_id"]);
                            }

                            if (this["manhole_end_id"] == "")
                            {
                            }
                            else
                            {
                                this.m_MAPVXGisviewer.m_MainForm.winCanDrawControl1.addManhole(this["manhole_end_id"]);
                            }
                            break;

                        // One node: the start sits on the start manhole's node, or the end
                        // manhole's when reverse is anything but "false". Direction is fixed to
                        // +Y, and the recursive call then draws.
                        case 1:

                            if (!m_SectionInspection.ContainsKey("reverse"))
                            {
                                m_SectionInspection.Add("reverse", "false");
                            }

                            if (m_SectionInspection["reverse"] == "false")
                            {
                                // If the chosen manhole has no stored node, the manhole and
                                // section are only registered with the draw control and nothing is
                                // drawn.
                                if (this.m_SectionNodes.TryGetValue(this["manhole_start_id"], out p_node_location))
                                {
                                    this.m_Vstartnode = new Vector3(p_node_location);
                                    this.m_Vdirection = new Vector3(0.0d, 1.0d, 0.0d);
                                    RenderShape();
                                }
                                else
                                {
                                    this.m_MAPVXGisviewer.m_MainForm.winCanDrawControl1.addManhole(this["manhole_start_id"]);
                                    this.m_MAPVXGisviewer.m_MainForm.winCanDrawControl1.addSection(m_SectionName, m_SectionId);
                                }
                            }
                            else
                            {
                                if (this.m_SectionNodes.TryGetValue(this["manhole_end_id"], out p_node_location))
                                {
                                    this.m_Vstartnode = new Vector3(p_node_location);
                                    this.m_Vdirection = new Vector3(0.0d, 1.0d, 0.0d);
                                    RenderShape();
                                }
                                else
                                {
                                    this.m_MAPVXGisviewer.m_MainForm.winCanDrawControl1.addManhole(this["manhole_end_id"]);
                                    this.m_MAPVXGisviewer.m_MainForm.winCanDrawControl1.addSection(m_SectionName, m_SectionId);
                                }
                            }

                            m_NodeToNodePipeLenght = 0.0d;
                            break;

                        // Two or more nodes: builds a base line from the start node to the end
                        // node, derives the direction from them and draws; reverse swaps which
                        // manhole is the start. Example: start (0,0,0) and end (3,4,0) give
                        // direction (0.6,0.8,0) and a node-to-node length of 5.
                        default:

                            // Deletes the previous base line before a new one is built.
                            if (m_SectionShapeBase != null)
                            {
                                m_SectionShapeBase.Delete();
                            };

                            m_SectionShapeBase = new TGIS_ShapeArc(TGIS_DimensionType.XYZ);
                            m_SectionShapeBase.AddPart();

                            if (!m_SectionInspection.ContainsKey("reverse"))
                            {
                                m_SectionInspection.Add("reverse", "false");
                            }
                            if (m_SectionInspection["reverse"] == "false")
                            {
                                // If the start manhole has no stored node, no direction is set and
                                // nothing is drawn. The base line, still without points, is added
                                // to the layer below.
                                if (this.m_SectionNodes.TryGetValue(this["manhole_start_id"], out p_node_location))
                                {
                                    m_Vstartnode = new Vector3(p_node_location);
                                    m_SectionShapeBase.AddPoint3D(p_node_location);

                                    if (this.m_SectionNodes.TryGetValue(this["manhole_end_id"], out p_node_location))
                                    {

                                        // Coinciding nodes give no direction, so +Y is used and
                                        // the second base point is placed 10 units along Y from
                                        // the node.
                                        if ((new Vector3(p_node_location) - m_Vstartnode).Magnitude == 0.0d)
                                        {
                                            m_Vdirection = new Vector3(0.0d, 1.0d, 0.0d);
                                            m_SectionShapeBase.AddPoint3D(new TGIS_Point3D(p_node_location.X, p_node_location.Y + 10.0, p_node_location.Z));
                                            m_NodeToNodePipeLenght = -10.0d;
                                            RenderShape();
                                        }
                                        else
                                        {
                                            // Normalizing makes each step in the observation loop
                                            // equal to the scaled distance difference.
                                            m_Vdirection = Vector3.Normalize(new Vector3(p_node_location) - m_Vstartnode);
                                            m_SectionShapeBase.AddPoint3D(p_node_location);
                                            m_NodeToNodePipeLenght = (new Vector3(p_node_location) - m_Vstartnode).Magnitude;
                                            RenderShape();
                                        }
                                    }
                                    else
                                    {
                                        // End node not stored: same +Y direction and a second
                                        // point 10 units along Y, but the length is set to -1
                                        // instead of -10.
                                        m_Vdirection = new Vector3(0.0d, 1.0d, 0.0d);
                                        m_SectionShapeBase.AddPoint3D(new TGIS_Point3D(m_Vstartnode.X, m_Vstartnode.Y + 10.0, m_Vstartnode.Z));
                                        m_NodeToNodePipeLenght = -1.0d;
                                        RenderShape();
                                    }
                                }
                            }
                            else
                            {
                                // Reversed travel: the same steps with the end manhole as the
                                // start and the start manhole as the end.
                                if (this.m_SectionNodes.TryGetValue(this["manhole_end_id"], out p_node_location))
                                {
                                    m_Vstartnode = new Vector3(p_node_location);
                                    m_SectionShapeBase.AddPoint3D(p_node_location);

                                    if (this.m_SectionNodes.TryGetValue(this["manhole_start_id"], out p_node_location))
                                    {

                                        if ((new Vector3(p_node_location) - m_Vstartnode).Magnitude == 0.0d)
                                        {
                                            m_Vdirection = new Vector3(0.0d, 1.0d, 0.0d);
                                            m_SectionShapeBase.AddPoint3D(new TGIS_Point3D(p_node_location.X, p_node_location.Y + 10.0, p_node_location.Z));
                                            m_NodeToNodePipeLenght = -10.0d;
                                            RenderShape();
                                        }
                                        else
                                        {
                                            m_Vdirection = Vector3.Normalize(new Vector3(p_node_location) - m_Vstartnode);
                                            m_SectionShapeBase.AddPoint3D(p_node_location);
                                            m_NodeToNodePipeLenght = (new Vector3(p_node_location) - m_Vstartnode).Magnitude;
                                            RenderShape();
                                        }
                                    }
                                    else
                                    {
                                        m_Vdirection = new Vector3(0.0d, 1.0d, 0.0d);
                                        m_SectionShapeBase.AddPoint3D(new TGIS_Point3D(m_Vstartnode.X, m_Vstartnode.Y + 10.0, m_Vstartnode.Z));
                                        m_NodeToNodePipeLenght = -1.0d;
                                        RenderShape();
                                    }
                                }
                            }

                            // AddShape returns the shape as held by the layer; the fields are set
                            // on that returned instance, so the reassignment has to come first.
                            m_SectionShapeBase = m_SectionBaseLayer.AddShape(m_SectionShapeBase);
                            m_SectionShapeBase.SetField("id", this.m_SectionId);
                            m_SectionShapeBase.SetField("name", this.m_SectionName);

                            // Manhole ids are copied only when present.
                            if (this.ContainsKey("manhole_start_id"))
                            {
                                m_SectionShapeBase.SetField("manhole_start_id", this["manhole_start_id"]);
                            }

                            if (this.ContainsKey("manhole_end_id"))
                            {
                                m_SectionShapeBase.SetField("manhole_end_id", this["manhole_end_id"]);
                            }

                            break;
                    }
                }
            }
            else
            {
                // Drawing phase. A zero direction or an inspection with no observations leaves the
                // existing shapes as they are.
                if (m_Vdirection.Magnitude == 0.0d)
                {
                }
                else
                {

                    if (m_SectionInspection.m_observations.Count > 0)
                    {
                        // The old polyline is deleted and a fresh one is built on every draw.
                        if (m_SectionShape != null)
                        {
                            m_SectionShape.Delete();
                        };

                        m_SectionShape = new TGIS_ShapeArc(TGIS_DimensionType.XYZ);

                        Vector3 pointvect;
                        Vector3 dirvect;

                        // Root sections start at the node, moved by the extra start offset along
                        // the direction, plus m_Voffset. For example, start (0,0,0), direction
                        // (0,1,0), offset 2 and zero m_Voffset give a first point of (0,2,0).
                        // Distance 0 is measured from that shifted point.
                        if (m_isrootsection)
                        {
                            i = 0.0d;
                            i_old = 0.0d;
                            dirvect = m_Vdirection;
                            pointvect = m_Vstartnode;
                            manhole_offset = manhole_offset;
                            pointvect = pointvect + manhole_offset * dirvect;
                            pointvect = pointvect + m_Voffset;

                            m_SectionShape.AddPart();
                            m_SectionShape.AddPoint3D(pointvect.ToPoint3D());
                        }
                        else
                        {
                            // Child sections start exactly at the point their parent assigned,
                            // with no offset.
                            m_SectionShape.AddPart();
                            m_SectionShape.AddPoint3D(m_Vstartnode.ToPoint3D());

                            i = 0.0d;
                            i_old = 0.0d;
                            dirvect = m_Vdirection;
                            pointvect = m_Vstartnode;
                            manhole_offset = 0.0d;

                        }



                        // The roll acts on dirvect, the direction used for walking; m_Vdirection
                        // itself is not reassigned.
                        if (m_TransformRotation != 0.0d)
                        {
                            dirvect.Roll(m_TransformRotation);
                        }

                        // Observations are walked in list order; each step uses the difference to
                        // the previous distance, so a smaller distance than the one before steps
                        // backwards.
                        List<object> o_observations = m_SectionInspection.getobservations();

                        for (int d = 0; d < o_observations.Count; d++)
                        {                          
                            ValvaRia_Observation wco = (ValvaRia_Observation)o_observations[d];

                            i = wco.m_ObservationDistance;
                            // Steps along the direction by the scaled distance gain. Example:
                            // scale 2, direction (0,1,0), start (0,0,0) and distances 0, 3, 5
                            // place the points at (0,0,0), (0,6,0) and (0,10,0).
                            pointvect = pointvect + m_Vscalefactor * (i - i_old) * dirvect;
                            i_old = i;

                            // The shape is locked while its geometry is cleared and replaced by
                            // the single new point.
                            wco.m_ObservationShape.Lock(TGIS_Lock.Internal);
                            
                            if (!wco.m_ObservationShape.IsEmpty)
                            {
                                wco.m_ObservationShape.Reset();
                            };

                            wco.m_ObservationShape.AddPart();
                            wco.m_ObservationShape.AddPoint3D(pointvect.ToPoint3D());                            
                            wco.m_ObservationShape.Unlock();

                            // A shape not yet on a layer is added once and its attribute fields
                            // are written only here. On later renders only the geometry is
                            // updated, so changed observation values do not reach the shape.
                            if (wco.m_ObservationShape.Layer == null)
                            {
                                wco.m_ObservationShape = wco.m_ObservationLayer.AddShape(wco.m_ObservationShape);
                                wco.m_ObservationShape.SetField("id", wco.m_ObservationId);
                                wco.m_ObservationShape.SetField("IconID", (Int64)wco.m_observationType);

                                Object s;
                                if (wco.TryGetValue("OBS_Qualitative_Code", out s))
                                {
                                    String value = s.ToString();
                                    wco.m_ObservationShape.SetField("OBS_Qualitative_Code", value);
                                }

                                if (wco.TryGetValue("OBS_English_Desc", out s))
                                {
                                    String value = s.ToString();
                                    wco.m_ObservationShape.SetField("OBS_English_Desc", value);
                                }

                                if (wco.ContainsKey("OBS_Distance"))
                                {									
                                    wco.m_ObservationShape.SetField("OBS_Distance", wco["OBS_Distance"]);
                                }
                                // ParentID takes the parent observation's distance for child
                                // sections, and -1 for sections not placed from an observation.
                                if (this.m_ParentObservation != null)
                                {
                                    if (this.m_ParentObservation.ContainsKey("OBS_Distance"))
                                    {
                                        wco.m_ObservationShape.SetField("ParentID", this.m_ParentObservation["OBS_Distance"]);
                                    }
                                }else
                                {
                                    wco.m_ObservationShape.SetField("ParentID", -1);
                                }

                                if (wco.ContainsKey("OBSCLASS"))
                                {
                                    wco.m_ObservationShape.SetField("OBSCLASS", wco["OBSCLASS"]);
                                }
                                if (wco.ContainsKey("OBSMEASURE"))
                                {
                                    wco.m_ObservationShape.SetField("OBSMEASURE", wco["OBSMEASURE"]);
                                }
                                if (wco.ContainsKey("OBSCODE"))
                                {
                                    wco.m_ObservationShape.SetField("OBSCODE", wco["OBSCODE"]);
                                }
                                if (wco.ContainsKey("OBSMOD1"))
                                {
                                    wco.m_ObservationShape.SetField("OBSMOD1", wco["OBSMOD1"]);
                                }
                                if (wco.ContainsKey("OBSMOD2"))
                                {
                                    wco.m_ObservationShape.SetField("OBSMOD2", wco["OBSMOD2"]);
                                }
                                if (wco.ContainsKey("OBSMOD3"))
                                {
                                    wco.m_ObservationShape.SetField("OBSMOD3", wco["OBSMOD3"]);
                                }
                                if (wco.ContainsKey("OBSMOD4"))
                                {
                                    wco.m_ObservationShape.SetField("OBSMOD4", wco["OBSMOD4"]);
                                }
                                if (wco.ContainsKey("OBSMOD5"))
                                {
                                    wco.m_ObservationShape.SetField("OBSMOD5", wco["OBSMOD5"]);
                                }



                            }


                            // Links the shape back to its observation object.
                            wco.m_ObservationShape.TagPointer = wco;

                            switch (wco.m_observationType)
                            {

                                // Connection and intruding-pipe observations place the child
                                // section they reference at the current point and render it.
                                // Distance falls back from OBS_Distance to OBS_Distance_Ref and
                                // then to 0, and orientation falls back to 0.
                                case CodeTypeFlag.ConnectionType:
                                case CodeTypeFlag.IntrudingPipeType:
                                    if (wco.ContainsKey("child_section_ref"))
                                    {
                                        if ((ValvaRia_Section)wco["child_section_ref"] != null)
                                        {
                                            String odo1 = "0.0";
                                            Object odo;                                            
                                            if (wco.TryGetValue("OBS_Distance", out odo))
                                            {                                                
                                                odo1 = odo.ToString();                                                
                                            }
                                            else if (wco.TryGetValue("OBS_Distance_Ref", out odo))
                                            {                                                
                                                odo1 = odo.ToString();                                                
                                            }
                                            double odocal = Convert.ToDouble(odo1);

                                            Object ratc;
                                            String rat1;
                                            if (wco.TryGetValue("OBS_Orientation_From", out ratc))
                                            {
                                                rat1 = ratc.ToString();
                                            }
                                            else
                                            {
                                                rat1 = "0.0";
                                            }
                                            double ratcal = Convert.ToDouble(rat1);

                                            // The child's direction comes from the observation's
                                            // distance, orientation and the current walking
                                            // direction. The start, direction, parent direction
                                            // and parent observation are set before the child's
                                            // RenderShape, which reads them; its nonzero start
                                            // takes it straight to drawing.
                                            Vector3 childdirvect = Vector3.GetDirectionEx(odocal, ratcal, dirvect);

                                            ((ValvaRia_Section)wco["child_section_ref"]).m_Vstartnode = new Vector3(pointvect);
                                            ((ValvaRia_Section)wco["child_section_ref"]).m_Vdirection = childdirvect;
                                            ((ValvaRia_Section)wco["child_section_ref"]).m_ParentDirection = dirvect;
                                            ((ValvaRia_Section)wco["child_section_ref"]).m_ParentObservation = wco;
                                            ((ValvaRia_Section)wco["child_section_ref"]).RenderShape();
                                        }
                                    }
                                     // Reported for every such observation, whether or not a child
                                     // section was rendered.
                                     sendCoordsMessage(wco, pointvect);
                                    break;

                                // A bend adds a polyline vertex at the current point and may turn
                                // the direction for all later observations. The turn happens
                                // always in child sections, and in root sections only outside
                                // fullextent mode; it needs both OBS_Distance and
                                // OBS_Orientation_From.
                                case CodeTypeFlag.BendingType:
                                    m_SectionShape.AddPoint3D(pointvect.ToPoint3D());
                                    sendCoordsMessage(wco, pointvect);

                                    if (!m_isrootsection)
                                    {
                                        Object odo;
                                        if( wco.TryGetValue("OBS_Distance",out odo) ){
                                            String odo1 = odo.ToString();
                                            double odocal = Convert.ToDouble(odo1);

                                            Object ratc;
                                            if( wco.TryGetValue("OBS_Orientation_From",out ratc )){
                                                String rat1 = ratc.ToString();
                                                double ratcal = Convert.ToDouble(rat1);
                                                dirvect = Vector3.GetDirectionEx(odocal, ratcal, dirvect);
                                            }                                            
                                        }
                                    }else{
                                        if (!fullscale)
                                        {
                                            Object odo;
                                            if (wco.TryGetValue("OBS_Distance", out odo))
                                            {
                                                String odo1 = odo.ToString();
                                                double odocal = Convert.ToDouble(odo1);

                                                Object ratc;
                                                if (wco.TryGetValue("OBS_Orientation_From", out ratc))
                                                {
                                                    String rat1 = ratc.ToString();
                                                    double ratcal = Convert.ToDouble(rat1);
                                                    dirvect = Vector3.GetDirectionEx(odocal, ratcal, dirvect);
                                                }
                                            }
                                        }
                                    }
                                    break;

                                // In child sections the start junction is tagged with the manhole
                                // at the start of travel: the start id, or the end id when reverse
                                // is anything but "false".
                                case CodeTypeFlag.JunctionStart:
                                    sendCoordsMessage(wco, pointvect);
                                    
                                    if (!m_isrootsection)
                                    {
                                        if (!m_SectionInspection.ContainsKey("reverse") || m_SectionInspection["reverse"] == "false")
                                        {
                                            wco.m_ObservationShape.SetField("manhole_start_id", this["manhole_start_id"]);

                                        }
                                        else
                                        {
                                            wco.m_ObservationShape.SetField("manhole_start_id", this["manhole_end_id"]);
                                        }
                                    }
                                    break;

                                // End observations of child sections get the manhole at the far
                                // end, written to the same manhole_start_id field; reverse again
                                // swaps the two ids.
                                case CodeTypeFlag.EndNodeType:
                                case CodeTypeFlag.JunctionEnd:
                                    sendCoordsMessage(wco, pointvect);
                                    
                                    if (!m_isrootsection)
                                    {
                                        if (!m_SectionInspection.ContainsKey("reverse") || m_SectionInspection["reverse"] == "false")
                                        {
                                            wco.m_ObservationShape.SetField("manhole_start_id", this["manhole_end_id"]);

                                        }else{
                                            wco.m_ObservationShape.SetField("manhole_start_id", this["manhole_start_id"]);
                                        }
                                    }
                                    break;

                            }
                        }

                        // Closes the polyline at the last observation point.
                        m_SectionShape.AddPoint3D(pointvect.ToPoint3D());

                        // The polyline was created fresh above, so it is added here and the
                        // layer's instance is kept.
                        if (m_SectionShape.Layer == null)
                        {
                            m_SectionShape = m_Sectionlayer.AddShape(m_SectionShape);
                        }
                        // length is the last observation distance times the scale, e.g. 5 × 2 =
                        // 10. cpl is the node-to-node length, which may hold the negative values
                        // set during placement.
                        m_SectionShape.SetField("length", Math.Round(i * m_Vscalefactor, 2));
                        m_SectionShape.SetField("cpl", Math.Round(m_NodeToNodePipeLenght, 2));
                        m_SectionShape.SetField("id", m_SectionId);
                        m_SectionShape.SetField("name", m_SectionName);
                        

                        if (ContainsKey("film_transformation"))
                        {
                            m_SectionShape.SetField("film_transformation", this["film_transformation"]);
                        }
                        // obsc records the number of stored nodes, not the number of observations.
                        m_SectionShape.SetField("obsc", m_SectionNodes.Count);

                        if (m_SectionInspection.ContainsKey("reverse"))
                        {
                            m_SectionShape.SetField("reverse", m_SectionInspection["reverse"]);
                        }

                        if (m_SectionInspection.ContainsKey("SectionTotalLength"))
                        {
                            m_SectionShape.SetField("SectionTotalLength", m_SectionInspection["SectionTotalLength"]);
                        }

                        if (ContainsKey("InspectionCompany"))
                        {
                            // These two values are converted to numbers, so a non-numeric string
                            // makes Convert throw a FormatException.
                            m_SectionShape.SetField("InspectionCompany", Convert.ToInt32(this["InspectionCompany"]));
                        }
                        if (ContainsKey("InspectedLength"))
                        {
                            m_SectionShape.SetField("InspectedLength", Convert.ToDouble(this["InspectedLength"]) );
                        }
                        if (ContainsKey("InspectedDate"))
                        {
                            m_SectionShape.SetField("InspectedDate", this["InspectedDate"]);
                        }

                        if (ContainsKey("PostcodeArea"))
                        {
                            m_SectionShape.SetField("PostcodeArea", this["PostcodeArea"]);
                        }

                        if (ContainsKey("FlowDirection"))
                        {
                            m_SectionShape.SetField("FlowDirection", this["FlowDirection"]);
                        }

                        if (ContainsKey("IntrusiveInspection"))
                        {
                            m_SectionShape.SetField("IntrusiveInspection", this["IntrusiveInspection"]);
                        }

                        if (ContainsKey("PreCleaning"))
                        {
                            m_SectionShape.SetField("PreCleaning", this["PreCleaning"]);
                        }

                        if (ContainsKey("reverse_info"))
                        {
                            m_SectionShape.SetField("reverse_info", this["reverse_info"]);
                        }
                        if (ContainsKey("reverse_info_txt"))
                        {
                            m_SectionShape.SetField("reverse_info_txt", this["reverse_info_txt"]);
                        }

                        if (m_SectionInspection.ContainsKey("InspectionField1"))
                        {
                            m_SectionShape.SetField("InspectionField1", m_SectionInspection["InspectionField1"]);
                        }
                        if (m_SectionInspection.ContainsKey("InspectionField2"))
                        {
                            m_SectionShape.SetField("InspectionField2", m_SectionInspection["InspectionField2"]);
                        }

                        // Links the section shape back to this section.
                        m_SectionShape.TagPointer = this;

                        if (!m_isrootsection)
                        {
                        }

                    }
                }
            }

        }
    }
}
