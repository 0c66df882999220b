/*
 * Shows one variable as a LiveCharts line whose x coordinate is time in hours counted from
 * DateTime tick zero, and keeps its x range in step with other charts through a shared
 * GraphMainControl. When the user zooms or pans, AxisX_RangeChanged sends the new bounds to the
 * controller along with this element, and the controller's RangeChange event makes the other
 * subscribed elements read XMin and XMax back in UpdateAxisRange. The point mapper, the axis label
 * formatter and the two conversion helpers share the same hour unit, so they must change together.
 * Close must be called before the element is dropped, because the controller's event keeps a
 * reference to it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Geared;
using LiveCharts.Helpers;
using LiveCharts.WinForms;

namespace VelbeTo
{
    public partial class GraphElement2 : UserControl
    {
        public string VarName { get; private set; } = "";
        private GraphMainControl Controller;
        private bool Updating = false;

        /// <summary>
        /// Turns an axis value in hours into a label. For example, 24.5 hours is 882,000,000,000
        /// ticks, the second day of year one at 00:30, shown as 02/01 00:30 with the current
        /// culture's date separator. Values that the DateTime constructor rejects give an empty
        /// label.
        /// </summary>
        public static string MyFormatter(double Value)
        {
            try {
            return new DateTime((long)(Value * TimeSpan.FromHours(1).Ticks)).ToString("dd/MM HH:mm");
            }
            catch
            {
                return "";
            }
        }

        private object WaitThreadUpdateObject = new object();


        public GraphElement2(GraphMainControl Controller, string VarName)
        {
            // InitializeComponent must run first to create the chart, and the axes must be added
            // before AxisX[0] is subscribed to. RefreshData comes last because it reads the
            // controller's points and range.
            InitializeComponent();
            this.Controller = Controller;
            this.VarName = VarName;
            this.labelName.Text = VarName;
            this.cartesianChart1.AxisY.Add(new LiveCharts.Wpf.Axis { Title = VarName, Name = VarName, IsMerged = false });            
            this.cartesianChart1.AxisX.Add(new LiveCharts.Wpf.Axis { LabelFormatter = value => MyFormatter(value), IsMerged = false});            
            this.cartesianChart1.DisableAnimations = true;
            this.cartesianChart1.AxisX[0].RangeChanged += AxisX_RangeChanged;            
            this.cartesianChart1.UpdaterTick += CartesianChart1_UpdaterTick;
            this.Controller.RangeChange += Controller_RangeChange;
            RefreshData();
        }

        public void Close()
        {
            this.cartesianChart1.AxisX[0].RangeChanged -= AxisX_RangeChanged;            
            this.cartesianChart1.UpdaterTick -= CartesianChart1_UpdaterTick;
            this.Controller.RangeChange -= Controller_RangeChange;
        }

        private void CartesianChart1_UpdaterTick(object sender)
        {
        }

        /// <summary>
        /// This converts axis hours back to a DateTime.
        /// </summary>
        private DateTime HoursToDT(double Value)
        {
            // A NaN bound becomes tick zero, DateTime.MinValue. Otherwise hours are scaled to
            // ticks, e.g. 48 gives 1,728,000,000,000 ticks, two days after DateTime.MinValue.
            if (Double.IsNaN(Value))
            {
                Value = DateTime.MinValue.Ticks;
            }
            else Value *= TimeSpan.TicksPerHour;

            // Negative values, including negative infinity, are raised to DateTime.MinValue before
            // the cast to long.
            if (Value < DateTime.MinValue.Ticks) Value = DateTime.MinValue.Ticks;
            if (Value > DateTime.MaxValue.Ticks) Value = DateTime.MaxValue.Ticks;            
            return new DateTime((long)(Value));                
        }

        private double DTtoHours(DateTime Value)
        {
            try
            {
                // This is the inverse of HoursToDT: DateTime.MinValue gives 0 and each hour adds
                // 1.
                return Value.Ticks / (double)TimeSpan.TicksPerHour;
            }
            catch
            {
                return 0;
            }
        }

        private void Controller_RangeChange(object sender, GraphMainControl.ChartUpdateEventArg e)
        {
            // The element named as Updater is the one whose own axis produced the new range, so
            // only the other elements copy it.
            if (e.Updater != this)
            {                
                UpdateAxisRange();
            }
        }

        private delegate void UpdateAxisRangeDelegate();

        private void UpdateAxisRange()
        {
            // Controller events can arrive after the element is disposed or on another thread.
            // Such calls either stop here or are re-run on the chart's UI thread through Invoke.
            if (IsDisposed) return;
            try
            {
                if (cartesianChart1.InvokeRequired) 
                {
                    cartesianChart1.Invoke(new UpdateAxisRangeDelegate(UpdateAxisRange));
                    return;
                }
                this.cartesianChart1.SuspendLayout();
                // Each bound is written only when it differs from the axis value. Any exception
                // raised during the update is swallowed.
                if (DTtoHours(Controller.XMin) != this.cartesianChart1.AxisX[0].MinValue)
                {
                    this.cartesianChart1.AxisX[0].MinValue = DTtoHours(Controller.XMin);
                }
                if ((DTtoHours(Controller.XMax) != this.cartesianChart1.AxisX[0].MaxValue))
                {
                    this.cartesianChart1.AxisX[0].MaxValue = DTtoHours(Controller.XMax);
                }
                this.cartesianChart1.ResumeLayout();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reports the user's zoom or pan to the controller. The axis is cast to the Wpf Axis type
        /// added in the constructor, and its hour bounds pass through HoursToDT first. Passing this
        /// lets Controller_RangeChange skip the element that started the change.
        /// </summary>
        private void AxisX_RangeChanged(LiveCharts.Events.RangeChangedEventArgs eventArgs)
        {
            Updating = true;
            try
            {
                Controller.SetXMin(HoursToDT(((LiveCharts.Wpf.Axis)eventArgs.Axis).MinValue), this);
                Controller.SetXMax(HoursToDT(((LiveCharts.Wpf.Axis)eventArgs.Axis).MaxValue), this);
            }
            catch
            {

            }
            Updating = false;
        }

        private double GetFormatedTime(DateTime Value)
        {
            try
            {
                // Packs the time of day into digits: hours before the point, then two digits of
                // minutes and two of seconds. For example, 14:35:20 gives 14 + 0.35 + 0.0020 =
                // 14.352, and the date is dropped.
                return Value.Hour + Value.Minute / 100.0 + Value.Second / 10000.0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Removes points from the front while they are earlier than MinDT and stops at the first
        /// one that is equal or later, so it only trims fully when values are in ascending time
        /// order. Each value must be a DateModel.
        /// </summary>
        public void SetStartDT(DateTime MinDT)
        {
            if (cartesianChart1.Series[0].Values.Count== 0) return;        
            while (this.cartesianChart1.Series[0].Values.Count > 0)
            {
                if (((DateModel)(this.cartesianChart1.Series[0].Values[0])).DateTime < MinDT)
                {
                    this.cartesianChart1.Series[0].Values.RemoveAt(0);
                }
                else break;
            }
        }

        private void RefreshData()
        {
            // X is ticks divided by ticks per hour, the same unit DTtoHours uses, so controller
            // ranges and points line up. Y is the stored value.
            var mapper = Mappers.Xy<DateModel>()
                .X(dayModel => Convert.ToDouble(dayModel.DateTime.Ticks) / Convert.ToDouble(TimeSpan.FromHours(1).Ticks))
                 .Y(dayModel => dayModel.Value);
            this.cartesianChart1.Series.Clear();
            // The series is rebuilt on each call, replacing any existing one, and its geared
            // values are set to the highest quality.
            var serie = new GLineSeries(mapper)
            {
                Values = new GearedValues<DateModel>()
            };
            ((GearedValues<DateModel>)serie.Values).WithQuality(Quality.Highest);
            int x, y;
            foreach (DataRow row in Controller.GetPoints(VarName, out x, out y))
            {
                // Rows with an empty value cell are left out. The time cell must hold a DateTime
                // and the value cell a boxed double.
                if (row[y] != DBNull.Value)
                {
                    serie.Values.Add(new DateModel
                    {
                        DateTime = (DateTime)row[x],
                        Value = (double)row[y]
                    });
                }
            }
            serie.Title = VarName;
            serie.AreaLimit = 0;
            this.cartesianChart1.Series.Add(serie);
            this.cartesianChart1.Zoom = ZoomingOptions.X;
            this.cartesianChart1.ScrollMode = LiveCharts.ScrollMode.XY;
            // Applies the controller's current shared range to the axis of the new series.
            UpdateAxisRange();
        }

        /// <summary>
        /// Holds one chart point: DateTime supplies x through the mapper and Value supplies y.
        /// </summary>
        public class DateModel
        {
            public DateTime DateTime { get; set; }
            public double Value { get; set; }
        }
    }
}
