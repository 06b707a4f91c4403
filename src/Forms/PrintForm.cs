/*
 * Builds a print preview of the map viewer from a print template that holds the main viewer,
 * legend, scale and an optional minimap, and prints it through a print manager. The constructor
 * stores the settings and viewer, loads the label model, picks the starting extent, builds the
 * template and print manager, then lists the template files and selects the first one. Selecting a
 * template raises TextChanged, which loads the file, fills special labels, applies page
 * orientation and renders. The extent, outline, setup and label buttons then change the shared
 * template or document and render again through the same preview call.
 */
using CDLAB.WinCan.SDK.GIS.Logging;

namespace PeldeVex.Forms
{
    using System;
    using System.IO;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using TatukGIS.NDK;
    using System.Web.Script.Serialization;
    using CDLAB.Core.LOGIC;
    using CDLAB.Core;

    public partial class PrintForm : Form
    {
        private const string CLASS_NAME = "CDLAB.App.WinCanMapVX.Forms.PrintForm";
        /// <summary>
        /// Shared by the page setup dialog, the print dialog and every preview call; disposed when
        /// the form closes or when Load finds no templates.
        /// </summary>
        private PrintDocument _Document = new PrintDocument();
        private TGIS_TemplatePrint _Template;
        private TatukGIS.NDK.WinForms.TGIS_PrintManager _printManager;
        private MAPVXGisViewer _mapGisViewer;
        private TGIS_Extent _extent;
        private readonly string _templateDir;
        /// <summary>
        /// Template text fields that UpdateTemplate overwrites with the label model's title, Text1
        /// and Text2. Any special label placed in fields 1 to 3 is replaced when UpdateTemplate
        /// runs after it.
        /// </summary>
        private int _labelTitleFieldIndex = 1;
        private int _labelText1FieldIndex = 2;
        private int _labelText2FieldIndex = 3;

        private Print.PrintLabelModel _printLabelModel;
        private WinCan_Settings _settings;

        #region Constructor
        public PrintForm(MAPVXGisViewer viewer,
            TatukGIS.NDK.WinForms.TGIS_ControlLegend legend,
            TatukGIS.NDK.WinForms.TGIS_ControlScale scale,
            TatukGIS.NDK.WinForms.TGIS_ViewerWnd minimap, WinCan_Settings settings)
        {
            _settings = settings;

            _mapGisViewer = viewer;

            InitializeComponent();

            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            InitializeTranslations();

            ReadLabelModelFromSettings();

            SetExtent();

            // Mirrors the viewer's current outline flag so that the first click on the button
            // toggles from the real state.
            btnOutline.Checked = (_mapGisViewer.m_ShowOutputExtent);

            pageSetupDialog1.Document = _Document;
            pageSetupDialog1.PrinterSettings = _Document.PrinterSettings;
            _Document.DefaultPageSettings.Landscape = true;
            PrintPreview.GIS_Viewer = _mapGisViewer.GISViewer;

            // Must run after SetExtent, because it copies _extent into template viewer 1.
            SetTemplate(legend, scale, minimap);

            this._printManager = new TatukGIS.NDK.WinForms.TGIS_PrintManager
            {
                Template = this._Template
            };

            // Ends with a separator because TsTemplates_TextChanged appends the bare file name to
            // this path.
            _templateDir = Path.Combine(V9DataStructure.RootFolder, "WinCanMapVX", "PlotTemplates") + Path.DirectorySeparatorChar;
            // Setting the combo text raises TextChanged, which renders the first preview. This is
            // why _Template and _printLabelModel must already exist at this point.
            if (GetTemplates())
                tsTemplates.Text = tsTemplates.ComboBox.Text = tsTemplates.Items[0].ToString();
        }

        #endregion

