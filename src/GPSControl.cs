using System;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using CDLAB.Core;
using Infragistics.Win.UltraWinToolbars;
using TatukGIS.NDK;
using PeldeVex.Forms.Gps;

namespace PeldeVex
{
    /// <summary>
    /// GPS pane: reads NMEA GGA sentences from a serial receiver and hands the position to the
    /// viewer, in WGS84 and in the viewer's coordinate system. Receiver profiles are kept in
    /// GPS.ini (GpsSettingsHelper).
    /// </summary>
    public class GPSControl : UserControl
    {
        private const string CLASS_NAME = "WinCanMapVX.GPSControl";

        public MAPVXGisViewer gis;
        private UltraToolbarsManager _tlbrManager;

        /// <summary>
        /// Set after gis; the loaded profile's show and beep states then reach the viewer and the ribbon buttons.
        /// </summary>
        public UltraToolbarsManager m_TlbrManager
        {
            get { return _tlbrManager; }
            set
            {
                _tlbrManager = value;
                cbShowPosition_CheckedChanged(this, EventArgs.Empty);
                cbBeep_CheckedChanged(this, EventArgs.Empty);
            }
        }
        public CheckBox cbShowPosition;
        public CheckBox cbBeep;

        private readonly GpsSettings _settings;
        private SerialPort _port;
        private ComboBox cbxProfile;
        private ComboBox cbxComPort;
        private ComboBox cbxBaudrate;
        private ComboBox cbxElevation;
        private NumericUpDown nudPrecision;
        private TextBox tbZOffset;
        private CheckBox cbFollow;
        private Button btnConnect;
        private Button btnToLayer;
        private Button btnToVX;
        private Label lblPosition;

        public GPSControl()
        {
            InitializeComponent();
            _settings = GpsSettingsHelper.LoadSettings();
            cbxProfile.Items.AddRange(_settings.GpsNames.ToArray());
            cbxProfile.SelectedItem = _settings.LastUsed;
            UpdateEnabledState();
        }

        private void InitializeComponent()
        {
            cbxProfile = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            cbxComPort = new ComboBox();
            cbxComPort.Items.AddRange(SerialPort.GetPortNames());
            cbxBaudrate = new ComboBox();
            cbxBaudrate.Items.AddRange(new object[] { "4800", "9600", "19200", "38400", "57600", "115200" });
            cbxElevation = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            cbxElevation.Items.AddRange(Enum.GetNames(typeof(ElevationType)));
            nudPrecision = new NumericUpDown { Minimum = 0, Maximum = 9 };
            tbZOffset = new TextBox();
            cbShowPosition = new CheckBox { Text = Translation.Txt(CLASS_NAME, "cbShowPosition", "Show position"), AutoSize = true };
            cbBeep = new CheckBox { Text = Translation.Txt(CLASS_NAME, "cbBeep", "Beep on new position"), AutoSize = true };
            cbFollow = new CheckBox { Text = Translation.Txt(CLASS_NAME, "cbFollow", "Follow position"), AutoSize = true };
            btnConnect = new Button { Size = new Size(100, 23) };
            lblPosition = new Label { AutoSize = true };
            btnToLayer = new Button { Text = Translation.Txt(CLASS_NAME, "btnToLayer", "Point to layer"), AutoSize = true };
            btnToVX = new Button { Text = Translation.Txt(CLASS_NAME, "btnToVX", "Node to VX"), AutoSize = true };

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            AddRow(table, Translation.Txt(CLASS_NAME, "lblProfile", "Receiver"), cbxProfile);
            AddRow(table, Translation.Txt(CLASS_NAME, "lblComPort", "COM port"), cbxComPort);
            AddRow(table, Translation.Txt(CLASS_NAME, "lblBaudrate", "Baud rate"), cbxBaudrate);
            AddRow(table, Translation.Txt(CLASS_NAME, "lblElevation", "Elevation"), cbxElevation);
            AddRow(table, Translation.Txt(CLASS_NAME, "lblPrecision", "Minimum fix quality"), nudPrecision);
            AddRow(table, Translation.Txt(CLASS_NAME, "lblZOffset", "Z offset"), tbZOffset);
            AddRow(table, null, cbShowPosition);
            AddRow(table, null, cbBeep);
            AddRow(table, null, cbFollow);
            AddRow(table, null, btnConnect);
            AddRow(table, null, lblPosition);
            AddRow(table, null, btnToLayer);
            AddRow(table, null, btnToVX);

            cbxProfile.SelectedIndexChanged += cbxProfile_SelectedIndexChanged;
            cbShowPosition.CheckedChanged += cbShowPosition_CheckedChanged;
            cbBeep.CheckedChanged += cbBeep_CheckedChanged;
            btnConnect.Click += btnConnect_Click;
            btnToLayer.Click += (s, e) => gis?.GPStoCurrentlayer();
            btnToVX.Click += (s, e) => gis?.GPStoValvaRia();
            Controls.Add(table);
            Size = new Size(300, 330);
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            if (caption != null)
                table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
            if (caption == null)
                table.SetColumnSpan(control, 2);
        }

