/*
 * Undoable shape edit that stores geometry copies from before and after the edit and writes one or
 * the other back onto the live shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CDLAB.WinCan.SDK.GIS.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.LayerShapeCommands
{
    public class EditShapeLayerCommand : ReversibleCommand
    {
        private readonly TGIS_Shape _beforeEditGeometry;
        private readonly TGIS_Shape _afterEditGeometry;
        private readonly TGIS_Shape _editShape;

        /// <summary>
        /// Copies are taken at construction, so later changes to the live shape do not alter the
        /// stored states. A null org marks a shape that did not exist before the edit.
        /// </summary>
        public EditShapeLayerCommand(TGIS_Shape modified, TGIS_Shape org,MainForm_Ribbon mainForm) : base(modified.Layer, mainForm)
        {
            _beforeEditGeometry = org?.CreateCopy();
            _afterEditGeometry = modified?.CreateCopy();
            _editShape = modified;
        }

        public override string Name { get { return "Edit shape"; } }

        protected override bool ExecuteCommand(bool undo)
        {
            // Returns false without doing anything when there is no after-state or it is marked
            // deleted.
            if (_afterEditGeometry == null || _afterEditGeometry.IsDeleted)
            {
                return false;
            }
            // For a newly created shape, undo removes it from the layer's items. Redo adds it back
            // only when it is not already there, so repeated redo does not duplicate it.
            if (_beforeEditGeometry == null)
            {
                if (undo)
                {
                    Layer.Items.Remove(_editShape);
                }
                else
                {
                    if (!Layer.Items.Contains(_editShape))
                    {
                        Layer.Items.Add(_editShape);
                    }
                }
                return true;
            }
            // An existing shape is made editable before its geometry is overwritten with the
            // chosen copy.
            _editShape.MakeEditable();
            if (undo)
            {
                _editShape.CopyGeometry(_beforeEditGeometry);
            }
            else
            {
                _editShape.CopyGeometry(_afterEditGeometry);
            }
            return true;
        }
    }
}
