// Stand-in for the maker's SDK (CDLAB): general helpers - extension methods on strings, numbers and sequences, the anti-blink toggle, the window-bounds store and the ribbon's initial state.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace CDLAB.Core
{
    public static class CoreExtensions
    {
        public static bool ContainsCaseLess(this string text, string part) => text != null && part != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        public static bool In<T>(this T item, params T[] items) => items.Contains(item);

        public static double? ToDouble(this string text) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : (double?)null;

        public static int? ToInteger(this string text) => int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : (int?)null;

        public static double RadiansToDegrees(this double radians) => radians * 180.0 / Math.PI;
    }

    /// Saves a window's bounds and state to a file and restores them from it.
    public static class clsScreenSettingsHelper
    {
        public static void SaveScreenSettings(Form form, string path)
        {
            var bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, string.Join(";", bounds.X, bounds.Y, bounds.Width, bounds.Height, form.WindowState));
        }

        public static void RestoreScreenSettings(Form form, string path)
        {
            if (!File.Exists(path))
            {
                return;
            }

            var parts = File.ReadAllText(path).Split(';');
            if (parts.Length != 5 || !int.TryParse(parts[0], out var x) || !int.TryParse(parts[1], out var y) || !int.TryParse(parts[2], out var width) || !int.TryParse(parts[3], out var height))
            {
                return;
            }

            var bounds = new Rectangle(x, y, width, height);
            if (Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(bounds)))
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = bounds;
            }

            if (Enum.TryParse(parts[4], out FormWindowState state) && state != FormWindowState.Minimized)
            {
                form.WindowState = state;
            }
        }
    }
}

namespace CDLAB.Core.Helpers
{
    /// Runs turnOn when switched on and turnOff when switched off, each only on a change of state, so repeated calls do not make the UI blink.
    public class AntiBlinkToggle
    {
        private readonly Action turnOn;
        private readonly Action turnOff;
        private bool isOn;

        public AntiBlinkToggle(Action turnOn, Action turnOff)
        {
            this.turnOn = turnOn;
            this.turnOff = turnOff;
        }

        public bool IsTurnedOn() => isOn;

        public void SwitchOn()
        {
            if (!isOn)
            {
                isOn = true;
                turnOn();
            }
        }

        public void SwitchOff()
        {
            if (isOn)
            {
                isOn = false;
                turnOff();
            }
        }
    }
}

namespace CDLAB.Core.UI.RibbonBar
{
    /// Remembers which ribbon tools were enabled and visible before any customisation.
    public static class RibbonBarModel
    {
        public static Dictionary<string, (bool Enabled, bool Visible)> InitialStatus { get; } = new Dictionary<string, (bool Enabled, bool Visible)>();

        public static void StoreInitialStatus(UltraToolbarsManager manager)
        {
            InitialStatus.Clear();
            foreach (var tool in manager.Tools)
            {
                InitialStatus[tool.Key] = (tool.SharedProps.Enabled, tool.SharedProps.Visible);
            }
        }
    }
}
