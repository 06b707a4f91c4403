// Stand-in for PresentationCore (WPF keyboard state, which Mono lacks): read from the WinForms key messages and modifier state.
using System.Collections.Generic;
using System.Windows.Forms;

namespace System.Windows.Input
{
    public static class Keyboard
    {
        private static readonly HashSet<Keys> FDown = new HashSet<Keys>();

        // Keys are followed from the first call on, on the thread that makes it (the UI thread).
        static Keyboard()
        {
            Application.AddMessageFilter(new KeyFilter());
        }

        public static ModifierKeys Modifiers
        {
            get
            {
                Keys keys = Control.ModifierKeys;
                return ((keys & Keys.Alt) != 0 ? ModifierKeys.Alt : ModifierKeys.None)
                     | ((keys & Keys.Control) != 0 ? ModifierKeys.Control : ModifierKeys.None)
                     | ((keys & Keys.Shift) != 0 ? ModifierKeys.Shift : ModifierKeys.None);
            }
        }

        // Letters and Escape, the keys the program asks about.
        public static bool IsKeyDown(Key _key)
        {
            if (_key >= Key.A && _key <= Key.Z)
                return FDown.Contains(Keys.A + (_key - Key.A));
            return _key == Key.Escape && FDown.Contains(Keys.Escape);
        }

        private class KeyFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message _msg)
            {
                // WM_KEYDOWN, WM_SYSKEYDOWN add the key; WM_KEYUP, WM_SYSKEYUP remove it.
                var key = (Keys)((long)_msg.WParam & 0xFFFF);
                if (_msg.Msg == 0x100 || _msg.Msg == 0x104)
                    FDown.Add(key);
                else if (_msg.Msg == 0x101 || _msg.Msg == 0x105)
                    FDown.Remove(key);
                return false;
            }
        }
    }
}
