/*
 * Fetches one boat's position and sensor track as XML from a web service and stores each point as
 * a row of Values, with one double column per variable. Download builds the query, the WebClient
 * completion handler parses it with TraitData, trims rows older than ShowPeriode, refreshes
 * CurrentValues (latest value, age and mean per variable, bound to the grid) and rebuilds the
 * graph panels. Disposing the WebClient then starts downloads for the other boats. Range changes
 * from GraphMainControl update the date pickers and restart a 250 ms debounce timer that
 * recomputes the means over the visible window, averaging angular variables through sine and
 * cosine sums. Init must run, from Shown and after Parameters is loaded, before any download,
 * because it creates the columns, the CurrentValues schema and the timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Timers;
using System.Windows.Forms;
using System.Xml;

using AdrenaTrace;
using Timer = System.Timers.Timer;

namespace VelbeTo
{
    public partial class FormMain2 : Form
    {
        /// <summary>
        /// Makes sure only one batch of other-boat downloads runs at a time. DownloadOtherBoats
        /// sets it, and it is cleared when no boat is configured or when DownloadOtherEnd reports
        /// an empty queue.
        /// </summary>
        bool DownloadingOthers = false;
        /// <summary>
        /// One row per variable, keyed by Name. Init builds the columns Graph, Name, Value, Age,
        /// Time, Mean, and the code reads them by position 0 to 5, so their order must not change.
        /// </summary>
        DataTable CurrentValues = new DataTable();
        /// <summary>
        /// History of all received points. Column 0 is Id, column 1 is Time, and every later column
        /// is a double variable; CalcMeans and UpdateCurrent depend on the first two columns being
        /// these.
        /// </summary>
        DataTable Values = new DataTable();
        GraphMainControl GraphControl;
        /// <summary>
        /// Set from the boatname attribute of each track node; used as the exported track name and
        /// in the export file name.
        /// </summary>
        string BoatName = "";         
        /// <summary>
        /// One-shot debounce timer. A burst of range changes restarts it, so the means are computed
        /// once, 250 ms after the last change.
        /// </summary>
        Timer MeanCalcTimer = new Timer(250) { AutoReset = false };
        DirectoryInfo DataDir;
        /// <summary>
        /// Lets the first UpdateGraph build the graph panels even when the first download brings no
        /// new position.
        /// </summary>
        bool JustStart = true;
        ParametersClass Parameters = new ParametersClass();

        /// <summary>
        /// Names of the variables averaged as angles in the range -180 to 180; Init fills it from
        /// the vars.180 parameter.
        /// </summary>
        List<string> Vars180 = new List<string>();
        /// <summary>
        /// Names of the variables averaged as angles in the range 0 to 360; Init fills it from the
        /// vars.360 parameter.
        /// </summary>
        List<string> Vars360 = new List<string>();

        /// <summary>
        /// Time of the newest point received in this session. Download asks only for points after
        /// it; the 1970 value means nothing has been received yet.
        /// </summary>
        DateTime LocalLast = new DateTime(1970, 1, 1, 0, 0, 0);
        DateTime _CurrentLast = new DateTime(1970, 1, 1, 0, 0, 0);
        /// <summary>
        /// Newest point time, persisted in LastRxPosTime so it survives a restart. TraitData counts
        /// as new only the points later than this.
        /// </summary>
        DateTime CurrentLast
        {
            get { return _CurrentLast; }
            set
            {
                // Saving and relabelling only on a real change avoids a settings write on every
                // download that brings nothing newer. The setter writes toolStripLabelTime, so it
                // needs InitializeComponent to have run first.
                if (value != _CurrentLast)
                {
                    _CurrentLast = value;
                    Properties.Settings.Default.LastRxPosTime = value;
                    Properties.Settings.Default.Save();
                    toolStripLabelTime.Text = value.ToString("HH:mm:ss dd/MM");
                }
            }
        }
        /// <summary>
        /// Earliest point time seen. It starts at the current time so that the first received point
        /// lowers it and widens the pan range.
        /// </summary>
        DateTime CurrentFirst = DateTime.UtcNow;
        
       /// <summary>
       /// Reads otherboat.toadrena lines of the form id,name,type,source. For example
       /// "12,Alpha,1,3" gives Id 12, Name Alpha, Type 1, Source 3. Empty fields are dropped by the
       /// split, so "12,,1,3" has three fields and is skipped, as is any line with a number that
       /// does not parse.
       /// </summary>
       void DownloadOtherBoats()
        { 
            if (!DownloadingOthers)
            {
                DownloadingOthers = true;
                string[] OthersList = Parameters.ReadAllString("otherboat.toadrena").ToArray();
                List<OtherBoatsConfigClass.OtherCfg> Others = new List<OtherBoatsConfigClass.OtherCfg>();
                foreach (string Other in OthersList)
                {
                    string[] Cfg = Other.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (Cfg.Length == 4)
                    {
                        int iId = 0;
                        int iType = 0;
                        int iSource = 0;
                        string sName = Cfg[1];

                        if (int.TryParse(Cfg[0], out iId) && int.TryParse(Cfg[2], out iType) && int.TryParse(Cfg[3], out iSource) && sName != "")
                        {
                            // The stored config for this id keeps LastRx between runs, while its
                            // name, source and type are overwritten from the parameter line.
                            OtherBoatsConfigClass.OtherCfg NewBoat = Properties.Settings.Default.OtherBoatsRx.Find(iId);
                            NewBoat.Name = sName;
                            NewBoat.Source = iSource;
                            NewBoat.Type = iType;
                            // ShowPeriode is parsed with en-US rules, so it uses a dot as decimal
                            // separator. The start is clamped to at most that many days back: with
                            // "2.5" and a LastRx five days old, the download starts 2.5 days ago.
                            double Periode = double.Parse(Properties.Settings.Default.ShowPeriode, NumberStyles.Any, new CultureInfo("en-us"));
                            DateTime BoatDate = DateTime.UtcNow.AddDays(-Periode);
                            if (NewBoat.LastRx < BoatDate)
                            {
                                NewBoat.LastRx = BoatDate;
                            }
                            Others.Add(NewBoat);
                        }
                    }
                }

                // Each configured boat is queued on one downloader, which calls DownloadOtherEnd
                // as each download finishes.
                if (Others.Count > 0)
                {
                    // Trailing slashes are trimmed so that the downloader gets the directory
                    // without a separator at the end.
                    string AdrenaDir = Properties.Settings.Default.AdrenaWatchDir.TrimEnd(new char[] { '/', '\\' });
                    OtherBoatDownloader Obd = new OtherBoatDownloader(Properties.Settings.Default.UserLogin, Properties.Settings.Default.Password, AdrenaDir, DownloadOtherEnd);
                    foreach (OtherBoatsConfigClass.OtherCfg Other in Others)
                    {
                        Obd.AddDownload(Other.Id, Other.Name, Other.LastRx, Other.Type, Other.Source);
                    }
                }
                else
                {
                    // With nothing to download, the flag is cleared at once so the next main
                    // download can try again.
                    DownloadingOthers = false;
                }
            }
        }

        /// <summary>
        /// Callback from OtherBoatDownloader. It only moves the boat's LastRx forward, so the next
        /// request for that boat starts after its newest point. A queue length of zero marks the
        /// end of the batch and releases DownloadingOthers.
        /// </summary>
        public  void DownloadOtherEnd(int BoatId, string TraceName, bool DownloadOk, int NbPosition, DateTime LastPointDT, int QueuLenght)
        {
            OtherBoatsConfigClass.OtherCfg Boat = Properties.Settings.Default.OtherBoatsRx.Find(BoatId);
            if (LastPointDT > Boat.LastRx)
            {
                Boat.LastRx = LastPointDT;
            }

            if(QueuLenght == 0)
            {
                DownloadingOthers = false;
            }
        }

        /// <summary>
        /// InitializeComponent must come first, because the CurrentLast setter writes to a toolbar
        /// label. GraphControl shares the Values table and draws its panels into tableLayoutPanel1.
        /// </summary>
        public FormMain2()
        {
            InitializeComponent();
            // Restores the newest time from the last run, so points already seen before a restart
            // are not counted as new.
            CurrentLast = Properties.Settings.Default.LastRxPosTime;
            LocalLast = new DateTime(1970, 1, 1, 0, 0, 0);
            GraphControl = new GraphMainControl(Values,tableLayoutPanel1);
            MeanCalcTimer.Elapsed += MeanCalcTimer_Elapsed;
            GraphControl.RangeChange += GraphControl_RangeChange;
        }

        /// <summary>
        /// Guards the debounce timer and MeanCalcStop. The timer fires on a pool thread while range
        /// changes arrive from the graph control.
        /// </summary>
        private object MeanCalcTimerLockObj = new object();

        /// <summary>
        /// Set when a new range arrives so that a CalcMeans still running stops early. The timer
        /// handler clears it just before the new calculation is queued.
        /// </summary>
        bool MeanCalcStop = false;
        /// <summary>
        /// The timer has no SynchronizingObject, so this handler runs off the UI thread. CalcMeans
        /// is posted to the UI thread with BeginInvoke and reads XMin and XMax at the moment it
        /// runs, which gives the latest range.
        /// </summary>
        private void MeanCalcTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (MeanCalcTimerLockObj)
            {
                MeanCalcTimer.Stop();
                MeanCalcStop = false;
            }
            BeginInvoke(new MethodInvoker(() => CalcMeans(GraphControl.XMin, GraphControl.XMax)));
        }

        /// <summary>
        /// Copies the new graph range into the pickers only when they differ. Their ValueChanged
        /// handlers make the same check, so the two sides do not keep setting each other in a loop.
        /// The debounce timer is then restarted.
        /// </summary>
        private void GraphControl_RangeChange(object sender, GraphMainControl.ChartUpdateEventArg e)
        {
            lock (MeanCalcTimerLockObj)
            {
                if (GraphControl.XMin != dateTimePickerStart.Value)
                {
                    UpdatedtPickerValue(dateTimePickerStart, GraphControl.XMin);
                }

                if (GraphControl.XMax != dateTimePickerStop.Value)
                {
                    UpdatedtPickerValue(dateTimePickerStop, GraphControl.XMax);
                }
               MeanCalcTimer.Stop();
                MeanCalcStop = true;               
                MeanCalcTimer.Start();
            }
        }

        /// <summary>
        /// Plain arithmetic mean. With no value added, Count is zero and Value is 0/0 in double
        /// arithmetic, which is NaN.
        /// </summary>
        class MeanCalculator
        {
            protected int Count = 0;
            double Cumul = 0;

            public virtual double Value { get { return Cumul / Count; } }

            public virtual void Add(double Value)
            {
                Cumul = Cumul + Value;
                Count++;
            }
        }


        /// <summary>
        /// Circular mean on a 0 to 360 scale. Each angle is added as a unit vector. For example,
        /// 350 and 10 give a sine sum of 0 and a positive cosine sum, so the mean is 0, where a
        /// plain mean would give 180.
        /// </summary>
        class MeanCalculator360 : MeanCalculator
        {
            double CumulSin = 0;
            double CumulCos = 0;

            public override double Value
            {
                get {
                    // Atan2 returns radians in (-π, π]. After conversion to degrees the value is
                    // moved into [0, 360), so -90 becomes 270.
                    double r = Math.Atan2(CumulSin / Count, CumulCos / Count);
                    r = 180 * r / Math.PI;
                    while (r >= 360)
                    {
                        r = r - 360;
                    }
                    while (r < 0)
                    {
                        r = r + 360;
                    }
                    return r;
                }
            }

            public override void Add(double Value)
            {
                // Inputs are brought into [0, 360) before they are converted to radians, so for
                // example -30 is stored as 330.
                while(Value >= 360)
                {
                    Value = Value - 360;
                }
                while(Value < 0)
                {
                    Value = Value + 360;
                }
                CumulSin += Math.Sin(Value * Math.PI / 180);
                CumulCos += Math.Cos(Value * Math.PI / 180);
                Count++;
            }
        }

        /// <summary>
        /// Circular mean reported in (-180, 180]. For example, 170 and -170 (stored as 190) give a
        /// sine sum of about 0 and a negative cosine sum, so the result is 180.
        /// </summary>
        class MeanCalculator180 : MeanCalculator
        {
            double CumulSin = 0;
            double CumulCos = 0;

            public override double Value
            {
                get
                {
                    double r = Math.Atan2(CumulSin / Count, CumulCos / Count);
                    // Zero radians is already zero degrees, so the conversion is skipped for that
                    // value.
                    if (r != 0)
                    {
                        r = 180 * r / Math.PI;
                    }
                    // Brings the result into (-180, 180]: a value of exactly -180 becomes 180.
                    while (r > 180)
                    {
                        r = r - 360;
                    }
                    while (r <= -180)
                    {
                        r = r + 360;
                    }
                    return r;
                }
            }

            public override void Add(double Value)
            {
                while (Value >= 360)
                {
                    Value = Value - 360;
                }
                while (Value < 0)
                {
                    Value = Value + 360;
                }
                CumulSin += Math.Sin(Value * Math.PI / 180);
                CumulCos += Math.Cos(Value * Math.PI / 180);
                Count++;
            }
        }

        /// <summary>
        /// Wraps the whole body of Download. Every caller reaches Download on the UI thread: the
        /// button, the keys, and the timer through Invoke.
        /// </summary>
        private object DownloadLockObj = new object();

        /// <summary>
        /// Computes the mean of each variable over the rows whose Time lies in [From, To] and
        /// writes it, rounded, into the Mean column of CurrentValues. Calculators[i] belongs to
        /// Values column i + 2. Any exception is swallowed, which leaves the earlier means as they
        /// were.
        /// </summary>
        void CalcMeans(DateTime From,DateTime To)
        {
            try
            {
                // An empty or reversed window changes nothing.
                if (To > From)
                {
                    // Id and Time are skipped. Columns added later by GetColumn are included
                    // automatically, because the count is read on each call.
                    MeanCalculator[] Calculators = new MeanCalculator[Values.Columns.Count - 2];
                    for (int i = 0; i < Calculators.Length; i++)
                    {
                        string varname = Values.Columns[i + 2].ColumnName;
                        // Each variable gets its averaging type from the vars.180 and vars.360
                        // lists; any other variable gets the plain mean.
                        if (Vars180.Contains(varname))
                        {
                            Calculators[i] = new MeanCalculator180();
                        }
                        else if (Vars360.Contains(varname))
                        {
                            Calculators[i] = new MeanCalculator360();
                        }
                        else
                            Calculators[i] = new MeanCalculator();
                    }

                    // DataTable filter expressions read dates between # signs in month/day order,
                    // so the invariant format is used. For example, 3 April 14:05 becomes
                    // #04/03/yyyy 14:05:00#.
                    string sFrom = From.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                    string sTo = To.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture); 
                
                    string Condition = "( Time >= #" + sFrom + "# ) AND ( Time <= #" + sTo + "# )";
                    DataRow[] rows = Values.Select(Condition);
                    // MeanCalcStop is checked on every row, so a range change that arrives during
                    // a long pass ends it early.
                    for(int r = 0; (r < rows.Length & MeanCalcStop == false); r++)
                    {
                        DataRow row = rows[r];
                        for (int i = 0; i < Calculators.Length; i++)
                        {
                            // Empty cells are skipped, so each variable is averaged only over the
                            // rows that carry it.
                            if (row[i + 2] != DBNull.Value)
                            {
                                Calculators[i].Add((double)row[i + 2]);
                            }
                        }
                    }

                    // Results are written only if no newer range change came in, and only for
                    // variables that have a row in CurrentValues.
                    for (int i = 2; (i < Values.Columns.Count & i < Calculators.Length + 2 & MeanCalcStop ==false); i++)
                    {
                        DataRow row = CurrentValues.Rows.Find(Values.Columns[i].ColumnName);
                        if (row != null)
                        {
                            double result = Calculators[i - 2].Value;
                            // Lat and Lon keep six decimals. Every other variable is rounded to
                            // one decimal, so 12.34 becomes 12.3.
                            if (Values.Columns[i].ColumnName == "Lat")
                            {
                                result = Math.Round(result, 6);
                            }
                            else if (Values.Columns[i].ColumnName == "Lon")
                            {
                                result = Math.Round(result, 6);
                            }
                            else
                            {
                                result = Math.Round(result, 1);
                            }
                            // Column 5 is Mean. A variable with no value in the window gets NaN
                            // here.
                            row[5] = result;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Seconds since 1970-01-01, truncated to a whole number. The value is treated as UTC, and
        /// callers pass values taken from UtcNow. For example, 1970-01-02 00:00 gives 86400.
        /// </summary>
        uint GetPosix(DateTime Value)
        {
            return (uint)(Value - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }


        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            Download();
        }

        /// <summary>
        /// Starts one asynchronous download of new positions. Both toolbar buttons stay disabled
        /// until the completion handler enables them again. The start time is now minus ShowPeriode
        /// days, or one second after LocalLast when that is later.
        /// </summary>
        void Download()
        {
            lock (DownloadLockObj)
            {
                UseWaitCursor = true;
                // Reset so that the first progress event of this download shows the progress bar
                // and the size again.
                WebRxStart = false;
                toolStripButton1.Enabled = false;
                toolStripButton2.Enabled = false;
                toolStripLabelStatus.Text = "Connexion au server";
                string url =
              "http://tracking.example/xml3.xml?id=<BoatId>&user=<EMAIL>&pass=<PASS>&from=<FROM>";

                // The configured source string is added as the type parameter only when it is not
                // empty.
                string Source = Properties.Settings.Default.Sources.ConfStr;
                if (Source.Length > 0)
                {
                    url = url + "&type=" + Source;
                }
                url = url.Replace("<BoatId>", Properties.Settings.Default.BoatId);
                double Periode = double.Parse(Properties.Settings.Default.ShowPeriode, NumberStyles.Any, new CultureInfo("en-us"));
                  // For example, with ShowPeriode "3" and LocalLast from one hour ago, From
                  // becomes LocalLast plus one second, so points already stored are not fetched
                  // again.
                  DateTime From = DateTime.UtcNow.AddDays(-Periode); 
                if (LocalLast > From)
                {
                    From = LocalLast.AddSeconds(1);
                }
                url = url.Replace("<FROM>", GetPosix(From).ToString());
                // Login and password are trimmed of spaces and URL-escaped before they go into the
                // query string.
                url = url.Replace("<EMAIL>", Uri.EscapeDataString(Properties.Settings.Default.UserLogin.Trim(new char[] { ' ' })));
                url = url.Replace("<PASS>", Uri.EscapeDataString(Properties.Settings.Default.Password.Trim(new char[] { ' ' })));
                // A value taken from the tick count makes each request URL different, so a cache
                // on the way cannot serve an older response.
                uint NoCache = (uint)DateTime.UtcNow.Ticks;
                url = url + "&ts=" + NoCache.ToString(); 
                // A new WebClient is used for every download. The completion handler disposes it,
                // and its Disposed event starts the other-boat downloads.
                WebClient ws = new WebClient();
                try
                {
                    Uri target = new Uri(url);
                    ws.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                    ws.DownloadDataCompleted += WebClient_DownloadDataCompleted;
                    // Returns at once. The client raises its progress and completion events
                    // through the UI thread's synchronization context, because Download runs on
                    // the UI thread.
                    ws.DownloadDataAsync(target);
                }
                catch (Exception err)
                {
                    // Only errors raised while starting the request arrive here. Errors during the
                    // transfer come to the completion handler.
                    toolStripLabelStatus.Text = "Erreur : " + err.Message;
                    toolStripButton1.Enabled = true;
                    toolStripButton2.Enabled = true;
                }
            }
           
        }

        private delegate void DownloadDelegate();

        /// <summary>
        /// Parses the downloaded XML. The root holds track nodes that carry a boatname attribute
        /// and contain pos nodes. Each pos becomes one row: the time attribute, in epoch seconds,
        /// goes to Time, and every numeric attribute goes to a column of the same name, created on
        /// first sight. Returns how many points moved the newest time forward.
        /// </summary>
        int TraitData(Stream DataStr)
        {
            int NbData = 0;
            if (DataStr != null)
            {
                // Counting starts from CurrentLast. With CurrentLast at 10:00 and points at 10:01,
                // 10:02 and 09:59, LineLast ends at 10:02 and the count is 2. Every pos is still
                // added as a row, even when it is not newer.
                DateTime LineLast = CurrentLast;
                // Starts one year ahead so that any real point is earlier.
                DateTime LineFirst = DateTime.UtcNow.AddYears(1);
                XmlDocument document = new XmlDocument();
                document.Load(DataStr);
                XmlNodeList racelist = document.DocumentElement.SelectNodes("track");
                DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0);
                CultureInfo EN = new CultureInfo("EN-us");
                foreach (XmlNode racenode in racelist)
                {
                    try
                    {
                        // A track without a boatname attribute throws here; the catch at the end
                        // of the loop skips that whole track.
                        BoatName = racenode.Attributes["boatname"].Value;
                        XmlNodeList poslist = racenode.SelectNodes("pos");
                        foreach (XmlNode linenode in poslist)
                        {
                            DataRow row = Values.NewRow();
                            foreach (XmlAttribute attr in linenode.Attributes)
                            {
                                if (attr.Name == "time")
                                {
                                    try
                                    {
                                        // A time that is not an integer leaves the row's Time
                                        // empty, without any error being reported.
                                        int ts = int.Parse(attr.Value);
                                        DateTime RowTime = Epoch.AddSeconds(ts);
                                        row["Time"] = RowTime;
                                        if (RowTime > LineLast)
                                        {
                                            LineLast = RowTime;
                                            NbData++;
                                        }
                                        if (RowTime < LineFirst)
                                        {
                                            LineFirst = RowTime;
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                else
                                {
                                    double DValue = 0;
                                    // Numbers are parsed with en-US rules, and attributes that are
                                    // not numeric are ignored. GetColumn adds a double column the
                                    // first time a name appears, so new variables show up without
                                    // any configuration.
                                    if (double.TryParse(attr.Value, NumberStyles.Any, EN, out DValue))
                                    {
                                        row[GetColumn(attr.Name)] = DValue;
                                    }
                                }
                            }
                            Values.Rows.Add(row);
                        }

                        // The export runs after each track node when enabled. MakeAdrena itself
                        // picks only the rows after AdrenaLast.
                        if (Properties.Settings.Default.AdrenaExportEnabled)
                        {
                            MakeAdrena();
                        }

                        GraphControl.FullMax = LineLast;

                        // A later newest point or an earlier first point widens the full range,
                        // and the graph is then panned to it unless the zoom is locked.
                        bool needpan = false;
                        if (LineLast > CurrentLast)
                        {
                            CurrentLast = LineLast;
                            needpan = true;
                        }
                        // LocalLast is never behind CurrentLast after a track has been read,
                        // because LineLast starts from CurrentLast.
                        LocalLast = LineLast;

                        if (LineFirst < CurrentFirst)
                        {
                            CurrentFirst = LineFirst;
                            needpan = true;
                        }

                        if (needpan & !ZoomLocked)
                        {
                            ZoomPan();
                        }
                    }
                    catch { }

                }
             }

            // Reached on every call, including when DataStr is null.
            GraphControl.Locked = false;
            return NbData;
        }

        /// <summary>
        /// Sets the graph to the full received range, but only when that range is not empty. The
        /// maximum is set before the minimum.
        /// </summary>
        void ZoomPan()
        {
            if (CurrentFirst < CurrentLast)
            {
                GraphControl.SetXMax(CurrentLast, null);
                GraphControl.SetXMin(CurrentFirst, null);
            }
        }

        /// <summary>
        /// True once the current download has shown its progress bar and size.
        /// </summary>
        bool WebRxStart = false;
        /// <summary>
        /// Number of new positions from the last download. UpdateGraph reads it to decide whether
        /// to rebuild the panels.
        /// </summary>
        int NewPos = 0;        


        /// <summary>
        /// Runs on the UI thread. e.Result throws when the download failed or was cancelled; the
        /// message of the inner exception is shown when there is one. After that, whatever the
        /// outcome, the buttons are enabled again, the client is disposed, the timer is restarted,
        /// and the tables and graphs are refreshed.
        /// </summary>
        private void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            toolStripProgressBar1.Visible = false;
            // Reset first, so that a failed download never causes a graph rebuild.
            NewPos = 0;
            try
            {
                // An empty response leaves the status text unchanged.
                if (e.Result.Length != 0)
                {
                    MemoryStream Data = new MemoryStream(e.Result);                   
                    NewPos = TraitData(Data);
                    if (NewPos == 0)
                    {
                        // The status messages are in French and depend on the count: 0, 1, or more
                        // than one position.
                        toolStripLabelStatus.Text = "Pas De Nouvelle Position";
                    }
                    else if (NewPos == 1)
                    {
                        toolStripLabelStatus.Text = NewPos.ToString() + " Nouvelle Position";
                    }
                    else
                    {
                        toolStripLabelStatus.Text = NewPos.ToString() + " Nouvelles Positions";
                    }
                }
            }
            catch (Exception err)
            {
                toolStripLabelStatus.Text = "Erreur : " + (err.InnerException ?? err).Message;
            }
            toolStripButton1.Enabled = true;
            toolStripButton2.Enabled = true;
            UseWaitCursor = false;
            // The Disposed handler is attached before Dispose so that DownloadOtherBoats runs
            // right after the main download.
            dataGridView1.Cursor = Cursors.Default;
            ((WebClient)sender).Disposed += WebClient_Disposed;
            ((WebClient)sender).CancelAsync();
            ((WebClient)sender).Dispose();

            // DownloadTimer exists only when a valid interval is configured. It is one-shot, so
            // restarting it here times the next automatic download from this completion, and
            // downloads never overlap.
            if(DownloadTimer != null)
            {
                DownloadTimer.Start();
            }
            
            // Old rows are removed before UpdateCurrent, so the current values and their removal
            // are worked out from the rows that remain.
            CleanOldValues();
            UpdateCurrent();

            UpdateGraph();
        }

        /// <summary>
        /// Rebuilds every GraphElement2 panel from the CurrentValues rows whose Graph box is
        /// checked. It runs only after new positions, on the first run or when Force is set, and
        /// never while the zoom is locked. Panels are removed from the end backward because each
        /// removal shifts the later indexes.
        /// </summary>
        void UpdateGraph(bool Force = false)
        {
            if (((NewPos != 0)| JustStart | Force) & !ZoomLocked)
            {
                JustStart = false;

                for (int i = tableLayoutPanel1.Controls.Count - 1; i >= 0; i--)
                {
                    if (tableLayoutPanel1.Controls[i].GetType() == typeof(GraphElement2))
                    {
                        GraphElement2 GE = (GraphElement2)tableLayoutPanel1.Controls[i];
                        tableLayoutPanel1.Controls.RemoveAt(i);
                        GE.Close();
                        GE.Dispose();
                    }
                }

                // Styles are cleared here and one AutoSize style is added for each new panel, so
                // the rows follow the panels.
                tableLayoutPanel1.RowStyles.Clear();

                foreach (DataRow row in CurrentValues.Rows)
                {
                    // Column 0 is Graph and column 4 is Time. A variable whose Time is still empty
                    // has no data yet and gets no panel.
                    if ((bool)row[0] == true)
                    {
                        if (row[4] != DBNull.Value)
                        {
                            string VarName = (string)row[1];
                            GraphElement2 GE = new GraphElement2(GraphControl, VarName);
                             
                            tableLayoutPanel1.Controls.Add(GE);
                            GE.Dock = DockStyle.Top;
                            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Fires each time the main download's WebClient is disposed, which is what chains the
        /// other-boat downloads after it.
        /// </summary>
        private void WebClient_Disposed(object sender, EventArgs e)
        {
            DownloadOtherBoats();
        }

        /// <summary>
        /// On the first event of a download it shows the bar and the size from the Content-Length
        /// header: below 1000 it is shown in bytes ("octets"), otherwise divided by 1000, so 2500
        /// shows as 2.5 Ko. When the header is missing, Convert gives 0.
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (WebRxStart == false)
            {
                WebRxStart = true;
                toolStripProgressBar1.Value = 0;
                toolStripProgressBar1.Visible = true;
                try
                {
                    double DLLenght = Convert.ToDouble(((WebClient)sender).ResponseHeaders["Content-Length"]);
                    if (DLLenght < 1000)
                    {
                        toolStripLabelStatus.Text = DLLenght.ToString("##0") + " octets";
                    }
                    else
                    {
                        toolStripLabelStatus.Text = (DLLenght / 1000.0d).ToString("### ##0.##") + " Ko";
                    }
                }
                catch { }
            }
            // The bar moves forward one step for each percent gained and never moves back. A
            // negative percentage, which means an unknown length, adds no step.
            for (int p1 = (toolStripProgressBar1.Value); p1 < (e.ProgressPercentage); p1++)
            {
                toolStripProgressBar1.PerformStep();
            }
        }

        /// <summary>
        /// Opens the configuration dialog modally, then reloads Parameters from the settings it may
        /// have changed.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            FormConfig2 F = new FormConfig2();
            F.ShowDialog(this);
            Parameters.Load(Properties.Settings.Default.Parameters);
        }

        /// <summary>
        /// Returns the index of the column for a variable, adding a double column the first time
        /// the name is seen.
        /// </summary>
        int GetColumn(string VarName)
        {
            if (!Values.Columns.Contains(VarName))
            {
                Values.Columns.Add(VarName, typeof(double));
            }
            return Values.Columns.IndexOf(VarName);
        }

        /// <summary>
        /// Finds the newest non-empty value of each double column by scanning rows from the last
        /// one backward. This relies on rows having been added in time order. Variables with no
        /// value left in any row are removed from the grid, and then each row's Age is worked out.
        /// </summary>
        void UpdateCurrent()
        {
            foreach (DataColumn column in Values.Columns)
            {
                if (column.DataType == typeof(double))
                {
                    bool Found = false;
                    for (int i = Values.Rows.Count - 1; (i >= 0 & Found == false); i--)
                    {
                        if (Values.Rows[i][column] != DBNull.Value)
                        {
                            Found = true;
                            DateTime RowTime = (DateTime)Values.Rows[i][1];
                            double RowValue = (double)Values.Rows[i][column];
                            SetCurrent(column.ColumnName, RowTime, RowValue);
                        }
                    }
                    if (!Found)
                    {
                        // This happens, for example, after CleanOldValues has removed every row
                        // that carried the variable.
                        if (CurrentValues.Rows.Find(column.ColumnName) != null)
                        {
                            CurrentValues.Rows.Remove(CurrentValues.Rows.Find(column.ColumnName));
                        }
                    }
                }
            }

            try
            {
                foreach (DataRow row in CurrentValues.Rows)
                {
                    if (row[4] == DBNull.Value)
                    {
                        row[3] = DBNull.Value;
                    }
                    else
                    {
                        // The age is shown only for times within the last 24 hours and not in the
                        // future. Anything else shows an empty cell.
                        if((((DateTime.UtcNow) - ((DateTime)row[4])).TotalHours < 24 & ((DateTime)row[4]) < DateTime.UtcNow))
                        {
                            row[3] = (DateTime.UtcNow) - ((DateTime)row[4]);
                        }
                        else
                        {
                            row[3] = DBNull.Value;
                        }
                    }
                }
            }
            catch  { }
        }

        /// <summary>
        /// Creates the variable's row on first sight, with the Graph box checked when the name is
        /// in the saved GraphSow selection. Then it stores the value in column 2 and the time in
        /// column 4. Any failure is ignored.
        /// </summary>
        void SetCurrent(string Name, DateTime Time, double Value)
        {
            if (!CurrentValues.Rows.Contains(Name))
            {
                DataRow row = CurrentValues.NewRow();
                if (Properties.Settings.Default.GraphSow.Contains(Name))
                {
                    row[0] = true;
                }
                row[1] = Name;
                CurrentValues.Rows.Add(row);
            }
            try
            {
                DataRow crow = CurrentValues.Rows.Find(Name);
                if (!double.IsNaN(Value))
                {
                    crow[2] = Value;
                }
                else
                {
                    crow[2] = null;
                }
                crow[4] = Time;
            }
            catch
            {

            }
        }

       
        /// <summary>
        /// Deletes the rows whose Time is more than ShowPeriode days old. They are removed from the
        /// end of the selection backward.
        /// </summary>
        void CleanOldValues()
        {
            double Periode = double.Parse(Properties.Settings.Default.ShowPeriode, NumberStyles.Any, new CultureInfo("en-us"));
            DateTime Date = DateTime.UtcNow.AddDays(-Periode);

            DataRow[] ExpiredRows = Values.Select("Time < '" + Date.ToString() + "'");
            for (int i = ExpiredRows.Length - 1; i >= 0; i--)
            {
                Values.Rows.Remove(ExpiredRows[i]);
            }
        }

        /// <summary>
        /// One-time setup after Parameters is loaded. The Values columns are Id, Time, then the
        /// vars.order names, then Lat and Lon if they are not listed. Names can be separated by
        /// comma, semicolon or pipe.
        /// </summary>
        void Init()
        {

            string appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            DataDir = new DirectoryInfo(appData + @"\VelbeTo");
            if (!DataDir.Exists)
            {
                DataDir.Create();
            }
          
            Values.Columns.Add("Id", typeof(double));
            Values.Columns.Add("Time", typeof(DateTime));

            string[] Vars = Parameters.ReadString("vars.order", "").Split(new char[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string varname in Vars)
            {
                if (!Values.Columns.Contains(varname))
                {
                    Values.Columns.Add(varname, typeof(double));
                }
            }
            if (!Values.Columns.Contains("Lat"))
            {
                Values.Columns.Add("Lat", typeof(double));
            }
            if (!Values.Columns.Contains("Lon"))
            {
                Values.Columns.Add("Lon", typeof(double));
            }

            Vars180.Clear();
            string[] V180 = Parameters.ReadString("vars.180", "").Split(new char[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string varname in V180)
            {
                Vars180.Add(varname);
            }

            Vars360.Clear();
            string[] V360 = Parameters.ReadString("vars.360", "").Split(new char[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string varname in V360)
            {
                Vars360.Add(varname);
            }

            // The column order matters because everything else indexes CurrentValues by position:
            // 0 Graph, 1 Name, 2 Value, 3 Age, 4 Time, 5 Mean. Name as primary key is what makes
            // Rows.Find and Contains work.
            CurrentValues.Columns.Clear();
            CurrentValues.Columns.Add("Graph", typeof(bool));
            CurrentValues.Columns["Graph"].DefaultValue = false;
            CurrentValues.Columns.Add("Name", typeof(string));
            CurrentValues.Columns.Add("Value", typeof(double));
            CurrentValues.Columns.Add("Age", typeof(TimeSpan));
            CurrentValues.Columns.Add("Time", typeof(DateTime));
            CurrentValues.Columns.Add("Mean", typeof(double));
            CurrentValues.PrimaryKey = new DataColumn[] { CurrentValues.Columns["Name"] };

            // Rows are made ahead of time for the configured variables, so the grid lists them in
            // vars.order order before any data arrives.
            foreach (string varname in Vars)
            {
                SetCurrent(varname, new DateTime(1970, 1, 1), double.NaN);
            }

            // The grid columns are generated from CurrentValues, so grid column i is table column
            // i, and the settings below depend on that.
            dataGridView1.DataSource = CurrentValues;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridView1.Columns[0].HeaderText = null;            
            dataGridView1.Columns[0].ReadOnly = true;
            dataGridView1.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridView1.Columns[1].ReadOnly = true;
            dataGridView1.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridView1.Columns[2].ReadOnly = true;
            dataGridView1.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // Shows the Age TimeSpan as hours, a literal h, then minutes, for example 03h07.
            dataGridView1.Columns[3].DefaultCellStyle.Format = "hh\\hmm";
            dataGridView1.Columns[3].ReadOnly = true;
            dataGridView1.Columns[4].Visible = false;
            dataGridView1.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridView1.Columns[5].ReadOnly = true;
            dataGridView1.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // The grid is read-only, so the Graph checkbox is toggled in code in the click
            // handler.
            dataGridView1.CellClick += DataGridView1_CellClick;

            // Refreshes the ages every 10 s. SynchronizingObject makes Elapsed run on the UI
            // thread, where the bound table is changed.
            RefreshTimer = new Timer(10000);
            RefreshTimer.AutoReset = true;
            RefreshTimer.SynchronizingObject = this;
            RefreshTimer.Elapsed += RefreshTimer_Elapsed;
            RefreshTimer.Start();

            // The interval is in milliseconds. The default -1, or any value below 10000, turns
            // automatic downloads off. The timer is one-shot and the completion handler restarts
            // it.
            int Interval = (int)Parameters.ReadDouble("fgmctrack.dwnldinterval", -1);
            if (Interval >= 10000)
            {
                DownloadTimer = new Timer(Interval) { AutoReset = false };
                DownloadTimer.Elapsed += DownloadTimer_Elapsed;
                DownloadTimer.Start();
            }
        }

        /// <summary>
        /// Runs on a pool thread and moves the download to the UI thread. Exceptions, for example
        /// after the form is closed, are ignored.
        /// </summary>
        private void DownloadTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                this.Invoke(new DownloadDelegate(Download));
            }
            catch
            {

            }
        }

        delegate void UpdatedtPickerValueDelegate(DateTimePicker Picker, DateTime Value);
        /// <summary>
        /// Sets a picker's value on its own thread, and does nothing once the form is disposed.
        /// Setting Value raises ValueChanged, which calls back into the graph only if the value
        /// differs.
        /// </summary>
        private void UpdatedtPickerValue(DateTimePicker Picker, DateTime Value)
        {
            if (IsDisposed) { return; }
            if (Picker.InvokeRequired)
            {
                Picker.Invoke(new UpdatedtPickerValueDelegate(UpdatedtPickerValue), new object[] { Picker, Value });
                return;
            }
            Picker.Value = Value;
        }


        private Timer DownloadTimer;

        /// <summary>
        /// A click in the Graph column flips the checkbox. Checking adds a panel for the variable
        /// unless one is already shown; clearing removes the matching panels, from the end
        /// backward.
        /// </summary>
        private void DataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if(e.ColumnIndex == 0 && e.RowIndex >= 0)
            {
                DataRow Row = ((DataRowView)dataGridView1.Rows[e.RowIndex].DataBoundItem).Row;
                Row[e.ColumnIndex] = !((bool)Row[e.ColumnIndex]);
                dataGridView1.InvalidateCell(e.ColumnIndex, e.RowIndex);
                string VarName = (string)Row[1];
                if((bool)Row[e.ColumnIndex])
                {
                    foreach(object GE in tableLayoutPanel1.Controls)
                    {
                        if(((GraphElement2)GE).VarName == VarName)
                        {
                            return;
                        }
                    }
                    GraphElement2 GraphElm = new GraphElement2(GraphControl, VarName);
                    tableLayoutPanel1.Controls.Add(GraphElm);
                    GraphElm.Dock = DockStyle.Top;
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                }
                else
                {
                    for (int i = tableLayoutPanel1.Controls.Count - 1; i >= 0; i--)
                    {
                        if ((tableLayoutPanel1.Controls[i].GetType() == typeof(GraphElement2) && ((GraphElement2)tableLayoutPanel1.Controls[i]).VarName == VarName))
                        {
                            GraphElement2 GE = (GraphElement2)tableLayoutPanel1.Controls[i];
                            tableLayoutPanel1.Controls.RemoveAt(i);
                            GE.Close();
                            GE.Dispose();
                        }
                    }
                }
            }
        }

        private Timer RefreshTimer;
        /// <summary>
        /// Every 10 s it refreshes Age using the same 24-hour rule as UpdateCurrent. For example, a
        /// Time from two and a half hours ago shows 02h30.
        /// </summary>
        private void RefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                foreach (DataRow row in CurrentValues.Rows)
                {
                    if (row[4] != DBNull.Value)
                    {
                        TimeSpan Age = DateTime.UtcNow - ((DateTime)row[4]);
                        if (Age > new TimeSpan(24, 0, 0) | DateTime.UtcNow < (DateTime)row[4])
                        {
                            row[3] = DBNull.Value;
                        }
                        else { row[3] = Age; }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Fills in missing settings objects, registers the four source ids with their display
        /// names, and loads Parameters. Init comes last because it reads vars.order and the other
        /// lists from Parameters.
        /// </summary>
        private void FormMain2_Shown(object sender, EventArgs e)
        {
            toolStripSeparatorLog.Visible = toolStripButtonLog.Visible = Properties.Settings.Default.LogEnabled;

            if (Properties.Settings.Default.Sources == null)
            {
                Properties.Settings.Default.Sources = new SourceConfigClass();
            }
            if (Properties.Settings.Default.OtherBoatsRx == null)
            {
                Properties.Settings.Default.OtherBoatsRx = new OtherBoatsConfigClass();
            }
            Properties.Settings.Default.Sources.Add(1, "DNID");
            Properties.Settings.Default.Sources.Add(2, "SBD");
            Properties.Settings.Default.Sources.Add(3, "Yellow Brick");
            Properties.Settings.Default.Sources.Add(4, "Marine Traffic (AIS)");
            Parameters.Load(Properties.Settings.Default.Parameters);

            if (Properties.Settings.Default.GraphSow == null)
            {
                Properties.Settings.Default.GraphSow = new System.Collections.Specialized.StringCollection()  ;
            }
            Properties.Settings.Default.Save();

            // The keyboard state is read at the moment the form is shown. Holding Ctrl or Alt then
            // offers to clear the saved graph selection before Init uses it.
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftAlt) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightAlt))
            {
                if (MessageBox.Show("Suprimer Selection Graph", "Graph Selection", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Properties.Settings.Default.GraphSow.Clear();
                }
            }

            Init();
        }

        /// <summary>
        /// Parses one adrena.varxdr line, with spaces removed, of the form
        /// get,cnv,isbats,ifconst,maxfail,rej. Empty or missing fields default to the get name for
        /// the first three, to 2 for maxfail and to empty for rej. For example, "Tws,,Wind" gives
        /// Tws, Tws, Wind, Tws, 2, "".
        /// </summary>
        void AddXdr(string Parameter, VarXDRmanager XdrMana)
        {
            string[] ParaArray = Parameter.Replace(" ", "").Split(new char[] { ',' }, StringSplitOptions.None);
            if (ParaArray.Length == 0)
            {
                return;
            }
            string CnvSrc;
            string IsBats;
            string IfConst;
            string RejSrc = "";
            string GetSrc = ParaArray[0];
            IsBats = GetSrc;
            CnvSrc = GetSrc;
            IfConst = GetSrc;
            int MaxFail = 2;
            for (int i = 1; (i < ParaArray.Length & i < 6); i++)
            {
                string Value = ParaArray[i];
                if (Value.Length > 0)
                {
                    if (i == 1)
                    {
                        CnvSrc = Value;
                    }
                    else if (i == 2)
                    {
                        IsBats = Value;
                    }
                    else if (i == 3)
                    {
                        IfConst = Value;
                    }
                    else if (i == 4)
                    {
                        // A value that does not parse leaves MaxFail at 0, because TryParse sets
                        // its result to zero when it fails.
                        int.TryParse(Value, out MaxFail);
                    }
                    else if (i == 5)
                    {
                        RejSrc = Value;
                    }
                }
            }
            string _IsBats = IsBats;
            IsBats = "";

            // The loop runs while the length is at most 10, so IsBats keeps its first 11
            // characters. The loop below keeps the first 7 of IfConst.
            for (int _i = 0; (IsBats.Length <= 10 & _i < _IsBats.Length); _i++)
            {
                IsBats += _IsBats[_i].ToString();
            }

            string _IfConst = IfConst;
            IfConst = "";

            for (int _i = 0; (IfConst.Length <= 6 & _i < _IfConst.Length); _i++)
            {
                IfConst += _IfConst[_i].ToString();
            }

            XdrMana.AddGet(GetSrc, CnvSrc, IsBats, IfConst, MaxFail, RejSrc);
        }

        /// <summary>
        /// Compares two names without regard to case.
        /// </summary>
        bool CheckHeader(string Str1, string Str2)
        {
            if (String.Compare(Str1, Str2, true) == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds a track from the Values rows after AdrenaLast, in time order. Known columns map
        /// to log fields and every other column becomes an XDR variable, with the mappings coming
        /// from adrena.varxdr. The file is written in a Temp folder and then moved into
        /// AdrenaWatchDir. Any error shows a message box.
        /// </summary>
        void MakeAdrena()
        {
            DateTime Last = Properties.Settings.Default.AdrenaLast;
            try
            {
                Trace Trk = new Trace();
                Trk.Hull = TraceHull.Ketch;
                Trk.Lenght = 18;
                Trk.Width = 4;
                Trk.Name = BoatName;

                Trk.XDRvars.AllowNew = true;
                string[] Maps = Parameters.ReadAllString("adrena.varxdr").ToArray();
                foreach (string Para in Maps)
                {
                    AddXdr(Para, Trk.XDRvars);
                }
                // New XDR names are allowed while the configured mappings are added; after that,
                // the adrena.autoxdr parameter decides whether they stay allowed.
                Trk.XDRvars.AllowNew = Parameters.ReadBool("adrena.autoxdr", true);
                List<LogElement> Logs = new List<LogElement>();
                string filter = "(Time > '" + Properties.Settings.Default.AdrenaLast + "')";
                DataRow[] Rows = Values.Select(filter, "Time ASC");
                foreach (DataRow Row in Rows)
                {
                    LogElement Log = new LogElement(Trk);
                    foreach (DataColumn Column in Values.Columns)
                    {
                        if (Row[Column] != DBNull.Value)
                        {
                            if (CheckHeader(Column.ColumnName, "Time") & Row[Column] != DBNull.Value)
                            {
                                Log.GpsDT.Value = (DateTime)Row[Column];
                                Log.PcDT.Value = (DateTime)Row[Column];

                            }
                            else if (CheckHeader(Column.ColumnName, "Lat") & Row[Column] != DBNull.Value)
                            {
                                Log.Position.Lat = (double)Row[Column];
                            }
                            else if (CheckHeader(Column.ColumnName, "Lon") & Row[Column] != DBNull.Value)
                            {
                                Log.Position.Lon = (double)Row[Column];
                            }
                            else if (CheckHeader(Column.ColumnName, "Sog") & Row[Column] != DBNull.Value)
                            {
                                Log.Sog.Value = (double)Row[Column];
                            }
                            else if (CheckHeader(Column.ColumnName, "Cog") & Row[Column] != DBNull.Value)
                            {
                                Log.Cog.Value = (double)Row[Column];
                            }
                            else if (CheckHeader(Column.ColumnName, "Bsp") & Row[Column] != DBNull.Value)
                            {
                                Log.Bsp.Value = (double)Row[Column];
                            }
                            else if (CheckHeader(Column.ColumnName, "Hdg") & Row[Column] != DBNull.Value)
                            {
                                Log.Hdg.Value = (double)Row[Column];
                            }
                            else if (CheckHeader(Column.ColumnName, "Twd") & Row[Column] != DBNull.Value)
                            {
                                Log.Twd.Value = (double)Row[Column];
                            }
                            else if (CheckHeader(Column.ColumnName, "Twa") & Row[Column] != DBNull.Value)
                            {
                                ((VarDouble)Log.Twa).Value = (double)Row[Column];
                            }
                            else if (CheckHeader(Column.ColumnName, "Tws") & Row[Column] != DBNull.Value)
                            {
                                Log.Tws.Value = (double)Row[Column];
                            }
                            else if (CheckHeader(Column.ColumnName, "Baro") & Row[Column] != DBNull.Value)
                            {
                                Log.Baro.Value = (double)Row[Column];
                            }
                            else if (Row[Column] != DBNull.Value)
                            {
                                Log.XDRvars.Add(Column.ColumnName, (double)Row[Column]);
                            }
                        }
                    }
                    // When no valid boat speed was read, Sog is copied into Bsp.
                    if (Log.Bsp.Status != "A")
                    {
                        Log.Bsp.Value = Log.Sog.Value;
                    }
                    // Only logs with a valid time later than the last one kept are added, so
                    // repeated or backward times are skipped.
                    if (Log.PcDT.Status == "A" && Log.PcDT.Value > Last)
                    {
                        Logs.Add(Log);
                        Last = (DateTime)Log.PcDT.Value;
                    }
                }

                if (Logs.Count > 0)
                {
                    // The marker becomes the Time of the last row in the table, so it relies on
                    // rows having been added in time order.
                    Properties.Settings.Default.AdrenaLast = (DateTime)Values.Rows[Values.Rows.Count - 1]["Time"];
                    Properties.Settings.Default.Save();

                    if (!Directory.Exists(DataDir.FullName + "\\Temp\\"))
                    {
                        Directory.CreateDirectory(DataDir.FullName + "\\Temp\\");
                    }

                    // The name is a UTC timestamp with five fractional digits plus the boat name.
                    // The file is written completely in Temp and only then moved into the watch
                    // directory.
                    FileInfo Of = new FileInfo(DataDir.FullName + "\\Temp\\" + DateTime.UtcNow.ToString("yyyyMMddHHmmssfffff") + BoatName + ".jtz");
                    Trk.OpenWrite(Of.FullName);

                    foreach (LogElement Log in Logs)
                    {
                        Trk.WriteLine(Log.GetFrame());
                    }
                    Trk.Close();
                    string destn = Properties.Settings.Default.AdrenaWatchDir.TrimEnd(new char[] { '/', '\\' }) + "\\" + Of.Name;
                    Of.MoveTo(destn);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Adrena Export Error", "Tracking Client Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// KeyPreview is set, so the form gets these keys first. Ctrl+Alt+G toggles and saves the
        /// visibility of the log button; Enter or F5 starts a download.
        /// </summary>
        private void FormMain2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.G | Keys.Control | Keys.Alt))
            {
                Properties.Settings.Default.LogEnabled = !Properties.Settings.Default.LogEnabled;
                Properties.Settings.Default.Save();
                toolStripSeparatorLog.Visible = toolStripButtonLog.Visible = Properties.Settings.Default.LogEnabled;
            }
            else if (e.KeyData == Keys.Return || e.KeyData == Keys.F5)
            {
                Download();
            }
        }

        /// <summary>
        /// Opens the raw log download dialog with the stored boat id and credentials.
        /// </summary>
        private void toolStripButtonLog_Click(object sender, EventArgs e)
        {
            new FormRawLogDownload(Properties.Settings.Default.BoatId, Properties.Settings.Default.UserLogin, Properties.Settings.Default.Password).ShowDialog(this);
        }

        /// <summary>
        /// An empty handler stops the grid from showing its default error dialog for bad cell data.
        /// </summary>
        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Saves the variables of the panels on screen into GraphSow. SetCurrent checks a
        /// variable's Graph box at the next start if its name is in that list.
        /// </summary>
        private void FormMain2_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Properties.Settings.Default.GraphSow == null)
            {
                Properties.Settings.Default.GraphSow = new System.Collections.Specialized.StringCollection();
            }
            Properties.Settings.Default.GraphSow.Clear();
            for (int i = tableLayoutPanel1.Controls.Count - 1; i >= 0; i--)
            {
                if (tableLayoutPanel1.Controls[i].GetType() == typeof(GraphElement2))
                {
                    GraphElement2 GE = (GraphElement2)tableLayoutPanel1.Controls[i];
                    Properties.Settings.Default.GraphSow.Add(GE.VarName);
                }
            }
            Properties.Settings.Default.Save();
        }

        private void FormMain2_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {

        }

        private void toolStrip1_KeyDown(object sender, KeyEventArgs e)
        {
            FormMain2_KeyDown(sender, e);
        }

        /// <summary>
        /// Whenever another item is added to the toolbar, a new time-range item is appended. Adding
        /// it raises this event again, and the check at the top ends that second call.
        /// </summary>
        private void toolStrip1_ItemAdded(object sender, ToolStripItemEventArgs e)
        {
            if (e.Item is ControlTimeRangeToolStripItem)
            {
                return;
            }
            ControlTimeRangeToolStripItem N = new ControlTimeRangeToolStripItem();
            toolStrip1.Items.Add(N);
            N.Alignment = ToolStripItemAlignment.Left;
        }

        /// <summary>
        /// Moves the graph's start only when the picker really differs, so an update coming from
        /// RangeChange does not echo back.
        /// </summary>
        private void dateTimePickerStart_ValueChanged(object sender, EventArgs e)
        {
            if (GraphControl.XMin != dateTimePickerStart.Value)
            {
                GraphControl.SetXMin(dateTimePickerStart.Value, null);
            }
        }

        /// <summary>
        /// Same check for the end of the range.
        /// </summary>
        private void dateTimePickerStop_ValueChanged(object sender, EventArgs e)
        {
            if (GraphControl.XMax != dateTimePickerStop.Value)
            {
                GraphControl.SetXMax(dateTimePickerStop.Value, null);
            }
        }

        bool _ZoomLocked = false;
        /// <summary>
        /// While locked, TraitData does not re-pan and UpdateGraph does nothing. Unlocking swaps
        /// the icon and forces a full graph rebuild.
        /// </summary>
        bool ZoomLocked { 
            get {
                return _ZoomLocked;
            }
            
            set {
                if(value != _ZoomLocked)
                {
                    _ZoomLocked = value;
                    if(_ZoomLocked)
                    {
                     buttonZoomLock.BackgroundImage =  Properties.Resources.PadLockClose;

                    }
                    else
                    {
                    buttonZoomLock.BackgroundImage = Properties.Resources.PadLockOpen;
                    }
                    if (!ZoomLocked)
                    {
                        UpdateGraph(true);
                    }
                }
            } 
        }
        /// <summary>
        /// Pans back to the full received range, even while the zoom is locked.
        /// </summary>
        private void buttonPan_Click(object sender, EventArgs e)
        {
            ZoomPan();
        }

        /// <summary>
        /// Zoom lock and end lock rule each other out: locking the zoom disables the end-lock
        /// controls, and the end lock disables the zoom-lock button.
        /// </summary>
        private void buttonZoomLock_Click(object sender, EventArgs e)
        {
            ZoomLocked = !ZoomLocked;
            if (ZoomLocked)
            {
                textBoxLockEnd.Enabled = false;
                buttonLockEnd.Enabled = false;
            }
            else
            {
                textBoxLockEnd.Enabled = true;
                buttonLockEnd.Enabled = true;
            }
        }

        /// <summary>
        /// Toggles the end lock. It turns on only when the text parses as an en-US number, so "60"
        /// gives LockEndRange 60; text that does not parse leaves the lock off without a message.
        /// </summary>
        private void buttonLockEnd_Click(object sender, EventArgs e)
        {
            double dbl = 0;           
            if (GraphControl.IsLockedEnd)
            {
                GraphControl.IsLockedEnd = false;
                textBoxLockEnd.Enabled = true;
                buttonLockEnd.BackColor = System.Drawing.SystemColors.Control;
                buttonZoomLock.Enabled = true;
            }
            else if (double.TryParse(textBoxLockEnd.Text,NumberStyles.Any,new CultureInfo("en-us"), out dbl))
            {
                buttonZoomLock.Enabled = false;
                GraphControl.LockEndRange = dbl;
                GraphControl.IsLockedEnd = true;
                buttonLockEnd.BackColor = System.Drawing.Color.Green;
            }
        }

        /// <summary>
        /// While the end lock is on, each valid edit updates the range at once; text that does not
        /// parse is ignored.
        /// </summary>
        private void textBoxLockEnd_TextChanged(object sender, EventArgs e)
        {
            if (GraphControl.IsLockedEnd)
            {
                double dbl = 0;
                if (double.TryParse(textBoxLockEnd.Text, NumberStyles.Any, new CultureInfo("en-us"), out dbl))
                {
                    GraphControl.LockEndRange = dbl;
                }
            }
        }

        /// <summary>
        /// Starts a download on each tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            Download();
        }
    }
}
