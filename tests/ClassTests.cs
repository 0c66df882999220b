/*
 * Unit tests for the program's helper classes, run without StubServer. They check how parameter
 * text is parsed and read with types, how source and other-boat settings track their entries, and
 * the exact text the JTZ and position report writers produce under a culture whose decimal mark is
 * a comma. They also check the range locking of GraphMainControl and how GraphElement2 trims
 * points. The graph tests build their data through the Control helper, so each case states only
 * the minutes of its points.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Xunit;

namespace VelbeTo.Tests
{
    public class ClassTests
    {
        [Fact]
        public void ParametersDropANameWithoutValueAndReadTyped()
        {
            ParametersClass P = new ParametersClass();
            // The text mixes \r\n and \n line ends. A key with no value, such as "adrena.autoxdr"
            // or "lone " with a trailing space, is dropped, so reading it gives the default. A
            // repeated key keeps every value.
            P.Load("adrena.autoxdr\r\nvars.order Lat,Lon\r\nlone \nname  a b\t\notherboat.toadrena 1,A,1,1\notherboat.toadrena 2,B,1,2\nflag 1\nratio 1.5");
            Assert.Equal("Lat,Lon", P.ReadString("vars.order", ""));
            Assert.Equal("none", P.ReadString("adrena.autoxdr", "none"));
            Assert.Equal("none", P.ReadString("lone", "none"));
            // Keys match without regard to case. A value starts after the run of spaces that
            // follows the key and keeps its trailing tab, so "name  a b\t" reads as "a b\t".
            Assert.Equal("a b\t", P.ReadString("NAME", ""));
            Assert.Equal(new[] { "1,A,1,1", "2,B,1,2" }, P.ReadAllString("otherboat.toadrena"));
            Assert.True(P.ReadBool("flag", false));
            Assert.True(P.ReadBool("ratio", true));
            Assert.Equal(1.5, P.ReadDouble("ratio", 0));
            // A value that does not parse as a number, here "a b\t", gives the default instead.
            Assert.Equal(-1, P.ReadDouble("name", -1));
        }

        [Fact]
        public void SourcesKeepTheirFlagOnAddAndListEnabledIds()
        {
            SourceConfigClass S = new SourceConfigClass();
            // A new source starts disabled, so ConfStr stays empty until Set enables a source by
            // its name.
            S.Add(3, "A");
            S.Add(7, "B");
            Assert.Equal("", S.ConfStr);
            S.Set("A", true);
            S.Set("B", true);
            // ConfStr lists the ids of the enabled sources, in order and separated by commas.
            Assert.Equal("3,7", S.ConfStr);
            // Id 3 already exists, so no entry is added and the enabled flag is kept. Set("A")
            // then returns null and changes nothing, which shows that the name A is no longer
            // found once id 3 has been added again as C.
            S.Add(3, "C");
            Assert.Equal(2, S.Count);
            Assert.True(S[0].Enabled);
            Assert.Null(S.Set("A", false));
            Assert.Equal("3,7", S.ConfStr);
        }

        [Fact]
        public void OtherBoatsAddAnUnknownBoatAt1970()
        {
            OtherBoatsConfigClass O = new OtherBoatsConfigClass();
            // An unknown id reads as the Unix epoch, not as the given default. SetDateTime then
            // adds exactly one entry for that id, and Find returns that same entry.
            Assert.Equal(new DateTime(1970, 1, 1), O.GetDateTime(777, DateTime.MaxValue));
            O.SetDateTime(777, new DateTime(2026, 1, 2));
            Assert.Same(O.Single(), O.Find(777));
            Assert.Equal(new DateTime(2026, 1, 2), O.Find(777).LastRx);
        }

        [Fact]
        public void JtzLinesCarryMinutesAndWrapAngles()
        {
            Ui.InCulture("de-DE", () =>
            {
                // The constructor arguments fill the header line "TCT "Boat" "Cata" 18.00 4.00 2
                // V07.03". Under de-DE the numbers are still written with a dot.
                JtzMaker J = new JtzMaker(2, "Boat", "Cata", 18, 4);
                J.AddDataLine(new DateTime(2026, 3, 4, 5, 6, 7), 12.9999999, -5.25, 6.5, 40, 7.25, 38, -30, -45, 14, 1013);
                // Code page 28591 is ISO-8859-1. Each line ends in \r\n, so splitting leaves an
                // empty last element, which is checked as Lines[2].
                string[] Lines = Encoding.GetEncoding(28591).GetString(J.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.None);
                Assert.Equal("TCT \"Boat\" \"Cata\" 18.00 4.00 2 V07.03", Lines[0]);
                // Latitude 12.9999999 is 12° 59.999994', which rounds to 60.000' and carries into
                // 1300.000 N. Longitude -5.25 becomes 00515.000 W. The negative angles -30 and -45
                // wrap to 330 and 315.
                Assert.StartsWith("$TANAV,04/03/2026 05:06:07,A,1300.000,N,00515.000,W,D,6.50,A,040,A,7.25,M,038,A,330,A,000,A,0.0,A,315,A,14.00,A,", Lines[1]);
                Assert.Contains(",04/03/2026,05:06:07,", Lines[1]);
                Assert.Contains(",1013.00,N,", Lines[1]);
                Assert.Equal("", Lines[2]);
            });
        }

        [Fact]
        public void PositionReportCarriesLongitudeMinutes()
        {
            Ui.InCulture("de-DE", () =>
            {
                PosReportMaker R = new PosReportMaker("Entete");
                // Longitude -1.999999 is 1° 59.99994'. It rounds up to 002.0000W in the report's
                // degrees.minutes form. The date is written MM/dd/yy.
                R.AddPos("B", 1, new DateTime(2026, 3, 4, 15, 6, 7), 0, -1.999999);
                Assert.Equal("Entete\r\n1;B;00.0000S;002.0000W;03/04/26 15:06:07;\r\n", Encoding.UTF8.GetString(R.ToArray()));
            });
        }

        /// <summary>
        /// Rows keep the given order, with a null Id and a Sog equal to the point's minute, so each
        /// value also tells its time.
        /// </summary>
        static GraphMainControl Control(params double[] Minutes)
        {
            DataTable T = new DataTable();
            T.Columns.Add("Id", typeof(double));
            T.Columns.Add("Time", typeof(DateTime));
            T.Columns.Add("Sog", typeof(double));
            foreach (double M in Minutes)
            {
                T.Rows.Add(null, new DateTime(2026, 1, 1).AddMinutes(M), M);
            }
            return new GraphMainControl(T, null);
        }

        [Fact]
        public void GraphControlPointsLockAndLockedEnd()
        {
            GraphMainControl C = Control(20, 10, 30);
            int TimeId, VarId;
            // GetPoints returns the rows sorted by time, so 20, 10, 30 come out as 10, 20, 30.
            // TimeId and VarId are column indexes, and Time is column 1. A variable with no column
            // gives no rows.
            Assert.Equal(new object[] { 10.0, 20.0, 30.0 }, C.GetPoints("Sog", out TimeId, out VarId).Select(R => R[VarId]));
            Assert.Equal(1, TimeId);
            Assert.Empty(C.GetPoints("Bsp", out TimeId, out VarId));

            DateTime A = new DateTime(2026, 1, 1, 10, 0, 0);
            C.SetXMin(A, null);
            // While Locked is set, SetXMin is ignored, and clearing Locked does not apply the
            // skipped value.
            C.Locked = true;
            C.SetXMin(A.AddHours(1), null);
            Assert.Equal(A, C.XMin);
            C.Locked = false;
            Assert.Equal(A, C.XMin);

            C.FullMax = A.AddHours(5);
            C.LockEndRange = 30;
            // With IsLockedEnd set, SetXMin ignores its argument. It puts XMax at FullMax and XMin
            // LockEndRange minutes (here 30) earlier. Changing LockEndRange afterwards moves
            // nothing until the next call.
            C.IsLockedEnd = true;
            C.SetXMin(A, null);
            C.LockEndRange = 1;
            Assert.Equal(A.AddHours(5), C.XMax);
            Assert.Equal(A.AddHours(5).AddMinutes(-30), C.XMin);
        }

        [Fact]
        public void SetStartDTRemovesEveryOlderPoint()
        {
            Ui.Run(() =>
            {
                GraphMainControl C = Control(Enumerable.Range(0, 12).Select(M => (double)M).ToArray());
                using (GraphElement2 G = new GraphElement2(C, "Sog"))
                {
                    // Twelve points at minutes 0 to 11, with a start at minute 10, keep only the
                    // points at minutes 10 and 11.
                    G.SetStartDT(new DateTime(2026, 1, 1).AddMinutes(10));
                    LiveCharts.IChartValues Points = ((LiveCharts.WinForms.CartesianChart)Ui.Field(G, "cartesianChart1")).Series[0].Values;
                    Assert.Equal(new[] { 10.0, 11.0 }, Points.Cast<GraphElement2.DateModel>().Select(P => P.Value));
                }
            });
        }
    }
}