        private bool IsConnected => _port != null && _port.IsOpen;

        /// <summary>
        /// The receiver settings can be changed only while no receiver is connected.
        /// </summary>
        internal void UpdateEnabledState()
        {
            cbxProfile.Enabled = cbxComPort.Enabled = cbxBaudrate.Enabled = cbxElevation.Enabled =
                nudPrecision.Enabled = tbZOffset.Enabled = !IsConnected;
            btnConnect.Text = IsConnected
                ? Translation.Txt(CLASS_NAME, "btnDisconnect", "Disconnect")
                : Translation.Txt(CLASS_NAME, "btnConnect", "Connect");
        }

        /// <summary>
        /// Stores the shown values in the current profile and writes all profiles to GPS.ini.
        /// </summary>
        public void SaveSettings()
        {
            var item = _settings.CurrentGpsSettings;
            item.ComPort = cbxComPort.Text;
            item.Baudrate = int.TryParse(cbxBaudrate.Text, out int baudrate) ? baudrate : item.Baudrate;
            item.Elevation = cbxElevation.SelectedIndex;
            item.Precision = (int)nudPrecision.Value;
            item.ZOffset = tbZOffset.Text;
            item.ShowGpsPositionOnMap = cbShowPosition.Checked;
            item.BeepOnNewPosition = cbBeep.Checked;
            item.FollowGpsPosition = cbFollow.Checked;
            GpsSettingsHelper.SaveSettings(_settings);
        }

        private void cbxProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            _settings.LastUsed = cbxProfile.Text;
            var item = _settings.CurrentGpsSettings;
            cbxComPort.Text = item.ComPort;
            cbxBaudrate.Text = item.Baudrate.ToString();
            cbxElevation.SelectedIndex = item.Elevation;
            nudPrecision.Value = item.Precision;
            tbZOffset.Text = item.ZOffset;
            cbShowPosition.Checked = item.ShowGpsPositionOnMap;
            cbBeep.Checked = item.BeepOnNewPosition;
            cbFollow.Checked = item.FollowGpsPosition;
        }

        private void cbShowPosition_CheckedChanged(object sender, EventArgs e)
        {
            if (gis != null)
            {
                gis.m_ShowGpsposition = cbShowPosition.Checked;
                gis.GISViewer.InvalidateTopmost();
            }
            ((StateButtonTool)m_TlbrManager?.Tools["SHOW_GPS_POSITION"])?.InitializeChecked(cbShowPosition.Checked);
        }

