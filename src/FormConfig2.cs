/*
 * Edits the stored settings in a modal dialog. The constructor copies each setting into its
 * control, and OK checks the period, writes every control back and saves. The sources list is
 * filled in the order of the stored sources and written back by index, so each item's text is the
 * key passed to Sources.Set. Cancel closes through CancelButton and leaves the settings untouched.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace VelbeTo
{
    public partial class FormConfig2 : Form
    {
        public FormConfig2()
        {
            InitializeComponent();
            textBoxBoatId.Text = Properties.Settings.Default.BoatId;
            textBoxUser.Text = Properties.Settings.Default.UserLogin;
            textBoxPassword.Text = Properties.Settings.Default.Password;
            textBoxPeriode.Text = Properties.Settings.Default.ShowPeriode;
            foreach (SourceConfigClass.SourceCfg Source in Properties.Settings.Default.Sources)
            {
                // Each source is listed under its name and is checked when enabled; CheckOnClick
                // lets one click toggle it.
                checkedListBoxSources.Items.Add(Source.Name, Source.Enabled);
            }
            checkBoxAdrena.Checked = Properties.Settings.Default.AdrenaExportEnabled;
            textBoxAdrenaDir.Text = Properties.Settings.Default.AdrenaWatchDir;
            textBoxParameters.Text = Properties.Settings.Default.Parameters;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            double Periode;
            // Parses with the same styles and culture as the download: "1.5" gives 1.5, and
            // because NumberStyles.Any allows group separators, "1,5" gives 15 instead of failing.
            if (!double.TryParse(textBoxPeriode.Text, NumberStyles.Any, new CultureInfo("en-us"), out Periode))
            {
                // Download reads the period with double.Parse: the dialog stays open on it.
                textBoxPeriode.BackColor = Color.MistyRose;
                textBoxPeriode.Focus();
                return;
            }
            Properties.Settings.Default.BoatId = textBoxBoatId.Text;
            Properties.Settings.Default.UserLogin = textBoxUser.Text;
            Properties.Settings.Default.Password = textBoxPassword.Text;
            // The text is stored as typed, not the parsed number, so the download parses it again.
            Properties.Settings.Default.ShowPeriode = textBoxPeriode.Text;
            for (int i = 0; i < checkedListBoxSources.Items.Count; i++)
            {
                Properties.Settings.Default.Sources.Set((string)checkedListBoxSources.Items[i], checkedListBoxSources.GetItemChecked(i));
            }
            Properties.Settings.Default.AdrenaExportEnabled = checkBoxAdrena.Checked;
            Properties.Settings.Default.AdrenaWatchDir = textBoxAdrenaDir.Text;
            Properties.Settings.Default.Parameters = textBoxParameters.Text;
            Properties.Settings.Default.Save();
            // The OK button has no DialogResult of its own, so the dialog closes only here, after
            // Save has run.
            DialogResult = DialogResult.OK;
        }

        private void buttonAdrenaDir_Click(object sender, EventArgs e)
        {
            // Seeding SelectedPath opens the browser at the current folder; if the browser is
            // cancelled, the text box keeps its value.
            folderBrowserDialog1.SelectedPath = textBoxAdrenaDir.Text;
            if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
            {
                textBoxAdrenaDir.Text = folderBrowserDialog1.SelectedPath;
            }
        }
    }
}
