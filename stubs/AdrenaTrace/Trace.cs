// Stand-in for the AdrenaTrace library, which no registry here serves. It holds only the
// members that FormMain2.MakeAdrena and OtherBoatDownloader call, written from those callers:
// a Trace writes a .jtz file, its header line first ("TCT" line as JtzMaker writes it), then
// one "$TANAV" frame per LogElement in JtzMaker's layout. XDR values follow the frame as
// "NAME,value," pairs, under the name that VarXDRmanager.AddGet maps them to; a name with no
// mapping is kept only while AllowNew is true. AddGet's IsBats, IfConst, MaxFail and RejSrc
// are taken and not used.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace AdrenaTrace
{
    /// <summary>Hull count written in the trace header; a ketch is a monohull.</summary>
    public static class TraceHull
    {
        public const int Ketch = 1;
    }

    public class Trace
    {
        public int Hull = 1;
        public double Lenght;
        public double Width;
        public string Name = "";
        public VarXDRmanager XDRvars = new VarXDRmanager();
        StreamWriter Writer;

        public void OpenWrite(string Path)
        {
            Writer = new StreamWriter(Path, false, Encoding.GetEncoding(28591)) { NewLine = "\r\n" };
            WriteLine(string.Format(CultureInfo.InvariantCulture, "TCT \"{0}\" \"\" {1:0.00} {2:0.00} {3} V07.03", Name, Lenght, Width, Hull));
        }

        public void WriteLine(string Line)
        {
            Writer.WriteLine(Line);
        }

        public void Close()
        {
            Writer.Close();
        }
    }

    public class VarXDRmanager
    {
        /// <summary>While true, AddGet takes new names and unmapped values are kept as they are.</summary>
        public bool AllowNew;
        readonly Dictionary<string, string> Names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void AddGet(string GetSrc, string CnvSrc, string IsBats, string IfConst, int MaxFail, string RejSrc)
        {
            if (AllowNew || Names.ContainsKey(GetSrc))
            {
                Names[GetSrc] = CnvSrc;
            }
        }

        internal string Map(string Name)
        {
            string Mapped;
            if (Names.TryGetValue(Name, out Mapped))
            {
                return Mapped;
            }
            return AllowNew ? Name : null;
        }
    }

    /// <summary>A value with an NMEA status: "V" until a value is set, then "A".</summary>
    public abstract class Var
    {
        public string Status { get; protected set; } = "V";
    }

    public class VarDouble : Var
    {
        double _Value;
        public double Value { get { return _Value; } set { _Value = value; Status = "A"; } }
    }

    public class VarDateTime : Var
    {
        DateTime _Value;
        public DateTime Value { get { return _Value; } set { _Value = value; Status = "A"; } }
    }

    public class VarPosition : Var
    {
        double _Lat, _Lon;
        public double Lat { get { return _Lat; } set { _Lat = value; Status = "A"; } }
        public double Lon { get { return _Lon; } set { _Lon = value; Status = "A"; } }
    }

    public class LogElement
    {
        readonly Trace Owner;
        public VarDateTime GpsDT = new VarDateTime();
        public VarDateTime PcDT = new VarDateTime();
        public VarPosition Position = new VarPosition();
        public VarDouble Sog = new VarDouble();
        public VarDouble Cog = new VarDouble();
        public VarDouble Bsp = new VarDouble();
        public VarDouble Hdg = new VarDouble();
        public VarDouble Twd = new VarDouble();
        public Var Twa = new VarDouble();
        public VarDouble Tws = new VarDouble();
        public VarDouble Baro = new VarDouble();
        public Dictionary<string, double> XDRvars = new Dictionary<string, double>();

        public LogElement(Trace Owner)
        {
            this.Owner = Owner;
        }

        static string DegMin(double Coord, string DegFormat, string Positive, string Negative)
        {
            double Abs = Math.Abs(Coord);
            double Deg = Math.Truncate(Abs);
            return Deg.ToString(DegFormat, CultureInfo.InvariantCulture) + ((Abs - Deg) * 60).ToString("00.000", CultureInfo.InvariantCulture) + "," + (Coord < 0 ? Negative : Positive);
        }

        static double Angle(double Value)
        {
            return Value < 0 ? Value + 360 : Value;
        }

        public string GetFrame()
        {
            StringBuilder Frame = new StringBuilder();
            Frame.AppendFormat(CultureInfo.InvariantCulture,
                "$TANAV,{0:dd/MM/yyyy HH:mm:ss},A,{1},{2},D,{3:0.00},A,{4:000},A,{5:0.00},M,{6:000},A,{7:000},A,000,A,0.0,A,{8:000},A,{9:0.00},A,0.0,N,0.0,C,I,{10:dd/MM/yyyy,HH:mm:ss},-1,FFFFFFFF000,IIIIII,IIIIIIIII,II,{11:0.00},N,0.00,N,0.00,N,,,0,,,,,,,,,,,,,,,,,,,,,,0.0,000,C,0.0,000,A,0.0,0.00,-1,",
                PcDT.Value, DegMin(Position.Lat, "00", "N", "S"), DegMin(Position.Lon, "000", "E", "W"), Sog.Value, Cog.Value, Bsp.Value, Hdg.Value,
                Angle(Twd.Value), Angle(((VarDouble)Twa).Value), Tws.Value, GpsDT.Value, Baro.Value);
            foreach (KeyValuePair<string, double> Xdr in XDRvars)
            {
                string Name = Owner.XDRvars.Map(Xdr.Key);
                if (Name != null)
                {
                    Frame.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},", Name, Xdr.Value);
                }
            }
            return Frame.ToString();
        }
    }
}
