/*
 * Abstract base for interactive shape manipulators in the GIS viewer. It holds the viewer and the
 * VX connector and, for edits of VX objects, the centre point, base vector and objects to change.
 * Subclasses must supply mouse-move handling, EndEdit and ShowEditingHandles, while the click,
 * hover and cancel hooks do nothing by default and both Clean flags default to false.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;

namespace PeldeVex.Features.ShapeManipulation
{
    internal abstract class BaseShapeManipulator
    {
        protected VxConnector _vxConnector;
        protected TGIS_Point3D _manipulationCenterPoint;
        protected Vector3 _baseVector;
        protected List<IGisObject> _shapesToModify;
        protected MAPVXGisViewer _viewer;

        public abstract void OnMouseMove(TGIS_Point3D mouseMapPosition);

        public virtual bool CleanOnMouseClick
        {
            get
            {
                return false;
            }
        }
        public virtual bool CleanOnEscapePress
        {
            get
            {
                return false;
            }
        }
        public virtual void OnMouseClick(MouseEventArgs args) { }

        public virtual void OnMouseOver(MouseEventArgs args)
        {

        }


        public virtual void CancelEdit()
        {

        }

        public abstract void EndEdit();
        public abstract void ShowEditingHandles(TGIS_RendererAbstract renderer);

        /// <summary>
        /// Stores all five values for manipulators that act on VX objects; the list reference is
        /// kept as passed in.
        /// </summary>
        public BaseShapeManipulator(MAPVXGisViewer viewer, VxConnector vxConnector, TGIS_Point3D manipultionCenterPoint, Vector3 baseVector, List<IGisObject> shapesToModify)
        {
            this._vxConnector = vxConnector;
            this._baseVector = baseVector;
            this._shapesToModify = shapesToModify;
            this._manipulationCenterPoint = manipultionCenterPoint;
            this._viewer = viewer;
        }

        /// <summary>
        /// For manipulators that work on a layer rather than on VX objects, with no centre point
        /// or base vector.
        /// </summary>
        public BaseShapeManipulator(MAPVXGisViewer viewer, VxConnector vxConnector)
        {
            // The centre point, base vector and shape list keep their default values, so
            // subclasses built through this constructor should not read them.
            this._vxConnector = vxConnector;
            this._viewer = viewer;
        }
    }
}
