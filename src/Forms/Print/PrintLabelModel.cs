using System.ComponentModel;

namespace PeldeVex.Forms.Print
{
    /// <summary>
    /// The title and two text lines of the print template; kept as JSON in the setting
    /// PrintLabelSettings. A title of "{ProjectName}" prints the project's name.
    /// </summary>
    public class PrintLabelModel : INotifyPropertyChanged
    {
        private string _title = "{ProjectName}";
        private string _text1 = string.Empty;
        private string _text2 = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get => _title;
            set { _title = value; OnPropertyChanged(nameof(Title)); }
        }

        public string Text1
        {
            get => _text1;
            set { _text1 = value; OnPropertyChanged(nameof(Text1)); }
        }

        public string Text2
        {
            get => _text2;
            set { _text2 = value; OnPropertyChanged(nameof(Text2)); }
        }

        /// <summary>
        /// The copy carries the values but none of the handlers.
        /// </summary>
        public PrintLabelModel Clone()
        {
            return new PrintLabelModel { _title = _title, _text1 = _text1, _text2 = _text2 };
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
