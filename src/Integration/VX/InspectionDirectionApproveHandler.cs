/*
 * Finds sections whose child sections hint that the inspection direction needs review, and lets
 * the user approve or flip them in a dialog. On every UpdateReady from the VX connector, if the
 * licence allows it and the catalog name contains "GDMS", the section layer's shapes are filtered,
 * an open dialog is refreshed, and a dialog is opened when matches exist. The dialog receives this
 * handler, which offers internal methods to select and zoom, invert or approve an inspection, and
 * to reset state on close. While the dialog is open the main form is disabled.
 */
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Model;
using CDLAB.WinCan.MQData;
using CDLAB.WinCan.MQMessaging.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Forms;
using PeldeVex.Classes;
using CDLAB.Net.Enums;
using CDLAB.Core;
using CDLAB.Core.Helpers;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.MQMessaging;

namespace PeldeVex.Integration.VX
{
    public class InspectionDirectionApproveHandler
    {
        /// <summary>
        /// A child counts as too long when its length exceeds 80% of its parent's: for a parent of
        /// 100, a child of 81 is flagged and one of 80 is not.
        /// </summary>
        private static readonly double LENGTH_FACTOR = 0.8;
        private VxConnector _vxConnector;
        private Form _mainForm;
        private MAPVXGisViewer _mapVxGisViewer;

        private InspectionDirectionApproveForm _inspDirApproveForm;

        public bool FormOpened { get; private set; }

        public InspectionDirectionApproveHandler(MAPVXGisViewer mapVxGisViewer, Form mainForm)
        {
            _mainForm = mainForm;
            _mapVxGisViewer = mapVxGisViewer;
            _vxConnector = _mapVxGisViewer.VxConnector;
            // The handler reacts to every update the connector raises for as long as the connector
            // holds this subscription.
            _vxConnector.UpdateReady += _vxConnector_UpdateReady;
        }

        private void _vxConnector_UpdateReady(object sender, UpdateReadyEventArgs e)
        {
            if (WinCan_MapLicence.HaveLiceseFor(Modules.MapInspectionDirectionChange)
                && _vxConnector.LayerFieldsPovider.CatalogName.ContainsCaseLess("GDMS"))
            {
                InitDataAndShowDialog(_mapVxGisViewer.VxLayers.SectionLayer.Items);
            }
        }

        /// <summary>
        /// The map is checked whether it contains a section that is not identical to its branch overall direction
        /// </summary>
        public static IEnumerable<TGIS_Shape> FilterShapesForApproving(IEnumerable<TGIS_Shape> shapes)
        {
            // Both parent candidates and their children come from this set: shapes that are not
            // deleted, are tagged with a Section, and whose latest inspection is not yet approved.
            var notDeletedShapes = shapes.Where(shape => !shape.IsDeleted && shape.TagPointer is Section && !((Section) shape.TagPointer).LatestInspection.Approved);

            // For each candidate, its children are the candidates whose ParentSection is that same
            // Section object; a parent is returned only if it has children and one of them is too
            // long or two of them cross. The child lookup scans the whole set for every shape, so
            // cost grows with the square of the count.
            return notDeletedShapes.Select(shape => new
                {
                    MainShape = shape, 
                    ChildShapes = notDeletedShapes.Where(y => (y.TagPointer as Section).ParentSection == shape.TagPointer).ToList()
                }).Where(group => 
                    group.ChildShapes.Any() &&
                    (IsAnyChildShapeTooLong(group.MainShape, group.ChildShapes) || IsChildCrossing(group.ChildShapes)))
                .Select(group => group.MainShape);
        }

        /// <summary>
        /// shows the dialog after an update
        /// </summary>
        private void InitDataAndShowDialog(IEnumerable<TGIS_Shape> shapes)
        {
            // The result is a lazy query, so it is evaluated again by UpdateGridWithShapes, by Any
            // and by ShowDialog.
            IEnumerable<TGIS_Shape> filteredShapes = FilterShapesForApproving(shapes);
                
            // An open form receives the new list even when it is empty; a new form is opened only
            // when there are matches.
            _inspDirApproveForm?.UpdateGridWithShapes(filteredShapes);

            if (filteredShapes.Any())
            {
                ShowDialog(filteredShapes);
            }
        }

        private static bool IsAnyChildShapeTooLong(TGIS_Shape mainShape, IEnumerable<TGIS_Shape> childShapes)
        {
            var mainShapeLength = mainShape.Length();
            return childShapes.Any(childShape => childShape.Length() > mainShapeLength * LENGTH_FACTOR);
        }

        private static bool IsChildCrossing(IEnumerable<TGIS_Shape> shapes)
        {
            // Each unordered pair is checked once, so three children need three Cross calls; the
            // first crossing pair ends the search.
            List<TGIS_Shape> shapesList = shapes.ToList();
            for (int i = 0; i < shapesList.Count; i++)
            {
                for (int j = i + 1; j < shapesList.Count; j++)
                {
                    if (shapesList[i].Cross(shapesList[j]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal void SelectAndZoom(TGIS_Shape shape)
        {
            _mapVxGisViewer.Selection.SelectAndZoom(shape);
        }

        internal void InvertInspection(TGIS_Shape shape)
        {
            // Shapes not tagged with a Section are ignored.
            if (!(shape.TagPointer is Section section)) return;

            SectionInspection sectionInspection = section.LatestInspection;

            int newInspectionDirection = InspectionDirectionHelper.GetFlippedInspectionDirection((int)sectionInspection.Direction);
            // When flipping returns the same value, the direction falls back to BottomUp. The
            // local model is changed before the message is sent.
            if (newInspectionDirection == (int)sectionInspection.Direction)
            {
                newInspectionDirection = (int)InspectionDirection.BottomUp;
            }

            sectionInspection.Direction = (InspectionDirection)newInspectionDirection;

            var message = new InspectionDirectionMessage()
            {
                InspectionId = sectionInspection.Id,
                Direction = newInspectionDirection
            };

            _vxConnector.SendCustomMessage("setInspectionDirection", null, MQTools.Serialize(message));
        }

        internal void ApproveSection(Guid inspectionPk)
        {
            // Approval is sent as an inspection update that sets the approval flag for the record
            // with this primary key.
            var data = new Dictionary<string, object> { { "V_INS_InspDir_Approved", true }, { "INS_PK", inspectionPk } };

            _vxConnector.SendToWinCanVX(EntityType.Inspection, data, null);
        }
        internal void ShowDialog(IEnumerable<TGIS_Shape> shapes)
        {
            // The guard stops a second form from opening; the form is shown modeless with the main
            // form as owner, and disabling the main form blocks input to it until FormClosing
            // runs.
            if (!FormOpened)
            {
                _inspDirApproveForm = new InspectionDirectionApproveForm(this);
                _inspDirApproveForm.UpdateGridWithShapes(shapes);
                _inspDirApproveForm.Show(_mainForm);
                _mainForm.Enabled = false;
                FormOpened = true;
            }
        }
        internal void FormClosing(bool closeMainWindow = false)
        {
            FormOpened = false;
            _mainForm.Enabled = true;
            _inspDirApproveForm = null;
            // Callers can pass true to close the main window after its state has been restored.
            if (closeMainWindow) _mainForm.Close();
        }
    }
}
