/*
 * Downloads position tracks for other boats one at a time and writes each result as a trace file
 * into a destination folder. AddDownload appends a request to a queue under a lock and starts it
 * only when nothing is running, so the head of the queue is always the download in progress. When
 * the web request finishes, TraitData parses the comma-separated reply, writes a temp trace file
 * and moves it to DestinationDir. Disposing the WebClient then triggers SetDownloadEnd, which
 * removes the head, reports through the callback and starts the next queued item.
 */
using AdrenaTrace;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace VelbeTo
{
    class OtherBoatDownloader
    {
        DirectoryInfo DataDir;
        string Login = "";
        string Password = "";
        string DestinationDir = "";
        DownloadEnd BoatEndCallBack;

        /// <summary>
        /// First-in, first-out list of requests. Index 0 is the one being downloaded and is read
        /// through CurrentDownload.
        /// </summary>
        List<DownloadStruct> DownloadsQueue = new List<DownloadStruct>();

        /// <summary>
        /// True from the first queued request until SetDownloadEnd empties the queue, and only
        /// changed while LockObj is held.
        /// </summary>
        bool Downloading = false;

        private object LockObj = new object();
        public OtherBoatDownloader(string Login, string Password, string DestinationDir, DownloadEnd BoatEndCallBack)
        {
            this.Login = Login;
            this.Password = Password;
            this.DestinationDir = DestinationDir;
            this.BoatEndCallBack = BoatEndCallBack;

            string AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            // Working folder under local application data. Trace files are written in its Temp
            // subfolder before being moved.
            DataDir = new DirectoryInfo(AppDataPath + "\\VelbeTo");
            if (!DataDir.Exists)
                DataDir.Create();
        }

        /// <summary>
        /// Whole seconds since the Unix epoch as an unsigned int, ignoring the value's Kind. For
        /// example, one minute after the epoch gives 60.
        /// </summary>
        static uint GetPosix(DateTime Value)
        { return (UInt32)(Value - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds; }

        public void AddDownload(int BoatId, string TraceName, DateTime SinceDT, int Type, int Source)
        {
            lock (LockObj)
            {
                DownloadStruct ThisOne = new DownloadStruct()
                {
                    BoatId = BoatId,
                    TraceName = TraceName,
                    SinceDT = SinceDT,
                    Type = Type,
                    Source = Source,
                };
                DownloadsQueue.Add(ThisOne);
                // Only the call that finds the queue idle starts a download, and later requests
                // wait until SetDownloadEnd picks them up.
                if (!Downloading)
                {
                    Downloading = true;
                    StartDownload(ThisOne);
                }
            }
        }

        DownloadStruct CurrentDownload
        {
            get
            {
                return DownloadsQueue[0];
            }
        }

        void StartDownload(DownloadStruct DownloadToStart)
        {
            // Placeholders are replaced one by one. The start is SinceDT plus one second in POSIX
            // seconds, so a SinceDT 100 seconds after the epoch sends 101.
            string RequestUri = @"http://positions.example/raw.txt?id=<BoatId>&user=<EMAIL>&pass=<PASS>&from=<FROM>&type=<TYPE>&source=<SOURCE>";
            RequestUri = RequestUri.Replace("<BoatId>", DownloadToStart.BoatId.ToString());
            RequestUri = RequestUri.Replace("<FROM>", GetPosix(DownloadToStart.SinceDT.AddSeconds(1)).ToString());
            // Escaping keeps characters such as @ or & in the credentials from breaking the query
            // string.
            RequestUri = RequestUri.Replace("<EMAIL>", Uri.EscapeDataString(Login ?? ""));
            RequestUri = RequestUri.Replace("<PASS>", Uri.EscapeDataString(Password ?? ""));
            RequestUri = RequestUri.Replace("<TYPE>", DownloadToStart.Type.ToString());
            RequestUri = RequestUri.Replace("<SOURCE>", DownloadToStart.Source.ToString());

            Console.WriteLine("Start Id = " + DownloadToStart.BoatId);

            try
            {
                var webClient = new WebClient();
                Uri uri = new Uri(RequestUri);
                // subscribe to events
                webClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                webClient.DownloadDataCompleted += WebClient_DownloadDataCompleted;
                // The call returns at once, and completion arrives in
                // WebClient_DownloadDataCompleted. A failure while building the URI or starting
                // the request ends this item as failed, so the queue still advances.
                webClient.DownloadDataAsync(uri);
            }
            catch (Exception)
            {
                SetDownloadEnd(false, 0);
                return;
            }
        }

        private class DownloadStruct
        {
            public int BoatId;
            public string TraceName;
            public DateTime SinceDT;
            public int Type;
            public int Source;
        }

        public delegate void DownloadEnd(int BoatId, string TraceName, bool DownloadOk, int NbPosition, DateTime LastPointDT, int QueuLenght);

        /// <summary>
        /// The lock is re-entrant, so this also works when it is reached from StartDownload inside
        /// AddDownload's lock. The callback and the start of the next download both run while the
        /// lock is held.
        /// </summary>
        private void SetDownloadEnd(bool Ok, int NbPos)
        {
            lock (LockObj)
            {
                DownloadStruct ThisOne = CurrentDownload;

                DownloadsQueue.RemoveAt(0);

                // SinceDT here is the time of the last point TraitData wrote, or the requested
                // start if nothing was kept.
                BoatEndCallBack(ThisOne.BoatId, ThisOne.TraceName, Ok, NbPos, ThisOne.SinceDT, DownloadsQueue.Count);
                if (DownloadsQueue.Count > 0)
                {
                    StartDownload(CurrentDownload);
                    return;
                }

                Downloading = false;
            }
        }

        /// <summary>
        /// These fields carry results from the completion handler to WebClient_Disposed, and they
        /// rely on only one download running at a time.
        /// </summary>
        int NewPos;
        bool DownloadOk;
        private void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            Console.WriteLine("Download Completed");

            Stream stream = null;
            DownloadOk = false;
            try
            {
                // Result throws when the request failed or was cancelled. That leaves stream null
                // and DownloadOk false, and TraitData then returns 0.
                stream = new MemoryStream(e.Result);
                DownloadOk = true;
            }
            catch { }

            NewPos = TraitData(stream);

            ((WebClient)sender).Disposed += WebClient_Disposed;
            // Dispose raises Disposed, which calls SetDownloadEnd, so the handler has to be
            // attached beforehand or the queue would never advance.
            try
            {
                ((WebClient)sender).CancelAsync();
                ((WebClient)sender).Dispose();                
            }
            catch { }
        }

        private void WebClient_Disposed(object sender, EventArgs e)
        {
            SetDownloadEnd(DownloadOk, NewPos);
        }

        /// <summary>
        /// The comparison ignores case, so headers such as LAT or lat match.
        /// </summary>
        private bool CheckHeader(string Str1, string Str2)
        {
            if (String.Compare(Str1, Str2, true) == 0)
                return true;
            else
                return false;
        }

        private int TraitData(Stream DataStr)
        {
            int Res = 0;
            if (DataStr != null)
            {
                System.Globalization.CultureInfo Enus = new System.Globalization.CultureInfo("EN-us");
                StreamReader TheDatas = new StreamReader(DataStr);
                try
                {
                    string HeaderLine = TheDatas.ReadLine();
                    string[] Headers = HeaderLine.Split(',');

                    // A missing header leaves its index at 0, so that field is then read from the
                    // first column.
                    int TimestampId = 0;
                    int LatId = 0;
                    int LonId = 0;
                    int SogId = 0;
                    int CogId = 0;

                    for (int i = 0; i < Headers.Length; i++)
                    {
                        if (CheckHeader(Headers[i], "PosDTime"))
                        {
                            TimestampId = i;
                        }
                        if (CheckHeader(Headers[i], "Lat"))
                        {
                            LatId = i;
                        }
                        if (CheckHeader(Headers[i], "Lon"))
                        {
                            LonId = i;
                        }
                        if (CheckHeader(Headers[i], "Sog"))
                        {
                            SogId = i;
                        }
                        if (CheckHeader(Headers[i], "Cog"))
                        {
                            CogId = i;
                        }
                    }

                    // Every downloaded trace gets the same hull and size values, and its name
                    // comes from the request.
                    Trace Trk = new Trace();
                    Trk.Hull = 1;
                    Trk.Lenght = 18;
                    Trk.Width = 4;
                    Trk.Name = CurrentDownload.TraceName;
                    List<LogElement> Elements = new List<LogElement>();
                    DateTime LastPointDT = CurrentDownload.SinceDT;


                    string Line;
                    Line = TheDatas.ReadLine();
                    while (Line != null)
                    {
                        string[] Datas = Line.Split(',');
                        // Rows with a timestamp that doesn't match the exact pattern, or with a
                        // Lat or Lon that doesn't parse, are skipped, while Cog and Sog are
                        // optional. A row with too few fields throws and ends parsing through the
                        // catch.
                        if (DateTime.TryParseExact(Datas[TimestampId], "HH:mm:ss dd/MM/yyyy", Enus, System.Globalization.DateTimeStyles.None, out DateTime TimestampDT))
                        {
                            if (double.TryParse(Datas[LatId], System.Globalization.NumberStyles.Any, Enus, out double Lat) && double.TryParse(Datas[LonId], System.Globalization.NumberStyles.Any, Enus, out double Lon))
                            {
                                LogElement NewLine = new LogElement(Trk);
                                NewLine.GpsDT.Value = TimestampDT;
                                NewLine.PcDT.Value = TimestampDT;
                                NewLine.Position.Lat = Lat;
                                NewLine.Position.Lon = Lon;
                                if (double.TryParse(Datas[CogId], System.Globalization.NumberStyles.Any, Enus, out double Cog))
                                    NewLine.Cog.Value = Cog;
                                if (double.TryParse(Datas[SogId], System.Globalization.NumberStyles.Any, Enus, out double Sog))
                                    NewLine.Sog.Value = Sog;
                                Elements.Add(NewLine);
                                // The time of the last kept row, whatever its order, becomes the
                                // next SinceDT.
                                LastPointDT = TimestampDT;
                            }
                        }
                        Line = TheDatas.ReadLine();
                    }

                    if (Elements.Count > 0)
                    {
                        if (!System.IO.Directory.Exists(DataDir.FullName + "\\Temp\\"))
                            System.IO.Directory.CreateDirectory(DataDir.FullName + "\\Temp\\");

                        // The name is the UTC time to hundred-thousandths of a second followed by
                        // the trace name, so repeated downloads for one boat get distinct files.
                        FileInfo TempFile = new FileInfo(DataDir.FullName + "\\Temp\\" + DateTime.UtcNow.ToString("yyyyMMddHHmmssfffff") + CurrentDownload.TraceName + ".jtz");
                        Trk.OpenWrite(TempFile.FullName);
                        foreach (LogElement Elm in Elements)
                        {
                            Trk.WriteLine(Elm.GetFrame());
                        }
                        Res = Elements.Count;
                        Trk.Close();


                        // The file is moved only after Close, so the destination never sees a
                        // partly written trace.
                        string FinalPath = DestinationDir.TrimEnd('/', '\\') + "\\" + TempFile.Name;
                        TempFile.MoveTo(FinalPath);

                        // DownloadStruct is a class, so this updates the queued entry that
                        // SetDownloadEnd reports.
                        CurrentDownload.SinceDT = LastPointDT;
                    }
                }
                catch
                {
                    // Any parse or file error reports the download as failed with no positions.
                    Res = 0;
                    DownloadOk = false;
                }

                TheDatas.Close();
            }

            return Res;
        }

        private static void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
        }
    }
}