        #region Private
        /// <summary>
        /// Prefers the viewer's output extent and falls back to its visible extent when the output
        /// extent is empty. Only the matching extent button is left checked.
        /// </summary>
        private void SetExtent()
        {
            if (TGIS_Utils.GisIsEmptyExtent(this._mapGisViewer.m_OutputExtent) == false)
            {
                this._extent = this._mapGisViewer.m_OutputExtent;
                btnOutputExtent.Checked = true;
                btnVisibleExtent.Checked = false;
                btnFull.Checked = false;
            }
            else
            {
                this._extent = this._mapGisViewer.GISViewer.VisibleExtent;
                btnOutputExtent.Checked = false;
                btnFull.Checked = false;
                btnVisibleExtent.Checked = true;
            }


        }
        /// <summary>
        /// Slot 1 receives the main viewer, legend, scale and chosen extent. Slot 2 is filled only
        /// when a minimap is passed, and it uses the minimap's own visible extent.
        /// </summary>
        private void SetTemplate(TatukGIS.NDK.WinForms.TGIS_ControlLegend legend, TatukGIS.NDK.WinForms.TGIS_ControlScale scale, TatukGIS.NDK.WinForms.TGIS_ViewerWnd minimap)
        {
            _Template = new TGIS_TemplatePrint();

            _Template.set_GIS_Viewer(1, _mapGisViewer.GISViewer);
            _Template.set_GIS_Legend(1, legend);
            _Template.set_GIS_Scale(1, scale);
            _Template.set_GIS_ViewerExtent(1, _extent);

            if (minimap != null)
            {
                _Template.set_GIS_Viewer(2, minimap);
                _Template.set_GIS_ViewerExtent(2, minimap.VisibleExtent);
            }
        }
        private void InitializeTranslations()
        {
            this.Text = Translation.Txt(CLASS_NAME, "Caption", "Print Preview");
            tsPrint.Text = Translation.Txt(CLASS_NAME, "tsPrint", "Print");
            tsSetup.Text = Translation.Txt(CLASS_NAME, "tsSetup", "Setup");
            btnFull.Text = Translation.Txt(CLASS_NAME, "btnFull", "Full");
            btnVisibleExtent.Text = Translation.Txt(CLASS_NAME, "btnVisibleExtent", "Visible");
            btnOutline.Text = Translation.Txt(CLASS_NAME, "btnOutline", "Show/Hide Output Extent");
            btnOutputExtent.Text = Translation.Txt(CLASS_NAME, "btnOutputExtent", "Output");
            btnEditText.Text = Translation.Txt(CLASS_NAME, "btnEditText", "Edit Text");
            tsSelectTemplate.Text = Translation.Txt(CLASS_NAME, "tsSelectTemplate", "Select Template");
        }
        /// <summary>
        /// Returns false when the folder is missing or holds no .tpl files. Otherwise it adds file
        /// names without their folder to the combo, in the order Directory.GetFiles returns them.
        /// </summary>
        private bool GetTemplates()
        {
            if (!Directory.Exists(_templateDir))
            {
                Console.WriteLine(_templateDir);
                return false;
            }

            // look for all tpl files in the template directory
            string[] templates = Directory.GetFiles(_templateDir, "*.tpl");
            if (templates == null || templates.Length == 0)
                return false;

            for (int i = 0; i < templates.Length; i++)
                this.tsTemplates.Items.Add(Path.GetFileName(templates[i]));
            return true;
        }

        #endregion

