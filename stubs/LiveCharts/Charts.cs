// Stand-in for the LiveCharts chart renderer, whose packages no registry here serves and
// which draws with WPF, which does not run under Mono. One assembly with the namespaces and
// only the members that GraphElement2 and its designer file use. CartesianChart is a plain
// WinForms control: it paints each series as a line over the X axis range (the data's own
// range while the limits are NaN), the Y axis title at the top and the LabelFormatter text of
// both X ends at the bottom. With Zoom set to X, the mouse wheel narrows or widens the X range
// around the pointer and raises the X axes' RangeChanged, as a user's zoom does; limits set by
// code raise nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LiveCharts
{
    public enum ZoomingOptions { None, X, Y, Xy }

    public enum ScrollMode { None, X, Y, XY }

    public interface IChartValues : IList
    {
    }

    public interface ISeries
    {
        IChartValues Values { get; set; }
        string Title { get; set; }
    }

    public class SeriesCollection : Collection<ISeries>
    {
        internal Action Changed;

        protected override void InsertItem(int index, ISeries item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke();
        }
    }
}

namespace LiveCharts.Events
{
    public delegate void RangeChangedHandler(RangeChangedEventArgs eventArgs);

    public delegate void UpdaterTickHandler(object sender);

    public class RangeChangedEventArgs : EventArgs
    {
        public object Axis { get; internal set; }
    }
}

namespace LiveCharts.Helpers
{
    internal struct ChartPoint
    {
        public double X, Y;
    }

    internal interface IPointMapper
    {
        ChartPoint Map(object Value);
    }
}

namespace LiveCharts.Configurations
{
    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }

    public class CartesianMapper<T> : Helpers.IPointMapper
    {
        Func<T, double> XGetter = Value => 0;
        Func<T, double> YGetter = Value => 0;

        public CartesianMapper<T> X(Func<T, double> Getter)
        {
            XGetter = Getter;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> Getter)
        {
            YGetter = Getter;
            return this;
        }

        Helpers.ChartPoint Helpers.IPointMapper.Map(object Value)
        {
            return new Helpers.ChartPoint { X = XGetter((T)Value), Y = YGetter((T)Value) };
        }
    }
}

namespace LiveCharts.Geared
{
    public enum Quality { Low, Medium, High, Highest }

    public class GearedValues<T> : List<T>, IChartValues
    {
        /// <summary>
        /// WithQuality ignores its argument and stores nothing, while LiveCharts.Geared keeps the
        /// given quality on the values to guide how densely they are drawn.
        /// </summary>
        public GearedValues<T> WithQuality(Quality quality)
        {
            return this;
        }
    }

    public class GLineSeries : ISeries
    {
        internal readonly Helpers.IPointMapper Mapper;

        public GLineSeries(object configuration)
        {
            Mapper = (Helpers.IPointMapper)configuration;
        }

        public IChartValues Values { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// AreaLimit is stored but never read, because this stub paints bare lines with no filled
        /// area; in LiveCharts it sets the level the series' fill area is drawn to.
        /// </summary>
        public double AreaLimit { get; set; }

        internal IEnumerable<Helpers.ChartPoint> Points()
        {
            return Values == null ? Enumerable.Empty<Helpers.ChartPoint>() : Values.Cast<object>().Select(Mapper.Map);
        }
    }
}

namespace LiveCharts.Wpf
{
    public class Axis
    {
        double _MinValue = double.NaN;
        double _MaxValue = double.NaN;
        internal Action Changed;

        public string Title { get; set; }
        public string Name { get; set; }
        public bool IsMerged { get; set; }
        public Func<double, string> LabelFormatter { get; set; } = Value => Value.ToString();
        public double MinValue { get { return _MinValue; } set { _MinValue = value; Changed?.Invoke(); } }
        public double MaxValue { get { return _MaxValue; } set { _MaxValue = value; Changed?.Invoke(); } }

        public event Events.RangeChangedHandler RangeChanged;

        internal void RaiseRangeChanged()
        {
            RangeChanged?.Invoke(new Events.RangeChangedEventArgs { Axis = this });
        }
    }

    public class AxesCollection : Collection<Axis>
    {
        internal Action Changed;

        protected override void InsertItem(int index, Axis item)
        {
            item.Changed = () => Changed?.Invoke();
            base.InsertItem(index, item);
            Changed?.Invoke();
        }
    }
}

namespace LiveCharts.WinForms
{
    using LiveCharts.Geared;
    using LiveCharts.Helpers;
    using LiveCharts.Wpf;

