/*
 * Dialog for starting a map project: the user picks one or more background plan files, whether to
 * copy them into the project folder, and a coordinate system. Results are read through PlanFiles,
 * CopyPlanFile and CS. The OK button closes the form with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using CDLAB.Core;

namespace PeldeVex.Integration.VX
{
    public partial class VXInitProjectDialog : Form
    {
        private const string CLASS_NAME = "PeldeVex.Integration.VX.VXInitProjectDialog";

        private TGIS_CSCoordinateSystem _cs;

        public MAPVXGisViewer MapViewer { get; set; }
        public string ProjectFilePath { get; set; }
        /// <summary>
        /// Splits on the semicolon, which is the separator the plan picker uses to join several
        /// chosen files.
        /// </summary>
        public string[] PlanFiles { get { return tbxPlanPath.Text?.Split(';'); } }
        public bool CopyPlanFile { get { return cbxCopyPlanFile.Checked; } }
        public TGIS_CSCoordinateSystem CS
        {
            get { return _cs; }
            // Setting CS also refreshes the read-only text box with the system's friendly name, or
            // clears it for null.
            set
            {
                _cs = value;
                tbxCoordinateSystem.Text = _cs?.FriendlyName;
            }
        }

        public VXInitProjectDialog()
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            InitTranslations();
        }

        private void InitTranslations()
        {
            // Replaces the designer captions of the title and both labels with translated texts,
            // looked up by CLASS_NAME and a per-control key.
            Text = Translation.Txt(CLASS_NAME, "MapVXStartPage", "Map Wizard");
            lblCoordinateSystem.Text = Translation.Txt(CLASS_NAME, "lblCoordinateSystem", "Coordinate system");
            lblPlan.Text = Translation.Txt(CLASS_NAME, "lblPlan", "Plan");
        }

        private void btnSelectEpsg_Click(object sender, EventArgs e)
        {
            TGIS_ControlCSSystem controlCS = new TGIS_ControlCSSystem();
            controlCS.StartPosition = FormStartPosition.CenterParent;
            // Opens the TatukGIS coordinate-system picker preset to the current CS and keeps its
            // choice only when it is confirmed with OK.
            if (controlCS.Execute(CS) == DialogResult.OK)
            {
                CS = controlCS.CS;
                tbxCoordinateSystem.Text = CS?.FriendlyName;
            }
        }


        private void btnSelecPlan_Click(object sender, EventArgs e)
        {
            // Lists every vector format TatukGIS supports, with the ttkgp extension swapped for
            // ttkwp in both lower and upper case.
            var filter = TGIS_Utils.GisSupportedFiles((TGIS_FileType.Vector), false);
            filter = filter.Replace("ttkgp", "ttkwp");
            filter = filter.Replace("TTKGP", "TTKWP");
            using OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = true;
            ofd.SetDefaultDirectory(MapViewer);
            ofd.Filter = filter;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Several plans can be chosen at once, and the joined list replaces any earlier
                // selection in the box.
                tbxPlanPath.Text = string.Join(";", ofd.FileNames);
            }
        }
    }
}
