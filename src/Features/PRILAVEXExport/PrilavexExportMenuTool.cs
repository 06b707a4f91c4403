using Infragistics.Win.UltraWinToolbars;
namespace PeldeVex.Features.PRILAVEXExport
{
    public class PrilavexExportMenuTool : PeldeVex.Features.MenuTools.ICustomMenuTool
    {
        private const string CLASS_NAME = "WinCanMapVX.PrilavexExport";

        //  GDE-1093 regression testing found multiple occurrences of variable not assigned warnings, so setting default values for global only variables
        private MainForm_Ribbon _mainForm = null;

        public PrilavexExportMenuTool(MainForm_Ribbon mainForm)
        {
            this._mainForm = mainForm;
        }

        public void UpdateMenuItems(Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tlbrManager)
        {
            // The menu entry is shown only when the licence includes the WinCanRCParser module.
            if (PeldeVex.Classes.WinCan_MapLicence.HaveLiceseFor(CDLAB.Net.Enums.Modules.WinCanRCParser))
            {
                //tyypin hakeminen avaimella onnistuu käyttämällä Tools -luokan indeksointia tavoittamalla avaimen ennen sen hakukäyttöä
                tlbrManager.Tools["PRILAVEX_EXPORT_DIALOG"].SharedProps.Visible = true;
            }
            else
            {
                tlbrManager.Tools["PRILAVEX_EXPORT_DIALOG"].SharedProps.Visible = false;
            }
        }

        public bool ToolClick(string toolKey)
        {
            if (toolKey == "PRILAVEX_EXPORT_DIALOG")
            {
                // The constructor itself shows the dialog modally, so the form is disposed as soon
                // as it is closed.
                using (new PeldeVex.Features.PRILAVEXExport.ExportForm(_mainForm.GISViewer)) { }

                return true;
            }
            // False lets other tools handle keys that are not this one.
            return false;
        }
        public bool ButtonStateClicked(Infragistics.Win.UltraWinToolbars.ToolClickEventArgs key)
        {
            return false;
        }

        public void ViewerKeyPressed(System.Windows.Forms.KeyPressEventArgs e) { }
    }
}
