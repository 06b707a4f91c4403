/*
 * Undoable commit of point edits made in an info control to one shape, with a 3D variant using 3D
 * points and a 2D variant using plain points. Each constructor snapshots the shape before anything
 * is applied, so the command must be built before the new points reach the shape. Redo applies the
 * stored points through the viewer's layer helper, and undo copies the snapshot geometry back.
 */
using System.Collections;
using System.Collections.Generic;
using CDLAB.WinCan.SDK.GIS.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.LayerShapeCommands
{
    public class InfoControlCommitLayerCommand : ReversibleCommand
    {
        /// <summary>
        /// Chooses which point list and update call are used; each constructor sets exactly one of
        /// the two lists.
        /// </summary>
        bool _is3D;
        TGIS_Shape _shape;
        TGIS_Shape _beforeEditCopy;
        List<TGIS_Point3D> _points3D;
        List<TGIS_Point> _points;
        ArrayList _changeList;

        public InfoControlCommitLayerCommand(TGIS_Shape shape, List<TGIS_Point3D> points, ArrayList m_dataChangeList,MainForm_Ribbon mainForm) : base(shape.Layer, mainForm)
        {
            _is3D = true;
            _shape = shape;
            _points3D = points;
            _changeList = m_dataChangeList;

            _beforeEditCopy = _shape.CreateCopy();
        }

        public InfoControlCommitLayerCommand(TGIS_Shape shape, List<TGIS_Point> points, ArrayList m_dataChangeList, MainForm_Ribbon mainForm) : base(shape.Layer, mainForm)
        {
            _is3D = false;
            _shape = shape;
            _points = points;
            _changeList = m_dataChangeList;

            _beforeEditCopy = _shape.CreateCopy();
        }

        public override string Name => "Info control edit";

        protected override bool ExecuteCommand(bool undo)
        {
            if (_is3D)
            {
                return Execute3D(undo);
            }
            else
            {
                return Execute2D(undo);
            }
        }

        /// <summary>
        /// Redo passes the stored 3D points to UpdateShape. Both paths report success whatever the
        /// outcome.
        /// </summary>
        private bool Execute3D(bool undo)
        {
            if (undo)
            {
                _shape.CopyGeometry(_beforeEditCopy);
            }
            else
            {
                _mainForm.MAPVXGisViewer.VxLayers.UpdateShape(_shape, _points3D);
            }
            return true;
        }
        /// <summary>
        /// Same as the 3D path, but with 2D points passed through UpdateShapePoints.
        /// </summary>
        private bool Execute2D(bool undo)
        {
            if (undo)
            {
                _shape.CopyGeometry(_beforeEditCopy);
            }
            else
            {
                _mainForm.MAPVXGisViewer.VxLayers.UpdateShapePoints(_shape, _points);
            }
            return true;
        }
    }
}
