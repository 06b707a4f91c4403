/*
 * Entry point: it hooks assembly resolution and a UI-thread exception handler, sets up logging,
 * translation and the GIS licence, then runs the main ribbon form, built from the licence result
 * for the command-line arguments. The exception handler silently drops two known exception
 * patterns. After a message, it closes the application on a SharpDX out-of-memory error. Any other
 * exception is logged and shown in the standard exception dialog.
 */
using System;
using System.Windows.Forms;
using PeldeVex.Classes;
using TatukGIS.NDK;
using CDLAB;
using CDLAB.WinCan;
using TatukGIS.NDK.WinForms;
using System.Linq;
using CDLAB.WinCan.SDK.GIS;
using SharpDX;
using String = System.String;

namespace PeldeVex
{
    internal static class Program
    {
        /// <summary>
        /// Key under which the translated dialog texts are looked up.
        /// </summary>
        private const string CLASS_NAME = "TORLATIX.App.WinCanMap.Program";
        private static CDLAB.Core.AssemblyResolver assemblyResolver = new CDLAB.Core.AssemblyResolver();
        /// <summary>
        /// Kept so the exception handler can close the main form.
        /// </summary>
        private static Form _mainForm;

        [STAThread]
        static void Main(string[] args)
        {
            // Registered first so that assemblies loaded by the calls below can be resolved.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => assemblyResolver.AssemblyResolve(e.Name);

            // Only exceptions raised on the Windows Forms UI thread reach this handler.
            Application.ThreadException += Application_ThreadException;

            InitializeSdkGisLogging();
            var l = CDLAB.Core.Logs.Logger.Get("Program", CDLAB.Core.Logs.VXComponent.WinCanMap);
            l.Info("WinCanMap is launched");
            CDLAB.Core.Translation.LazyLoading = true;
            CDLAB.Core.Translation.ChangeToWindowsSettings();

            GisLicense.Initialize();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            CDLAB.Net.Net.DocumentsRootPath = CDLAB.Core.VXRootPathsProvider.DocumentsRootPath;

            _mainForm = new MainForm_Ribbon(WinCan_MapLicence.Initialize(args));
            Application.Run(_mainForm);
        }

        private static void InitializeSdkGisLogging() => LoggingExtensions.SdkGisLogger.InitializeSdkGisLogging(CDLAB.Core.Logs.VXComponent.WinCanMap);

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            // Matches on stack-trace and message text, and returns without logging anything.
            if (e.Exception.StackTrace.Contains("TatukGIS.NDK.WinForms.TGIS_ControlLegend.OnMouseDown") || e.Exception.Message.Contains("Single Result.get_Width()"))
            {
                // probleme de protection memoire, on evite que l'utilisateur voit le message
                return;
            }

            if (e.Exception is SharpDXException && e.Exception.Message.Contains("Memory"))
            {
                var tit = CDLAB.Core.Translation.Txt(CLASS_NAME, "DXMemoryExceptionTitle", "DirectX exception");
                DialogResult res = MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "DXMemoryExceptionMessage", "Not enough graphic card memory. Application will be closed.\nTo solve this problem please remove not needed layers like pictures drawn from TIFF files or upgrade your computer"), tit, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closing the main form ends Application.Run, so the process exits.
                _mainForm.Close();
            }
            else
            {

                CDLAB.Core.Logs.Logger.Get("Program", CDLAB.Core.Logs.VXComponent.WinCanMap).Exception(e.Exception, "Unhandled exception");
                var result = new ThreadExceptionDialog(e.Exception);
                // Only Abort quits the application; any other choice continues running.
                if (result.ShowDialog() == DialogResult.Abort)
                    Application.Exit();
            }
        }


    }
}
