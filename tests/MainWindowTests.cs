using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace VelbeTo.Tests
{
    public class MainWindowTests : IClassFixture<StubServer>
    {
        readonly StubServer Server;
        static readonly DateTime Now = new DateTime(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond);

        public MainWindowTests(StubServer Server)
        {
            this.Server = Server;
        }

        static void Configure(string Parameters = "", string Password = "demo")
        {
            Properties.Settings.Default.Reset();
            Properties.Settings.Default.BoatId = "1234";
            Properties.Settings.Default.UserLogin = "demo";
            Properties.Settings.Default.Password = Password;
            Properties.Settings.Default.Parameters = Parameters;
        }

        /// <summary>A row of boat 1234 from source 2, Minutes before now.</summary>
        static string Row(double Minutes, string Values)
        {
            return "1234;Velbeto;2;" + StubServer.Posix(Now.AddMinutes(-Minutes)) + ";" + Values;
        }

        static FormMain2 Open()
        {
            FormMain2 F = new FormMain2();
            F.Show();
            Ui.Pump(() => ((DataGridView)Ui.Field(F, "dataGridView1")).DataSource != null);
            return F;
        }

        static string GetPositions(FormMain2 F, Keys Key = Keys.None)
        {
            ToolStripButton Button = (ToolStripButton)Ui.Field(F, "toolStripButton1");
            if (Key == Keys.None) Button.PerformClick();
            else Ui.Call(F, "FormMain2_KeyDown", F, new KeyEventArgs(Key));
            Ui.Pump(() => Button.Enabled && Status(F) != "Connexion au server");
            return Status(F);
        }

        static string Status(Form F)
        {
            return ((ToolStripLabel)Ui.Field(F, "toolStripLabelStatus")).Text;
        }

        static DataTable Table(FormMain2 F, string Name)
        {
            return (DataTable)Ui.Field(F, Name);
        }

        [Fact]
        public void StartRegistersSourcesAndListsVariables()
        {
            Ui.Run(() =>
            {
                Configure("vars.order Sog,Bsp");
                using (FormMain2 F = Open())
                {
                    Assert.Equal("SYRIREX Tracking Client V2", F.Text);
                    Assert.Equal(new[] { "DNID", "SBD", "Yellow Brick", "Marine Traffic (AIS)" }, Properties.Settings.Default.Sources.Select(S => S.Name));
                    Assert.Empty(Properties.Settings.Default.OtherBoatsRx);
                    Assert.Empty(Properties.Settings.Default.GraphSow);
                    Assert.Equal(new[] { "Sog", "Bsp" }, Table(F, "CurrentValues").Rows.Cast<DataRow>().Select(R => (string)R["Name"]));
                    Assert.Equal(new[] { "Id", "Time", "Sog", "Bsp", "Lat", "Lon" }, Table(F, "Values").Columns.Cast<DataColumn>().Select(C => C.ColumnName));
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
                    Assert.Equal("3 Nouvelles Positions", GetPositions(F));
                    Assert.Equal(Now.AddMinutes(-10).ToString("HH:mm:ss dd/MM"), ((ToolStripLabel)Ui.Field(F, "toolStripLabelTime")).Text);
                    Server.Data(Row(30, "Lat=43.1;Lon=5.1;Sog=6.0"), Row(20, "Lat=43.2;Lon=5.2;Sog=6.5"), Row(10, "Lat=43.3;Lon=5.3;Sog=7.0"), Row(5, "Sog=7.5"));
                    Assert.Equal("1 Nouvelle Position", GetPositions(F, Keys.F5));
                    Assert.Equal("Pas De Nouvelle Position", GetPositions(F, Keys.Return));
                    Assert.Equal(4, Table(F, "Values").Rows.Count);
                    Assert.Equal(Now.AddMinutes(-5), Properties.Settings.Default.LastRxPosTime);
                }
            });
        }
    }
}
