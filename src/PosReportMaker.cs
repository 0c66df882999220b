/*
 * Builds a text report in memory: the header line given at construction, then one
 * semicolon-separated line per position with rank, name, latitude, longitude and time stamp. Each
 * line is UTF-8 encoded and ends with CR LF. Coordinates are written as whole degrees, then
 * minutes with two decimals and the minute point dropped, then a hemisphere letter.
 */
using System;
using System.IO;
using System.Text;


namespace VelbeTo
{
    class PosReportMaker : MemoryStream
    {

        public PosReportMaker(string Entete)
        {
            WriteLine(Entete);
        }

        public void AddPos(string Name, int Position, DateTime PosDT, double Lat, double Lon)
        {
            string Line;

            Line = Position.ToString() + ";";
            Line += Name + ";";


            Line += LatDegToEnt(Lat) + ";";
            Line += LonDegToEnt(Lon) + ";";
            // The invariant culture keeps the date separators independent of the system locale;
            // the line ends with a trailing semicolon.
            Line += PosDT.ToString("MM/dd/yy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + ";";
            WriteLine(Line);
        }

        string LatDegToEnt(double Lat)
        {
            string Val;
            Val = "";
            double E = Math.Truncate(Math.Abs(Lat));
            double m = 60.0 * (Math.Abs(Lat) - E);
            // Minutes that round to 60.00 carry into the degrees.
            if (Math.Round(m, 2, MidpointRounding.AwayFromZero) >= 60.0) { E++; m = 0; }
            string m2 = m.ToString("00.00");
            // For 47.5: E = 47, m = 30.0, m2 = "30.00", giving "47.3000N"; zero or negative
            // latitude gets "S".
            Val = E.ToString("00") + "."+m2[0] + m2[1] + m2[3] + m2[4];
            if (Lat > 0.0)
            {
                Val += "N";
            }
            else
            {
                Val += "S";
            }
            return Val;
        }
        string LonDegToEnt(double Lon)
        {
            string Val;
            Val = "";
            double E = Math.Truncate(Math.Abs(Lon));
            double m = 60.0 * (Math.Abs(Lon) - E);
            if (Math.Round(m, 2, MidpointRounding.AwayFromZero) >= 60.0) { E++; m = 0; }
            string m2 = m.ToString("00.00");
            // Degrees are padded to three digits, so 5.25 gives E = 5, m = 15.0 and "005.1500E".
            Val = E.ToString("000") + "."+m2[0] + m2[1] + m2[3] + m2[4];
            if (Lon > 0.0)
            {
                Val += "E";
            }
            else
            {
                Val += "W";
            }
            return Val;
        }

        void WriteLine(string Line)
        {
            var Buffer = UTF8Encoding.UTF8.GetBytes(Line+"\r\n");
            this.Write(Buffer, 0, Buffer.Length);
        }
    }
}
