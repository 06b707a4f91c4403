/*
 * Checks the program's state when the DDMSCleanup module is not licensed: the licence check
 * reports false, the ribbon's project-open tool stays enabled, two licensed tools are disabled,
 * and the map viewer still exists.
 */
using Infragistics.Win.UltraWinToolbars;
using PeldeVex.Classes;
using Xunit;

namespace PeldeVex.Tests
{
    [Collection("App")]
    public class StartTests
    {
        private readonly App _app;
        public StartTests(App app) { _app = app; }

        [Fact]
        public void WithoutKeyTheProgramRunsAsViewerAndKeepsLicensedToolsOff()
        {
            Assert.False(WinCan_MapLicence.HaveLiceseFor(CDLAB.Net.Enums.Modules.DDMSCleanup));
            _app.Run(() =>
            {
                // The ribbon's tool manager is a private field of the main form, so reflection
                // reads it.
                var tools = (UltraToolbarsManager)typeof(MainForm_Ribbon).GetField("tlbrManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_app.Form);
                Assert.True(tools.Tools["FILE_OPEN_PROJECT"].SharedProps.Enabled);
                Assert.False(tools.Tools["DDMS_CLEANUP_ADD_HE_LAYER"].SharedProps.Enabled);
                Assert.False(tools.Tools["PRILAVEX_EXPORT_DIALOG"].SharedProps.Enabled);
                Assert.NotNull(_app.Viewer.GISViewer);
            });
        }
    }
}
