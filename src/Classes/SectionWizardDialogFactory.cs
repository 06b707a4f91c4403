/*
 * Default factory that opens the real section wizard dialog and shows prompts through
 * VXMessageBox.
 */
using CDLAB.Core.UI.MessageDialogs;
using PeldeVex.Forms;

namespace PeldeVex.Classes
{
	class SectionWizardDialogFactory : ISectionWizardDialogFactory
	{
		public ISectionWizardDialog GetWizardDialog() => new SectionWizardDialog();
		public void ShowVXMessageBox(string message) => VXMessageBox.Show(message);
	}
}