        private void cbBeep_CheckedChanged(object sender, EventArgs e)
        {
            if (gis != null)
                gis.BeepGpsPosition = cbBeep.Checked;
            ((StateButtonTool)m_TlbrManager?.Tools["BEEP"])?.InitializeChecked(cbBeep.Checked);
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            if (IsConnected)
            {
                _port.Close();
                _port.Dispose();
                _port = null;
            }
            else
            {
                try
                {
                    _port = new SerialPort(cbxComPort.Text, int.Parse(cbxBaudrate.Text)) { NewLine = "\r\n" };
                    _port.DataReceived += Port_DataReceived;
                    _port.Open();
                }
                catch (Exception ex)
                {
                    _port = null;
                    MessageBox.Show(this, Translation.Txt(CLASS_NAME, "ConnectFailed", "Could not open {0}: {1}", cbxComPort.Text, ex.Message));
                }
            }
            UpdateEnabledState();
        }

        private void Port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            var port = (SerialPort)sender;
            while (port.IsOpen && port.BytesToRead > 0)
            {
                string sentence;
                try
                {
                    sentence = port.ReadLine();
                }
                catch (TimeoutException)
                {
                    return;
                }
                BeginInvoke((MethodInvoker)(() => HandleSentence(sentence.Trim())));
            }
        }

        /// <summary>
        /// Uses GGA sentences whose fix quality reaches the minimum. Example:
        /// "$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,," gives longitude
        /// 11.516667, latitude 48.1173 and, with the elevation OrthometricPlusEllipsoid, a height
        /// of 592.3 plus the Z offset.
        /// </summary>
        private void HandleSentence(string sentence)
        {
            var parts = sentence.Split('*')[0].Split(',');
            if (parts.Length < 12 || !parts[0].EndsWith("GGA"))
                return;
            if (!int.TryParse(parts[6], out int quality) || quality == 0 || quality < nudPrecision.Value)
                return;

            double lat = ParseDegrees(parts[2], 2) * (parts[3] == "S" ? -1 : 1);
            double lon = ParseDegrees(parts[4], 3) * (parts[5] == "W" ? -1 : 1);
            double.TryParse(parts[9], NumberStyles.Float, CultureInfo.InvariantCulture, out double orthometric);
            double.TryParse(parts[11], NumberStyles.Float, CultureInfo.InvariantCulture, out double ellipsoid);
            double.TryParse(tbZOffset.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double zOffset);

            double height;
            switch ((ElevationType)cbxElevation.SelectedIndex)
            {
                case ElevationType.Ellipsoid: height = ellipsoid; break;
                case ElevationType.OrthometricPlusEllipsoid: height = orthometric + ellipsoid; break;
                case ElevationType.OrthometricMinusEllipsoid: height = orthometric - ellipsoid; break;
                case ElevationType.EllipsoidMinusOrthometric: height = ellipsoid - orthometric; break;
                default: height = orthometric; break;
            }
            height += zOffset;

            lblPosition.Text = string.Format(CultureInfo.InvariantCulture, "{0:0.000000} {1:0.000000} {2:0.00}", lon, lat, height);
            if (gis == null)
                return;

            // The engine and the OSTN15 helper take WGS84 in radians.
            gis.gpsPositionWGS = new TGIS_Point3D(lon * Math.PI / 180, lat * Math.PI / 180, height);
            TGIS_Point mapPoint = gis.GISViewer.CS.FromWGS(new TGIS_Point(lon * Math.PI / 180, lat * Math.PI / 180));
            gis.gpsPosition = new TGIS_Point3D(mapPoint.X, mapPoint.Y, height);
            if (cbFollow.Checked)
                gis.GISViewer.Center = mapPoint;
        }

        /// <summary>
        /// NMEA writes degrees and minutes together, e.g. "4807.038" with 2 degree digits is
        /// 48 degrees 7.038 minutes.
        /// </summary>
        private static double ParseDegrees(string value, int degreeDigits)
        {
            double degrees = double.Parse(value.Substring(0, degreeDigits), CultureInfo.InvariantCulture);
            double minutes = double.Parse(value.Substring(degreeDigits), CultureInfo.InvariantCulture);
            return degrees + minutes / 60;
        }
    }
}
