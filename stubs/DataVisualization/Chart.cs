// Stand-in for System.Windows.Forms.DataVisualization: Mono ships the assembly, but its
// Chart.ChartAreas.Add throws NotImplementedException, so GraphElement's chart cannot open.
// Same type names and member signatures as the ones GraphElement and its designer file
// use (StepLine and DateTime keep the framework's values, 5 and 8); the chart draws each
// series' points as a plain step line scaled to the points' range. It is copied next to
// VelbeTo.exe, where Mono loads it before its own copy, and not referenced at build time.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType
    {
        StepLine = 5
    }

    public enum ChartValueType
    {
        DateTime = 8
    }

    public abstract class ChartNamedElement
    {
        public virtual string Name { get; set; }
    }

    public class ChartArea : ChartNamedElement
    {
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double YValue;
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint() { XValue = xValue, YValue = yValue });
            return Count - 1;
        }
    }

    public class Series : ChartNamedElement
    {
        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; }
        public ChartValueType XValueType { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();
    }

    public class ChartAreaCollection : Collection<ChartArea>
    {
    }

    public class SeriesCollection : Collection<Series>
    {
    }

    public class Chart : Control, ISupportInitialize
    {
        public ChartAreaCollection ChartAreas { get; } = new ChartAreaCollection();
        public SeriesCollection Series { get; } = new SeriesCollection();

        public Chart()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle Plot = new Rectangle(40, 10, Math.Max(1, Width - 50), Math.Max(1, Height - 20));
            e.Graphics.DrawRectangle(Pens.Gray, Plot);
            DataPoint[] All = Series.SelectMany(S => S.Points).ToArray();
            if (All.Length < 2)
            {
                return;
            }
            double XMin = All.Min(P => P.XValue), XMax = All.Max(P => P.XValue);
            double YMin = All.Min(P => P.YValue), YMax = All.Max(P => P.YValue);
            if (XMax <= XMin) XMax = XMin + 1;
            if (YMax <= YMin) { YMin -= 1; YMax += 1; }
            e.Graphics.DrawString(YMax.ToString("0.##"), Font, Brushes.Black, 0, Plot.Top);
            e.Graphics.DrawString(YMin.ToString("0.##"), Font, Brushes.Black, 0, Plot.Bottom - Font.Height);
            foreach (Series S in Series)
            {
                PointF[] Points = S.Points.Select(P => new PointF(
                    (float)(Plot.Left + (P.XValue - XMin) / (XMax - XMin) * Plot.Width),
                    (float)(Plot.Bottom - (P.YValue - YMin) / (YMax - YMin) * Plot.Height))).ToArray();
                for (int i = 1; i < Points.Length; i++)
                {
                    e.Graphics.DrawLine(Pens.RoyalBlue, Points[i - 1].X, Points[i - 1].Y, Points[i].X, Points[i - 1].Y);
                    e.Graphics.DrawLine(Pens.RoyalBlue, Points[i].X, Points[i - 1].Y, Points[i].X, Points[i].Y);
                }
            }
        }
    }
}