        #region WinForms events
        private void TsTemplates_TextChanged(object sender, EventArgs e)
        {
            // Loads the chosen file into the template, so the text fields read below come from
            // that file.
            _Template.TemplatePath = _templateDir + this.tsTemplates.Text;

            // Check for special labels
            string[] labels = _Template.get_Text(1)?.Split('|');
            var s = "";
            if (labels != null)
            {
                for (int i = 0; i < labels.Length; i++)
                {
                    s = labels[i];
                    if (s != "")
                    {
                        var l = s.Length;
                        // Pieces of three characters or fewer are skipped. This also keeps the
                        // four-character Substring below in range.
                        if (l > 3)
                        {
                            // Check for dates           @date{Datum: ;yyyy-MM-dd}
                            if (s.Substring(0, 4) == "@dat")
                            {
                                if (l > 5)
                                {
                                    // For "@date{Datum: ;yyyy-MM-dd}", removing the six-character
                                    // "@date{" and the closing brace leaves "Datum: ;yyyy-MM-dd".
                                    // The field becomes "Datum: " followed by today's date in that
                                    // format. A bare token of five characters, such as "@date",
                                    // gets the short date instead.
                                    var d = s.Substring(6, l - 7).Split(';');
                                    s = d[0] + DateTime.Today.ToString(d[1]);
                                }
                                else
                                    s = DateTime.Today.ToShortDateString();
                                _Template.set_Text(i + 1, s);
                            }
                            // Check for scale  @scale{Maßstab: 1:;1000}
                            if (s.Substring(0, 4) == "@sca")
                            {
                                if (l > 6)
                                {
                                    // For "@scale{Maßstab: 1:;1000}", removing the seven-character
                                    // "@scale{" and the brace gives the text "Maßstab: 1:". Viewer
                                    // 1's scale is set to 1/1000 = 0.001. A token of six
                                    // characters or fewer is written back unchanged.
                                    var d = s.Substring(7, l - 8).Split(';');
                                    s = d[0];
                                    _Template.set_GIS_ViewerScale(1, 1.0/Convert.ToDouble(d[1]));
                                }
                                _Template.set_Text(i + 1, s);
                            }
                        }
                    }
                }
            }

            // Copies the page setup choices into the document on each template change, before the
            // template's orientation overrides them.
            _Document.PrinterSettings = pageSetupDialog1.PrinterSettings;
            _Document.DefaultPageSettings = pageSetupDialog1.PageSettings;

            if (_Template.TemplateText.Contains("PAGEORIENTATION=LANDSCAPE"))
                _Document.DefaultPageSettings.Landscape = true;
            // Checked after the landscape test, so a template that contains both markers prints
            // portrait.
            if (_Template.TemplateText.Contains("PAGEORIENTATION=PORTRAIT"))
                _Document.DefaultPageSettings.Landscape = false;

            PrintPreview.Preview(1, _Document, _printManager);

            // Rewrites the title and text fields from the saved label model and renders again.
            UpdateTemplate(_printLabelModel);
        }
        /// <summary>
        /// Uses the same document as the preview, so the printer and page choices made in the
        /// dialog apply to the print. Nothing is printed if the dialog is cancelled.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            this.printDialog1.Document = _Document;
            DialogResult result = printDialog1.ShowDialog();

            if (result == DialogResult.OK)
            {
                // Prints the preview's viewer through the print manager, which carries the
                // template.
                TGIS_Printer printer = new TGIS_Printer(_Document);
                this._printManager.Print(this.PrintPreview.GIS_Viewer, printer);
            }
        }
        private void TsSetup_Click(object sender, EventArgs e)
        {

            pageSetupDialog1.Document = _Document;
            DialogResult result = pageSetupDialog1.ShowDialog();
            // On cancel the document keeps its previous settings and no new preview is rendered.
            if (result == DialogResult.OK)
            {
                _Document.PrinterSettings = pageSetupDialog1.PrinterSettings;
                _Document.DefaultPageSettings = pageSetupDialog1.PageSettings;

                PrintPreview.Preview(1, _Document, _printManager);
            }
        }

