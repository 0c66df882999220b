/*
 * Starts the Windows Forms application, showing FormMain when a "-v1" argument is given in any
 * letter case and FormMain2 otherwise.
 */
using System;
using System.Windows.Forms;

namespace VelbeTo
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            bool UseV1 = false;
            string[] Args = Environment.GetCommandLineArgs();
            foreach (string Arg in Args)
            {
                if (string.Compare(Arg, "-v1", true) == 0)
                {
                    // Application.Run blocks until the window closes; UseV1 is set afterwards and
                    // then keeps FormMain2 from opening.
                    Application.Run(new FormMain());
                    UseV1 = true;
                }
            }
            if (!UseV1)
            {
                Application.Run(new FormMain2());
            }
        }
    }
}
