// Stand-in for WPF's PresentationCore (Mono has none): only Keyboard.IsKeyDown, which
// FormMain2_Shown calls for the Ctrl and Alt keys. Like WPF, it reads the keyboard's state
// at the time of the call, here from the X server (XQueryKeymap), so a key held down since
// before the window opened counts; without an X display it answers from WinForms'
// Control.ModifierKeys. It is copied next to VelbeTo.exe and not referenced at build time.
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Windows.Input
{
    public static class Keyboard
    {
        [DllImport("libX11.so.6")]
        static extern IntPtr XOpenDisplay(IntPtr Name);

        [DllImport("libX11.so.6")]
        static extern int XCloseDisplay(IntPtr Display);

        [DllImport("libX11.so.6")]
        static extern int XQueryKeymap(IntPtr Display, byte[] Keys);

        [DllImport("libX11.so.6")]
        static extern byte XKeysymToKeycode(IntPtr Display, IntPtr Keysym);

        public static bool IsKeyDown(Key key)
        {
            int Keysym;
            Keys Modifier;
            switch (key)
            {
                case Key.LeftCtrl: Keysym = 0xffe3; Modifier = Keys.Control; break;
                case Key.RightCtrl: Keysym = 0xffe4; Modifier = Keys.Control; break;
                case Key.LeftAlt: Keysym = 0xffe9; Modifier = Keys.Alt; break;
                case Key.RightAlt: Keysym = 0xffea; Modifier = Keys.Alt; break;
                default: return false;
            }
            IntPtr Display = IntPtr.Zero;
            try
            {
                Display = XOpenDisplay(IntPtr.Zero);
            }
            catch (DllNotFoundException)
            {
            }
            if (Display == IntPtr.Zero)
            {
                return (Control.ModifierKeys & Modifier) != 0;
            }
            byte[] State = new byte[32];
            XQueryKeymap(Display, State);
            int Code = XKeysymToKeycode(Display, (IntPtr)Keysym);
            XCloseDisplay(Display);
            return (State[Code / 8] & (1 << (Code % 8))) != 0;
        }
    }
}