        private void BtnOutline_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled Checked when Click fires, so the new state is read
            // here.
            this._mapGisViewer.m_ShowOutputExtent = this.btnOutline.Checked;
            PrintPreview.Preview(1, _Document, _printManager);
        }
        private void BtnVisibleExtent_Click(object sender, EventArgs e)
        {
            _extent = this._mapGisViewer.GISViewer.VisibleExtent;
            // CheckOnClick unchecks a button that was already checked when it is clicked, so all
            // three extent buttons are set explicitly.
            btnOutputExtent.Checked = false;
            btnVisibleExtent.Checked = true;
            btnFull.Checked = false;
            _Template.set_GIS_ViewerExtent(1, _extent);
            PrintPreview.Preview(1, _Document, _printManager);
        }
        private void BtnOutputExtent_Click(object sender, EventArgs e)
        {
            // Uses the same fallback as SetExtent: an empty output extent gives the visible
            // extent, and the Visible button is checked instead.
            if (TGIS_Utils.GisIsEmptyExtent(this._mapGisViewer.m_OutputExtent) == false)
            {
                this._extent = this._mapGisViewer.m_OutputExtent;
                btnOutputExtent.Checked = true;
                btnVisibleExtent.Checked = false;
                btnFull.Checked = false;
            }
            else
            {
                this._extent = this._mapGisViewer.GISViewer.VisibleExtent;
                btnOutputExtent.Checked = false;
                btnVisibleExtent.Checked = true;
                btnFull.Checked = false;
            }

            _Template.set_GIS_ViewerExtent(1, _extent);
            PrintPreview.Preview(1, _Document, _printManager);
        }

        private void BtnFull_Click(object sender, EventArgs e)
        {
            // Takes the viewer's full extent rather than the part currently shown.
            this._extent = this._mapGisViewer.GISViewer.Extent;
            btnOutputExtent.Checked = false;
            btnVisibleExtent.Checked = false;
            btnFull.Checked = true;

            _Template.set_GIS_ViewerExtent(1, _extent);
            PrintPreview.Preview(1, _Document, _printManager);
        }

        private void BtnEditText_Click(object sender, EventArgs e)
        {
            using (var printLabelEditor = new Print.PrintLabelEditor())
            {
                // The editor works on a clone, so cancelling leaves _printLabelModel untouched.
                // The clone's property changes still refresh the preview live.
                var printLabelModel = this._printLabelModel.Clone();
                printLabelEditor.Model = printLabelModel;

                printLabelModel.PropertyChanged += OnTemporayModelChange;
                if (printLabelEditor.ShowDialog() == DialogResult.OK)
                {
                    if (printLabelEditor.Modified)
                    {
                        this._printLabelModel = printLabelEditor.Model;
                        // Saved only when the dialog returns OK and the editor reports a change.
                        SaveLabelModelToSettings(this._printLabelModel);
                    }

                }
            }
            // Restores the saved model's texts, which undoes any live edits after a cancel.
            UpdateTemplate(_printLabelModel);
        }

        private void ReadLabelModelFromSettings()
        {
            // A missing key or a blank value produces a default model. Any other value is parsed
            // as JSON.
            _settings.TryGetValue("PrintLabelSettings", out string printModel);
            if (string.IsNullOrWhiteSpace(printModel))
            {
                _printLabelModel = new Print.PrintLabelModel();
            }
            else
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                _printLabelModel = serializer.Deserialize<Print.PrintLabelModel>(printModel);
            }
        }

        private void SaveLabelModelToSettings(Print.PrintLabelModel printLabelModel)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            string printModelJson = serializer.Serialize(printLabelModel);
            _settings["PrintLabelSettings"] = printModelJson;
            // Writes the JSON under the same key that ReadLabelModelFromSettings reads, then
            // persists the settings.
            _settings.SaveSettings();
        }

        private void OnTemporayModelChange(object sender, PropertyChangedEventArgs e)
        {
            var model = (Print.PrintLabelModel)sender;
            // BeginInvoke queues the update on the form's message loop instead of running it
            // inside the property setter.
            this.BeginInvoke((MethodInvoker)delegate () {
                UpdateTemplate(model);
            });
        }

        private void UpdateTemplate(Print.PrintLabelModel model)
        {
            var title = model.Title;
            // The "{ProjectName}" placeholder becomes the open project's key, or the viewer's
            // project name when no project is open.
            if (title == "{ProjectName}")
            {
                CDLAB.WinCan.SDK.GIS.Model.Project project = this._mapGisViewer.VxConnector.Project;
                if(project != null)
                    title = project.Key;
                else
                    title = this._mapGisViewer.GISViewer.ProjectName;
            }

            _Template.set_Text(this._labelTitleFieldIndex, title);
            _Template.set_Text(this._labelText1FieldIndex, model.Text1);
            _Template.set_Text(this._labelText2FieldIndex, model.Text2);

            PrintPreview.Preview(1, _Document, _printManager);
        }

        private void PrintForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _Document.Dispose();
            _Template.Dispose();
        }

        private void PrintForm_Load(object sender, EventArgs e)
        {
            // With no template files the preview cannot be built, so the user is told, and the
            // document and the form are disposed.
            if (this.tsTemplates.Items.Count == 0)
            {
                MessageBox.Show(Translation.Msg(CLASS_NAME, "TemplateFilesMissing", "System Error : Template files are missing"));
                _Document.Dispose();
                Dispose();
            }
        }
        #endregion
    }
}
