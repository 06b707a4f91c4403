using System;
using CDLAB.Core.Logs;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands
{
    /// <summary>
    /// Base class for all reversible commands
    /// </summary>
    public abstract class ReversibleCommand : ICommand
    {
        public readonly MainForm_Ribbon _mainForm;
        public readonly Action _refreshAction;
        public readonly Logger _logger;

        /// <summary>
        /// Name of the reversible command
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Constructor of the ReversibleCommand class
        /// </summary>
        /// <param name="layer">Layer affected by the action</param>
        /// <param name="mainForm">Main form</param>
        public ReversibleCommand(TGIS_LayerVector layer, MainForm_Ribbon mainForm)
        {
            _mainForm = mainForm;
            _refreshAction = _mainForm.MAPVXGisViewer.Update;
            _logger = Logger.Get(GetType().Name, VXComponent.MapWinCanVX);
            Layer = layer;

        }

        /// <summary>
        /// Which layer does this command affect?
        /// </summary>
        public TGIS_LayerVector Layer { get; }

        /// <summary>
        /// Executes the inner command
        /// </summary>
        /// <returns>
        /// True after the command has been executed
        /// </returns>
        public bool Execute() => Execute(undo: false, redo: false);

        /// <summary>
        /// Executes the undo part of the command
        /// </summary>
        public bool Undo() => Execute(undo: true, redo: false);

        /// <summary>
        /// Executes the redo path of the command
        /// </summary>
        public bool Redo() => Execute(undo: false, redo: true);

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="undo">
        /// Determines the outcome of the command
        /// If set to false, command tries to execute, which usually means deleting shapes from the layer
        /// If set to true, command tries to undo, which means returning shapes to the layer, if they have been deleted
        /// </param>
        /// <param name="redo">If set to true, the command is executed again after an undo</param>
        public bool Execute(bool undo = false, bool redo = false)
        {
            // The result of ExecuteCommand is ignored, so this always reports success and the undo
            // manager moves the command between stacks even when nothing was sent.
            _logger?.Info(undo ? $"Undoing command: {Name}" : redo ? $"Redoing command: {Name}" : $"Executing command: {Name}");
            ExecuteCommand(undo);

            //Add the action into the undo stack
            if (!undo && !redo)
                _mainForm.UndoManager.Add(this);

            // The viewer is refreshed after every path, including a failed or skipped command.
            _refreshAction?.Invoke();
            return true;
        }

        /// <summary>
        /// Implementations receive only the undo flag; a redo runs the same code as the first
        /// execution.
        /// </summary>
        protected abstract bool ExecuteCommand(bool undo);

        /// <summary>
        /// Sends the whole batch over the message link in one call.
        /// </summary>
        public void SendToVx(UpdateBatch updateBatch)
        {
            _mainForm.VxConnector.SendBatchToWinCanVX(updateBatch);
        }
    }
}
