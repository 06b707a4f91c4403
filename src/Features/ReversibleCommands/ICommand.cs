/*
 * Defines a reversible edit on a vector layer whose Execute, Undo and Redo each report success.
 */
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands
{
    public interface ICommand
    {
        bool Execute();
        bool Undo();
        bool Redo();
        string Name { get; }
        TGIS_LayerVector Layer { get; }
    }
}
