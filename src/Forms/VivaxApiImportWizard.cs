/*
 * Runs a three-step wizard (login, survey choice, summary) that pulls survey records from the
 * Vivax API. The form copies the entered credentials into a view model, which reads its options
 * from a JSON config file, builds an API client, and blocks on each asynchronous call for up to 30
 * seconds. After a step's load succeeds, Next writes the options back to disk. The form keeps the
 * GeoTIFF label and clear button in step with the view model by listening to its PropertyChanged
 * event. ApplyTiffCorrection uses a GeoTIFF grid to adjust the altitudes of the loaded records.
 */
using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.Core.UI;
using CDLAB.Core.UI.MessageDialogs;
using CDLAB.WinCan.VivaxApiClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using WinCan.Database.Database;
using WinCan.SharedResources;
using WinCan.UIExtensions;
using PeldeVex.Features.GeoTiff;

namespace PeldeVex.Forms
{
    public partial class VivaxApiImportWizard : WizardUI
    {
        /// <summary>
        /// Scope key for every Translation.Txt lookup in this form; the view model uses the same
        /// string, so both resolve keys in one scope.
        /// </summary>
        private const string CLASS_NAME = "WinCanMapVX.Forms.VivaxApiImportWizard";
        private VivaxApiImportWizardViewModel viewModel;

        /// <summary>
        /// InitializeComponent must run first, because InitTranslations writes into the labels it
        /// creates. A stored GeoTIFF path then overrides the default label text that
        /// InitTranslations just set.
        /// </summary>
        public VivaxApiImportWizard(VivaxApiImportWizardViewModel viewModel)
        {
            InitializeComponent();
            InitTranslations();
            Init();
            this.viewModel = viewModel;
            viewModel.PropertyChanged += ViewModel_PropertyChanged;

            sourceBaseAddressTextBox.Text = viewModel.BaseApiAddress;
            sourceLoginTextBox.Text = viewModel.Username;
            sourcePasswordTextBox.Text = viewModel.Password;

            if (!string.IsNullOrEmpty(viewModel.TiffCorrectionPath))
            {
                lblGeoTiffFilePath.Text = viewModel.TiffCorrectionPath;
                // The label auto-sizes, so Right follows the path's width; with the label at x 84
                // and a path 300 px wide, the button moves to x 394.
                btnClearTiffSelection.Left = lblGeoTiffFilePath.Right + 10; //10px padding from selected file path
                btnClearTiffSelection.Visible = true;
            }
        }

        /// <summary>
        /// Reacts only to TiffCorrectionPath changes. A non-empty path is shown next to the clear
        /// button; an empty one hides the button and restores the translated default text.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(viewModel.TiffCorrectionPath))
            {
                if (!string.IsNullOrEmpty(viewModel.TiffCorrectionPath))
                {
                    lblGeoTiffFilePath.Text = viewModel.TiffCorrectionPath;
                    btnClearTiffSelection.Left = lblGeoTiffFilePath.Right + 10; //10px padding from selected file path
                    btnClearTiffSelection.Visible = true;
                    return;
                }

                btnClearTiffSelection.Visible = false;
                lblGeoTiffFilePath.Text = Translation.Txt(CLASS_NAME, "NoGeoTiffFilePathLabel", "GeoTIFF correction file path not selected");
            }
        }

        /// <summary>
        /// DisplayMember is set before DataSource and must match the survey property name. A null
        /// list, as left by a failed load, empties the list box.
        /// </summary>
        private void RefreshListBox(List<CDLAB.WinCan.VivaxApiClient.Survey> result)
        {
            surveysListBox.DisplayMember = "name";
            surveysListBox.DataSource = result;
        }

