using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;

namespace PeldeVex.Features.MenuTools
{
    /// <summary>
    /// One implementation per menu feature; a true from ToolClick or ButtonStateClicked tells the
    /// caller the key was handled.
    /// </summary>
    interface ICustomMenuTool
    {
        /// <summary>
        /// Updates the menu items in the toolbar.
        /// </summary>
        /// <param name="tlbr">The tlbr.</param>
        void UpdateMenuItems(UltraToolbarsManager tlbr); 

        /// <summary>
        /// Called when the particular tool was clicked.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        bool ToolClick(string key);

        /// <summary>
        /// Buttons the state clicked.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        bool ButtonStateClicked(ToolClickEventArgs key);

        /// <summary>
        /// Called on viewer's KeyPress event.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        void ViewerKeyPressed(KeyPressEventArgs e);
    }
}
