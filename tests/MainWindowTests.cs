/*
 * End-to-end tests of FormMain2 against a StubServer that xUnit shares across the class. Each test
 * sets the settings through Configure, queues the rows the server will return, opens the window
 * and triggers downloads through GetPositions, sometimes by a key. It then checks the
 * "CurrentValues" and "Values" tables, the GraphElement2 charts with their first X axis, and the
 * saved settings. Private fields and handlers are reached by name through Ui.Field and Ui.Call.
 * Work done by timers or in the background is awaited with Ui.Pump until a condition holds.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static VelbeTo.Tests.App;

namespace VelbeTo.Tests
{
    public class MainWindowTests : IClassFixture<StubServer>
    {
        readonly StubServer Server;

        public MainWindowTests(StubServer Server)
        {
            this.Server = Server;
        }

        /// <summary>
        /// The charts are taken in the order they sit in the layout panel.
        /// </summary>
        static GraphElement2[] Charts(FormMain2 F)
        {
            return ((TableLayoutPanel)Ui.Field(F, "tableLayoutPanel1")).Controls.OfType<GraphElement2>().ToArray();
        }

        /// <summary>Clicks the Graph cell of a variable in the values grid.</summary>
        static void TickGraph(FormMain2 F, string Name)
        {
            // The row's position in the table is used as the grid row. That holds only while the
            // grid is unsorted, which is why the sorted case below clicks a grid row directly.
            int Row = Table(F, "CurrentValues").Rows.IndexOf(Table(F, "CurrentValues").Rows.Find(Name));
            Ui.Call(Ui.Field(F, "dataGridView1"), "OnCellClick", new DataGridViewCellEventArgs(0, Row));
        }

        static LiveCharts.Wpf.Axis XAxis(GraphElement2 G)
        {
            // X values on this axis are hours, counted as DateTime ticks divided by TicksPerHour.
            return ((LiveCharts.WinForms.CartesianChart)Ui.Field(G, "cartesianChart1")).AxisX[0];
        }

        [Fact]
        public void StartRegistersSourcesAndListsVariables()
        {
            Ui.Run(() =>
            {
                // vars.order sets the order of the CurrentValues rows. It also sets the Values
                // columns, which come after Id and Time and are followed by Lat and Lon.
                Configure("vars.order Sog,Bsp");
                using (FormMain2 F = Open())
                {
                    Assert.Equal("SYRIREX Tracking Client V2", F.Text);
                    Assert.Equal(new[] { "DNID", "SBD", "Yellow Brick", "Marine Traffic (AIS)" }, Properties.Settings.Default.Sources.Select(S => S.Name));
                    Assert.Empty(Properties.Settings.Default.OtherBoatsRx);
                    Assert.Empty(Properties.Settings.Default.GraphSow);
                    Assert.Equal(new[] { "Sog", "Bsp" }, Table(F, "CurrentValues").Rows.Cast<DataRow>().Select(R => (string)R["Name"]));
                    Assert.Equal(new[] { "Id", "Time", "Sog", "Bsp", "Lat", "Lon" }, Table(F, "Values").Columns.Cast<DataColumn>().Select(C => C.ColumnName));
                    ToolStrip Strip = (ToolStrip)Ui.Field(F, "toolStrip1");
                    // Adding another item to the strip must not add a second time range item.
                    Strip.Items.Add(new ToolStripButton());
                    Assert.Single(Strip.Items.OfType<ControlTimeRangeToolStripItem>());
                }
            });
        }

        [Fact]
        public void GetPositionsCountsNewRowsAndAsksFromTheLastPoint()
        {
            Ui.Run(() =>
            {
                Configure();
                Server.Data(Row(30, "Lat=43.1;Lon=5.1;Sog=6.0"), Row(20, "Lat=43.2;Lon=5.2;Sog=6.5"), Row(10, "Lat=43.3;Lon=5.3;Sog=7.0"));
                using (FormMain2 F = Open())
                {
                    // Three rows make the plural message. The time label then shows the last
                    // point's time as HH:mm:ss dd/MM.
                    Assert.Equal("3 Nouvelles Positions", GetPositions(F));
                    Assert.Equal(Now.AddMinutes(-10).ToString("HH:mm:ss dd/MM"), ((ToolStripLabel)Ui.Field(F, "toolStripLabelTime")).Text);
                    // The server repeats the three rows already held and adds one newer row. Only
                    // that newer row is counted, whether the download is started by F5 or by
                    // Return. A download that finds nothing gives "Pas De Nouvelle Position".
                    Server.Data(Row(30, "Lat=43.1;Lon=5.1;Sog=6.0"), Row(20, "Lat=43.2;Lon=5.2;Sog=6.5"), Row(10, "Lat=43.3;Lon=5.3;Sog=7.0"), Row(5, "Sog=7.5"));
                    Assert.Equal("1 Nouvelle Position", GetPositions(F, Keys.F5));
                    Assert.Equal("Pas De Nouvelle Position", GetPositions(F, Keys.Return));
                    Assert.Equal(4, Table(F, "Values").Rows.Count);
                    // LastRxPosTime is saved as the time of the newest row, 5 minutes ago.
                    Assert.Equal(Now.AddMinutes(-5), Properties.Settings.Default.LastRxPosTime);
                }
            });
        }

        [Fact]
        public void TimerSetByParameterDownloads()
        {
            Ui.Run(() =>
            {
                // The parameter starts the download timer, so with no key or click the status
                // becomes one new position within the longer wait given to Pump.
                Configure("fgmctrack.dwnldinterval 10000");
                Server.Data(Row(10, "Sog=7.0"));
                using (FormMain2 F = Open())
                {
                    Ui.Pump(() => Status(F) == "1 Nouvelle Position", 15);
                }
            });
        }

        [Fact]
        public void DownloadErrorShowsItAndEnablesTheButtons()
        {
            Ui.Run(() =>
            {
                // A refused account ends the download in an error and enables the configuration
                // button again.
                Configure(Password: "wrong");
                using (FormMain2 F = Open())
                {
                    Assert.StartsWith("Erreur : ", GetPositions(F));
                    Assert.True(((ToolStripButton)Ui.Field(F, "toolStripButton2")).Enabled);
                    Properties.Settings.Default.Password = "de&mo";
                    // The correct password is then sent through a proxy on port 1, where the
                    // connection fails, so the error comes from the network. The StubServer proxy
                    // is restored in finally so that later tests still reach the server.
                    WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", 1);
                    try
                    {
                        Assert.StartsWith("Erreur : ", GetPositions(F));
                    }
                    finally
                    {
                        WebRequest.DefaultWebProxy = Server.Proxy;
                    }
                }
            });
        }

        [Fact]
        public void CurrentValuesShowLastValueAgeAndTime()
        {
            Ui.Run(() =>
            {
                Configure();
                Properties.Settings.Default.ShowPeriode = "2";
                // The Baro row is 30 hours old. CurrentValues still shows its value but leaves its
                // Age empty, while Sog, 10 minutes old, gets an age of 10 to 11 minutes.
                Server.Data(Row(30 * 60, "Baro=1010"), Row(20, "Sog=6.0"), Row(10, "Sog=7.0"));
                using (FormMain2 F = Open())
                {
                    GetPositions(F);
                    DataRow Sog = Table(F, "CurrentValues").Rows.Find("Sog");
                    Assert.Equal(7.0, Sog["Value"]);
                    Assert.Equal(Now.AddMinutes(-10), Sog["Time"]);
                    Assert.InRange(((TimeSpan)Sog["Age"]).TotalMinutes, 10, 11);
                    DataRow Baro = Table(F, "CurrentValues").Rows.Find("Baro");
                    Assert.Equal(1010.0, Baro["Value"]);
                    Assert.Equal(DBNull.Value, Baro["Age"]);
                    // The refresh timer, made quick, writes the grid's table on the window's thread.
                    Sog["Age"] = DBNull.Value;
                    int Writer = 0;
                    Table(F, "CurrentValues").ColumnChanged += (s, e) => Writer = Thread.CurrentThread.ManagedThreadId;
                    System.Timers.Timer Refresh = (System.Timers.Timer)Ui.Field(F, "RefreshTimer");
                    Refresh.Interval = 50;
                    Ui.Pump(() => Sog["Age"] != DBNull.Value);
                    Refresh.Stop();
                    Assert.Equal(Thread.CurrentThread.ManagedThreadId, Writer);
                    Assert.InRange(((TimeSpan)Sog["Age"]).TotalMinutes, 10, 11);
                }
            });
        }

        [Fact]
        public void GraphSelectionIsSavedAndRestored()
        {
            Ui.Run(() =>
            {
                Configure("vars.order Sog,Cog");
                Server.Data(Row(20, "Sog=6;Cog=40"), Row(10, "Sog=7;Cog=45"));
                using (FormMain2 F = Open())
                {
                    GetPositions(F);
                    // Each click on the Graph cell toggles that variable's chart, so a second
                    // click removes it.
                    TickGraph(F, "Sog");
                    Assert.Equal(new[] { "Sog" }, Charts(F).Select(G => G.VarName));
                    TickGraph(F, "Sog");
                    Assert.Empty(Charts(F));
                    // A header click (row -1, raised here as Mono's grid does not) ticks nothing;
                    // in a grid sorted by name, row 0 is Cog.
                    DataGridView Grid = (DataGridView)Ui.Field(F, "dataGridView1");
                    Ui.Call(F, "DataGridView1_CellClick", Grid, new DataGridViewCellEventArgs(0, -1));
                    // After sorting by column 1, grid row 0 holds Cog, so the click must follow
                    // the grid's rows and not the table's order.
                    Grid.Sort(Grid.Columns[1], System.ComponentModel.ListSortDirection.Ascending);
                    Ui.Call(Grid, "OnCellClick", new DataGridViewCellEventArgs(0, 0));
                    Assert.Equal(new[] { "Cog" }, Charts(F).Select(G => G.VarName));
                    // Closing the window saves the chart selection, GraphSow, which Reload then
                    // reads back.
                    F.Close();
                }
                Properties.Settings.Default.Reload();
                Assert.Equal(new[] { "Cog" }, Properties.Settings.Default.GraphSow.Cast<string>());
                using (FormMain2 F = Open())
                {
                    GetPositions(F);
                    // The reopened window rebuilds the saved Cog chart once data arrives.
                    Assert.Equal(new[] { "Cog" }, Charts(F).Select(G => G.VarName));
                }

                // Ctrl held at start asks to clear the selection.
                Ui.WhenShown<Form>(Ask => Ask.Text == "Graph Selection", Ask => Ask.DialogResult = DialogResult.Yes);
                // The simulated Ctrl is released in finally, so a failure here cannot leave it
                // held for later tests.
                Ui.CtrlKey(true);
                try
                {
                    using (FormMain2 F = Open())
                    {
                        Assert.Empty(Properties.Settings.Default.GraphSow);
                    }
                }
                finally
                {
                    Ui.CtrlKey(false);
                }
            });
        }

        [Fact]
        public void TimeRangeMovesChartsAndGivesMeans()
        {
            // fi-FI writes "14.09.00" for a time.
            Ui.Run(() => Ui.InCulture("fi-FI", () =>
            {
                // vars.360 and vars.180 make the means of Cog and Twa circular. Cog 350 and 20
                // give 5 rather than 185, and Twa 170 and -170 give 180 rather than 0.
                Configure("vars.order Lat,Sog,Cog,Twa\nvars.360 Cog\nvars.180 Twa");
                Server.Data(Row(40, "Lat=43.1234567;Sog=6.04;Cog=350;Twa=170"), Row(30, "Lat=43.1234569;Sog=7.02;Cog=20;Twa=-170"), Row(20, "Lat=44;Sog=100;Cog=180;Twa=0"));
                using (FormMain2 F = Open())
                {
                    GetPositions(F);
                    TickGraph(F, "Sog");
                    TickGraph(F, "Cog");
                    DateTimePicker Start = (DateTimePicker)Ui.Field(F, "dateTimePickerStart");
                    DateTimePicker Stop = (DateTimePicker)Ui.Field(F, "dateTimePickerStop");
                    // The range from -45 to -25 minutes takes the rows at 40 and 30 minutes and
                    // leaves out the row at 20 minutes, whose Sog is 100.
                    Start.Value = Now.AddMinutes(-45);
                    Stop.Value = Now.AddMinutes(-25);
                    DataTable Current = Table(F, "CurrentValues");
                    int Window = Thread.CurrentThread.ManagedThreadId;
                    bool OffThread = false;
                    Current.ColumnChanged += (s, e) => OffThread |= Thread.CurrentThread.ManagedThreadId != Window;
                    // The Sog mean (6.04 + 7.02) / 2 = 6.53 is shown as 6.5. The Lat mean
                    // 43.1234568 is shown as 43.123457.
                    Ui.Pump(() => Current.Rows.Find("Sog")["Mean"] as double? == 6.5);
                    Assert.False(OffThread);
                    Assert.Equal(5.0, Current.Rows.Find("Cog")["Mean"]);
                    Assert.Equal(180.0, Current.Rows.Find("Twa")["Mean"]);
                    Assert.Equal(43.123457, Current.Rows.Find("Lat")["Mean"]);
                    // Both charts must move their X axis start to the picker's start, expressed in
                    // hours.
                    Ui.Pump(() => Charts(F).All(G => XAxis(G).MinValue == Now.AddMinutes(-45).Ticks / (double)TimeSpan.TicksPerHour));

                    // A user's zoom on one chart: the pickers and the other chart follow.
                    GraphElement2 Sog = Charts(F).Single(G => G.VarName == "Sog");
                    // A positive Delta narrows the X range by a factor of 0.8 around the pointer
                    // at x = 250. Both ends therefore move toward that point, and RangeChanged is
                    // raised as for a user's zoom.
                    Ui.Call(Ui.Field(Sog, "cartesianChart1"), "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 250, 100, 120));
                    double ZoomedMin = XAxis(Sog).MinValue;
                    Assert.True(ZoomedMin > Now.AddMinutes(-45).Ticks / (double)TimeSpan.TicksPerHour);
                    // The start picker and the Cog chart must both take the zoomed start set on
                    // the Sog chart.
                    Ui.Pump(() => Start.Value > Now.AddMinutes(-45) && XAxis(Charts(F).Single(G => G.VarName == "Cog")).MinValue == ZoomedMin);
                }
            }));
        }

        [Fact]
        public void ZoomLockPanAndLockEnd()
        {
            Ui.Run(() =>
            {
                Configure("vars.order Sog");
                Server.Data(Row(60, "Sog=6"), Row(40, "Sog=7"), Row(20, "Sog=8"));
                using (FormMain2 F = Open())
                {
                    GetPositions(F);
                    TickGraph(F, "Sog");
                    GraphElement2 First = Charts(F).Single();
                    ((Button)Ui.Field(F, "buttonZoomLock")).PerformClick();
                    Server.Data(Row(60, "Sog=6"), Row(40, "Sog=7"), Row(20, "Sog=8"), Row(10, "Sog=9"));
                    Assert.Equal("1 Nouvelle Position", GetPositions(F));
                    Assert.Same(First, Charts(F).Single());
                    ((Button)Ui.Field(F, "buttonZoomLock")).PerformClick();
                    Assert.NotSame(First, Charts(F).Single());

                    GraphMainControl Control = (GraphMainControl)Ui.Field(F, "GraphControl");
                    ((DateTimePicker)Ui.Field(F, "dateTimePickerStart")).Value = Now.AddMinutes(-30);
                    ((Button)Ui.Field(F, "buttonPan")).PerformClick();
                    Assert.Equal(Now.AddMinutes(-60), Control.XMin);
                    Assert.Equal(Now.AddMinutes(-10), Control.XMax);

                    ((TextBox)Ui.Field(F, "textBoxLockEnd")).Text = "30";
                    ((Button)Ui.Field(F, "buttonLockEnd")).PerformClick();
                    Assert.True(Control.IsLockedEnd);
                    Assert.Equal(Now.AddMinutes(-40), Control.XMin);
                    Assert.Equal(Now.AddMinutes(-10), Control.XMax);
                }
            });
        }

        [Fact]
        public void AdrenaExportWritesNewRowsWithXdrMappings()
        {
            Ui.Run(() =>
            {
                string Dir = TempDir();
                // The varxdr line maps the variable Heel to the XDR name HEEL. With autoxdr at 0,
                // unmapped variables such as Foo are not written.
                Configure("adrena.varxdr Heel,HEEL\nadrena.autoxdr 0");
                Properties.Settings.Default.AdrenaExportEnabled = true;
                Properties.Settings.Default.AdrenaWatchDir = Dir;
                Server.Data(Row(20, "Lat=43.5;Lon=-5.25;Sog=6.5;Heel=12;Foo=3"), Row(10, "Lat=43.6;Lon=-5.3;Sog=7;Bsp=7.2;Heel=14;Foo=4"));
                using (FormMain2 F = Open())
                {
                    GetPositions(F);
                    string[] Lines = File.ReadAllLines(Directory.GetFiles(Dir, "*.jtz").Single());
                    Assert.Equal(3, Lines.Length);
                    Assert.StartsWith("TCT \"Velbeto\"", Lines[0]);
                    // Latitude 43.5 becomes 4330.000 N and longitude -5.25 becomes 00515.000 W.
                    Assert.StartsWith("$TANAV," + Now.AddMinutes(-20).ToString("dd/MM/yyyy HH:mm:ss") + ",A,4330.000,N,00515.000,W,D,6.50,A,", Lines[1]);
                    // This first row has no Bsp, yet its M field holds 6.50, the row's Sog. The
                    // second row carries Bsp 7.2 there.
                    Assert.Contains(",6.50,M,", Lines[1]);
                    Assert.EndsWith(",HEEL,12,", Lines[1]);
                    Assert.Contains(",7.20,M,", Lines[2]);
                    Assert.DoesNotContain("Foo", Lines[2]);
                    Assert.Equal(Now.AddMinutes(-10), Properties.Settings.Default.AdrenaLast);
                    // AdrenaLast was saved as the newest exported time, so a download with no
                    // newer rows must still leave a single file.
                    GetPositions(F);
                    Assert.Single(Directory.GetFiles(Dir, "*.jtz"));
                }
            });
        }

        [Fact]
        public void OtherBoatGetsItsOwnTrace()
        {
            Ui.Run(() =>
            {
                string Dir = TempDir();
                // The entry gives the boat id, its name and the two numbers that are also passed
                // to AddDownload below. Only the boat's source 3 rows reach its file, so the
                // source 2 row with Lat=1 is left out, and the file holds a header plus 2 lines.
                Configure("otherboat.toadrena 777,Autre,1,3");
                Properties.Settings.Default.AdrenaWatchDir = Dir;
                long T1 = StubServer.Posix(Now.AddMinutes(-30)), T2 = StubServer.Posix(Now.AddMinutes(-15));
                Server.Data(Row(10, "Sog=6"), "777;Autre;3;" + T1 + ";Lat=43.1;Lon=5.1;Sog=7;Cog=45", "777;Autre;3;" + T2 + ";Lat=43.2;Lon=5.2;Sog=8;Cog=50", "777;Autre;2;" + T2 + ";Lat=1;Lon=1");
                using (FormMain2 F = Open())
                {
                    GetPositions(F);
                    // The other boat's download finishes in the background, so the test waits
                    // until its LastRx is saved before reading the file.
                    Ui.Pump(() => Properties.Settings.Default.OtherBoatsRx.Find(777).LastRx == Now.AddMinutes(-15));
                    string[] Lines = File.ReadAllLines(Directory.GetFiles(Dir, "*Autre.jtz").Single());
                    Assert.StartsWith("TCT \"Autre\"", Lines[0]);
                    Assert.Equal(3, Lines.Length);
                    // Latitude 43.2 becomes 4312.000 N, and the positive longitude 5.2 becomes
                    // 00512.000 E.
                    Assert.StartsWith("$TANAV," + Now.AddMinutes(-15).ToString("dd/MM/yyyy HH:mm:ss") + ",A,4312.000,N,00512.000,E,D,8.00,A,050,", Lines[2]);

                    // A refused account, or a folder that is missing, ends the download as failed.
                    foreach (string[] Case in new[] { new[] { "wrong", Dir }, new[] { "de&mo", Path.Combine(Dir, "missing") } })
                    {
                        bool? Ok = null;
                        // The callback receives the download's success as its third argument. Each
                        // failing case must report false.
                        new OtherBoatDownloader("demo", Case[0], Case[1], (Id, Name, DownloadOk, Count, Last, Queue) => Ok = DownloadOk).AddDownload(777, "Autre", Now.AddHours(-1), 1, 3);
                        Ui.Pump(() => Ok != null);
                        Assert.False(Ok);
                    }
                }
            });
        }

        [Fact]
        public void RowsOlderThanThePeriodAreDropped()
        {
            Ui.Run(() =>
            {
                Configure();
                Server.Data(Row(20 * 60, "Sog=5"), Row(10, "Sog=6"));
                using (FormMain2 F = Open())
                {
                    Assert.Equal("2 Nouvelles Positions", GetPositions(F));
                    // Once the period is cut to "0.5", the next download drops the 20-hour-old row
                    // and keeps only the one from 10 minutes ago.
                    Properties.Settings.Default.ShowPeriode = "0.5";
                    GetPositions(F);
                    Assert.Equal(new object[] { Now.AddMinutes(-10) }, Table(F, "Values").Rows.Cast<DataRow>().Select(R => R["Time"]));
                }
            });
        }
    }
}
