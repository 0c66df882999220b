using System.Windows.Forms;

namespace VelbeTo
{
    /// <summary>
    /// Hosts a start and a stop time picker in a tool strip.
    /// </summary>
    class ControlTimeRangeToolStripItem : ToolStripControlHost
    {
        public ControlTimeRangeToolStripItem()
            : base(new FlowLayoutPanel() { AutoSize = true, WrapContents = false, BackColor = System.Drawing.Color.Transparent })
        {
            foreach (string Name in new string[] { "Start", "Stop" })
            {
                ((FlowLayoutPanel)Control).Controls.Add(new DateTimePicker() { Name = Name, Format = DateTimePickerFormat.Custom, CustomFormat = "dd/MM HH:mm", Width = 115 });
            }
        }
    }
}
