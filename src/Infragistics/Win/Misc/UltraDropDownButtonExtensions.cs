/*
 * Builds a popup of vertically stacked buttons from a list of templates and turns an
 * UltraDropDownButton into a split button that remembers the last chosen entry. Each template
 * becomes a Button in a Panel, which is hosted by an UltraPopupControlContainer. The main button's
 * Tag holds the selected Button, and each popup Button's Tag holds its template. Picking a popup
 * entry runs its handler, copies its image and text onto the main button and closes the popup.
 * Clicking the main button reruns the selected entry's handler. Each call adds another Click
 * handler to the main button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    internal static class UltraDropDownButtonExtensions
    {
        public static void FillButtons(this UltraDropDownButton self, System.Drawing.Size buttonSize, List<ButtonTemplate> items, string lastUsed)
        {

            //Find Height
            int height = 2;

            //Build Buttons
            Button[] buttons = new Button[items.Count];
            for (int i = 0; i < items.Count; i++)
            {
                ButtonTemplate it = items[i];
                buttons[i] = new Button()
                {
                    Image = it.Image,
                    ImageAlign = System.Drawing.ContentAlignment.MiddleLeft,
                    Location = new System.Drawing.Point(2, height),
                    Margin = new Padding(1),
                    Name = it.Name,
                    Text = it.Text,
                    TextImageRelation = TextImageRelation.ImageBeforeText,
                    TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                    Size = buttonSize,
                    UseVisualStyleBackColor = true,
                    Tag = it,
                };
                if (it.OnClick != null)
                {
                    // The template's own handler is subscribed first, so it runs before the main
                    // button is updated and closed.
                    buttons[i].Click += it.OnClick;
                    buttons[i].Click += (s, e) =>
                    {
                        //Update UlDropDownButton
                        Button btn = (Button)s;
                        if (self.Tag != btn)
                        {
                            self.Tag = btn;
                            self.Appearance.Image = btn.Image;
                            self.Text = btn.Text;
                        }
                        self.CloseUp();
                    };
                }

                // Each button advances the next slot by its height plus a 2-pixel gap. With a
                // height of 30 and three items, buttons sit at y=2, 34 and 66, and height ends at
                // 98, which becomes the panel height.
                height += (2 + buttonSize.Height);
            }

            //Creat Popup Container
            var container = new Panel();
            container.Size = new System.Drawing.Size(buttonSize.Width + 4, height);
            container.Controls.AddRange(buttons);
            UltraPopupControlContainer popupControlContainer = new UltraPopupControlContainer();
            popupControlContainer.PopupControl = container;

            //Set Popup Container Items
            self.PopupItem = popupControlContainer;
            // If lastUsed matches no button Name, the first button is used. With an empty template
            // list, buttons[0] throws.
            Button lastButton = buttons.FirstOrDefault(x => x.Name == lastUsed) ?? buttons[0];
            self.Tag = lastButton;
            self.Appearance.Image = lastButton.Image;
            self.Text = lastButton.Text;

            //Add Mouse Click on Main Button
            self.Click += (s, e) =>
            {
                Button lastBtn = (Button)self.Tag;
                ((ButtonTemplate)lastBtn.Tag).OnClick.Invoke(lastBtn, new EventArgs());
            };
        }
    }

    internal class ButtonTemplate
    {
        public System.Drawing.Image Image { get; set; }
        public string Text { get; set; }
        public EventHandler OnClick { get; set; }
        public string Name { get; internal set; }
    }
}