        /// <summary>
        /// On the login step, the typed credentials go into the options and surveys for the picker
        /// range are loaded. On the survey step, records for the selected item are loaded; with no
        /// selection the id is null and the load fails. Any failure returns early and keeps the
        /// wizard on the current step.
        /// </summary>
        protected override void btnNext_Click(object sender, EventArgs e)
        {
            if (m_currentPanel == "panSource")
            {
                viewModel.InitializeVivaxOptions(sourceLoginTextBox.Text, sourcePasswordTextBox.Text, sourceBaseAddressTextBox.Text);
                List<CDLAB.WinCan.VivaxApiClient.Survey> result;
                if (!viewModel.TryLoadSurveys(surveysFromDateTimePicker.Value, surveysTodateTimePicker.Value, out result))
                {
                    return;
                }
                RefreshListBox(result);
            }

            if (m_currentPanel == "panSurveys")
            {
                if (!viewModel.TryLoadRecords((surveysListBox.SelectedItem as Survey)?.id))
                {
                    return;
                }
            }

            // Reached only after the current step's load has succeeded, so the options, including
            // the password, are saved only once a call with them has worked.
            viewModel.SaveVivaxClientOptions();
            base.btnNext_Click(sender, e);
        }

        protected override void btnFinish_Click(object sender, EventArgs e)
        {
            // Setting DialogResult after the base handler closes the form when it was shown
            // modally and reports OK to the caller.
            base.btnFinish_Click(sender, e);
            DialogResult = DialogResult.OK;
        }

        private void InitTranslations()
        {
            m_mainTitle = Translation.Txt(CLASS_NAME, "WizardTitle", "Import Data From Vivax API");
            m_wizardTitle = Translation.Txt(CLASS_NAME, "txtTopTitle", "WinCan VX Vivax import wizard");
            m_wizardSubtitle = Translation.Txt(CLASS_NAME, "txtTopRemarks", "This wizard guides you through the Vivax data import process.");


            sourceBaseAddressLabel.SetTextRanorex(Translation.Txt(CLASS_NAME, "ApiAddressLabel", "Vivax API address"), CLASS_NAME, "ApiAddressLabel", TranslationTopic.DATABINDINGS);
            sourceLoginLabel.SetTextRanorex(Translation.Txt(CLASS_NAME, "LoginLabel", "Login"), CLASS_NAME, "LoginLabel", TranslationTopic.DATABINDINGS);
            sourcePasswordLabel.SetTextRanorex(Translation.Txt(CLASS_NAME, "PasswordLabel", "Password"), CLASS_NAME, "PasswordLabel", TranslationTopic.DATABINDINGS);
            lblGeoTiffFilePath.SetTextRanorex(Translation.Txt(CLASS_NAME, "NoGeoTiffFilePathLabel", "GeoTIFF correction file path not selected"), CLASS_NAME, "NoGeoTiffFilePathLabel", TranslationTopic.DATABINDINGS);
        }

        /// <summary>
        /// The rows are cleared first, so returning to the summary does not add the entries twice.
        /// The survey name falls back to empty, and the count reflects the last TryLoadRecords
        /// call.
        /// </summary>
        private void SetSummary()
        {
            m_summary.Rows.Clear();

            AddInfoToSummaryTable(Translation.Txt(CLASS_NAME, "txtSummarySurvey", "Survey"), (surveysListBox.SelectedItem as Survey)?.name ?? string.Empty);
            AddInfoToSummaryTable(Translation.Txt(CLASS_NAME, "txtSummaryNumberOfFeatures", "Number of features to import"), viewModel.Records.Count.ToString());
        }

