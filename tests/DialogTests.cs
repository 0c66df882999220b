/*
 * Drives the program's dialogs through their real buttons against a StubServer that xUnit shares
 * across the class. Each test runs on a window thread through Ui.Run, sets the settings with
 * Configure and queues server rows. It registers a handler with Ui.WhenShown before clicking the
 * button that opens a dialog, so the handler is in place when the dialog appears, and acts on the
 * dialog from inside that handler. Saved settings are checked after
 * Properties.Settings.Default.Reload, so they show what was written and not only what is held in
 * memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static VelbeTo.Tests.App;

namespace VelbeTo.Tests
{
    public class DialogTests : IClassFixture<StubServer>
    {
        readonly StubServer Server;

        public DialogTests(StubServer Server)
        {
            this.Server = Server;
        }

        /// <summary>Opens the configuration dialog from the V2 tool strip; Fill acts on it while it is shown.</summary>
        static void Configuration(FormMain2 F, Action<FormConfig2> Fill)
        {
            // The handler is registered before the click that opens the dialog.
            Ui.WhenShown(Fill);
            ((ToolStripButton)Ui.Field(F, "toolStripButton2")).PerformClick();
        }

        static void Click(Form Dialog, string Button)
        {
            ((Button)Ui.Field(Dialog, Button)).PerformClick();
        }

        [Fact]
        public void ConfigurationIsUsedSavedAndCancelChangesNothing()
        {
            Ui.Run(() =>
            {
                Configure();
                // BoatId is emptied, so the rows for boat 4321 are taken only once the dialog sets
                // that id.
                Properties.Settings.Default.BoatId = "";
                long Time = StubServer.Posix(Now.AddMinutes(-10));
                // Rows read as id;name;source;POSIX time;values. Once sources 2 and 3 are checked,
                // only the rows from sources 2 and 3 count, which makes 2 new positions. The
                // latest of them, a minute later, gives a current Sog of 8.
                Server.Data("4321;Autre;2;" + Time + ";Sog=6", "4321;Autre;1;" + Time + ";Sog=7", "4321;Autre;3;" + (Time + 60) + ";Sog=8");
                using (FormMain2 F = Open())
                {
                    bool? StayedOpen = null;
                    Configuration(F, C =>
                    {
                        ((TextBox)Ui.Field(C, "textBoxBoatId")).Text = "4321";
                        ((TextBox)Ui.Field(C, "textBoxPeriode")).Text = "deux";
                        CheckedListBox Sources = (CheckedListBox)Ui.Field(C, "checkedListBoxSources");
                        // The list items at indexes 1 and 2 are saved as source ids 2 and 3, so
                        // ConfStr is "2,3".
                        Sources.SetItemChecked(1, true);
                        Sources.SetItemChecked(2, true);
                        ((TextBox)Ui.Field(C, "textBoxParameters")).Text = "vars.order Sog";
                        Click(C, "buttonOk");
                        // Checked once the dialog's own loop has run on: a bad period keeps it open.
                        System.Windows.Forms.Timer Later = new System.Windows.Forms.Timer() { Interval = 200 };
                        Later.Tick += (s, e) =>
                        {
                            Later.Stop();
                            StayedOpen = C.Visible;
                            ((TextBox)Ui.Field(C, "textBoxPeriode")).Text = "2.5";
                            Click(C, "buttonOk");
                        };
                        Later.Start();
                    });
                    // Waits until the timer has fired, so StayedOpen holds the dialog's state
                    // after the refused OK.
                    Ui.Pump(() => StayedOpen != null);
                    Assert.True(StayedOpen);
                    Assert.Equal("2 Nouvelles Positions", GetPositions(F));
                    Assert.Equal(8.0, Table(F, "CurrentValues").Rows.Find("Sog")["Value"]);

                    Configuration(F, C =>
                    {
                        ((TextBox)Ui.Field(C, "textBoxBoatId")).Text = "9999";
                        // Cancel must drop the id 9999. Reload later shows that 4321 is still
                        // saved.
                        Click(C, "buttonCancel");
                    });
                }
                Properties.Settings.Default.Reload();
                Assert.Equal("4321", Properties.Settings.Default.BoatId);
                Assert.Equal("2.5", Properties.Settings.Default.ShowPeriode);
                Assert.Equal("2,3", Properties.Settings.Default.Sources.ConfStr);
                Assert.Equal("vars.order Sog", Properties.Settings.Default.Parameters);
            });
        }

        /// <summary>Opens the log downloader from the V2 window and downloads; a save dialog, if one opens, gets SaveAs.</summary>
        static string DownloadLog(FormMain2 F, string SaveAs, int FilterIndex)
        {
            // Status is set by the handler while the dialog is shown and is returned to the caller
            // afterwards.
            string Status = null;
            Ui.WhenShown<FormRawLogDownload>(D =>
            {
                SaveFileDialog Save = (SaveFileDialog)Ui.Field(D, "saveFileDialog1");
                // Filter 1 saves a JTZ track and filter 2 a semicolon position report. The index
                // counts from 1, as in SaveFileDialog.
                Save.FilterIndex = FilterIndex;
                Ui.AnswerSaveDialog(Save, SaveAs);
                Click(D, "buttonDownload");
                Label Label = (Label)Ui.Field(D, "labelStatus");
                // The download ends either with a status that begins "Erreur" or with one that
                // ends "Enregistrées", so the wait stops in both cases.
                Ui.Pump(() => Label.Text.StartsWith("Erreur") || Label.Text.EndsWith("Enregistrées"));
                Status = Label.Text;
                D.Close();
            });
            ((ToolStripButton)Ui.Field(F, "toolStripButtonLog")).PerformClick();
            return Status;
        }

        [Fact]
        public void LogDownloaderSavesJtzOrReport()
        {
            Ui.Run(() =>
            {
                Configure();
                string Dir = TempDir();
                // Latitude 12.99999 is 12° 59.9994'. The JTZ file keeps 1259.999, while the
                // report, with two decimals of minutes, rounds it up to 13.0000N.
                Server.Data(Row(20, "Lat=12.99999;Lon=-1.25;Sog=6.5;Cog=40;Twd=-30"), Row(10, "Lat=13.5;Lon=-1.5;Sog=7"));
                using (FormMain2 F = Open())
                {
                    ToolStripButton Log = (ToolStripButton)Ui.Field(F, "toolStripButtonLog");
                    Assert.False(Log.Visible);
                    // The log button stays hidden until Ctrl+Alt+G reaches the window's key
                    // handler. The same key also leaves LogEnabled saved, which is checked after
                    // Reload.
                    Ui.Call(F, "FormMain2_KeyDown", F, new KeyEventArgs(Keys.G | Keys.Control | Keys.Alt));
                    Assert.True(Log.Visible);
                    Assert.Equal("2 Positions Enregistrées", DownloadLog(F, Path.Combine(Dir, "log.jtz"), 1));
                    string[] Jtz = File.ReadAllLines(Path.Combine(Dir, "log.jtz"));
                    Assert.Equal("TCT \"Velbeto\" \"\" 18.00 4.00 1 V07.03", Jtz[0]);
                    Assert.Equal(3, Jtz.Length);
                    // This row has no Bsp, so the JTZ field ahead of M is 0.00. Twd -30 is written
                    // as 330.
                    Assert.StartsWith("$TANAV," + Now.AddMinutes(-20).ToString("dd/MM/yyyy HH:mm:ss") + ",A,1259.999,N,00115.000,W,D,6.50,A,040,A,0.00,M,000,A,330,", Jtz[1]);

                    Assert.Equal("2 Positions Enregistrées", DownloadLog(F, Path.Combine(Dir, "log.txt"), 2));
                    Assert.Equal(new[] { "Position;Bateau;Latitude;Longitude;Date;",
                        "1;Velbeto;13.0000N;001.1500W;" + Now.AddMinutes(-20).ToString("MM/dd/yy HH:mm:ss") + ";",
                        "2;Velbeto;13.3000N;001.3000W;" + Now.AddMinutes(-10).ToString("MM/dd/yy HH:mm:ss") + ";" }, File.ReadAllLines(Path.Combine(Dir, "log.txt")));

                    Properties.Settings.Default.Password = "wrong";
                    // A refused account gives an error status and must not leave a file behind.
                    Assert.StartsWith("Erreur : ", DownloadLog(F, Path.Combine(Dir, "bad.jtz"), 1));
                    Assert.False(File.Exists(Path.Combine(Dir, "bad.jtz")));
                }
                Properties.Settings.Default.Reload();
                Assert.True(Properties.Settings.Default.LogEnabled);
            });
        }

        [Fact]
        public void OlderWindowShowsOneChartPerValue()
        {
            Ui.Run(() =>
            {
                Configure();
                Server.Data(Row(20, "Sog=6;Cog=40"), Row(10, "Sog=7;Cog=45"));
                // The older FormMain draws one DataVisualization chart per variable, in the order
                // the variables arrive. Its X values are OLE Automation dates.
                using (FormMain F = new FormMain())
                {
                    F.Show();
                    Assert.Equal("2 Nouvelles Positions", GetPositions(F));
                    GraphElement[] Charts = ((TableLayoutPanel)Ui.Field(F, "tableLayoutPanel1")).Controls.OfType<GraphElement>().ToArray();
                    Assert.Equal(new[] { "Sog", "Cog" }, Charts.Select(G => G.VarName));
                    var Points = ((System.Windows.Forms.DataVisualization.Charting.Chart)Ui.Field(Charts[0], "chart1")).Series[0].Points;
                    Assert.Equal(2, Points.Count);
                    Assert.Equal(Now.AddMinutes(-20).ToOADate(), Points[0].XValue);
                    Properties.Settings.Default.Password = "wrong";
                    // A wrong password makes the download's status begin with "Erreur : ".
                    Assert.StartsWith("Erreur : ", GetPositions(F));
                }
            });
        }
    }
}
