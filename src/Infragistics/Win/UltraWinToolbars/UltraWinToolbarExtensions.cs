/*
 * Adds factory extension methods that create toolbar and ribbon tools on an UltraToolbarsManager.
 * Each factory creates a tool under the given key and sets its caption. Some also set images,
 * ribbon sizes or an option set. Each then adds the tool to the manager's Tools collection and
 * returns it, so the caller can place it on toolbars or ribbon groups. SetImages is shared by the
 * button, popup and state-button factories. UpdateText keeps a tool's tooltip and caption equal.
 */
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using System.Drawing;


namespace Infragistics.Win.UltraWinToolbars
{
    public static class UltraWinToolbarExtensions
    {
        /// <summary>
        /// No ribbon size is set here, so the tool keeps whatever sizing the ribbon gives it by
        /// default.
        /// </summary>
        public static ButtonTool CreateMenuButton(this UltraToolbarsManager tlbr, string key, string caption, System.Drawing.Bitmap smalImage, System.Drawing.Bitmap largeImage = null)
        {
            ButtonTool uv = new ButtonTool(key);
            uv.SharedProps.Caption = caption;
            SetImages(smalImage, largeImage, uv);
            tlbr.Tools.Add(uv);
            return uv;
        }
        public static ButtonTool CreateMenuButtonLarge(this UltraToolbarsManager tlbr, string key, string caption, System.Drawing.Bitmap smalImage, System.Drawing.Bitmap largeImage = null)
        {
            ButtonTool uv = new ButtonTool(key);
            uv.SharedProps.Caption = caption;
            SetImages(smalImage, largeImage, uv);
            // Setting both minimum and preferred size to Large stops the ribbon from shrinking
            // this button when space runs short.
            uv.InstanceProps.MinimumSizeOnRibbon = RibbonToolSize.Large;
            uv.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            tlbr.Tools.Add(uv);
            return uv;
        }

        public static ComboBoxTool CreateComboBoxTool(this UltraToolbarsManager tlbr, string key, string caption)
        {
            ComboBoxTool vs = new ComboBoxTool(key);
            vs.SharedProps.Caption = caption;
            // DropDown style lets the user type a value as well as pick one from the list.
            vs.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            tlbr.Tools.Add(vs);
            return vs;
        }
        public static TextBoxTool CreateTextBoxTool(this UltraToolbarsManager tlbr, string key, string caption)
        {
            TextBoxTool textBoxTool = new TextBoxTool(key);
            textBoxTool.SharedProps.Caption = caption;
            tlbr.Tools.Add(textBoxTool);
            return textBoxTool;
        }
        public static LabelTool CreateLabelTool(this UltraToolbarsManager tlbr, string key, string caption)
        {
            LabelTool vs = new LabelTool(key);
            vs.SharedProps.Caption = caption;
            tlbr.Tools.Add(vs);
            return vs;
        }

        public static PopupMenuTool CreatePopupMenuTool(this UltraToolbarsManager tlbr, string key, string caption,  System.Drawing.Bitmap smalImage, System.Drawing.Bitmap largeImage = null, DropDownArrowStyle style = DropDownArrowStyle.Segmented)
        {
            PopupMenuTool vs = new PopupMenuTool(key);
            // The default Segmented style draws the arrow as a separate part from the button face.
            vs.DropDownArrowStyle = style;
            // Unlike the other factories, the caption goes through InstanceProps rather than
            // SharedProps.
            vs.InstanceProps.Caption = caption;
            SetImages(smalImage, largeImage, vs);
            vs.InstanceProps.MinimumSizeOnRibbon = RibbonToolSize.Large;
            vs.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.Large;
            tlbr.Tools.Add(vs);
            return vs;
        }

        public static StateButtonTool CreateStateButton(this UltraToolbarsManager tlbr, string key, string caption, System.Drawing.Bitmap smalImage, System.Drawing.Bitmap largeImage, Infragistics.Win.UltraWinToolbars.OptionSet p_optionset)
        {
            StateButtonTool vs = new StateButtonTool(key);
            vs.SharedProps.Caption = caption;
            SetImages(smalImage, largeImage, vs);
            // A null option set leaves the button toggling on its own. Tools that share an option
            // set behave as one exclusive group.
            if (p_optionset != null) vs.OptionSet = p_optionset;
            tlbr.Tools.Add(vs);
            return vs;
        }

        public static StateButtonTool CreateSmallStateButton(this UltraToolbarsManager tlbr, string key, string caption, System.Drawing.Bitmap smalImage, System.Drawing.Bitmap largeImage, OptionSet p_optionset)
        {
            StateButtonTool vs = new StateButtonTool(key);
            vs.SharedProps.Caption = caption;
            SetImages(smalImage, largeImage, vs);
            if (p_optionset != null) vs.OptionSet = p_optionset;
            // ImageOnly for both sizes keeps the ribbon showing just the icon, without a caption.
            vs.InstanceProps.PreferredSizeOnRibbon = RibbonToolSize.ImageOnly;
            vs.InstanceProps.MinimumSizeOnRibbon = RibbonToolSize.ImageOnly;
            tlbr.Tools.Add(vs);
            return vs;
        }

        /// <summary>
        /// Each image is assigned only when it is non-null, so passing null leaves that size's
        /// current appearance image unchanged.
        /// </summary>
        private static void SetImages(System.Drawing.Bitmap smalImage, System.Drawing.Bitmap largeImage, ToolBase buttonTool)
        {
            if (smalImage != null) buttonTool.SharedProps.AppearancesSmall.Appearance.Image = smalImage;
            if (largeImage != null) buttonTool.SharedProps.AppearancesLarge.Appearance.Image = largeImage;
        }

        /// <summary>
        /// Caption and tooltip are set to the same text in one step so they cannot drift apart.
        /// </summary>
        public static void UpdateText(this SharedProps props, string text)
        {
            props.ToolTipText = text;
            props.Caption = text;
        }
    }


    

}
