/*
 * Bridges the 3D measurement component and the 2D map. Map selection changes become SectionChanged
 * notifications, and the VX connector's measurement-added and deletion messages become
 * MeasurementAdded and MeasurementDeleted events. Repository queries are answered by reading GIS
 * objects from the connector and mapping them into Measurement3D models, while writes and deletes
 * go out as connector messages. The single static Instance is replaced through Reinitialize, which
 * disposes the previous handler so its subscriptions are removed first. Selecting a measurement as
 * section shape may be deferred: the requested key and arguments are stored, and a one-shot
 * handler waits for that measurement to arrive from the connector.
 */
using CDLAB.App.WinCan.VX.LOGIC.GeoSensor;
using CDLAB.Core.Logs;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.MQ.Model;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Shapes;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using WinCan.Measurement3D;
using WinCan.Measurement3D.Interfaces;
using WinCan.Measurement3D.Models;
using PeldeVex.Classes;

namespace PeldeVex.Features.Measurement
{
    /// <summary>
    /// Integration point between the 3D measurement timeline and the selected 2D map section.
    /// It adapts VX messages and map selection state to the WinCan.Measurement3D repository contracts.
    /// </summary>
    internal sealed class Map3DMeasurementHandler : INotifySectionChanged, IMeasurementRepository, ISelectMeasurementAsSectionShape, IMeasurementCrudExecuted, ISectionRepository, IDisposable, IInspectionRepository, INodeRepository, ILicenseProvider
    {
        private static readonly ILogger logger = Logger.Get<Map3DMeasurementHandler>(VXComponent.WinCanMapVX);

        /// <summary>
        /// The default instance comes from the parameterless constructor, so vxConnector and
        /// selection stay null until Reinitialize. Reinitialize must therefore run before any
        /// repository method is used, since those methods dereference vxConnector.
        /// </summary>
        public static Map3DMeasurementHandler Instance { get; private set; } = new Map3DMeasurementHandler();
        private readonly VxConnector vxConnector;
        private readonly WinCan_Selection selection;
        /// <summary>
        /// Key of the measurement that SelectMeasurementAsSectionShape is waiting for; it is reset
        /// once the pending selection has been applied.
        /// </summary>
        private Guid primaryKeyToSet = Guid.Empty;
        /// <summary>
        /// Arguments stored together with the pending key and passed through unchanged when the
        /// awaited measurement arrives.
        /// </summary>
        private SelectMeasurementAsSectionShapeArgs argsToSetWhenMeasurementIsObtained;

        /// <inheritdoc/>
        public event SectionChangedEventHandler SectionChanged;

        /// <inheritdoc/>
        public event MeasurementChangedEventHandler MeasurementAdded;

        /// <inheritdoc/>
        public event MeasurementChangedEventHandler MeasurementDeleted;

        /// <summary>
        /// Creates the initial, unconnected instance used until <see cref="Reinitialize"/> is called.
        /// </summary>
        private Map3DMeasurementHandler()
        {
        }

        /// <summary>
        /// Subscribes to selection changes and to the connector's deletion and measurement-added
        /// events; Dispose removes these same subscriptions.
        /// </summary>
        private Map3DMeasurementHandler(WinCan_Selection selectionHandler, VxConnector vxConnector)
        {
            this.vxConnector = vxConnector;
            this.selection = selectionHandler;

            this.selection.SelectionChanged += this.Selection_SelectionChanged;

            this.vxConnector.DeletedEntites += this.VxConnector_DeletedEntites;
            this.vxConnector.SectionMeasurementAdded += this.VxConnector_SectionMeasurementAdded;
        }

        /// <summary>
        /// Recreates the handler, disposing previous event subscriptions first.
        /// </summary>
        public static Map3DMeasurementHandler Reinitialize(WinCan_Selection selectionHandler, VxConnector vxConnector)
        {
            // Dispose also clears the old instance's event subscribers, so consumers must
            // subscribe again to the returned instance to keep receiving notifications.
            Instance?.Dispose();

            Instance = new Map3DMeasurementHandler(selectionHandler, vxConnector);

            return Instance;
        }

