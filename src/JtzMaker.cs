/*
 * Builds a text record file in memory. A constructor writes one header line, then each AddDataLine
 * call appends one comma-separated record, both made by replacing placeholders in fixed templates.
 * Each character is written as the low byte of its UTF-16 code, so only characters up to U+00FF
 * come through unchanged, and every line ends with CR LF. Writes leave the stream position at the
 * end, so a reader must rewind it or use ToArray.
 */
using System;
using System.IO;

namespace VelbeTo
{
    class JtzMaker : MemoryStream
    {
        public JtzMaker(int BoatHulls, string Name, string Type, double Lenght, double Width, double Version )
        {
            InsertFirstLine(BoatHulls, Name, Type, Lenght, Width, Version);
        }

        public JtzMaker(int BoatHulls, string Name, string Type, double Lenght, double Width)
        {
            // Without a version, the header ends in V07.03, because 7.03 is formatted as 00.00.
            InsertFirstLine(BoatHulls, Name, Type, Lenght, Width, 7.03);
        }

        private void WriteLine(string Line)
        {
            foreach (char c in Line)
            {
                WriteByte((byte)c);
            }
            WriteByte(13);
            WriteByte(10);
        }

        private void InsertFirstLine(int BoatHulls, string Name, string Type, double Lenght, double Width, double Version)
        {
            string line ="TCT \"<NAME>\" \"<TYPE>\" <LENGHT> <WIDTH> <HULL> V<VERSION>";
            var culture = new System.Globalization.CultureInfo("EN-us");
            // Placeholders are replaced in order, so text in Name or Type that looks like a later
            // placeholder is replaced as well. A length of 12.5 becomes 12.50.
            line = line.Replace("<NAME>", Name);            
            line = line.Replace("<TYPE>", Type);
            line = line.Replace("<LENGHT>", Lenght.ToString("0.00", culture));
            line = line.Replace("<WIDTH>", Width.ToString("0.00", culture));
            line = line.Replace("<HULL>", BoatHulls.ToString());
            line = line.Replace("<VERSION>", Version.ToString("00.00", culture));
            WriteLine(line);
        }

        public void AddDataLine(DateTime DT, double Lat, double Lon, double Sog, double Cog, double Bsp, double Hdg, double Twd, double Twa, double Tws, double Baro)
        {
            string line = "$TANAV,<TIME>,A,<LAT>,<LON>,D,<SOG>,A,<COG>,A,<BSP>,M,<HDG>,A,<TWD>,A,000,A,0.0,A,<TWA>,A,<TWS>,A,0.0,N,0.0,C,I,<GPSTIME>,-1,FFFFFFFF000,IIIIII,IIIIIIIII,II,<BARO>,N,0.00,N,0.00,N,,,0,,,,,,,,,,,,,,,,,,,,,,0.0,000,C,0.0,000,A,0.0,0.00,-1,";
            // EN-us fixes the decimal point as '.' for the numeric fields and '/' in the dates.
            var culture = new System.Globalization.CultureInfo("EN-us");
            // Both time fields carry the same instant. The second separates date and time with a
            // comma, which makes it two fields.
            line = line.Replace("<TIME>", DT.ToString("dd/MM/yyyy HH:mm:ss", culture));
            line = line.Replace("<GPSTIME>", DT.ToString("dd/MM/yyyy,HH:mm:ss", culture));
            line = line.Replace("<LAT>", LatDegToDegMin(Lat));
            line = line.Replace("<LON>", LonDegToDegMin(Lon));
            line = line.Replace("<SOG>", Sog.ToString("0.00", culture));
            line = line.Replace("<COG>", Cog.ToString("000", culture));
            line = line.Replace("<BSP>", Bsp.ToString("0.00", culture));
            line = line.Replace("<HDG>", Hdg.ToString("000", culture));
            // A negative direction or angle is shifted once by 360, e.g. -45 becomes 315.
            // Whole-degree fields use 000, so 359.6 prints as 360.
            if (Twd < 0) Twd += 360;
            line = line.Replace("<TWD>", Twd.ToString("000", culture));
            if (Twa < 0) Twa += 360;
            line = line.Replace("<TWA>", Twa.ToString("000", culture));            
            line = line.Replace("<TWS>", Tws.ToString("0.00", culture));
            line = line.Replace("<BARO>", Baro.ToString("0.00", culture));
            WriteLine(line);            
        }

        private string LatDegToDegMin(double Coord)
        {
            String res;
            double left, right;
            String dir = "N";
            if (Coord < 0) dir = "S";
            double value = Math.Abs(Coord);
            left = (int)value;
            right = (value - left) * 60;
            // Minutes that round to 60.000 carry into the degrees.
            if (Math.Round(right, 3, MidpointRounding.AwayFromZero) >= 60) { left++; right = 0; }
            // Degrees and minutes are joined, then the fifth character, which is the minutes'
            // decimal separator in the current culture, is replaced by a point. For example, 43.5
            // gives 4330.000,N and -12.25 gives 1215.000,S.
            res = left.ToString("00") + right.ToString("00.000") + "," + dir;
            return res.Substring(0, 4)+"."+res.Substring(5,5);
        }

        private string LonDegToDegMin(double Coord)
        {
            String res;
            double left, right;
            String dir = "E";
            if (Coord < 0) dir = "W";
            double value = Math.Abs(Coord);
            left = (int)value;
            right = (value - left) * 60;
            if (Math.Round(right, 3, MidpointRounding.AwayFromZero) >= 60) { left++; right = 0; }
            // Longitude uses three degree digits, so the separator sits at index 5. For example,
            // 5.5 gives 00530.000,E and -120.75 gives 12045.000,W.
            res = left.ToString("000") + right.ToString("00.000") + "," + dir;
            return res.Substring(0, 5) + "." + res.Substring(6, 5);
        }

    }
}
