/*
 * Fetches boat positions from the tracking server on demand and gathers them in one DataTable that
 * the graph control reads. A click builds the request from the saved settings and starts an
 * asynchronous download. The completion handler parses the XML into rows, reports how many are
 * new, and rebuilds one graph element per numeric column. LocalLast holds the newest position time
 * between clicks, so each request asks only for later positions.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace VelbeTo
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Starts with only the Time column; TraitData adds a double column for each new attribute
        /// name, and rows read earlier hold DBNull in that column.
        /// </summary>
        DataTable Values = new DataTable();
        GraphMainControl GraphControl;
        /// <summary>
        /// UTC time of the newest position received; it starts at the Unix epoch, so the first
        /// request is bounded only by the period.
        /// </summary>
        DateTime LocalLast = new DateTime(1970, 1, 1, 0, 0, 0);

        public FormMain()
        {
            InitializeComponent();
            Values.Columns.Add("Time", typeof(DateTime));
            // The graph control receives this same table and the panel that UpdateGraph fills.
            GraphControl = new GraphMainControl(Values, tableLayoutPanel1);
        }

        uint GetPosix(DateTime Value)
        {
            // Counts whole seconds since 1970-01-01 with no time-zone conversion, so callers pass
            // UTC values; a uint covers dates from 1970 to early 2106.
            return (uint)(Value - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // The button stays disabled until the completion handler runs, so at most one download
            // runs at a time.
            toolStripButton1.Enabled = false;
            toolStripLabelStatus.Text = "Connexion au server";
            string url = "http://tracking.example/xml3.xml?id=<BoatId>&user=<EMAIL>&pass=<PASS>&from=<FROM>";
            if (Properties.Settings.Default.Sources != null && Properties.Settings.Default.Sources.ConfStr.Length > 0)
            {
                url = url + "&type=" + Properties.Settings.Default.Sources.ConfStr;
            }
            url = url.Replace("<BoatId>", Properties.Settings.Default.BoatId);
            double Periode = double.Parse(Properties.Settings.Default.ShowPeriode, NumberStyles.Any, new CultureInfo("en-us"));
            // Example: a period of 2 at 10:00 on day 5 asks from 10:00 on day 3, but if LocalLast
            // is 09:30 on day 5, the request starts at 09:30:01 and skips positions already held.
            DateTime From = DateTime.UtcNow.AddDays(-Periode);
            if (LocalLast > From)
            {
                From = LocalLast.AddSeconds(1);
            }
            url = url.Replace("<FROM>", GetPosix(From).ToString());
            url = url.Replace("<EMAIL>", Uri.EscapeDataString(Properties.Settings.Default.UserLogin.Trim(new char[] { ' ' })));
            url = url.Replace("<PASS>", Uri.EscapeDataString(Properties.Settings.Default.Password.Trim(new char[] { ' ' })));
            // ts carries the low 32 bits of the current tick count, which differ from one request
            // to the next.
            url = url + "&ts=" + ((uint)DateTime.UtcNow.Ticks).ToString();
            WebClient ws = new WebClient();
            ws.DownloadDataCompleted += WebClient_DownloadDataCompleted;
            ws.DownloadDataAsync(new Uri(url));
        }

        private void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();
            toolStripButton1.Enabled = true;
            try
            {
                // e.Result throws when the download failed, with the cause in InnerException,
                // which the message below prefers.
                int NewPos = TraitData(new MemoryStream(e.Result));
                toolStripLabelStatus.Text = NewPos == 0 ? "Pas De Nouvelle Position" : NewPos == 1 ? "1 Nouvelle Position" : NewPos.ToString() + " Nouvelles Positions";
            }
            catch (Exception err)
            {
                toolStripLabelStatus.Text = "Erreur : " + (err.InnerException ?? err).Message;
            }
            // The graph is rebuilt even after an error, from the rows the table already holds.
            UpdateGraph();
        }

        int TraitData(Stream DataStr)
        {
            int NbData = 0;
            XmlDocument Document = new XmlDocument();
            Document.Load(DataStr);
            // Only pos elements under a track child of the root are read; attributes that do not
            // parse as numbers are ignored.
            foreach (XmlNode Position in Document.DocumentElement.SelectNodes("track/pos"))
            {
                DataRow Row = Values.NewRow();
                foreach (XmlAttribute Attr in Position.Attributes)
                {
                    double Value;
                    if (double.TryParse(Attr.Value, NumberStyles.Any, new CultureInfo("en-us"), out Value))
                    {
                        if (Attr.Name == "time")
                        {
                            // time is seconds since the Unix epoch, so 3600 gives 01:00 on
                            // 1970-01-01.
                            Row["Time"] = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(Value);
                        }
                        else
                        {
                            if (!Values.Columns.Contains(Attr.Name))
                            {
                                Values.Columns.Add(Attr.Name, typeof(double));
                            }
                            Row[Attr.Name] = Value;
                        }
                    }
                }
                // A position without a usable time attribute is dropped.
                if (Row["Time"] != DBNull.Value)
                {
                    Values.Rows.Add(Row);
                    // Rows older than LocalLast are still added but not counted, so the count is
                    // the number of positions that moved LocalLast forward.
                    if ((DateTime)Row["Time"] > LocalLast)
                    {
                        LocalLast = (DateTime)Row["Time"];
                        NbData++;
                    }
                }
            }
            return NbData;
        }

        void UpdateGraph()
        {
            // Rebuilds from scratch with one GraphElement per double column; Time is a DateTime
            // column and never gets one.
            tableLayoutPanel1.Controls.Clear();
            tableLayoutPanel1.RowStyles.Clear();
            foreach (DataColumn Column in Values.Columns)
            {
                if (Column.DataType == typeof(double))
                {
                    GraphElement GE = new GraphElement(GraphControl, Column.ColumnName);
                    tableLayoutPanel1.Controls.Add(GE);
                    GE.Dock = DockStyle.Top;
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                }
            }
        }
    }
}