        /// <summary>
        /// A Method of "forward" sets isForward and "combined" sets isCombined; any other value,
        /// such as "backward", leaves both false. A missing start node becomes Guid.Empty. Only the
        /// key and the inspection are copied here, with no date or points.
        /// </summary>
        private void VxConnector_SectionMeasurementAdded(object sender, ReceivedSectionMeasurementEventArgs e)
        {
            var sectionMeasurement = e.SectionMeasurement as CDLAB.WinCan.SDK.GIS.Model.SectionMeasurement;

            MeasurementAdded?.Invoke(new Measurement3D(null,
                isForward: sectionMeasurement.Method == "forward",
                startNodePK: sectionMeasurement.StartNodeFk ?? Guid.Empty,
                isCombined: sectionMeasurement.Method == "combined")
            {
                PK = sectionMeasurement.Id,
                InspectionFk = sectionMeasurement.InspectionId
            });
        }

        /// <summary>
        /// Raises MeasurementDeleted once for each deleted entity that is a SectionMeasurement,
        /// ignoring all other entity types; only the key is set on the model, not the inspection.
        /// </summary>
        private void VxConnector_DeletedEntites(object sender, DeletedEntitiesEventArgs e)
        {
            foreach (CDLAB.WinCan.SDK.GIS.Model.SectionMeasurement sectionMeasurement in e.DeletedEntities.OfType<CDLAB.WinCan.SDK.GIS.Model.SectionMeasurement>())
            {
                MeasurementDeleted?.Invoke(new Measurement3D(null,
                    isForward: sectionMeasurement.Method == "forward",
                    startNodePK: sectionMeasurement.StartNodeFk ?? Guid.Empty,
                    isCombined: sectionMeasurement.Method == "combined")
                {
                    PK = sectionMeasurement.Id
                });
            }
        }

        /// <inheritdoc/>
        /// <remarks>
        /// Applies the measurement as section shape right away when it is already known,
        /// otherwise waits until the measurement has been received.
        /// </remarks>
        public void SelectMeasurementAsSectionShape(Guid measurementPk, SelectMeasurementAsSectionShapeArgs args = null)
        {
            // Detaching any earlier pending callback first means a new request replaces an
            // unfinished one, and the handler is never attached twice.
            vxConnector.SectionMeasurementAdded -= this.OnSectionMeasurementAdded_SelectAsSectionShape;

            var sectionMeasurement = this.vxConnector.GetGisObject(measurementPk, EntityType.SectionMeasurement);

            logger.Debug(
                "SelectMeasurementAsSectionShape dispatch. MeasurementId={0}, ExistingMeasurement={1}, IsAbandoned={2}, UpperNodeConfirmed={3}, PendingMeasurementId={4}",
                measurementPk,
                sectionMeasurement != null,
                args?.IsAbandoned,
                args?.UpperNodeConfirmed,
                primaryKeyToSet);

            // The measurement is not known to the connector yet, so its key and arguments are
            // remembered, overwriting any earlier pending request, and the work waits for the
            // measurement to arrive.
            if (sectionMeasurement == null)
            {
                primaryKeyToSet = measurementPk;
                argsToSetWhenMeasurementIsObtained = args;

                this.vxConnector.SectionMeasurementAdded += this.OnSectionMeasurementAdded_SelectAsSectionShape;

                return;
            }

            ApplyMeasurementAsSectionShape(measurementPk, args);
        }

        private void OnSectionMeasurementAdded_SelectAsSectionShape(object sender, ReceivedSectionMeasurementEventArgs e)
        {
            var sectionMeasurement = e.SectionMeasurement as CDLAB.WinCan.SDK.GIS.Model.SectionMeasurement;

            // Other arriving measurements are ignored, and the handler stays attached until the
            // awaited key shows up.
            if (sectionMeasurement?.Id == primaryKeyToSet)
            {
                // The pending state is copied and cleared and the handler detached before
                // applying, so each deferred request is carried out once.
                var args = argsToSetWhenMeasurementIsObtained;
                primaryKeyToSet = Guid.Empty;
                argsToSetWhenMeasurementIsObtained = null;
                this.vxConnector.SectionMeasurementAdded -= this.OnSectionMeasurementAdded_SelectAsSectionShape;

                logger.Debug(
                    "SelectMeasurementAsSectionShape callback dispatch. MeasurementId={0}, IsAbandoned={1}, UpperNodeConfirmed={2}",
                    sectionMeasurement.Id,
                    args?.IsAbandoned,
                    args?.UpperNodeConfirmed);

                ApplyMeasurementAsSectionShape(sectionMeasurement.Id, args);
            }
        }

