using System;
using System.Data;
using System.Windows.Forms;

namespace VelbeTo
{
    public partial class GraphElement : UserControl
    {
        public string VarName { get; private set; } = "";
        private GraphMainControl Controller;

        public GraphElement(GraphMainControl Controller, string VarName)
        {
            InitializeComponent();
            this.Controller = Controller;
            this.VarName = VarName;
            RefreshData();
        }

        private double GetFormatedTime(DateTime Value)
        {
            // This packs the time of day as h.mmss, so 14:35:20 becomes 14 + 0.35 + 0.0020 =
            // 14.352. The date is dropped and the scale is not linear in time.
            return Value.Hour + (((double)Value.Minute) / ((double)100)) + (((double)Value.Second) / ((double)10000));
        }

        private void RefreshData()
        {
            this.chart1.Series[0].Points.Clear();
            int XColumnIndex, YColumnIndex;
            foreach (DataRow row in Controller.GetPoints(VarName, out XColumnIndex, out YColumnIndex))
            {
                if (row[YColumnIndex] != DBNull.Value)
                {
                    this.chart1.Series[0].Points.AddXY(GetFormatedTime((DateTime)row[XColumnIndex]), (double)row[YColumnIndex]);
                }
            }
        }
    }
}