        /// <summary>
        /// Hides and disables all three panels, so only the panel that ShowPanel re-enables can
        /// take input.
        /// </summary>
        protected override void HideAllPanels()
        {
            base.HideAllPanels();
            panSource.Visible = false;
            panSource.Enabled = false;
            panSurveys.Visible = false;
            panSurveys.Enabled = false;
            panSummary.Visible = false;
            panSummary.Enabled = false;
        }
        /// <summary>
        /// For each known step this sets the Next and Finish buttons as (enabled, visible) pairs
        /// and shows the step's panel; unknown panel names fall through to the base handling.
        /// </summary>
        protected override void ShowPanel()
        {
            switch (m_currentPanel)
            {
                case "panSource":
                    SetPropertiesBtnNext(true, true);
                    SetPropertiesBtnFinish(true, false);
                    panSource.Visible = true;
                    panSource.Enabled = true;
                    return;

                case "panSurveys":
                    bool nextEnabled = true;
                    // Next is visible only when a real row is selected: index -1 (no selection)
                    // hides it, while index 0 of 3 items shows it.
                    bool nextVisible = nextEnabled && surveysListBox.SelectedIndex >= 0 && surveysListBox.SelectedIndex < surveysListBox.Items.Count;
                    SetPropertiesBtnNext(nextEnabled, nextVisible);
                    SetPropertiesBtnFinish(true, false);
                    panSurveys.Visible = true;
                    panSurveys.Enabled = true;
                    return;

                case "panSummary":
                    base.ShowPanel();
                    SetPropertiesBtnNext(true, false);
                    SetPropertiesBtnFinish(true, true);
                    SetSummary();
                    return;
            }
            base.ShowPanel();
        }
        /// <summary>
        /// Registers the three steps in order 0 to 2. The panel names must match the strings that
        /// ShowPanel and btnNext_Click compare against.
        /// </summary>
        protected override void FillStepsTable()
        {
            base.FillStepsTable();
            AddPanel(0, 1, Translation.Txt(CLASS_NAME, "panSource", "Login"), "panSource", document: true);
            AddPanel(1, 1, Translation.Txt(CLASS_NAME, "panSurveys", "Choose Survey"), "panSurveys");
            AddPanel(2, 1, Translation.Txt(CLASS_NAME, "panSummary", "Summary"), "panSummary");
        }
        /// <summary>
        /// Hides Next, because changing the date range invalidates the survey selection. It then
        /// reloads the surveys, and a failed load leaves the list empty.
        /// </summary>
        private void SurveysDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            SetPropertiesBtnNext(true, false);
            List<Survey> list;
            viewModel.TryLoadSurveys(surveysFromDateTimePicker.Value, surveysTodateTimePicker.Value, out list);
            RefreshListBox(list);
        }

        /// <summary>
        /// The null-conditional covers calls made before viewModel is assigned. Next is shown only
        /// when the records load; a failed load leaves it as it was.
        /// </summary>
        private void SurveysListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (viewModel?.TryLoadRecords((surveysListBox.SelectedItem as Survey)?.id) == true)
            {
                SetPropertiesBtnNext(true, true);
            }
        }

        private void btnGeoTiffSelection_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "GeoTIFF files (*.tif;*.tiff)|*.tif;*.tiff|All files (*.*)|*.*";

                // A cancelled dialog leaves the path unchanged. Setting the property raises
                // PropertyChanged, which updates the label and the clear button.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    viewModel.TiffCorrectionPath = openFileDialog.FileName;
                }
            }
        }

        private void btnClearTiffSelection_Click(object sender, EventArgs e)
        {
            // The empty path hides the clear button through the change handler. It is written to
            // the config file on the next successful Next.
            viewModel.TiffCorrectionPath = string.Empty;
        }
    }

    /// <summary>
    /// Holds the client options, the API client and the loaded records. It talks to the form only
    /// through PropertyChanged and return values.
    /// </summary>
    public class VivaxApiImportWizardViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The same file is read at construction and overwritten by SaveVivaxClientOptions.
        /// </summary>
        private static readonly string CONFIG_PATH = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "Common", "Config", "VivaxApiConfig.json");
        private const string CLASS_NAME = "WinCanMapVX.Forms.VivaxApiImportWizard";

        private readonly string vivaxAuthenticationFailText;
        private readonly string vivaxRetrievingDataFailText;
        private ILogger logger;
        private const string defaultVivaxApiBaseAddress = "https://vmmap-api-eu.vxmt.com/api/";
        private CDLAB.WinCan.VivaxApiClient.VivaxApiClient vivaxApiClient;

        private VivaxApiClientOptions VivaxApiClientOptions;
        /// <summary>
        /// TryLoadRecords replaces this list through an out parameter; a failed load sets it to
        /// null, because TryGetDataFromVivax assigns default to its out value.
        /// </summary>
        public List<SurveyRecord> Records = new List<SurveyRecord>();
        /// <summary>
        /// Options are loaded from disk once. The error texts are translated here and reused for
        /// every failed call.
        /// </summary>
        public VivaxApiImportWizardViewModel()
        {
            logger = Logger.Get<VivaxApiImportWizard>(VXComponent.CONFIGURATION);
            VivaxApiClientOptions = InitializeVivaxClientOptions(logger);
            vivaxAuthenticationFailText = Translation.Txt(CLASS_NAME, "vivaxAuthenticationFailText", "Vivax API authentication failed");
            vivaxRetrievingDataFailText = Translation.Txt(CLASS_NAME, "vivaxRetrievingDataFailText", "An error occured during data retrieval");
        }

        /// <summary>
        /// The setter always raises PropertyChanged, even when the value does not change.
        /// CallerMemberName supplies the name that the form's handler compares with nameof.
        /// </summary>
        internal string TiffCorrectionPath
        {
            get => VivaxApiClientOptions.TiffCorrectionPath;
            set
            {
                VivaxApiClientOptions.TiffCorrectionPath = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string v = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(v));
        }

        internal string Username => VivaxApiClientOptions.Username;

        internal string Password => VivaxApiClientOptions.Password;

        internal string BaseApiAddress => VivaxApiClientOptions.BaseApiAddress;

        /// <summary>
        /// A missing or unreadable file gives fresh options, and errors are logged rather than
        /// thrown. The ?? also covers JSON that deserializes to null. A timeout of 0 becomes 30
        /// seconds, and an empty base address gets the built-in default.
        /// </summary>
        internal static VivaxApiClientOptions InitializeVivaxClientOptions(ILogger logger)
        {
            VivaxApiClientOptions options = null;
            if (File.Exists(CONFIG_PATH))
            {
                try
                {
                    options = JsonConvert.DeserializeObject<VivaxApiClientOptions>(File.ReadAllText(CONFIG_PATH));
                }
                catch (JsonException ex)
                {
                    // This catch must come before the general Exception catch, or it would never
                    // be reached.
                    logger.Exception(ex, $"Cannot deserialize Vivax API settings from {CONFIG_PATH}");
                }
                catch (Exception ex)
                {
                    logger.Exception(ex, $"Cannot read Vivax API settings from {CONFIG_PATH}");
                }
            }
            options = options ?? new VivaxApiClientOptions();

            //default values
            if (options.AuthenticationTimeoutInSeconds == 0)
                options.AuthenticationTimeoutInSeconds = 30;

            if (string.IsNullOrEmpty(options.BaseApiAddress))
            {
                options.BaseApiAddress = defaultVivaxApiBaseAddress;
            }
            //decode stored password
            if (!string.IsNullOrEmpty(options.Password))
            {
                // Passwords are stored encoded; SaveVivaxClientOptions encodes with the same true
                // flag, so the in-memory value stays plain text.
                options.Password = BaseConfig.Decode(options.Password, true);
            }
            return options;
        }

        internal void SaveVivaxClientOptions()
        {
            // Writes a fresh copy, so encoding the password does not change the plain value in
            // memory. Only the listed properties are saved, and write failures are logged and
            // ignored.
            var wincanOptions = new CDLAB.WinCan.VivaxApiClient.VivaxApiClientOptions()
            {
                BaseApiAddress = VivaxApiClientOptions.BaseApiAddress,
                Username = VivaxApiClientOptions.Username,
                Password = BaseConfig.Encode(VivaxApiClientOptions.Password, true),
                AuthenticationTimeoutInSeconds = VivaxApiClientOptions.AuthenticationTimeoutInSeconds,
                RefreshTokenAutomatically = VivaxApiClientOptions.RefreshTokenAutomatically,
                TiffCorrectionPath = VivaxApiClientOptions.TiffCorrectionPath,
            };

            try
            {
                string json = JsonConvert.SerializeObject(wincanOptions, Formatting.Indented);
                File.WriteAllText(CONFIG_PATH, json);
            }
            catch (Exception ex)
            {
                logger.Exception(ex, $"Cannot update Vivax API options in {CONFIG_PATH}");
            }
        }

        /// <summary>
        /// A null id returns false and leaves Records unchanged. Otherwise it uses the client built
        /// by the last TryLoadSurveys call.
        /// </summary>
        internal bool TryLoadRecords(int? surveyId)
        {
            if (surveyId == null)
            {
                return false;
            }

            var task = vivaxApiClient.GetSurveyRecords(surveyId.Value);
            return TryGetDataFromVivax(task, out Records);
        }

        /// <summary>
        /// Blocks the calling thread for up to 30 seconds. On timeout it returns false with no
        /// message or log entry, and the result stays default. A faulted task makes Wait throw
        /// AggregateException: every inner exception is logged, and an authorization failure gets
        /// its own message. Other exception types propagate.
        /// </summary>
        internal bool TryGetDataFromVivax<T>(Task<T> surveysTask, out T result)
        {
            bool success = false;
            result = default;
            try
            {
                if (surveysTask.Wait(TimeSpan.FromSeconds(30)))
                {
                    result = surveysTask.Result;
                    success = true;
                }
            }
            catch (AggregateException ex)
            {
                foreach (Exception innerEx in ex.InnerExceptions)
                {
                    logger.Exception(innerEx, "");
                }
                if (ex.InnerExceptions.Any(x => x is VivaxApiAuthorizationException))
                {
                    VXMessageBox.Show(vivaxAuthenticationFailText);
                }
                else
                {
                    VXMessageBox.Show(vivaxRetrievingDataFailText);
                }
            }
            return success;
        }

        /// <summary>
        /// The client is rebuilds on every call, so edited credentials and dates take effect. The
        /// result is null on any failure.
        /// </summary>
        internal bool TryLoadSurveys(DateTime from, DateTime to, out List<Survey> result)
        {
            result = null;
            bool success = false;
            if (TryInitializeVivaxClient())
            {
                var surveysTask = vivaxApiClient.GetSurveys(from, to);
                if(TryGetDataFromVivax(surveysTask, out result))
                {
                    success = true;
                }
            }
            return success;
        }

        public bool TryInitializeVivaxClient()
        {
            try
            {
                // The client and its token provider share the options instance itself, not a copy
                // of its values.
                vivaxApiClient = new CDLAB.WinCan.VivaxApiClient.VivaxApiClient(VivaxApiClientOptions, new VivaxApiTokenProvider(VivaxApiClientOptions, Logger.Get<VivaxApiTokenProvider>(VXComponent.CONFIGURATION)), Logger.Get<CDLAB.WinCan.VivaxApiClient.VivaxApiClient>(VXComponent.CONFIGURATION));
                return true;
            }
            catch (VivaxApiException ex)
            {
                logger.Exception(ex, "Cannot initialize Vivax Api Client");
                vivaxApiClient = null;
                return false;
            }
        }

        /// <summary>
        /// Overwrites the in-memory options without checking them; they are used the next time
        /// TryInitializeVivaxClient runs.
        /// </summary>
        internal void InitializeVivaxOptions(string login, string password, string baseAddress)
        {
            VivaxApiClientOptions.Username = login;
            VivaxApiClientOptions.Password = password;
            VivaxApiClientOptions.BaseApiAddress = baseAddress;
        }

        /// <summary>
        /// Does nothing when no path is set or the file does not parse. Each record is looked up
        /// with longitude as X and latitude as Y, and NaN (no grid value) skips the record.
        /// </summary>
        internal void ApplyTiffCorrection()
        {
            if (string.IsNullOrEmpty(VivaxApiClientOptions.TiffCorrectionPath)) {
                return;
            }

            GeoTiffHandler geoTiffHandler = new GeoTiffHandler();
            if (geoTiffHandler.TryParseTiff(VivaxApiClientOptions.TiffCorrectionPath))
            {
                foreach(var record in Records)
                {
                    double geoid = geoTiffHandler.GetValueForCoordinatesXY(record.longitude, record.latitude);
                    if (!double.IsNaN(geoid))
                    {
                        // For example, altitudeMsl 100, geoidSeparation 48 and grid value 47.5
                        // give 100.5. Each call adjusts the values again, so running it twice
                        // shifts them twice.
                        record.altitudeMsl = record.altitudeMsl + record.geoidSeparation - geoid;
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
