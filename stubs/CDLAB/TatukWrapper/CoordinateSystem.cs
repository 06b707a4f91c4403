// Stand-in for the maker's SDK (CDLAB): what the coordinate-system dialog works on and returns, and the backup taken before a project's coordinate system changes.
using System;
using System.IO;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models
{
    public enum CoordinateSystemDialogDestination
    {
        Project,
        ProjectAndVxLayers,
        AllLayers
    }

    public class CoordinateSystemData
    {
        public string Country { get; set; }

        public string SystemCoordinate { get; set; }

        public string Path { get; set; }
    }

    public class TGisCoordinateSystemDialogWrapperResult
    {
        public DialogResult DialogResult { get; set; }

        public TGIS_CSCoordinateSystem CoordinateSystem { get; set; }

        public CoordinateSystemDialogDestination Destination { get; set; }

        public bool SetAsDefaultCoordinateSystem { get; set; }
    }
}

namespace WinCan.Backup
{
    public static class BackupDatabase
    {
        /// Copies the project file (or folder) beside itself with a time stamp; returns the copy's path, or null with the reason in errorMessage.
        public static string MakeBackup(string path, ref string errorMessage, object progress, string suffix)
        {
            var backupPath = $"{path.TrimEnd('\\', '/')}_{DateTime.Now:yyyyMMdd_HHmmss}{suffix}.bak";
            try
            {
                if (Directory.Exists(path))
                {
                    CopyFolder(path, backupPath);
                }
                else
                {
                    File.Copy(path, backupPath);
                }

                return backupPath;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                errorMessage = $"Backup of {path} failed: {ex.Message}";
                return null;
            }
        }

        public static bool IsBackupOk(string backupPath) => !string.IsNullOrEmpty(backupPath) && (File.Exists(backupPath) || Directory.Exists(backupPath));

        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
            {
                File.Copy(file, System.IO.Path.Combine(target, System.IO.Path.GetFileName(file)));
            }

            foreach (var folder in Directory.GetDirectories(source))
            {
                CopyFolder(folder, System.IO.Path.Combine(target, System.IO.Path.GetFileName(folder)));
            }
        }
    }
}
