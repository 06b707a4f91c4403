/*
 * Shows the coordinate-system dialog for one data set and, if the user confirms, backs up the
 * database file at data.Path before returning the choice. It returns null when the dialog yields
 * nothing or is not confirmed with OK. It also returns null when the backup check fails, after
 * warning the user. A caller therefore applies a change only on a non-null result, which is a
 * fresh copy of four fields of the dialog result.
 */
using System.Windows.Forms;
using CDLAB.Core.UI.MessageDialogs;
using CDLAB.TatukWrapper.CoordinateSystem;
using CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models;
using CDLAB.WinCan.Database;
using WinCan.Backup;

namespace PeldeVex.Classes.CoordinateSystem
{
    public class CoordinateSystemChanger
    {
        public const string CLASS_NAME = "PeldeVex.Classes.CoordinateSystem.CoordinateSystemChanger";
        private CoordinateSystemData data;

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="data">Coordinate system data</param>
        public CoordinateSystemChanger(CoordinateSystemData data)
        {
            this.data = data;
        }

        /// <summary>
        /// Change coordinate system
        /// </summary>
        /// <param name="owner">Owner of this dialog</param>
        /// <returns></returns>
        public TGisCoordinateSystemDialogWrapperResult ChangeCoordinateSystem(Form owner)
        {
            // Named constants show what the two positional boolean arguments of the helper call
            // mean.
            const bool disableTemporary = true;
            const bool enableTemporary = false;
            TGisCoordinateSystemDialogWrapperResult result = CoordinateSystemHelper.ChangeCoordinateSystem(owner, data, disableTemporary, enableTemporary);

            // Ochrana před null objektem
            if (result == null || result.DialogResult != DialogResult.OK)
            {
                return null; // aby se výsledek zahodil
            }

            // Null data gives a null path, which skips the backup and still returns the dialog's
            // choice.
            string filePath = data?.Path;
            string messageError = null;
            if (!string.IsNullOrEmpty(filePath))
            {
                // messageError is passed by ref. Whatever MakeBackup leaves in it is the text the
                // warning below shows.
                var backupPath = BackupDatabase.MakeBackup(filePath, ref messageError, null, "");
                // Success is judged from the returned backup path through IsBackupOk, not from
                // whether messageError was set.
                if (!BackupDatabase.IsBackupOk(backupPath))
                {
                    VXMessageBox.Show(messageError, CDLABCommon.Application.Title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, null);
                    
                    // Aby se ani nezapisoval default coordinate system v nastaveni parametru
                    return null;
                }
            }
            
            // Only these four properties are copied from the dialog result; any other property of
            // the new object keeps its default.
            return new TGisCoordinateSystemDialogWrapperResult()
            {
                CoordinateSystem = result.CoordinateSystem,
                DialogResult = result.DialogResult,
                Destination = result.Destination,
                SetAsDefaultCoordinateSystem = result.SetAsDefaultCoordinateSystem,
            };
        }
    }
}
