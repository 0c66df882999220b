/*
 * Downloads one boat's positions from a chosen UTC time and saves them as an Adrena trace or a
 * text position report. The credentials are fixed when the form is built. A click combines them
 * with the picker's time and starts an asynchronous download. The completion handler parses the
 * XML and asks for a file name when there is at least one position, and the chosen filter picks
 * the builder. ReadValue and ReadTime turn each pos element's attributes into the values both
 * builders take.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;

namespace VelbeTo
{
    public partial class FormRawLogDownload : Form
    {
        string BoatId;
        string UserLogin;
        string Password;

        public FormRawLogDownload(string BoatId, string UserLogin, string Password)
        {
            InitializeComponent();
            this.BoatId = BoatId;
            this.UserLogin = UserLogin;
            this.Password = Password;
            // Defaults to one day before now in UTC, matching the label.
            dateTimePickerFrom.Value = DateTime.UtcNow.AddDays(-1);
        }

        uint GetPosix(DateTime Value)
        {
            return (uint)(Value - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
        }

        private void buttonDownload_Click(object sender, EventArgs e)
        {
            buttonDownload.Enabled = false;
            labelStatus.Text = "Connexion au server";
            // Unlike the main form's request, this one has no type filter, no ts value and no
            // LocalLast cursor, so every click fetches the whole range again.
            string url = "http://tracking.example/xml3.xml?id=<BoatId>&user=<EMAIL>&pass=<PASS>&from=<FROM>";
            url = url.Replace("<BoatId>", BoatId);
            // The picker value is taken as UTC, with no conversion, and cast to whole seconds
            // since 1970.
            url = url.Replace("<FROM>", GetPosix(dateTimePickerFrom.Value).ToString());
            url = url.Replace("<EMAIL>", Uri.EscapeDataString(UserLogin.Trim(new char[] { ' ' })));
            url = url.Replace("<PASS>", Uri.EscapeDataString(Password.Trim(new char[] { ' ' })));
            WebClient ws = new WebClient();
            ws.DownloadDataCompleted += WebClient_DownloadDataCompleted;
            ws.DownloadDataAsync(new Uri(url));
        }

        private void WebClient_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();
            // The button is re-enabled before parsing, so a failure below cannot leave it
            // disabled.
            buttonDownload.Enabled = true;
            try
            {
                XmlDocument Document = new XmlDocument();
                Document.Load(new MemoryStream(e.Result));
                XmlNodeList Positions = Document.DocumentElement.SelectNodes("track/pos");
                XmlNode Track = Document.DocumentElement.SelectSingleNode("track");
                // The name comes from the track element's boatname attribute; when there is no
                // track element, the boat id is used.
                string BoatName = Track == null ? BoatId : Track.Attributes["boatname"].Value;
                labelStatus.Text = Positions.Count.ToString() + " Positions";
                // No file dialog opens when the server returned no positions, and the status then
                // reads "0 Positions".
                if (Positions.Count > 0 && saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    // FilterIndex counts from 1, so 1 is the .jtz filter and 2 the .txt one; both
                    // builders are read as a MemoryStream, whose ToArray returns the whole buffer
                    // whatever its position.
                    MemoryStream Log = saveFileDialog1.FilterIndex == 1 ? (MemoryStream)MakeJtz(BoatName, Positions) : MakeReport(BoatName, Positions);
                    File.WriteAllBytes(saveFileDialog1.FileName, Log.ToArray());
                    labelStatus.Text = Positions.Count.ToString() + " Positions Enregistrées";
                }
            }
            catch (Exception err)
            {
                // InnerException holds the cause when e.Result rethrows a failed download.
                labelStatus.Text = "Erreur : " + (err.InnerException ?? err).Message;
            }
        }

        /// <summary>
        /// A value the position lacks, or that does not parse, reads as 0.
        /// </summary>
        static double ReadValue(XmlNode Position, string Name)
        {
            double Value = 0;
            XmlAttribute Attr = Position.Attributes[Name];
            if (Attr != null)
            {
                // TryParse also stores 0 when parsing fails, so the return value can be ignored;
                // names match case-sensitively, so "Lat" and "lat" differ.
                double.TryParse(Attr.Value, NumberStyles.Any, new CultureInfo("en-us"), out Value);
            }
            return Value;
        }

        static DateTime ReadTime(XmlNode Position)
        {
            // A missing time reads as 0 and so gives 1970-01-01 00:00.
            return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(ReadValue(Position, "time"));
        }

        JtzMaker MakeJtz(string BoatName, XmlNodeList Positions)
        {
            JtzMaker Jtz = new JtzMaker(1, BoatName, "", 18, 4);
            // Positions go in document order, one data line each; any value a position lacks goes
            // in as 0.
            foreach (XmlNode Position in Positions)
            {
                Jtz.AddDataLine(ReadTime(Position), ReadValue(Position, "Lat"), ReadValue(Position, "Lon"), ReadValue(Position, "Sog"), ReadValue(Position, "Cog"),
                    ReadValue(Position, "Bsp"), ReadValue(Position, "Hdg"), ReadValue(Position, "Twd"), ReadValue(Position, "Twa"), ReadValue(Position, "Tws"), ReadValue(Position, "Baro"));
            }
            return Jtz;
        }

        PosReportMaker MakeReport(string BoatName, XmlNodeList Positions)
        {
            PosReportMaker Report = new PosReportMaker("Position;Bateau;Latitude;Longitude;Date;");
            // Report positions are numbered from 1 in document order.
            int Number = 1;
            foreach (XmlNode Position in Positions)
            {
                Report.AddPos(BoatName, Number++, ReadTime(Position), ReadValue(Position, "Lat"), ReadValue(Position, "Lon"));
            }
            return Report;
        }
    }
}
