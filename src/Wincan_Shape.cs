/*
 * Turns map clicks into new shapes on a TatukGIS layer through the viewer's editor.
 * CreateNewGeometry must be called first on each click: it stores the viewer and layer in shared
 * fields, then PrepareShape picks a drawing method from the string in m_GeometryType, which
 * callers set beforehand. A point is created and committed at once. Lines and polygons are built
 * across several calls: while the editor is not editing, a click starts a new shape, and later
 * clicks append vertices to the editor's current shape.
 */
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using System.Runtime.CompilerServices;

namespace PeldeVex
{
    public abstract class Wincan_Shape
    {
        /// <summary>
        /// Layer from the latest CreateNewGeometry call; the Add methods create their shapes in it.
        /// </summary>
        private TGIS_LayerAbstract m_Layer = null;
        private TGIS_ViewerWnd m_GISViewer;

        /// <summary>
        /// Chooses the branch in PrepareShape by exact, case-sensitive match; null or any unlisted
        /// value adds nothing.
        /// </summary>
        public string m_GeometryType { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreateNewGeometry(TGIS_ViewerWnd p_viewer, TGIS_LayerAbstract p_layer, TGIS_Point3D p_point)
        {
            // Stored before PrepareShape runs, because every Add method reaches the editor through
            // this field.
            this.m_GISViewer = p_viewer;            

            // Get current selected layer
            this.m_Layer = (TGIS_LayerVector)p_layer;
            // PrepareShape Geoemtry
            this.PrepareShape(p_point);

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PrepareShape(TGIS_Point3D p_point)
        {

            switch (this.m_GeometryType)
            {
                case "Point":
                    this.AddPoint(p_point);
                    break;
                case "Line":
                    this.AddLine(p_point);
                    break;
                case "LineRectangle":

                    this.AddLineRectangle(p_point);
                    break;
                case "LineCircle":
                    this.AddLineCircle(p_point);
                    break;
                case "AreaPolygon":
                    this.AddAreaPolygon(p_point);
                    break;
                case "AreaRectangle":
                    this.AddAreaRectangle(p_point);
                    break;
                case "AreaCircle":
                    // AreaCircle goes through the polygon path, so it collects vertices one click
                    // at a time, like AreaPolygon.
                    this.AddAreaPolygon(p_point);

                    break;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddPoint(TGIS_Point3D p_point)
        {
            // Create a new shape in edit model
            m_GISViewer.Editor.CreateShape(this.m_Layer, p_point, TGIS_ShapeType.Point);
            // End editing
            m_GISViewer.Editor.EndEdit();

            // Returning to select mode means a point needs only one click, unlike lines and areas.
            m_GISViewer.Mode = TGIS_ViewerMode.Select;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddLine(TGIS_Point3D p_point)
        {

            TGIS_Shape shpLine = null;

            TGIS_Editor editor = m_GISViewer.Editor;

            // InEdit decides whether this click starts the line or extends it, so the line stays
            // open across calls until editing ends.
            if (!editor.InEdit)
            {
                // Start a new shape in LayerEdit/create a new shape if not in edit model
                editor.CreateShape(m_Layer, p_point, TGIS_ShapeType.Arc);
                // CurrentShape is the arc that CreateShape has just started.
                shpLine = (TGIS_Shape)editor.CurrentShape;
                // Create new part for polyline/polygon

                shpLine.AddPart();
            }
            else
            {
                shpLine = (TGIS_Shape)editor.CurrentShape;
                // Later clicks append to whatever shape the editor is currently editing;
                // Invalidate then marks it for redrawing.
                editor.AddPoint(p_point);
                shpLine.Invalidate();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddLineRectangle(TGIS_Point3D p_point)
        {


        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddLineCircle(TGIS_Point3D p_point)
        {

        }

        //Area Shapes
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddAreaRectangle(TGIS_Point3D p_point)
        {

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddAreaCircle(TGIS_Point3D p_point)
        {

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddAreaPolygon(TGIS_Point3D p_point)
        {
            TGIS_Shape shpArea = null;

            TGIS_Editor editor = m_GISViewer.Editor;

            // Same start-or-extend rule as AddLine, but the new shape is a polygon.
            if (!m_GISViewer.Editor.InEdit)
            {
                // Start a new shape in LayerEdit/create a new shape if not in edit model
                editor.CreateShape(this.m_Layer, p_point, TGIS_ShapeType.Polygon);
                shpArea = (TGIS_Shape)editor.CurrentShape;
                // Create new part for polyline/polygon

                shpArea.AddPart();
            }
            else
            {
                shpArea = (TGIS_Shape)editor.CurrentShape;

                editor.AddPoint(p_point);
                shpArea.Invalidate();
            }
        }
    }
}
