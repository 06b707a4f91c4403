/*
 * Builds the window from its XAML, then looks up three captions through Translation.Txt, each
 * under CLASS_NAME with an English fallback.
 */
using System.Windows;
using CDLAB.Core;

namespace PeldeVex.Forms.LinkData
{
    /// <summary>
    /// Interaction logic for LinkDataDialog.xaml
    /// </summary>
    public partial class LinkDataDialog
    {
        /// <summary>
        /// Key prefix for the Translation lookups.
        /// </summary>
        private const string CLASS_NAME = "PeldeVex.Forms.LinkData.LinkDataDialog";
        public LinkDataDialog()
        {
            InitializeComponent();
            Translation.Txt(CLASS_NAME, "selectFile", "Select file");
            Translation.Txt(CLASS_NAME, "externalField", "External field");
            Translation.Txt(CLASS_NAME, "shapeField", "Shape field");
        }

    }
}
