/*
 * Gives the xUnit tests of the WinForms program one place to run, drive and wait on the UI. Ui
 * queues every test body onto a single background STA thread that owns the synchronization
 * context. It also pumps messages until a condition holds, answers forms and dialogs from timers
 * on that loop, and reaches private fields and methods by reflection. App builds on Ui to reset
 * settings, open the main window, press Get Positions and read back its status and tables.
 * StubServer starts a Python tracking server on a free loopback port and routes web requests to it
 * through the default proxy, and tests fill its data file with rows from App.Row.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelbeTo.Tests
{
    /// <summary>
    /// Runs test bodies on one STA thread with a WinForms synchronization context: Mono's context
    /// stays bound to the first thread that made one.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Queue of test bodies; only the thread made in the static constructor takes from it, so
        /// bodies run one at a time in the order they were added.
        /// </summary>
        static readonly System.Collections.Concurrent.BlockingCollection<Action> Bodies = new System.Collections.Concurrent.BlockingCollection<Action>();

        static Ui()
        {
            // A background thread, so the test process can exit while this thread still blocks
            // waiting for the next body.
            Thread T = new Thread(() =>
            {
                // Set once on this thread before any body runs, so every form and timer later
                // created belongs to this one context.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action Body in Bodies.GetConsumingEnumerable()) Body();
            }) { IsBackground = true };
            // The apartment state can only be set before Start.
            T.SetApartmentState(ApartmentState.STA);
            T.Start();
        }

        public static void Run(Action Body)
        {
            // Written on the UI thread and read here only after Done has been waited on.
            Exception Failure = null;
            ManualResetEvent Done = new ManualResetEvent(false);
            // The caller blocks until the wrapped body has run on the UI thread; the exception is
            // caught there so the thread keeps serving later bodies.
            Bodies.Add(() =>
            {
                try { Body(); }
                catch (Exception E) { Failure = E; }
                // Forms left open by the body are disposed so the next test starts with none;
                // OpenForms is copied to a list first because disposing a form changes it.
                foreach (Form F in Application.OpenForms.Cast<Form>().ToList()) F.Dispose();
                Done.Set();
            });
            Done.WaitOne();
            if (Failure != null)
            {
                // Rethrown on the caller's thread with the original as inner exception, so xUnit
                // reports the failure.
                throw new Exception(Failure.Message, Failure);
            }
        }

        /// <summary>Pumps messages until Done is true, or throws after Seconds.</summary>
        public static void Pump(Func<bool> Done, double Seconds = 10)
        {
            // With the default Seconds of 10, the loop polls about every 10 ms and gives up after
            // ten seconds.
            DateTime End = DateTime.UtcNow.AddSeconds(Seconds);
            while (!Done())
            {
                if (DateTime.UtcNow > End) throw new TimeoutException("condition not met");
                // DoEvents keeps timers and queued messages running while the loop waits, which is
                // what lets WhenShown and AnswerSaveDialog fire.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Once a modal form of type T is open, hands it to Act (from a timer of the UI loop).</summary>
        public static void WhenShown<T>(Action<T> Act) where T : Form
        {
            // Takes the first visible form of type T, whatever its state.
            WhenShown(F => true, Act);
        }

        public static void WhenShown<T>(Func<T, bool> Which, Action<T> Act) where T : Form
        {
            // Polls every 50 ms because a modal ShowDialog blocks its caller; the tick runs inside
            // the modal's own message loop, and Stop comes before Act so Act runs only once.
            System.Windows.Forms.Timer Poll = new System.Windows.Forms.Timer() { Interval = 50 };
            Poll.Tick += (s, e) =>
            {
                T Shown = Application.OpenForms.OfType<T>().FirstOrDefault(F => F.Visible && Which(F));
                if (Shown != null)
                {
                    Poll.Stop();
                    Act(Shown);
                }
            };
            Poll.Start();
        }

        /// <summary>Answers Mono's save dialog with a file name, through its own Save button.</summary>
        public static void AnswerSaveDialog(SaveFileDialog Dialog, string FileName)
        {
            // Polls from the UI loop like WhenShown, since the dialog is modal.
            System.Windows.Forms.Timer Poll = new System.Windows.Forms.Timer() { Interval = 50 };
            Poll.Tick += (s, e) =>
            {
                // Private fields declared on a base class are read through that class, because
                // GetField on the runtime type does not return them.
                Form DialogForm = (Form)Field(Dialog, "form", typeof(CommonDialog));
                // The form field stays null until the dialog has built its form, so typing and
                // clicking wait until it is shown.
                if (DialogForm != null && DialogForm.Visible)
                {
                    Poll.Stop();
                    ((ComboBox)Field(Dialog, "fileNameComboBox", typeof(FileDialog))).Text = FileName;
                    ((Button)Field(Dialog, "openSaveButton", typeof(FileDialog))).PerformClick();
                }
            };
            Poll.Start();
        }

        /// <summary>
        /// Native X11 and XTest entry points, used only by CtrlKey.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        static extern IntPtr XOpenDisplay(IntPtr Name);

        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        static extern int XCloseDisplay(IntPtr Display);

        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        static extern byte XKeysymToKeycode(IntPtr Display, IntPtr Keysym);

        [System.Runtime.InteropServices.DllImport("libXtst.so.6")]
        static extern int XTestFakeKeyEvent(IntPtr Display, uint Keycode, int IsPress, IntPtr Delay);

        /// <summary>Presses or releases the left Ctrl key in the X server, as a user's hand does.</summary>
        public static void CtrlKey(bool Down)
        {
            // Opens the default display per call and closes it afterwards, so no connection is
            // held between calls; each call sends one press or one release, and a caller needs
            // both to leave the key up.
            IntPtr Display = XOpenDisplay(IntPtr.Zero);
            XTestFakeKeyEvent(Display, XKeysymToKeycode(Display, (IntPtr)0xffe3), Down ? 1 : 0, IntPtr.Zero);
            XCloseDisplay(Display);
        }

        /// <summary>Runs Body as on a machine set to a culture, such as de-DE with its "." dates and "," decimals, on every thread.</summary>
        public static void InCulture(string Name, Action Body)
        {
            System.Globalization.CultureInfo Saved = Thread.CurrentThread.CurrentCulture;
            // Sets both the current thread's culture and the default for threads created later, so
            // code on other threads formats and parses the same way.
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo(Name);
            // The finally block restores this thread's culture and clears the default even when
            // Body throws.
            try { Body(); }
            finally { Thread.CurrentThread.CurrentCulture = Saved; System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null; }
        }

        public static object Field(object Owner, string Name, Type DeclaringType = null)
        {
            // Throws NullReferenceException when no field of that name exists.
            return (DeclaringType ?? Owner.GetType()).GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Owner);
        }

        public static object Call(object Owner, string Name, params object[] Args)
        {
            // GetMethod looks up by name alone, so an overloaded name throws
            // AmbiguousMatchException.
            return Owner.GetType().GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Owner, Args);
        }
    }

    /// <summary>Drives the program as a user does: settings, the V2 window, its Get Positions button.</summary>
    static class App
    {
        /// <summary>
        /// Truncated to whole seconds, e.g. 12:00:05.73 becomes 12:00:05, so it matches the
        /// whole-second POSIX times that Row writes; it is fixed once per test run.
        /// </summary>
        public static readonly DateTime Now = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond);

        /// <summary>Settings of boat 1234 with the stub server's account, whose password holds an "&amp;" that the URL must escape.</summary>
        public static void Configure(string Parameters = "", string Password = "de&mo")
        {
            // Reset first so values set by an earlier test do not carry over.
            Properties.Settings.Default.Reset();
            Properties.Settings.Default.BoatId = "1234";
            Properties.Settings.Default.UserLogin = "demo";
            Properties.Settings.Default.Password = Password;
            Properties.Settings.Default.Parameters = Parameters;
        }

        /// <summary>A row of boat 1234 from source 2, Minutes before now.</summary>
        public static string Row(double Minutes, string Values)
        {
            // For example, Minutes 30 gives a time 1800 seconds before Now; Values is appended as
            // the Name=value fields.
            return "1234;Velbeto;2;" + StubServer.Posix(Now.AddMinutes(-Minutes)) + ";" + Values;
        }

        public static FormMain2 Open()
        {
            FormMain2 F = new FormMain2();
            F.Show();
            // Waits until the grid has a data source, that is until the window has loaded its
            // first data.
            Ui.Pump(() => ((DataGridView)Ui.Field(F, "dataGridView1")).DataSource != null);
            return F;
        }

        public static string GetPositions(Form F, Keys Key = Keys.None)
        {
            ToolStripButton Button = (ToolStripButton)Ui.Field(F, "toolStripButton1");
            // With a key, the form's key handler is called directly by reflection instead of
            // sending a keystroke.
            if (Key == Keys.None) Button.PerformClick();
            else Ui.Call(F, "FormMain2_KeyDown", F, new KeyEventArgs(Key));
            // Done once the button is enabled again and the status no longer shows the connecting
            // text; the final status is returned.
            Ui.Pump(() => Button.Enabled && Status(F) != "Connexion au server");
            return Status(F);
        }

        public static string Status(Form F)
        {
            return ((ToolStripLabel)Ui.Field(F, "toolStripLabelStatus")).Text;
        }

        public static System.Data.DataTable Table(FormMain2 F, string Name)
        {
            // Name is a private DataTable field of the form.
            return (System.Data.DataTable)Ui.Field(F, Name);
        }

        public static string TempDir()
        {
            // A random name under the temp path, created empty.
            string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Dir);
            return Dir;
        }
    }

    /// <summary>The stub tracking server on a free port, reached as the program reaches it: through a proxy.</summary>
    public sealed class StubServer : IDisposable
    {
        public readonly string DataFile = Path.GetTempFileName();
        public readonly WebProxy Proxy;
        readonly Process Server;

        public StubServer()
        {
            // Binding port 0 makes the system pick a free port, which is read and then released
            // for the server to use.
            TcpListener Probe = new TcpListener(IPAddress.Loopback, 0);
            Probe.Start();
            int Port = ((IPEndPoint)Probe.LocalEndpoint).Port;
            Probe.Stop();
            // Walks up from the test binaries until it finds a folder holding the stub server
            // script.
            string Dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(Dir, "stubs", "server", "tracking_server.py"))) Dir = Path.GetDirectoryName(Dir);
            Server = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" --port {1} --user demo --pass de&mo \"{2}\"",
                Path.Combine(Dir, "stubs", "server", "tracking_server.py"), Port, DataFile)) { UseShellExecute = false, RedirectStandardError = true });
            // Reads stderr asynchronously so the server cannot block on a full pipe.
            Server.BeginErrorReadLine();
            // Sets the default proxy for every WebRequest, so the program's requests reach the
            // stub while its URLs stay unchanged.
            WebRequest.DefaultWebProxy = Proxy = new WebProxy("127.0.0.1", Port);
            // Waits up to 100 tries of 50 ms, about five seconds, for the server to accept a
            // connection.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", Port).Close(); break; }
                catch (SocketException) { Thread.Sleep(50); }
            }
        }

        /// <summary>Writes the server's data: one row per line, "id;name;source;POSIX time;Name=value;...".</summary>
        public void Data(params string[] Rows)
        {
            // The rows replace whatever the file held before.
            File.WriteAllLines(DataFile, Rows);
        }

        public static long Posix(DateTime Utc)
        {
            // Seconds since 1970-01-01, truncated toward zero; Kind is not checked, so Utc must
            // already be UTC. For example, 1970-01-01 00:01:00 gives 60.
            return (long)(Utc - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public void Dispose()
        {
            // Kills the server process and removes its data file.
            Server.Kill();
            File.Delete(DataFile);
        }
    }
}
