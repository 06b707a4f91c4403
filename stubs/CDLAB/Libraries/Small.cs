// Stand-in for the maker's SDK (CDLAB): small shared pieces - application info, SDK logging start, shared button icons, WPF view-model helpers, text setters and resource keys.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Input;

namespace CDLAB
{
    /// <summary>
    /// The SDK logger writes one start line under the name SdkGis, and the application title comes
    /// from the WinForms product name. The button icon is a 32x32 bitmap showing the name's first
    /// letter. Both relay commands can always execute. SetTextRanorex sets the text and an
    /// accessible name made of the class and the key joined by a dot.
    /// </summary>
    public static class LoggingExtensions
    {
        public static class SdkGisLogger
        {
            public static void InitializeSdkGisLogging(CDLAB.Core.Logs.VXComponent component)
            {
                CDLAB.Core.Logs.Logger.Get("SdkGis", component).Info("SDK GIS logging started");
            }
        }
    }
}

namespace CDLAB.WinCan.Database
{
    public static class CDLABCommon
    {
        public static ApplicationInfo Application { get; } = new ApplicationInfo();

        public class ApplicationInfo
        {
            public string Title => System.Windows.Forms.Application.ProductName;
        }
    }
}

namespace WinCan.SharedResources
{
    public static class Resources
    {
        /// A 32x32 icon showing the first letter of the name.
        public static Image ButtonIcon32x32(string name)
        {
            var bitmap = new Bitmap(32, 32);
            using (var graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold))
            {
                graphics.Clear(Color.Transparent);
                TextRenderer.DrawText(graphics, string.IsNullOrEmpty(name) ? string.Empty : name.Substring(0, 1), font, new Rectangle(0, 0, 32, 32), Color.DimGray);
            }

            return bitmap;
        }
    }
}

namespace WinCan.WPF
{
    public abstract class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class RelayCommand : ICommand
    {
        private readonly Action execute;

        public RelayCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;

        public RelayCommand(Action<T> execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute((T)parameter);
    }
}

namespace WinCan.UIExtensions
{
    public enum TranslationTopic
    {
        DATABINDINGS
    }

    public static class ControlTextExtensions
    {
        /// Sets the control's text; the key names it for UI test tools.
        public static void SetTextRanorex(this Control control, string text, string className, string key, TranslationTopic topic)
        {
            control.Text = text;
            control.AccessibleName = className + "." + key;
        }
    }
}

namespace WinForms_3x
{
    public static class ResourceKeys
    {
        public const string KG_GIS_SELECTION = "KG_GIS_SELECTION";
    }
}

namespace IMapExportPlugin
{
    public static class Globals
    {
        public const string Trans_Key = "IMapExportPlugin";
    }
}
