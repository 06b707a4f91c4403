// Stand-in for the maker's SDK (CDLAB): the link to the host program VX. It reads the host's project from the JSON file named by VX_DATA,
// raises the host's events, answers lookups from that data, applies what the map sends and appends each message as one JSON line to <data file>.sent.log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.MQ.Model;
using CDLAB.WinCan.MQData;
using CDLAB.WinCan.SDK.GIS.Features.SplitSectionFeature;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CDLAB.WinCan.SDK.GIS
{
    public interface IVxConnector : IGisData
    {
        bool IsConnected { get; }
        Project Project { get; }
        LayerFieldsProvider LayerFieldsPovider { get; }
        event EventHandler<UpdateReadyEventArgs> UpdateReady;
        IEnumerable<IGisObject> GetGisObjects(EntityType type, Guid parentId);
        IGisObject GetObjectByKey(IGisObject gisObject);
        string GetTemplateCaption(string tableName, string fieldCode);
        object HandleFeature(FeatureType feature, params object[] args);
        void SendToWinCanVX(EntityType type, Dictionary<string, object> fields);
        void CommitTransaction(MQTransaction transaction);
    }

    public enum ConnectedApplicationType
    {
        ValvaRiaMap
    }

    /// <summary>Options for shapes the host generates from the map's input.</summary>
    public class GeneratorOptions
    {
        public string NodeOffset { get; set; }
        public bool FixReversedPipeShape { get; set; }
        public bool? DoNotModifyZWhenRecalculating { get; set; }
    }

    public class VxConnector : IVxConnector, IDisposable
    {
        /// <summary>Environment variable naming the host's project file (JSON).</summary>
        public const string DataFileVariable = "VX_DATA";

        private readonly string _name;
        private readonly Dictionary<Guid, GisObject> _byId = new Dictionary<Guid, GisObject>();
        private DataPackage _data = new DataPackage();
        private JObject _file;
        private string _dataFile;
        private IPAddress _address = IPAddress.Loopback;
        private int? _port;
        private Action<string[], MQMessage> _communicationHandler;
        private bool _readRemediation;
        private FileSystemWatcher _watcher;
        private DateTime _lastFileEvent;
        private SynchronizationContext _context;

        public VxConnector(string name)
        {
            _name = name;
            LayerFieldsPovider = new LayerFieldsProvider(() => _data, GetTemplateCaption,
                field => (_file?["Lookups"]?[field] as JObject)?.Properties().Select(p => new KeyValuePair<string, string>(p.Name, (string)p.Value)).ToList());
        }

        public event EventHandler<UpdateReadyEventArgs> UpdateReady;
        public event EventHandler<DeletedEntitiesEventArgs> DeletedEntites;
        public event EventHandler VxDataCleared;
        public event EventHandler VxLayerDataCleared;
        public event EventHandler<SelectedEntityEventArgs> EntitySelectedInVx;
        public event EventHandler<ReceivedThemeEventArgs> ReceivedTheme;
        public event EventHandler ReinitializeGeoareaRequired;
        public event EventHandler<ReceivedSectionMeasurementEventArgs> SectionMeasurementAdded;
        public event EventHandler<BatchProcessingEventArgs> BatchProcessing;
        public event EventHandler InitPhaseStarted;
        public event EventHandler InitPhaseCompleted;
        public event EventHandler MessageReceivingPhaseStarted;
        public event EventHandler MessageReceivingPhaseCompleted;
        public event EventHandler<ReceivedVisibleRowKeysEventArgs> ReceivedVisibleRowKeys;
        /// <summary>The host's data file went away.</summary>
        public event EventHandler ConnectionLost;
        /// <summary>The host's data file was rewritten: the map should read it again.</summary>
        public event EventHandler ReinitializeRequired;

        public bool IsConnected { get; private set; }
        public bool IsViewerMode { get; set; }
        public Project Project => _data.Project;
        public LayerFieldsProvider LayerFieldsPovider { get; }
        public GeneratorOptions GeneratorOptions { get; } = new GeneratorOptions();
        public string ServerName => _name + "@" + _address + (_port.HasValue ? ":" + _port : "");

        #region Connection

        public void SetConnectionData(IPAddress address, int? port)
        {
            _address = address;
            _port = port;
        }

        public void RegisterCommunicationHandler(Action<string[], MQMessage> handler) => _communicationHandler = handler;

        /// <summary>Reads the host's project and delivers it: init phase, the data, then the host's theme, selection and commands.</summary>
        public void StartCommunication(TimeSpan timeout)
        {
            InitPhaseStarted?.Invoke(this, EventArgs.Empty);
            _dataFile = Environment.GetEnvironmentVariable(DataFileVariable);
            if (!string.IsNullOrEmpty(_dataFile) && File.Exists(_dataFile))
            {
                _file = JObject.Parse(File.ReadAllText(_dataFile));
                // A restart replaces what the map holds from the last start: its layers are cleared and built anew.
                ClearVXData(_byId.Count > 0);
                var package = Load(_file);
                LayerFieldsPovider.ClearCustomFields();
                IsConnected = true;
                _context = SynchronizationContext.Current;
                Watch();
                Log("StartCommunication", new { address = _address.ToString(), port = _port, timeout });
                UpdateReady?.Invoke(this, new UpdateReadyEventArgs(package));
            }
            InitPhaseCompleted?.Invoke(this, EventArgs.Empty);
            if (!IsConnected)
                return;

            // The host's messages follow the initial data later, as from the network.
            Deliver(() =>
            {
            MessageReceivingPhaseStarted?.Invoke(this, EventArgs.Empty);
            foreach (var theme in _file["Themes"] ?? new JArray())
                ReceivedTheme?.Invoke(this, new ReceivedThemeEventArgs { LayerName = (string)theme["LayerName"], ThemeLines = theme["Lines"].Select(l => (string)l).ToList() });
            foreach (var selected in _file["Selected"] ?? new JArray())
                EntitySelectedInVx?.Invoke(this, new SelectedEntityEventArgs
                {
                    EntityId = (Guid)selected["EntityId"],
                    EntityType = (EntityType)Enum.Parse(typeof(EntityType), (string)selected["EntityType"]),
                    Distance = (double?)selected["Distance"] ?? -1
                });
            foreach (var command in _file["Commands"] ?? new JArray())
            {
                var message = new MQMessage();
                message.frames.AddRange((command["Frames"] ?? new JArray()).Select(f => new MQFrame(Encoding.UTF8.GetBytes((string)f))));
                _communicationHandler?.Invoke(((string)command["Path"]).Split('/'), message);
            }
            MessageReceivingPhaseCompleted?.Invoke(this, EventArgs.Empty);
            });
        }

        public void StopCommunication()
        {
            Log("StopCommunication", null);
            IsConnected = false;
            _watcher?.Dispose();
            _watcher = null;
        }

        public void Dispose() => StopCommunication();

        /// <summary>Delivers the host's job positions (remediations) from now on.</summary>
        public void ReadRemediationMessages()
        {
            _readRemediation = true;
            var package = new DataPackage();
            package.JobPositions.AddRange(_data.JobPositions);
            if (package.JobPositions.Count > 0)
                Deliver(() => UpdateReady?.Invoke(this, new UpdateReadyEventArgs(package)));
        }

        public void StopReadingRemediationMessages() => _readRemediation = false;

        /// <summary>Forgets the host's data; <paramref name="notify"/> raises VxDataCleared.</summary>
        public void ClearVXData(bool notify = true)
        {
            lock (_byId)
            {
                _data = new DataPackage();
                _byId.Clear();
            }
            if (notify)
                VxDataCleared?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Watches the data file: rewritten means the host asks to reinitialize, deleted means the connection is lost.</summary>
        private void Watch()
        {
            _watcher?.Dispose();
            _watcher = new FileSystemWatcher(Path.GetDirectoryName(Path.GetFullPath(_dataFile)), Path.GetFileName(_dataFile)) { NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName };
            void Raise(Func<EventHandler> handler)
            {
                // One save raises several file events; they count once.
                if ((DateTime.UtcNow - _lastFileEvent).TotalSeconds < 1)
                    return;
                _lastFileEvent = DateTime.UtcNow;
                Deliver(() => handler()?.Invoke(this, EventArgs.Empty));
            }
            _watcher.Changed += (s, e) => Raise(() => ReinitializeRequired);
            _watcher.Deleted += (s, e) => Raise(() => ConnectionLost);
            _watcher.EnableRaisingEvents = true;
        }

        /// <summary>What the host sends arrives later, on the thread that started the link (at once without one).</summary>
        private void Deliver(Action action)
        {
            if (_context == null)
                action();
            else
                _context.Post(_ => action(), null);
        }

        #endregion

        #region Lookups

        public IGisObject GetGisObject(Guid id)
        {
            lock (_byId)
                return _byId.TryGetValue(id, out var o) ? o : null;
        }

        public IGisObject GetGisObject(Guid id, EntityType type)
        {
            var o = GetGisObject(id);
            return o != null && Is(o, type) ? o : null;
        }

        public Node GetNode(Guid id) => GetGisObject(id, EntityType.Node) as Node;

        public SectionInspection GetInspection(Guid id) => GetGisObject(id, EntityType.Inspection) as SectionInspection;

        public IEnumerable<IGisObject> GetGisObjects(EntityType type) => All().Where(o => Is(o, type)).ToList();

        public IEnumerable<IGisObject> GetGisObjects(EntityType type, Guid parentId) => All().Where(o => Is(o, type) && o.ParentId == parentId).ToList();

        public IGisObject GetObjectByKey(string key, EntityType type) => All().FirstOrDefault(o => Is(o, type) && o.Key == key);

        public IGisObject GetObjectByKey(IGisObject gisObject) => GetObjectByKey(gisObject.Key, gisObject.EntityType);

        public IEnumerable<IGisObject> GisObjectsWithoutShape(EntityType type) => GetGisObjects(type).Where(o => o.Shape == null || o.Shape.ShapeState == ShapeState.Empty).ToList();

        public IEnumerable<IGisObject> GisObjectsWithoutOrZeroShape(EntityType type) =>
            GetGisObjects(type).Where(o => o.Shape == null || o.Shape.Points.All(p => p.X == 0 && p.Y == 0)).ToList();

        /// <summary>The start object and what hangs on it away from the pivot end: sections and nodes reached without passing the pivot node.</summary>
        public List<IGisObject> GetConnectedEntites(IGisObject start, bool rotateAroundFirstPoint)
        {
            var result = new List<IGisObject>();
            var pivot = Guid.Empty;
            var nodes = new Queue<Guid>();
            if (start is Section section)
            {
                result.Add(section);
                pivot = rotateAroundFirstPoint ? section.FromNodeReference : section.ToNodeReference;
                nodes.Enqueue(rotateAroundFirstPoint ? section.ToNodeReference : section.FromNodeReference);
            }
            else if (start != null)
                nodes.Enqueue(start.Id);
            while (nodes.Count > 0)
            {
                var node = GetNode(nodes.Dequeue());
                if (node == null || node.Id == pivot || result.Contains(node))
                    continue;
                result.Add(node);
                foreach (var s in _data.Sections.Where(s => !result.Contains(s) && (s.FromNodeReference == node.Id || s.ToNodeReference == node.Id)))
                {
                    result.Add(s);
                    nodes.Enqueue(s.FromNodeReference == node.Id ? s.ToNodeReference : s.FromNodeReference);
                }
            }
            return result;
        }

        /// <summary>The caption of a field: the project's "Captions" entry "table.field", if any.</summary>
        public string GetTemplateCaption(string tableName, string fieldCode) => (string)_file?["Captions"]?[tableName + "." + fieldCode];

        public VxConnector GetGridDataProvider() => this;

        #endregion

        #region Sending to the host

        public void SendToWinCanVX(EntityType type, Dictionary<string, object> fields) => SendToWinCanVX(type, fields, null);

        public void SendToWinCanVX(EntityType type, Dictionary<string, object> fields, MQTransaction transaction)
        {
            if (transaction != null)
            {
                transaction.Items.Add(new KeyValuePair<EntityType, Dictionary<string, object>>(type, fields));
                return;
            }
            Log("SendToWinCanVX", new { entityType = Name(type), fields });
            Echo(new[] { new KeyValuePair<EntityType, Dictionary<string, object>>(type, fields) });
        }

        public void SendBatchToWinCanVX(UpdateBatch batch)
        {
            var batchId = Guid.NewGuid();
            BatchProcessing?.Invoke(this, new BatchProcessingEventArgs { BatchId = batchId, EntityCount = batch.Items.Count });
            Log("SendBatchToWinCanVX", new { batchId, items = batch.Items.Select(i => new { entityType = Name(i.Key), fields = i.Value }) });
            Echo(batch.Items);
            Deliver(() => BatchProcessing?.Invoke(this, new BatchProcessingEventArgs { BatchId = batchId, Finished = true }));
        }

        public void CommitTransaction(MQTransaction transaction)
        {
            Log("CommitTransaction", new { transaction.Id, items = transaction.Items.Select(i => new { entityType = Name(i.Key), fields = i.Value }) });
            Echo(transaction.Items);
            transaction.Items.Clear();
        }

        public void SendDeletedEntities(Dictionary<Guid, EntityType> entities)
        {
            Log("SendDeletedEntities", entities.Select(e => new { id = e.Key, entityType = Name(e.Value) }));
            Delete(entities.Keys);
        }

        public void SendDeleteEntityMessage(Guid id, EntityType type)
        {
            Log("SendDeleteEntityMessage", new { id, entityType = Name(type) });
            Delete(new[] { id });
        }

        public void SendSelectEntityMessage(IGisObject gisObject) => Log("SendSelectEntityMessage", new { id = gisObject?.Id, entityType = gisObject == null ? null : Name(gisObject.EntityType), key = gisObject?.Key });

        public void SendFilterMessage(string tableName, List<string> keys) => Log("SendFilterMessage", new { tableName, keys });

        public void SendTheme(string theme, string description) => Log("SendTheme", new { theme, description });

        public void SendCustomMessage(string name, string target, string content) => Log("SendCustomMessage", new { name, target, content });

        public void SendSplitPipeMessage(SplitSectionMessage message) => Log("SendSplitPipeMessage", message);

        public void SendInvertPipesDirectionMessage(List<Guid> sectionIds) => Log("SendInvertPipesDirectionMessage", sectionIds);

        public void UpdateProjectCoordinateSystem(string coordinateSystem)
        {
            Log("UpdateProjectCoordinateSystem", coordinateSystem);
            if (Project != null)
                Project.CoordinateSystem = coordinateSystem;
        }

        /// <summary>Asks the host to regenerate the shapes: the host drops them, so the map's shapes go.</summary>
        public void ResetShape(EntityType type, IEnumerable<Guid> ids)
        {
            var list = ids.ToList();
            Log("ResetShape", new { entityType = Name(type), ids = list });
            var record = Create(type);
            Echo(list.Select(id => new KeyValuePair<EntityType, Dictionary<string, object>>(type, new Dictionary<string, object> { [record.Prefix + "PK"] = id, [record.ShapeField] = null })));
        }

        /// <summary>Answers with the keys of the host's records (the host grid shows all of them).</summary>
        public void RequestVisibleRowsKeys()
        {
            Log("RequestVisibleRowsKeys", null);
            ReceivedVisibleRowKeys?.Invoke(this, new ReceivedVisibleRowKeysEventArgs(All().Select(o => o.Key).Where(k => k != null).ToList()));
        }

        /// <summary>Applies <paramref name="matrix"/> to the shapes of the given objects and sends them as one batch.</summary>
        public void TransfromConnected(List<IGisObject> objects, Matrix3D matrix)
        {
            if (matrix == null)
                return;
            var batch = new UpdateBatch();
            foreach (var o in objects.OfType<GisObject>())
                AddTransformed(batch, o, matrix);
            SendBatchToWinCanVX(batch);
        }

        #endregion

        #region Features

        public object HandleFeature(FeatureType feature, params object[] args)
        {
            Log("HandleFeature", new { feature = feature.ToString(), args = args?.Select(Describe) });
            switch (feature)
            {
                case FeatureType.RotateAndScale:
                case FeatureType.TransformationIntoGis:
                    {
                        // What hangs on the section (its inspections and their observations) follows the section's transformation.
                        var batch = new UpdateBatch();
                        var section = (Section)args[0];
                        foreach (var inspection in section.Inspections)
                        {
                            AddTransformed(batch, inspection, (Matrix3D)args[1]);
                            foreach (var observation in GetGisObjects(EntityType.Observation, inspection.Id).OfType<GisObject>())
                                AddTransformed(batch, observation, (Matrix3D)args[1]);
                        }
                        return batch;
                    }
                case FeatureType.WktToDWKBConverter:
                    {
                        var from = ((Node)args[2]).Centroid;
                        var to = ((Node)args[3]).Centroid;
                        if (!from.HasValue || !to.HasValue)
                            return null;
                        return ShapeWKT.ToWKTString(new List<Point3D> { from.Value, to.Value }, WKTType.PolyLineZ, MeasurementType.None);
                    }
                case FeatureType.MapFilterFromVX:
                    {
                        var keys = _file?["Filter"]?.Select(k => (string)k).ToList();
                        return Task.FromResult(new FilterFromVxResult
                        {
                            IsFilterActive = keys != null,
                            FilteredItems = keys == null ? new List<IGisObject>() : All().Where(o => keys.Contains(o.Key)).Cast<IGisObject>().ToList()
                        });
                    }
                case FeatureType.CountProtectedNodeMisalignmentsFromCoordinatesMovements:
                    return _data.Nodes.Count(n => n.ShapeImported != null);
                case FeatureType.NodeInfo:
                    {
                        var records = args[0] as IEnumerable<Dictionary<string, object>> ?? new[] { (Dictionary<string, object>)args[0] };
                        Echo(records.Select(r => new KeyValuePair<EntityType, Dictionary<string, object>>(EntityType.Node, r)));
                        return null;
                    }
                case FeatureType.ShiftAllGdmsWithNodes:
                    {
                        var matrix = new Matrix3D();
                        matrix.Translate((Vector3D)args[0]);
                        TransformAll(matrix);
                        return null;
                    }
                case FeatureType.RotateAllGdmsWithNodes:
                    {
                        Point3D center = (Point3D)args[0], start = (Point3D)args[1], end = (Point3D)args[2];
                        Vector3D a = start - center, b = end - center;
                        a.Z = 0;
                        b.Z = 0;
                        var angle = Vector3D.AngleBetween(a, b) * Math.Sign(a.X * b.Y - a.Y * b.X);
                        var matrix = new Matrix3D();
                        matrix.RotateAt(new Quaternion(new Vector3D(0, 0, 1), angle), center);
                        TransformAll(matrix);
                        return null;
                    }
                case FeatureType.Secton_To_ObservationLateral:
                    {
                        // A lateral becomes a connection of its main pipe when an observation of the main pipe refers to it.
                        var lateral = (Section)args[0];
                        if (!lateral.IsLateralType)
                            return null;
                        return _data.Observations.Any(o => o.LateralReference == lateral.Id);
                    }
                case FeatureType.Node_To_ObservationLateral:
                    {
                        var transaction = args[0] as MQTransaction;
                        var node = (IGisObject)args[1];
                        var observation = (Observation)args[2];
                        SendToWinCanVX(EntityType.Observation, new Dictionary<string, object> { ["OBS_PK"] = observation.Id, ["OBS_Lateral_REF"] = node.Id }, transaction);
                        return null;
                    }
                case FeatureType.ConvertCoordinates:
                    {
                        // The host converts its stored coordinates itself; here the project takes the new system.
                        UpdateProjectCoordinateSystem("EPSG:" + Convert.ToString(args[0], CultureInfo.InvariantCulture));
                        return true;
                    }
            }
            return null;
        }

        #endregion

        #region Host data

        /// <summary>The host's records (a copy: the map may send from a worker thread).</summary>
        private List<GisObject> All()
        {
            lock (_byId)
                return _byId.Values.ToList();
        }

        private static bool Is(IGisObject o, EntityType type)
        {
            if (type == EntityType.Lateral)
                return o is Section s && s.IsLateralType;
            return o.EntityType == type;
        }

        private static GisObject Create(EntityType type)
        {
            switch (type)
            {
                case EntityType.Project: return new Project();
                case EntityType.Node: return new Node();
                case EntityType.Section:
                case EntityType.Lateral: return new Section();
                case EntityType.Inspection: return new SectionInspection();
                case EntityType.Observation: return new Observation();
                case EntityType.NodeInspection: return new NodeInspection();
                case EntityType.NodeObservation: return new NodeObservation();
                case EntityType.SectionMeasurement: return new SectionMeasurement();
                case EntityType.Geoarea: return new GeoArea();
                default: return new JobPosition();
            }
        }

        private DataPackage Load(JObject file)
        {
            var package = new DataPackage();
            if (file["Project"] is JObject project)
            {
                // The host's project folder (the data file's folder unless PRJ_Path names one) holds the map's files under Module\Map.
                project["PRJ_Path"] = project["PRJ_Path"] ?? Path.GetDirectoryName(Path.GetFullPath(_dataFile));
                Directory.CreateDirectory(Path.Combine((string)project["PRJ_Path"], "Module", "Map"));
                package.Project = (Project)Add(EntityType.Project, ToFields(project), package);
            }
            foreach (var (name, type) in new[]
            {
                ("Nodes", EntityType.Node), ("Sections", EntityType.Section), ("Inspections", EntityType.Inspection),
                ("Observations", EntityType.Observation), ("NodeInspections", EntityType.NodeInspection),
                ("NodeObservations", EntityType.NodeObservation), ("SectionMeasurements", EntityType.SectionMeasurement),
                ("GeoAreas", EntityType.Geoarea), ("JobPositions", EntityType.JobPosition)
            })
                foreach (JObject record in file[name] ?? new JArray())
                    Add(type, ToFields(record), package);
            if (!_readRemediation)
                package.JobPositions.Clear();
            return package;
        }

        private static Dictionary<string, object> ToFields(JObject record) =>
            record.Properties().ToDictionary(p => p.Name, p => (object)(p.Value as JValue)?.Value);

        /// <summary>Adds a new host record (the host gives it a key when it has none).</summary>
        private GisObject Add(EntityType type, Dictionary<string, object> fields, DataPackage package)
        {
            var o = Create(type);
            o.Connector = this;
            Set(o, fields);
            if (o.Id == Guid.Empty)
                o.Id = Guid.NewGuid();
            lock (_byId)
            {
                _byId[o.Id] = o;
                AddTo(_data, o);
            }
            AddTo(package, o);
            return o;
        }

        private static void Set(GisObject o, Dictionary<string, object> fields)
        {
            foreach (var f in fields)
            {
                object v = f.Value;
                if (v is string s && (f.Key.EndsWith("_PK") || f.Key.EndsWith("_REF") || f.Key.EndsWith("_FK")) && Guid.TryParse(s, out var g))
                    v = g;
                else if (v is decimal || v is float)
                    v = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                else if (v is int i)
                    v = (long)i;
                o.Values[f.Key] = v;
            }
        }

        private static void AddTo(DataPackage package, GisObject o)
        {
            switch (o)
            {
                case Project p: package.Project = p; break;
                case Node n: if (!package.Nodes.Contains(n)) package.Nodes.Add(n); break;
                case Section s: if (!package.Sections.Contains(s)) package.Sections.Add(s); break;
                case SectionInspection i: if (!package.Inspections.Contains(i)) package.Inspections.Add(i); break;
                case Observation ob: if (!package.Observations.Contains(ob)) package.Observations.Add(ob); break;
                case NodeInspection ni: if (!package.NodeInspections.Contains(ni)) package.NodeInspections.Add(ni); break;
                case NodeObservation no: if (!package.NodeObservations.Contains(no)) package.NodeObservations.Add(no); break;
                case SectionMeasurement m: if (!package.SectionMeasurements.Contains(m)) package.SectionMeasurements.Add(m); break;
                case GeoArea g: if (!package.GeoAreas.Contains(g)) package.GeoAreas.Add(g); break;
                case JobPosition j: if (!package.JobPositions.Contains(j)) package.JobPositions.Add(j); break;
            }
        }

        /// <summary>What the host does with changes from the map: it stores them and sends the changed records back.</summary>
        private void Echo(IEnumerable<KeyValuePair<EntityType, Dictionary<string, object>>> items)
        {
            var package = new DataPackage();
            foreach (var item in items)
            {
                var pkKey = item.Value.Keys.FirstOrDefault(k => k.EndsWith("_PK"));
                var id = pkKey == null ? Guid.Empty : item.Value[pkKey] is Guid g ? g : Guid.TryParse(item.Value[pkKey]?.ToString(), out g) ? g : Guid.Empty;
                if (GetGisObject(id) is GisObject existing)
                {
                    Set(existing, item.Value);
                    AddTo(package, existing);
                }
                else
                {
                    var added = Add(item.Key, item.Value, package);
                    if (added is SectionMeasurement measurement)
                        Deliver(() => SectionMeasurementAdded?.Invoke(this, new ReceivedSectionMeasurementEventArgs(measurement)));
                }
            }
            if (package.IsEmpty)
                return;
            Deliver(() =>
            {
                MessageReceivingPhaseStarted?.Invoke(this, EventArgs.Empty);
                UpdateReady?.Invoke(this, new UpdateReadyEventArgs(package));
                MessageReceivingPhaseCompleted?.Invoke(this, EventArgs.Empty);
            });
        }

        private void Delete(IEnumerable<Guid> ids)
        {
            var deleted = new List<IGisObject>();
            foreach (var id in ids.ToList())
            {
                if (!(GetGisObject(id) is GisObject o))
                    continue;
                // Children go with their parent.
                deleted.Add(o);
                deleted.AddRange(All().Where(c => c.ParentId == id));
            }
            lock (_byId)
                foreach (var o in deleted)
                {
                    _byId.Remove(o.Id);
                    foreach (var list in new System.Collections.IList[] { _data.Nodes, _data.Sections, _data.Inspections, _data.Observations, _data.NodeInspections, _data.NodeObservations, _data.SectionMeasurements, _data.GeoAreas, _data.JobPositions })
                        list.Remove(o);
                }
            if (deleted.Count > 0)
                Deliver(() => DeletedEntites?.Invoke(this, new DeletedEntitiesEventArgs(deleted)));
        }

        private static void AddTransformed(UpdateBatch batch, GisObject o, Matrix3D matrix)
        {
            var shape = o.Shape?.DeepCopy();
            if (shape == null)
                return;
            shape.TransformParts(matrix);
            batch.AddItem(o.EntityType, new Dictionary<string, object> { [o.Prefix + "PK"] = o.Id, [o.ShapeField] = shape.ToWKTString() });
        }

        private void TransformAll(Matrix3D matrix)
        {
            var batch = new UpdateBatch();
            foreach (var o in All().ToList())
                AddTransformed(batch, o, matrix);
            Echo(batch.Items);
        }

        /// <summary>The table's own name (not one of its aliases).</summary>
        private static string Name(EntityType type) => new[] { "Project", "Node", "Section", "Lateral", "Inspection", "Observation", "NodeInspection", "NodeObservation", "SectionMeasurement", "Geoarea", "JobPosition" }[(int)type];

        private static object Describe(object arg) => arg is IGisObject o ? new { id = o.Id, entityType = Name(o.EntityType), key = o.Key } : arg is Matrix3D || arg is MQTransaction ? arg.GetType().Name : arg;

        /// <summary>Appends one JSON line to &lt;data file&gt;.sent.log.</summary>
        private void Log(string message, object content)
        {
            if (string.IsNullOrEmpty(_dataFile))
                return;
            var line = JsonConvert.SerializeObject(new { time = DateTime.UtcNow, connector = _name, message, content }, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            File.AppendAllText(_dataFile + ".sent.log", line + Environment.NewLine);
        }

        #endregion
    }

    /// <summary>The connector of the map's window.</summary>
    public class UIVxConnector : VxConnector
    {
        public UIVxConnector(string name, ConnectedApplicationType applicationType) : base(name) { }
    }
}