    public class CartesianChart : Control
    {
        public AxesCollection AxisX { get; } = new AxesCollection();
        public AxesCollection AxisY { get; } = new AxesCollection();
        public SeriesCollection Series { get; } = new SeriesCollection();
        /// <summary>
        /// DisableAnimations has no effect, since this stub never animates; LiveCharts animates
        /// series and axis changes unless it is set.
        /// </summary>
        public bool DisableAnimations { get; set; }
        public ZoomingOptions Zoom { get; set; }
        public ScrollMode ScrollMode { get; set; }

        public event Events.UpdaterTickHandler UpdaterTick;

        public CartesianChart()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
            AxisX.Changed = AxisY.Changed = Series.Changed = Invalidate;
        }

        IEnumerable<ChartPoint> AllPoints()
        {
            return Series.OfType<GLineSeries>().SelectMany(Serie => Serie.Points());
        }

        /// <summary>The first X axis' limits, each NaN limit taken from the data.</summary>
        bool GetXRange(out double Min, out double Max)
        {
            List<ChartPoint> Points = AllPoints().ToList();
            Min = AxisX.Count > 0 ? AxisX[0].MinValue : double.NaN;
            Max = AxisX.Count > 0 ? AxisX[0].MaxValue : double.NaN;
            if (double.IsNaN(Min)) Min = Points.Count > 0 ? Points.Min(P => P.X) : double.NaN;
            if (double.IsNaN(Max)) Max = Points.Count > 0 ? Points.Max(P => P.X) : double.NaN;
            return !double.IsNaN(Min) && !double.IsNaN(Max) && Max > Min;
        }

        Rectangle PlotArea()
        {
            return new Rectangle(50, Font.Height + 4, Math.Max(1, Width - 60), Math.Max(1, Height - 2 * Font.Height - 12));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle Plot = PlotArea();
            e.Graphics.DrawRectangle(Pens.Gray, Plot);
            if (AxisY.Count > 0)
            {
                e.Graphics.DrawString(AxisY[0].Title, Font, Brushes.Black, 2, 2);
            }
            double XMin, XMax;
            if (GetXRange(out XMin, out XMax))
            {
                Func<double, string> Label = AxisX.Count > 0 ? AxisX[0].LabelFormatter : (Value => Value.ToString());
                e.Graphics.DrawString(Label(XMin), Font, Brushes.Black, Plot.Left, Plot.Bottom + 2);
                string MaxLabel = Label(XMax);
                e.Graphics.DrawString(MaxLabel, Font, Brushes.Black, Plot.Right - e.Graphics.MeasureString(MaxLabel, Font).Width, Plot.Bottom + 2);
                List<ChartPoint> Shown = AllPoints().Where(P => P.X >= XMin && P.X <= XMax).ToList();
                if (Shown.Count > 0)
                {
                    double YMin = Shown.Min(P => P.Y), YMax = Shown.Max(P => P.Y);
                    if (YMax <= YMin) { YMin -= 1; YMax += 1; }
                    e.Graphics.DrawString(YMax.ToString("0.##"), Font, Brushes.Black, 2, Plot.Top);
                    e.Graphics.DrawString(YMin.ToString("0.##"), Font, Brushes.Black, 2, Plot.Bottom - Font.Height);
                    e.Graphics.SetClip(Plot);
                    foreach (GLineSeries Serie in Series.OfType<GLineSeries>())
                    {
                        PointF[] Line = Serie.Points().Select(P => new PointF(
                            (float)(Plot.Left + (P.X - XMin) / (XMax - XMin) * Plot.Width),
                            (float)(Plot.Bottom - (P.Y - YMin) / (YMax - YMin) * Plot.Height))).ToArray();
                        if (Line.Length > 1)
                        {
                            e.Graphics.DrawLines(Pens.RoyalBlue, Line);
                        }
                    }
                    e.Graphics.ResetClip();
                }
            }
            UpdaterTick?.Invoke(this);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Focus();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            double XMin, XMax;
            if ((Zoom == ZoomingOptions.X || Zoom == ZoomingOptions.Xy) && GetXRange(out XMin, out XMax))
            {
                Rectangle Plot = PlotArea();
                double Center = XMin + (XMax - XMin) * Math.Min(1, Math.Max(0, (e.X - Plot.Left) / (double)Plot.Width));
                double Factor = e.Delta > 0 ? 0.8 : 1.25;
                foreach (Axis Ax in AxisX)
                {
                    Ax.MinValue = Center - (Center - XMin) * Factor;
                    Ax.MaxValue = Center + (XMax - Center) * Factor;
                    Ax.RaiseRangeChanged();
                }
            }
        }
    }
}
