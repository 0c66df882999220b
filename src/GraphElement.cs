/*
 * Plots one variable as a time step line. The constructor builds the chart, then RefreshData fills
 * its first series from the rows the GraphMainControl returns for VarName, where the controller
 * also reports which columns hold time and value.
 */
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
            // The chart's own date form (days since 1899-12-30): linear in time, date kept.
            return Value.ToOADate();
        }

        private void RefreshData()
        {
            this.chart1.Series[0].Points.Clear();
            int XColumnIndex, YColumnIndex;
            foreach (DataRow row in Controller.GetPoints(VarName, out XColumnIndex, out YColumnIndex))
            {
                // Rows with an empty value cell are skipped. The time cell must hold a DateTime
                // and the value cell a boxed double, or the casts throw.
                if (row[YColumnIndex] != DBNull.Value)
                {
                    this.chart1.Series[0].Points.AddXY(GetFormatedTime((DateTime)row[XColumnIndex]), (double)row[YColumnIndex]);
                }
            }
        }
    }
}
