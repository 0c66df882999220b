// Stand-in for WPF's PresentationCore (Mono has none): only Keyboard.IsKeyDown, which
// FormMain2_Shown calls. It answers from WinForms' Control.ModifierKeys, so only the
// Ctrl and Alt keys are known; any other key reads as up. It is copied next to
// VelbeTo.exe and not referenced at build time.
using System.Windows.Forms;

namespace System.Windows.Input
{
    public static class Keyboard
    {
        public static bool IsKeyDown(Key key)
        {
            Keys Modifiers = Control.ModifierKeys;
            switch (key)
            {
                case Key.LeftCtrl:
                case Key.RightCtrl:
                    return (Modifiers & Keys.Control) != 0;
                case Key.LeftAlt:
                case Key.RightAlt:
                    return (Modifiers & Keys.Alt) != 0;
                default:
                    return false;
            }
        }
    }
}
