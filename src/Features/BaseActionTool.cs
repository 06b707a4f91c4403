/*
 * Base class for map tools bound to one viewer: mouse up, down and move handlers receive the mouse
 * event and a 3D map position, and Draw receives a renderer. Every handler here is empty, so a
 * derived tool overrides only what it needs.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Features
{
  public abstract class BaseActionTool
  {
    protected TGIS_Point _mousePosition;
    protected MAPVXGisViewer _viewer;
    protected List<TGIS_Point> _points = new List<TGIS_Point>();

    public BaseActionTool(MAPVXGisViewer viewer)
    {
      _viewer = viewer;
    }

    public virtual void OnMouseUp(MouseEventArgs e, TGIS_Point3D position)
    {

    }

    public virtual void OnMouseDown(MouseEventArgs e, TGIS_Point3D position)
    {

    }

    public virtual void OnMouseMove(MouseEventArgs e, TGIS_Point3D position)
    {

    }
    public virtual void Draw(TGIS_RendererAbstract renderer)
    {

    }
  }
}