        private void ApplyMeasurementAsSectionShape(Guid measurementPk, SelectMeasurementAsSectionShapeArgs args)
        {
            logger.Debug(
                "ApplyMeasurementAsSectionShape command dispatch. MeasurementId={0}, IsAbandoned={1}, UpperNodeConfirmed={2}",
                measurementPk,
                args?.IsAbandoned,
                args?.UpperNodeConfirmed);

            // When args is null, both InspectionAbandoned and UpperNodeConfirmed are passed as
            // null.
            new ApplyMeasurementAsSectionShapeCommand(this.vxConnector).Execute(new ApplyMeasurementShapeToSectionEventArgs
            {
                SectionMeasurementPk = measurementPk,
                InspectionAbandoned = args?.IsAbandoned,
                UpperNodeConfirmed = args?.UpperNodeConfirmed
            });
        }

        /// <inheritdoc/>
        public void UpdateSection()
        {
            // Re-running the selection handler pushes the current section to listeners without any
            // real selection change.
            this.Selection_SelectionChanged(this, EventArgs.Empty);
        }

        private void Selection_SelectionChanged(object sender, EventArgs e)
        {
            // Both zero and several selected shapes are reported as a null section.
            if (this.selection.SelectedShapes.Count != 1)
            {
                this.SectionChanged?.Invoke(null);

                return;
            }

            // With exactly one shape selected, its TagPointer must be a GIS Section. For any other
            // object no event is raised at all, so listeners keep the section they last received.
            var section = selection
                .SelectedShapes.Select(shape => shape.TagPointer)
                .OfType<CDLAB.WinCan.SDK.GIS.Model.Section>()
                .FirstOrDefault();

            if (section != null)
            {
                this.SectionChanged?.Invoke(new WinCan.Measurement3D.Models.Section()
                {
                    PK = section.Id,
                    Key = section.Key,
                });
            }
        }

        /// <inheritdoc/>
        public void DeleteMeasurement(Guid measurementPK)
        {
            // This method raises no event itself; MeasurementDeleted comes only from the
            // connector's DeletedEntites event.
            vxConnector.SendDeleteEntityMessage(measurementPK, EntityType.SectionMeasurement);
        }
        /// <summary>
        /// Joins 3DGS measurements to the section's inspections on InspectionId, so a measurement
        /// whose inspection belongs to another section, or is not found, is dropped. ToArray runs
        /// the query once against the connector's current objects.
        /// </summary>
        public IEnumerable<Measurement3D> GetMeasurements(Guid SectionPK)
        {
            var measurements = from meas
                                   in vxConnector
                                   .GetGisObjects(EntityType.SectionMeasurement)
                                   .OfType<CDLAB.WinCan.SDK.GIS.Model.SectionMeasurement>()
                                   .Where(meas => meas.Type == "3DGS")

                               join insp in vxConnector
                                   .GetGisObjects(EntityType.SectionInspection)
                                   .Where(insp => insp.ParentId == SectionPK)

                                   on meas.InspectionId equals insp.Id

                               select CreateMeasurement3D(meas);

            return measurements.ToArray();
        }

