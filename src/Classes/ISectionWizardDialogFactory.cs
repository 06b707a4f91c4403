using PeldeVex.Forms;
using CDLABCommon = CDLAB.WinCan.Database.CDLABCommon;
using CDLAB.Core.UI.MessageDialogs;

namespace PeldeVex.Classes
{
    /// <summary>
    /// Wraps a factory creating new ISectionWizardDialog instances.
    /// </summary>
    internal interface ISectionWizardDialogFactory
    {
        /// <summary>
        /// Gets a new instance of the ISectionWizardDialog.
        /// </summary>
        /// <returns>New instance for a concrete implementation of the ISectionWizardDialog</returns>
        ISectionWizardDialog GetWizardDialog();

        /// <summary>
        /// Shows a message box with predefined caption (application name)
        /// </summary>
        /// <param name="message">Message to show.</param>
        void ShowVXMessageBox(string message);
    }
}
