using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.Core.UI.MessageDialogs;
using System;
using System.Collections.Generic;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands
{
    /// <summary>
    /// Undo manager. Takes care of all the undo and redo lifetime
    /// </summary>
    internal class UndoManager()
    {
        /// <summary>
        /// Undo stack. Pops the top-most element when undo operation is initialized
        /// </summary>
        private Stack<ICommand> _undoStack = new Stack<ICommand>(10);

        /// <summary>
        /// Redo stack. Pops the top-most element when redo operation is initialized
        /// </summary>
        private Stack<ICommand> _redoStack = new Stack<ICommand>(10);

        private const string CLASS_NAME = "WinCanMapVX.Features.ReversibleCommands.UndoManager";
        /// <summary>
        /// Occures whenever the state of the undo stack changes
        /// </summary>
        public event EventHandler EmptyUndoStateChanged;

        /// <summary>
        /// Occures whenever the state of the redo stack changes
        /// </summary>
        public event EventHandler EmptyRedoStateChanged;

        /// <summary>
        /// Callers use these to enable or disable the undo and redo buttons.
        /// </summary>
        public bool IsUndoEmpty => _undoStack.Count == 0;
        public bool IsRedoEmpty => _redoStack.Count == 0;

        /// <summary>
        /// Adds a new command into the stack
        /// </summary>
        /// <param name="command">Command to be executed</param>
        public void Add(ICommand command)
        {
            // Any new action invalidates the redo history, so it is dropped before the push.
            _redoStack.Clear();
            // Raised on every add, even when the redo stack was already empty.
            EmptyRedoStateChanged?.Invoke(this, new EventArgs());

            _undoStack.Push(command);

            // The empty-state event fires only on the transition from empty to one entry.
            if (_undoStack.Count == 1)
                EmptyUndoStateChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Undoes the command if there any
        /// </summary>
        public void Undo()
        {
            if (_undoStack.Count == 0)
                return;

            // Peek first and pop only after a successful undo, so a command whose undo fails stays
            // on top and can be retried.
            ICommand command = _undoStack.Peek();

            if (command?.Undo() == true)
            {
                _redoStack.Push(command);
                _undoStack.Pop();
            }

            // A count of exactly one means the redo stack just became non-empty.
            if (_redoStack.Count == 1)
                EmptyRedoStateChanged?.Invoke(this, new EventArgs());

            if (_undoStack.Count == 0)
                EmptyUndoStateChanged?.Invoke(this, new EventArgs());

        }

        /// <summary>
        /// Redoes the command if there is any
        /// </summary>
        public void Redo()
        {
            if (_redoStack.Count == 0)
                return;

            var command = _redoStack.Peek();

            // Only NotImplementedException is caught here; any other exception from Redo still
            // reaches the finally block, which moves the command, and then propagates.
            try
            {
                command?.Redo();
            }
            catch (NotImplementedException nieError)
            {
                var logger = Logger.Get<UndoManager>(CDLAB.Core.Logs.VXComponent.MapWinCanVX);
                string message = Translation.Txt(CLASS_NAME, "NotImplementedException", "Redoing {0} is not available. Nothing has been done.", command.Name);
                logger.Error(message);
                logger.Exception(nieError, "");
                VXMessageBox.Show(message);
            }
            finally
            {
                // The command moves to the undo stack even when redo was not available, so history
                // keeps its order either way.
                _redoStack.Pop();
                _undoStack.Push(command);
            }


            if (_redoStack.Count == 0)
                EmptyRedoStateChanged?.Invoke(this, new EventArgs());

            if (_undoStack.Count == 1)
                EmptyUndoStateChanged?.Invoke(this, new EventArgs());

        }

        /// <summary>
        /// Removes every command tied to the given layer while keeping the remaining ones in their
        /// original order.
        /// </summary>
        public void RemoveLayerCommands(TGIS_LayerVector layer, Stack<ICommand> stack, EventHandler? stateChanged)
        {
            var temp = new Stack<ICommand>();
            while (stack.Count > 0)
            {
                var command = stack.Pop();
                // Layers are matched by reference, not by name.
                if (!ReferenceEquals(command.Layer, layer))
                {
                    temp.Push(command);
                }
            }

            // Pushing back from the temporary stack reverses the reversal made above, restoring
            // the original top.
            while (temp.Count > 0)
            {
                stack.Push(temp.Pop());
            }

            // Raised unconditionally, whether or not anything was removed.
            stateChanged?.Invoke(this, new EventArgs());
        }
        public void RemoveLayerCommands(TGIS_LayerVector layer)
        {
            RemoveLayerCommands(layer, _undoStack, EmptyUndoStateChanged);
            RemoveLayerCommands(layer, _redoStack, EmptyRedoStateChanged);
        }

        /// <summary>
        /// Clears all operations in the undo manager
        /// </summary>
        public void Clear()
        {
            _undoStack.Clear();
            _redoStack.Clear();
            // Only the undo event is raised here; listeners of the redo event are not told that it
            // was emptied.
            EmptyUndoStateChanged?.Invoke(this, new EventArgs());
        }
    }
}
