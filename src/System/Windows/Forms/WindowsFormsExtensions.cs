/*
 * Sets a file dialog's starting folder to the viewer's module path. Failing that, it uses the
 * "ProjectFilesPath" setting, and finally the user's documents folder.
 */
using System;
using System.Windows.Forms;

namespace System.Windows.Forms
{
    public static class WindowsFormsExtensions
    {
        internal static void SetDefaultDirectory(this FileDialog dialog, PeldeVex.MAPVXGisViewer viewer)
        {
            string path = viewer.VxLayers?.GetVxMapModulePath();
            if (path == string.Empty) path = viewer.Settings["ProjectFilesPath", string.Empty];
            // A null path, from a missing VxLayers, also ends here, because Directory.Exists
            // returns false for null.
            if (path == string.Empty || !System.IO.Directory.Exists(path)) path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dialog.InitialDirectory = path;
        }
    }
}