        /// <summary>
        /// Builds the full model, including the date and points, unlike the event handlers above.
        /// </summary>
        private static Measurement3D CreateMeasurement3D(CDLAB.WinCan.SDK.GIS.Model.SectionMeasurement meas)
        {
            var item = new Measurement3D(null, isForward: meas.Method == "forward", startNodePK: meas.StartNodeFk ?? Guid.Empty, isCombined: meas.Method == "combined")
            {
                Date = meas.MeasurementDate,
                PK = meas.Id,
                InspectionFk = meas.InspectionId,
                StartNodePK = meas.StartNodeFk ?? Guid.Empty,
            };

            var measurementPoints = meas.Shape?.Points?.ToArray();

            // Each shape point is handed to Update with its position, so the first point goes to
            // index 0, the second to index 1, and so on. A missing shape or point list yields a
            // measurement without points.
            for (int index = 0; measurementPoints != null && index < measurementPoints.Length; index++)
            {
                item.Update(index, measurementPoints[index]);
            }

            return item;
        }

        /// <inheritdoc/>
        public WinCan.Measurement3D.Models.Section GetSectionByInspection(Guid inspectionPk)
        {
            var insp = this.vxConnector.GetGisObject(inspectionPk, EntityType.SectionInspection) as CDLAB.WinCan.SDK.GIS.Model.SectionInspection;

            // Both the inspection and its parent section must be found; otherwise the method
            // returns null.
            if (insp is CDLAB.WinCan.SDK.GIS.Model.SectionInspection)
            {
                var section = this.vxConnector.GetGisObject(insp.ParentId, EntityType.Section) as CDLAB.WinCan.SDK.GIS.Model.Section;

                if (section is CDLAB.WinCan.SDK.GIS.Model.Section)
                {
                    // The same WKT fills both Shape_WKT and Shape, and ParentSectionId is set only
                    // for lateral sections, staying null otherwise.
                    return new WinCan.Measurement3D.Models.Section()
                    {
                        PK = section.Id,
                        Key = section.Key,
                        DownstreamNodeFK = section.ToNodeReference,
                        UpstreamNodeFK = section.FromNodeReference,
                        Shape_WKT = section.ShapeWKT,
                        Shape = section.ShapeWKT,
                        IsLateral = section.IsLateralType,
                        ParentSectionId = section.IsLateralType ? section.ParentSection?.Id : null,
                    };
                }
            }

            return null;
        }

        /// <inheritdoc/>
        /// <remarks>Unsubscribes from selection and visible vxConnector events and clears public 3D subscribers.</remarks>
        public void Dispose()
        {
            // The default instance has a null selection and connector, so these checks let
            // Reinitialize dispose it without failing.
            if (this.selection != null)
            {
                this.selection.SelectionChanged -= this.Selection_SelectionChanged;
            }

            if (this.vxConnector is VxConnector)
            {
                this.vxConnector.SectionMeasurementAdded -= this.VxConnector_SectionMeasurementAdded;
                this.vxConnector.DeletedEntites -= this.VxConnector_DeletedEntites;
                // Also detaches a deferred selection callback, so a request still waiting for its
                // measurement is abandoned along with this instance.
                this.vxConnector.SectionMeasurementAdded -= this.OnSectionMeasurementAdded_SelectAsSectionShape;
            }

            // Clearing the events drops every outside subscriber at once.
            SectionChanged = null;
            MeasurementAdded = null;
            MeasurementDeleted = null;
        }

        /// <inheritdoc/>
        /// <remarks>Latest inspection of the selected section.</remarks>
        public WinCan.Measurement3D.Models.SectionInspection GetDefaultInspection(Guid sectionPK)
        {
            // Returns null when the section is not found.
            var section = vxConnector.GetGisObject(sectionPK, EntityType.Section) as CDLAB.WinCan.SDK.GIS.Model.Section;

            return section?.LatestInspection.To3DSectionInspection();
        }

        /// <inheritdoc/>
        public WinCan.Measurement3D.Models.SectionInspection GetDefaultInspection(Guid sectionPK, Guid insertionNodePK)
        {
            var section = vxConnector.GetGisObject(sectionPK, EntityType.Section) as CDLAB.WinCan.SDK.GIS.Model.Section;

            // Only inspections that start at the insertion node qualify: the from-node pairs with
            // Downstream and the to-node with Upstream. The newest date wins, and ties go to the
            // highest SortOrder. For example, two downstream inspections on the same date with
            // SortOrder 1 and 3 give the one with 3. A node matching neither end gives null.
            var defaultInspection = section?.Inspections
                .Where(insp => (insertionNodePK == section.FromNodeReference && insp.Direction == CDLAB.WinCan.MQData.InspectionDirection.Downstream)
                            || (insertionNodePK == section.ToNodeReference && insp.Direction == CDLAB.WinCan.MQData.InspectionDirection.Upstream))
                .OrderByDescending(insp => insp.InspectionDate)
                .ThenByDescending(insp => insp.SortOrder)
                .FirstOrDefault();

            return defaultInspection?.To3DSectionInspection();
        }

