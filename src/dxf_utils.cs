/*
 * Translates GIS layer data into DXF model objects: shape parts become polylines, hatches and
 * points; pen styles become line types; twip pen widths become standard lineweights; marker sizes
 * and angles are rescaled; and label settings become text attachment points, offsets and strings.
 * An instance holds lookup tables that the constructor builds once. There are five line types
 * keyed by pen style, plus two sets of eight unit-sized marker blocks, one for outlines and one
 * for fills, keyed by marker style. Every other member is static and keeps no state, so those
 * helpers work without an instance. The label helpers pair up: GetLabelfields pulls field names
 * out of a braced template, and GetLabelstringFromFields joins those fields' values for one shape.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;
using TatukGIS.NDK;
using System.Collections;

namespace PeldeVex
{


    ///<Summary>
    /// contains utilities for conversion of GIS-Layer to DXF
    /// 
    /// </Summary>
    public class dxf_utils
    {

        #region DxfLinetypes

        ///<Summary>
        /// Dictionary containing default DxfLineTypes by Default.
        ///
        /// </Summary>
        public Dictionary<TGIS_PenStyle, DxfLineType> m_DxfLineTypes = new Dictionary<TGIS_PenStyle, DxfLineType>();

        ///<Summary>
        /// LineTypes are scaled, smaller Value equals smaller gaps between lines. Default is 1:10 1.
        /// If displayed as 50 unit dashed line, change value to 0.1
        /// </Summary>
        public double m_LineTypeScale = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PeldeVex.dxf_utils"/> class.
        /// Calls FillDxfLineTypes()
        /// </summary>
        public dxf_utils()
        {
            // FillDxfLineTypes reads m_LineTypeScale at the moment it runs, so the stored patterns
            // use the field's initial value of 1. Assigning m_LineTypeScale later leaves the
            // stored line types unchanged. Calling FillDxfLineTypes a second time on the same
            // instance throws ArgumentException from Dictionary.Add, because the five keys already
            // exist.
            FillDxfLineTypes();
            // The two block dictionaries are declared at the bottom of the class, but field
            // initializers run before the constructor body, so both dictionaries already exist
            // when this call adds to them.
            FillDxfblockSymbols();
        }


        /// <summary>
        /// Fills the DXF block symbols. Creates an outline block and a fill block for each of the 8 MarkerTypes of the GIS Layer
        /// </summary>
        private void FillDxfblockSymbols()
        {
            // MarkerStyle.Box
            DxfBlock symbol = new DxfBlock("BoxSymbolOutline");
            // Box outline: four separate lines around the square from (-0.5,-0.5) to (0.5,0.5).
            // Every marker block here fits inside this one-unit square centred on the block
            // origin.
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(-0.5, -0.5), new Point2D(-0.5, 0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(-0.5, 0.5), new Point2D(0.5, 0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(0.5, 0.5), new Point2D(0.5, -0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(0.5, -0.5), new Point2D(-0.5, -0.5)));
            // These three locals are reused for every fill block further down; each block assigns
            // fresh instances before using them.
            DxfHatch hatch;
            DxfPolyline2D poly;
            DxfHatch.BoundaryPath path;
            for (int count = 0; count < symbol.Entities.Count; count++)
            {
                // In DXF, lineweight -2 means ByBlock. Together with the ByBlock colour, each
                // outline entity therefore takes its weight and colour from the insert that places
                // the block. The same loop is repeated after each outline block and only touches
                // the entities of the block just built.
                symbol.Entities[count].LineWeight = (short)(-2);
            }
            this.m_DxfBlockSymbolsOutlines.Add(TGIS_MarkerStyle.Box, symbol);

            // MarkerStyle.Circle
            symbol = new DxfBlock("CircleSymbolOutline");
            // The circle is approximated by 36 vertices at 10-degree steps on radius 0.5. For
            // example, i = 9 gives 90 degrees and the vertex (0, 0.5), up to floating-point error.
            poly = new DxfPolyline2D(EntityColor.ByBlock);
            for (int i = 0; i < 36; i++)
            {
                //10 * pi/180 = pi/18
                poly.Vertices.Add(new DxfVertex2D(0.5 * Math.Cos(i * 10 * 0.017453292519943295), 0.5 * Math.Sin(i * 10 * 0.017453292519943295)));
            }
            // Closing joins the 350-degree vertex back to the 0-degree one, so the ring has no
            // gap.
            poly.Closed = true;
            symbol.Entities.Add(poly);
            for (int count = 0; count < symbol.Entities.Count; count++)
            {
                symbol.Entities[count].LineWeight = (short)(-2);
            }
            this.m_DxfBlockSymbolsOutlines.Add(TGIS_MarkerStyle.Circle, symbol);

            // MarkerStyle.Cross
            symbol = new DxfBlock("CrossSymbolOutline");
            // The cross is one closed 12-vertex polygon whose arms are 0.3 wide (from -0.15 to
            // 0.15) and reach out to ±0.5. It is traced clockwise, starting at the upper edge of
            // the left arm.
            poly = new DxfPolyline2D(
            new DxfVertex2D[]
            {
                new DxfVertex2D(-0.5, 0.15),
                new DxfVertex2D(-0.15, 0.15),
                new DxfVertex2D(-0.15, 0.5),
                new DxfVertex2D(0.15, 0.5),
                new DxfVertex2D(0.15, 0.15),
                new DxfVertex2D(0.5, 0.15),
                new DxfVertex2D(0.5, -0.15),
                new DxfVertex2D(0.15, -0.15),
                new DxfVertex2D(0.15, -0.5),
                new DxfVertex2D(-0.15, -0.5),
                new DxfVertex2D(-0.15, -0.15),
                new DxfVertex2D(-0.5, -0.15)
            });
            poly.Closed = true;
            // Colour is set after construction here because this constructor takes only the
            // vertices, while the line and circle cases pass ByBlock in directly.
            poly.Color = EntityColor.ByBlock;
            symbol.Entities.Add(poly);
            for (int count = 0; count < symbol.Entities.Count; count++)
            {
                symbol.Entities[count].LineWeight = (short)(-2);
            }
            this.m_DxfBlockSymbolsOutlines.Add(TGIS_MarkerStyle.Cross, symbol);

            // MarkerStyle.DiagCross
            symbol = new DxfBlock("DiagonalCrossSymbolOutline");
            // The diagonal cross is a closed 12-vertex X shape. Its inner notches sit at (±0.2, 0)
            // and (0, ±0.2), and each arm tip is cut across a corner of the unit square, for
            // example from (-0.5, 0.3) to (-0.3, 0.5).
            poly = new DxfPolyline2D(
            new DxfVertex2D[]
            {
                new DxfVertex2D(-0.2, 0),
                new DxfVertex2D(-0.5, 0.3),
                new DxfVertex2D(-0.3, 0.5),
                new DxfVertex2D(0, 0.2),
                new DxfVertex2D(0.3, 0.5),
                new DxfVertex2D(0.5, 0.3),
                new DxfVertex2D(0.2, 0),
                new DxfVertex2D(0.5, -0.3),
                new DxfVertex2D(0.3, -0.5),
                new DxfVertex2D(0, -0.2),
                new DxfVertex2D(-0.3, -0.5),
                new DxfVertex2D(-0.5, -0.3)
            });
            poly.Closed = true;
            poly.Color = EntityColor.ByBlock;
            symbol.Entities.Add(poly);
            for (int count = 0; count < symbol.Entities.Count; count++)
            {
                symbol.Entities[count].LineWeight = (short)(-2);
            }
            this.m_DxfBlockSymbolsOutlines.Add(TGIS_MarkerStyle.DiagCross, symbol);

            // MarkerStyle.TriangleUp
            symbol = new DxfBlock("TriangleUpSymbolOutline");
            // Triangles are built from three separate lines rather than a closed polyline. This
            // one has its base on y = -0.5 and its apex at (0, 0.5).
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(-0.5, -0.5), new Point2D(0, 0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(0, 0.5), new Point2D(0.5, -0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(0.5, -0.5), new Point2D(-0.5, -0.5)));
            for (int count = 0; count < symbol.Entities.Count; count++)
            {
                symbol.Entities[count].LineWeight = (short)(-2);
            }
            this.m_DxfBlockSymbolsOutlines.Add(TGIS_MarkerStyle.TriangleUp, symbol);

            // MarkerStyle.TriangleDown   
            symbol = new DxfBlock("TriangleDownSymbolOutline");
            // Mirror of the up triangle: the apex is at (0, -0.5) and the base lies on y = 0.5.
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(0, -0.5), new Point2D(-0.5, 0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(-0.5, 0.5), new Point2D(0.5, 0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(0.5, 0.5), new Point2D(0, -0.5)));
            for (int count = 0; count < symbol.Entities.Count; count++)
            {
                symbol.Entities[count].LineWeight = (short)(-2);
            }
            this.m_DxfBlockSymbolsOutlines.Add(TGIS_MarkerStyle.TriangleDown, symbol);

            // MarkerStyle.TriangleLeft
            symbol = new DxfBlock("TriangleLeftSymbolOutline");
            // The apex points left at (-0.5, 0) and the base is the vertical edge at x = 0.5.
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(-0.5, 0), new Point2D(0.5, 0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(0.5, 0.5), new Point2D(0.5, -0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(0.5, -0.5), new Point2D(-0.5, 0)));
            for (int count = 0; count < symbol.Entities.Count; count++)
            {
                symbol.Entities[count].LineWeight = (short)(-2);
            }
            this.m_DxfBlockSymbolsOutlines.Add(TGIS_MarkerStyle.TriangleLeft, symbol);

            // MarkerStyle.TriangleRight
            symbol = new DxfBlock("TriangleRightSymbolOutline");
            // The apex points right at (0.5, 0) and the base is the vertical edge at x = -0.5.
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(0.5, 0), new Point2D(-0.5, -0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(-0.5, -0.5), new Point2D(-0.5, 0.5)));
            symbol.Entities.Add(new DxfLine(EntityColor.ByBlock, new Point2D(-0.5, 0.5), new Point2D(0.5, 0)));
            for (int count = 0; count < symbol.Entities.Count; count++)
            {
                symbol.Entities[count].LineWeight = (short)(-2);
            }
            this.m_DxfBlockSymbolsOutlines.Add(TGIS_MarkerStyle.TriangleRight, symbol);


            //MarkerStyle.Box
            symbol = new DxfBlock("BoxSymbolFill");
            // Fill blocks repeat each outline's geometry as the boundary of a solid hatch. Box and
            // the triangles use a Default-type path built from LineEdge segments with the same
            // corners as their outline lines. Fill blocks set no lineweight.
            hatch = new DxfHatch();
            hatch.Color = EntityColors.ByBlock;
            path = new DxfHatch.BoundaryPath();
            path.Type = BoundaryPathType.Default;
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(-0.5, -0.5), new Point2D(-0.5, 0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(-0.5, 0.5), new Point2D(0.5, 0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(0.5, 0.5), new Point2D(0.5, -0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(0.5, -0.5), new Point2D(-0.5, -0.5)));
            hatch.BoundaryPaths.Add(path);
            symbol.Entities.Add(hatch);
            this.m_DxfBlockSymbolsFill.Add(TGIS_MarkerStyle.Box, symbol);


            // MarkerStyle.Circle
            symbol = new DxfBlock("CircleSymbolFill");
            hatch = new DxfHatch();
            hatch.Color = EntityColors.ByBlock;
            path = new DxfHatch.BoundaryPath();
            // Circle, cross and diagonal cross fills use a Polyline-type path, and PolylineData
            // receives the same vertices as the matching outline polyline.
            path.Type = BoundaryPathType.Polyline;
            hatch.BoundaryPaths.Add(path);
            path.PolylineData = new DxfHatch.BoundaryPath.Polyline();
            for (int i = 0; i < 36; i++)
            {
                //10 * pi/180 = pi/18
                path.PolylineData.Vertices.Add(new DxfHatch.BoundaryPath.Polyline.Vertex(0.5 * Math.Cos(i * 10 * 0.017453292519943295), 0.5 * Math.Sin(i * 10 * 0.017453292519943295)));
            }
            // Closing the boundary makes the hatch region the full 36-sided polygon rather than an
            // open chain.
            path.PolylineData.Closed = true;
            symbol.Entities.Add(hatch);
            this.m_DxfBlockSymbolsFill.Add(TGIS_MarkerStyle.Circle, symbol);

            // MarkerStyle.Cross
            symbol = new DxfBlock("CrossSymbolFill");
            hatch = new DxfHatch();
            hatch.Color = EntityColors.ByBlock;
            path = new DxfHatch.BoundaryPath();
            path.Type = BoundaryPathType.Polyline;
            hatch.BoundaryPaths.Add(path);
            path.PolylineData = new DxfHatch.BoundaryPath.Polyline(
                new DxfHatch.BoundaryPath.Polyline.Vertex[]
                {
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.5, 0.15),
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.15, 0.15),
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.15, 0.5),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.15, 0.5),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.15, 0.15),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.5, 0.15),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.5, -0.15),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.15, -0.15),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.15, -0.5),
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.15, -0.5),
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.15, -0.15),
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.5, -0.15)
                });
            // The closed flag joins (-0.5, -0.15) back to (-0.5, 0.15), completing the cross
            // boundary.
            path.PolylineData.Closed = true;
            symbol.Entities.Add(hatch);
            this.m_DxfBlockSymbolsFill.Add(TGIS_MarkerStyle.Cross, symbol);

            // MarkerStyle.DiagCross
            symbol = new DxfBlock("DiagonalCrossSymbolFill");
            hatch = new DxfHatch();
            hatch.Color = EntityColors.ByBlock;
            path = new DxfHatch.BoundaryPath();
            path.Type = BoundaryPathType.Polyline;
            hatch.BoundaryPaths.Add(path);
            path.PolylineData = new DxfHatch.BoundaryPath.Polyline(
                new DxfHatch.BoundaryPath.Polyline.Vertex[]
                {
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.2, 0),
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.5, 0.3),
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.3, 0.5),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0, 0.2),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.3, 0.5),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.5, 0.3),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.2, 0),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.5, -0.3),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0.3, -0.5),
                new DxfHatch.BoundaryPath.Polyline.Vertex(0, -0.2),
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.3, -0.5),
                new DxfHatch.BoundaryPath.Polyline.Vertex(-0.5, -0.3)
                });
            path.PolylineData.Closed = true;
            symbol.Entities.Add(hatch);
            this.m_DxfBlockSymbolsFill.Add(TGIS_MarkerStyle.DiagCross, symbol);

            // MarkerStyle.TriangleUp
            symbol = new DxfBlock("TriangleUpSymbolFill");
            hatch = new DxfHatch();
            hatch.Color = EntityColors.ByBlock;
            path = new DxfHatch.BoundaryPath();
            path.Type = BoundaryPathType.Default;
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(-0.5, -0.5), new Point2D(0, 0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(0, 0.5), new Point2D(0.5, -0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(0.5, -0.5), new Point2D(-0.5, -0.5)));
            hatch.BoundaryPaths.Add(path);
            symbol.Entities.Add(hatch);
            this.m_DxfBlockSymbolsFill.Add(TGIS_MarkerStyle.TriangleUp, symbol);

            // MarkerStyle.TriangleDown   
            symbol = new DxfBlock("TriangleDownSymbolFill");
            hatch = new DxfHatch();
            hatch.Color = EntityColors.ByBlock;
            path = new DxfHatch.BoundaryPath();
            path.Type = BoundaryPathType.Default;
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(0, -0.5), new Point2D(-0.5, 0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(-0.5, 0.5), new Point2D(0.5, 0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(0.5, 0.5), new Point2D(0, -0.5)));
            hatch.BoundaryPaths.Add(path);
            symbol.Entities.Add(hatch);
            this.m_DxfBlockSymbolsFill.Add(TGIS_MarkerStyle.TriangleDown, symbol);

            // MarkerStyle.TriangleLeft
            symbol = new DxfBlock("TriangleLeftSymbolFill");
            hatch = new DxfHatch();
            hatch.Color = EntityColors.ByBlock;
            path = new DxfHatch.BoundaryPath();
            path.Type = BoundaryPathType.Default;
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(-0.5, 0), new Point2D(0.5, 0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(0.5, 0.5), new Point2D(0.5, -0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(0.5, -0.5), new Point2D(-0.5, 0)));
            hatch.BoundaryPaths.Add(path);
            symbol.Entities.Add(hatch);
            this.m_DxfBlockSymbolsFill.Add(TGIS_MarkerStyle.TriangleLeft, symbol);

            // MarkerStyle.TriangleRight
            symbol = new DxfBlock("TriangleRightSymbolFill");
            hatch = new DxfHatch();
            hatch.Color = EntityColors.ByBlock;
            path = new DxfHatch.BoundaryPath();
            path.Type = BoundaryPathType.Default;
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(0.5, 0), new Point2D(-0.5, -0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(-0.5, -0.5), new Point2D(-0.5, 0.5)));
            path.Edges.Add(new DxfHatch.BoundaryPath.LineEdge(new Point2D(-0.5, 0.5), new Point2D(0.5, 0)));
            hatch.BoundaryPaths.Add(path);
            symbol.Entities.Add(hatch);
            this.m_DxfBlockSymbolsFill.Add(TGIS_MarkerStyle.TriangleRight, symbol);

        }



        /// <summary>
        /// Fills the dictionary m_DxfLineTypes to put DxfLineTypes into the in-file for DxfLineTypes 
        /// according to GIS-PenStyles.
        /// <b><u>NOTE</u></b>: LineTypes are scaled, multiplied with m_LineTypeScale Value equals smaller gaps between lines. Default is 1:10
        /// </summary>
        public void FillDxfLineTypes()
        {
            double scale = this.m_LineTypeScale;
            // In each pattern a positive value is a drawn dash, a negative value a gap, and 0 a
            // dot, all multiplied by scale. At scale 1, Dash draws 0.5 and skips 0.5, repeating
            // every 1 unit; at scale 0.1 it repeats every 0.1. DashDot repeats every 1.1 × scale,
            // while DashDotDot and Dot repeat every 1.0 × scale.
            m_DxfLineTypes.Add(TGIS_PenStyle.Dash, new DxfLineType("PsDash", new double[] { 0.5 * scale, -0.5 * scale }));
            m_DxfLineTypes.Add(TGIS_PenStyle.DashDot, new DxfLineType("PsDashDot", new double[] { 0.5 * scale, -0.3 * scale, 0, -0.3 * scale }));
            m_DxfLineTypes.Add(TGIS_PenStyle.DashDotDot, new DxfLineType("PsDashDotDot", new double[] { 0.25 * scale, -0.25 * scale, 0, -0.25 * scale, 0, -0.25 * scale }));
            m_DxfLineTypes.Add(TGIS_PenStyle.Dot, new DxfLineType("PsDot", new double[] { 0, -0.5 * scale, 0, -0.5 * scale }));
            // Solid gets a single positive element, which is one continuous dash of length 1 ×
            // scale.
            m_DxfLineTypes.Add(TGIS_PenStyle.Solid, new DxfLineType("PsSolid", new double[] { 1 * scale }));
        }

        /// <summary>
        /// Outputs appropriate DxfLineType according to GIS-PenStyle.
        /// </summary>
        /// <param name="p_penstyle">P_penstyle.</param>
        public DxfLineType DxfLineTypeFromPenStyle(TGIS_PenStyle p_penstyle)
        {
            // Clear has no entry of its own and is served the Solid line type. Any other pen style
            // that is not one of the five keys filled by FillDxfLineTypes makes the indexer throw
            // KeyNotFoundException.
            if (p_penstyle == TGIS_PenStyle.Clear)
            {
                return m_DxfLineTypes[TGIS_PenStyle.Solid];
            }
            return m_DxfLineTypes[p_penstyle];
        }



        #endregion



        #region DxfLineWeights

        ///<summary>
        /// Array containing all possible DxfLineweights in 100th Millimeter.
        ///
        /// </summary>
        public static short[] LineWeights = { 5, 9, 13, 15, 18, 20, 25, 30, 35, 40, 50, 53, 60, 70, 80, 90, 100, 106, 120, 140, 158, 200, 211 };


        /// <summary>
        /// converts the given Twip value to a corresponding lineweight
        /// </summary>
        /// <returns>The weight from twips.</returns>
        /// <param name="p_twips">P_twips.</param>
        public static short LineWeightFromTwips(int p_twips)
        {
            // Zero or negative widths give lineweight 0.
            if (p_twips <= 0)
                return 0;
            // This clamp compares the raw twip value, not the scaled one, so any input above 211
            // twips returns 211 without a table lookup.
            if (p_twips > 211)
                return 211;
            // Multiplying by 1.7636684 brings the twip value into the units of the LineWeights
            // table, and the cast truncates toward zero. For example, 10 twips becomes 17.
            int twip = (int)(p_twips * 1.7636684);
            // The loop walks the sorted table while the distance to the scaled value keeps
            // shrinking, and returns the previous entry as soon as the distance stops shrinking; a
            // tie returns the smaller weight. Example: for 17 the distances are 12, 8, 4, 2 and 1
            // for entries 5, 9, 13, 15 and 18, then 3 for entry 20, so 18 is returned.
            int lastDiff = System.Math.Abs(LineWeights[0] - twip);
            for (int i = 1; i < LineWeights.Length; i++)
            {
                int diff = System.Math.Abs(LineWeights[i] - twip);

                if (diff>= lastDiff)
                {
                    return LineWeights[i - 1];
                }
                else
                {
                    lastDiff = diff;
                }
            }

            // Reached only when the distance shrank all the way to the last entry, meaning the
            // scaled value is nearest 211. For example, 200 twips scales to 352, which lands here.
            return 211;
        }
        #endregion


        #region Symbol Size/ Offset

        /// <summary>
        /// converts the GIS-Symbol Size (p_size) into 5mm-based Size for Dxf Symbol Insert.
        /// According to Scale
        /// </summary>
        /// <returns>The size from GIS.</returns>
        /// <param name="p_size">P_size.</param>
        public static double SymbolSizeFromGIS(int p_size, double p_preferredscale)
        {
            // Negative sizes are made positive by multiplying by -20, so -5 becomes 100.
            if (p_size < 0)
            {
                p_size = p_size * -20;
            }
            // Values above 1,000,000,000 form a separate range: the offset is removed and the
            // remainder is scaled by 0.017636684 × 0.001, ignoring p_preferredscale. For example,
            // 1,000,000,500 leaves 500, which gives 0.008818342.
            if (p_size > 1000000000)
            {
                p_size -= 1000000000;
                return p_size * 0.017636684 * 0.001;
            }
            // In the ordinary case the size is multiplied by 0.017636684 and divided by
            // p_preferredscale. With a scale of 10, a size of 100 gives 0.017636684.
            return p_size * 0.017636684 * (1 / p_preferredscale);
        }


        /// <summary>
        /// converts the GIS-Symbol Size (p_size) into 5mm-based Size for Dxf Symbol Insert.
        /// </summary>
        /// <returns>The size from GIS.</returns>
        /// <param name="p_size">P_size.</param>
        public static double SymbolSizeFromGIS(int p_size)
        {
            // Fixes the preferred scale at 10; GetOffsetPoint relies on this overload.
            return SymbolSizeFromGIS(p_size, 10);
        }


        #endregion

        #region Rotation/ Angle

        /// <summary>
        /// Gets the math rotation.
        /// </summary>
        /// <returns>The math rotation.</returns>
        /// <param name="p_angle">P_angle.</param>
        public static double getMathRotation(double p_angle)
        {
            // An angle of 0 stays 0. Any other angle is subtracted from a full turn, which
            // reverses its direction, so π/2 becomes 3π/2. An input of exactly 2π also gives 0
            // through the subtraction, and inputs above 2π give negative results.
            if (p_angle == 0)
            {
                return 0;
            }
            else
            {
                return 2 * Math.PI - p_angle;
            }
        }

        /// <summary>
        /// Gets the math angle.
        /// </summary>
        /// <returns>The math angle.</returns>
        /// <param name="p_angle">P_angle.</param>
        public static double getMathAngle(double p_angle)
        {
            double result = 0.0;
            // One full turn is added to a negative angle, so inputs from -2π up to 0 land in [0,
            // 2π]. Inputs below -2π stay negative and fall into the first branch below.
            if (p_angle < 0)
            {
                p_angle = (2 * Math.PI) + p_angle;
            }
            // The first two branches both compute π/2 − a and the last two both compute 3π/2 − a.
            // The upper half-turn is thus mirrored about π/2 and the lower half-turn about 3π/2.
            // For any input in [0, 2π] the result lies within [-π/2, π/2]. Examples: 0 gives π/2,
            // 3π/4 gives -π/4, 5π/4 gives π/4, and 2π gives -π/2.
            if (p_angle <= 1 * 0.5 * Math.PI)
            {
                return 0.5 * Math.PI - p_angle;
            }
            else if (1 * 0.5 * Math.PI < p_angle && p_angle <= 1 * Math.PI)
            {
                return -1 * (p_angle - 0.5 * Math.PI);
            }
            else if (1 * Math.PI < p_angle && p_angle <= 1.5 * Math.PI)
            {
                return 1.5 * Math.PI - p_angle;
            }
            else if (1.5 * Math.PI < p_angle && p_angle <= 2 * Math.PI)
            {
                return -1 * (p_angle - 1.5 * Math.PI);
            }
            else
            {
                // Reached only by angles still above 2π or by NaN, both of which return 0.
                return result;
            }
        }

        #endregion


        #region DxfEntity

        ///<summary>
        /// Gets the Dxf Polyline2D from arc.
        /// </summary>
        /// <returns>The dxf polyline form arc.</returns>
        /// <param name="p_shape">P_shape.</param>
        /// <param name="p_layer">P_layer.</param>
        public static DxfPolyline2D getDxfPolyline2DFromArc(TGIS_Shape p_shape, DxfLayer p_layer)
        {
            // Only part 0 of the shape is read, so any further parts are not included, and Z
            // values are dropped. The polyline is left open.
            DxfPolyline2D result = new DxfPolyline2D();
            for (int i = 0; i < p_shape.GetPartSize(0); i++)
            {
                TGIS_Point3D pt = p_shape.GetPoint3D(0, i);
                result.Vertices.Add(pt.X, pt.Y);
                
            }
            result.Layer = p_layer;
            result.Closed = false;
            return result;
        }

        ///<summary>
        /// Gets the Dxf Polyline3D from arc.
        /// </summary>
        /// <returns>The dxf polyline form arc.</returns>
        /// <param name="p_shape">P_shape.</param>
        /// <param name="p_layer">P_layer.</param>
        public static DxfPolyline3D getDxfPolyline3DFromArc(TGIS_Shape p_shape, DxfLayer p_layer)
        {
            // Same walk over part 0 as the 2D version, but each vertex keeps its Z value; the
            // polyline is left open.
            DxfPolyline3D result = new DxfPolyline3D();
            for (int i = 0; i < p_shape.GetPartSize(0); i++)
            {
                TGIS_Point3D pt = p_shape.GetPoint3D(0, i);
                result.Vertices.Add(pt.X, pt.Y, pt.Z);

            }
            result.Layer = p_layer;
            result.Closed = false;
            return result;
        }





        ///<summary>
        /// Gets the Dxf Polyline from one part of a GIS polygon
        /// </summary>
        /// <returns>The dxf polyline form polygon part.</returns>
        /// <param name="p_shape">P_shape.</param>
        /// <param name="p_part">P_part.</param>
        /// <param name="p_layer">P_layer.</param>
        public static DxfPolyline2D getDxfPolyline2DFromPolygonPart(TGIS_Shape p_shape, int p_part, DxfLayer p_layer)
        {
            // Reads the part given by p_part. Closed = true joins the last vertex back to the
            // first, whether or not the GIS part already repeats its first point at the end.
            DxfPolyline2D result = new DxfPolyline2D();
            for (int i = 0; i < p_shape.GetPartSize(p_part); i++)
            {
                TGIS_Point3D pt = p_shape.GetPoint3D(p_part, i);
                result.Vertices.Add(pt.X, pt.Y);
            }
            result.Layer = p_layer;
            result.Closed = true;
            return result;
        }


        ///<summary>
        /// GIS-Polygon 2D to Dxf Hatch
        /// </summary>
        /// <returns>The hatch from polygon.</returns>
        /// <param name="p_shape">P_shape.</param>
        /// <param name="p_layer">P_layer.</param>
        public static DxfHatch GetHatchFromPolygon(TGIS_Shape p_shape, DxfLayer p_layer)
        {
            // Every part of the shape becomes its own Polyline-type boundary path inside one
            // hatch, using the 2D points from GetPoint.
            DxfHatch result = new DxfHatch();
            for (int i = 0; i < p_shape.GetNumParts(); i++)
            {
                DxfHatch.BoundaryPath path = new DxfHatch.BoundaryPath();
                path.Type = BoundaryPathType.Polyline;
                path.PolylineData = new DxfHatch.BoundaryPath.Polyline();
                TGIS_Point pt;
                int j = p_shape.GetNumPoints();
                for (int k = 0; k < p_shape.GetPartSize(i); k++)
                {
                    pt = p_shape.GetPoint(i, k);
                    path.PolylineData.Vertices.Add(new DxfHatch.BoundaryPath.Polyline.Vertex(pt.X, pt.Y));
                }
                // Each boundary path is closed, so an open last segment in the GIS data is still
                // joined back to its start.
                path.PolylineData.Closed = true;
                result.BoundaryPaths.Add(path);
            }
            // The hatch is coloured ByBlock, unlike getDxfPoint, which sets an explicit RGB
            // colour.
            result.Color = EntityColor.ByBlock;
            result.Layer = p_layer;
            return result;
        }

        ///<summary>
        /// GIS-Point 2D to Dxf Point
        /// </summary>
        /// <returns>The dxf point.</returns>
        /// <param name="p_shape">P_shape.</param>
        /// <param name="p_color">P_color.</param>
        /// <param name="p_layer">P_layer.</param>
        public static DxfPoint getDxfPoint(TGIS_Shape p_shape, int p_color, DxfLayer p_layer)
        {
            // The position is the first vertex of part 0, keeping its Z value. p_color goes
            // through EntityColor.CreateFromRgb, so it is read as a packed RGB integer.
            DxfPoint result = new DxfPoint();
            TGIS_Point3D point = p_shape.GetPoint3D(0, 0);
            result.Position = new Point3D(point.X, point.Y, point.Z);
            result.Color = EntityColor.CreateFromRgb(p_color);
            result.Layer = p_layer;
            return result;
        }

        #endregion

        ///<summary>
        /// converts the label-Attachment from the GIS Layer to Autocad Attachment according to GIS-Layer
        /// </summary>
        /// <returns>The attachment point.</returns>
        /// <param name="p_labelpositions">P_labelpositions.</param>
        public static AttachmentPoint GetAttachmentPoint(TGIS_LabelPosition p_labelpositions)
        {
            // The checks run in a fixed order and the first set flag wins. A value combining
            // several positions therefore maps by the earliest one listed; UpRight combined with
            // MiddleCenter gives BottomLeft. Each position anchors the opposite side of the text,
            // so a label placed up and right of its point is anchored at its bottom-left.
            if (p_labelpositions.HasFlag(TGIS_LabelPosition.UpRight)) { return AttachmentPoint.BottomLeft; }
            if (p_labelpositions.HasFlag(TGIS_LabelPosition.MiddleCenter)) { return AttachmentPoint.MiddleCenter; }
            if (p_labelpositions.HasFlag(TGIS_LabelPosition.UpCenter)) { return AttachmentPoint.BottomCenter; }
            if (p_labelpositions.HasFlag(TGIS_LabelPosition.DownCenter)) { return AttachmentPoint.TopCenter; }
            if (p_labelpositions.HasFlag(TGIS_LabelPosition.MiddleRight)) { return AttachmentPoint.MiddleLeft; }
            if (p_labelpositions.HasFlag(TGIS_LabelPosition.MiddleLeft)) { return AttachmentPoint.MiddleRight; }
            if (p_labelpositions.HasFlag(TGIS_LabelPosition.UpLeft)) { return AttachmentPoint.BottomRight; }
            if (p_labelpositions.HasFlag(TGIS_LabelPosition.DownLeft)) { return AttachmentPoint.TopRight; }
            if (p_labelpositions.HasFlag(TGIS_LabelPosition.DownRight)) { return AttachmentPoint.TopLeft; }
            // No matching flag falls back to the same anchor as UpRight.
            return AttachmentPoint.BottomLeft;
        }




        /// <summary>
        /// Gets the offset of the label from its insertion point according to the attachment point.
        /// </summary>
        /// <returns>The offset point.</returns>
        /// <param name="p_Size">P_ size.</param>
        /// <param name="p_attachmentpoint">P_attachmentpoint.</param>
        public static Point2D GetOffsetPoint(int p_Size, AttachmentPoint p_attachmentpoint)
        {
            //Terminology: The insertionpoint has the center of the labeltext as origin (MiddleCenter). An outer corner (e.g. BottomLeft) of the labeltext can be set as new offset point (origin).
            double offsetsize = SymbolSizeFromGIS(p_Size) * 0.5;
            // offsetsize is half the converted symbol size, and each case moves the anchor away
            // from the symbol toward the side where the text extends. Example: p_Size 100 gives
            // 0.017636684 × 0.5 = 0.008818342, so BottomLeft returns (0.0088, 0.0088) and TopRight
            // returns (-0.0088, -0.0088). MiddleCenter and any unlisted attachment point return
            // (0, 0).
            switch (p_attachmentpoint)
            {
                case AttachmentPoint.MiddleCenter:
                    return new Point2D(0, 0);
                case AttachmentPoint.BottomCenter:
                    return new Point2D(0, offsetsize);
                case AttachmentPoint.BottomLeft:
                    return new Point2D(offsetsize, offsetsize);
                case AttachmentPoint.BottomRight:
                    return new Point2D(-1 * offsetsize, offsetsize);
                case AttachmentPoint.MiddleLeft:
                    return new Point2D(offsetsize, 0);
                case AttachmentPoint.MiddleRight:
                    return new Point2D(-1 * offsetsize, 0);
                case AttachmentPoint.TopCenter:
                    return new Point2D(0, -1 * offsetsize);
                case AttachmentPoint.TopLeft:
                    return new Point2D(offsetsize, -1 * offsetsize);
                case AttachmentPoint.TopRight:
                    return new Point2D(-1 * offsetsize, -1 * offsetsize);
                default:
                    return new Point2D(0, 0);
            }
        }



        /// <summary>
        /// Builds the label string from the field values of the shape, separated by DXF line breaks.
        /// </summary>
        /// <returns>The labelstring from fields.</returns>
        /// <param name="p_shape">P_shape.</param>
        /// <param name="p_fieldnames">P_fieldnames.</param>
        public static string GetLabelstringFromFields(TGIS_Shape p_shape, ArrayList p_fieldnames)
        {
            string resultstring = "";
            // \P is the paragraph break inside DXF MText, and the verbatim string keeps the
            // backslash literal. Example: fields with values "Elm" and "7" produce Elm\P7.
            string linebreak = @"\P";

            // A single field returns its value directly. An empty list reaches p_fieldnames[0]
            // below, where ArrayList throws ArgumentOutOfRangeException. Each entry is cast to
            // string, so a non-string entry throws InvalidCastException.
            if (p_fieldnames.Count == 1)
            {
                return p_shape.GetField((string)p_fieldnames[0]).ToString();
            }
            resultstring += p_shape.GetField((string)p_fieldnames[0]).ToString();
            for (int i = 1; i < p_fieldnames.Count; i++)
            {
                resultstring += linebreak;
                resultstring += p_shape.GetField((string)p_fieldnames[i]).ToString();
            }
            return resultstring;
        }


        /// <summary>
        /// splits the valuestring for each attribute into a seperate entry of returned arraylist
        /// </summary>
        /// <returns>The labelfields.</returns>
        /// <param name="p_labelvalue">P_labelvalue.</param>
        public static ArrayList GetLabelfields(string p_labelvalue)
        {
            ArrayList resultlist = new ArrayList();
            bool fieldcontinue = false;
            // Collects the characters between braces, with each '{' starting a new entry. The '}'
            // test runs before appending, so closing braces are excluded; the '{' test runs after,
            // so opening braces are excluded too. Example: "{NAME} ({ID})" yields NAME and ID, and
            // text outside braces is dropped. An unclosed brace collects characters to the end of
            // the string. Empty input gives an empty list.
            for (int i = 0; i < p_labelvalue.Length; i++)
            {
                if (p_labelvalue[i].ToString() == "}")
                {
                    fieldcontinue = false;
                }
                if (fieldcontinue)
                {
                    resultlist[resultlist.Count - 1] = (string)resultlist[resultlist.Count - 1] + p_labelvalue[i].ToString();
                }
                // A '{' met inside an open field has already been appended to the current entry
                // before the new entry starts, so "{{a}" yields "{" and "a".
                if (p_labelvalue[i].ToString() == "{")
                {
                    resultlist.Add("");
                    fieldcontinue = true;
                }
            }
            return resultlist;
        }



        #region SymbolFill

        //dxfBlockSymbols
        /// <summary>
        /// Key: DxfBlock of Marker for Layer, existing symbols are of TGIS_MarkerStyle Box, Circle, Cross, DiagCross, TriangleUp, TriangleDown, TriangleLeft, TriangleRight
        /// </summary>
        public Dictionary<TGIS_MarkerStyle, DxfBlock> m_DxfBlockSymbolsOutlines = new Dictionary<TGIS_MarkerStyle, DxfBlock>();
        /// <summary>
        /// Key: DxfBlock of Marker for Layer, existing symbols are of TGIS_MarkerStyle Box, Circle, Cross, DiagCross, TriangleUp, TriangleDown, TriangleLeft, TriangleRight
        /// </summary>
        public Dictionary<TGIS_MarkerStyle, DxfBlock> m_DxfBlockSymbolsFill = new Dictionary<TGIS_MarkerStyle, DxfBlock>();

        #endregion
    }

}