        /// <inheritdoc/>
        public Guid AddMeasurementToDB(Measurement3D measurement3D, string sectionKey)
        {
            // The key is generated locally and returned straight away, before the connector
            // reports the new measurement back.
            var pk = Guid.NewGuid();

            // Written with type "3DGS", which GetMeasurements filters on, and method "combined"
            // whatever the model's direction flags are. The start offset goes to MES_X_Dim and the
            // end offset to MES_Y_Dim. Points are sorted by index before building the WKT, so keys
            // 2, 0, 1 produce a line string in the order 0, 1, 2.
            vxConnector.SendToWinCanVX(EntityType.SectionMeasurement, new Dictionary<string, object>()
            {
                { "MES_PK", pk },
                { "MES_Inspection_FK", measurement3D.InspectionFk },
                { "MES_Type", "3DGS" },
                { "MES_Method", "combined" },
                { "MES_Date", measurement3D.Date },
                { "V_MES_StartNode_REF", measurement3D.StartNodePK.ToString() },
                { "MES_X_Dim", (decimal)measurement3D.StartOffset },
                { "MES_Y_Dim", (decimal)measurement3D.EndOffset },
                { "MES_TxtValues", LineStringShape.Create(measurement3D
                    .GetCurrentMeasurementPoints()
                    .OrderBy(x => x.Key)
                    .Select(x => x.Value))
                    .ToWKTString() }
            });

            return pk;
        }

        /// <inheritdoc/>
        public bool HasLicenseFor(int featureNumber)
        {
            return WinCan_MapLicence.HaveLiceseFor(featureNumber);
        }

        public WinCan.Measurement3D.Models.Node GetNode(Guid nodePk)
        {
            // A missing chamber or cover gives a Z of 0. HasShape requires a shape with at least
            // one point.
            var node = vxConnector.GetNode(nodePk);

            return new WinCan.Measurement3D.Models.Node
            {
                ChamberZ = node.Chamber?.Z ?? 0,
                CoverZ = node.Cover?.Z ?? 0,
                HasShape = node.Shape is not null && node.Shape.Points.Any(),
                Key = node.Key,
                Shape = node.Shape?.ToWKTString(),
                PK = node.Id,
                Size1 = node.SizeWidth,
                IsConnectorNode = node.IsConnector,
                Type = node.Type,
            };
        }

        public WinCan.Measurement3D.Models.Section GetSectionById(Guid? sectionPk)
        {
            // sectionPk must not be null, because Value throws on null, and the section must
            // exist. Only the key, lateral flag, shape and Size1 are filled, fewer fields than
            // GetSectionByInspection sets.
            var section = vxConnector.GetGisObject(sectionPk.Value, EntityType.Section) as CDLAB.WinCan.SDK.GIS.Model.Section;

            return new WinCan.Measurement3D.Models.Section()
            {
                PK = section.Id,

                IsLateral = section.IsLateralType,

                Shape = section.ShapeWKT,

                Size1 = section.Size1,
            };
        }
    }

    internal static class ModelsExtensions
    {
        /// <summary>
        /// The direction enum is carried as a nullable int, and the inspection date becomes
        /// StartDate.
        /// </summary>
        public static WinCan.Measurement3D.Models.SectionInspection To3DSectionInspection(this CDLAB.WinCan.SDK.GIS.Model.SectionInspection secinsp)
        {
            return new WinCan.Measurement3D.Models.SectionInspection()
            {
                PK = secinsp.Id,
                InspectionDirection = (int?)secinsp.Direction,
                StartDate = secinsp.InspectionDate,
                IsAbandoned = secinsp.IsAbandoned,
            };
        }
    }
}
