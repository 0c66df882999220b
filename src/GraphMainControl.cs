/*
 * Holds the shared time window, XMin to XMax, that several charts display, and tells subscribers
 * whenever it moves. Callers change the window through SetXMin and SetXMax and pass the chart that
 * made the change, so listeners can tell it apart. Locked freezes the stored bounds, and
 * IsLockedEnd pins the window to the last LockEndRange minutes before FullMax. Every change is
 * announced by queuing RangeChange onto the thread pool, so handlers run off the calling thread.
 * GetPoints gives charts the table rows ordered by time.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Threading;

namespace VelbeTo
{
    public class GraphMainControl
    {
        private System.Timers.Timer EventTimer;

        public DateTime FullMax = DateTime.UtcNow;
        public DateTime FullMin = DateTime.UtcNow;

        private double _LockEndRange = 60;
        /// <summary>
        /// Values of 1 or less are ignored. When the end is locked, a new range re-pins the window
        /// at once: 30 gives XMin equal to FullMax minus 30 minutes.
        /// </summary>
        public double LockEndRange { get { return _LockEndRange; } set { if (value > 1) { _LockEndRange = value; if (IsLockedEnd) SetInLockedMode(null); } } }

        private bool _IsLockedEnd;
        /// <summary>
        /// Setting true snaps the window to the end immediately, while setting false leaves the
        /// current bounds in place.
        /// </summary>
        public bool IsLockedEnd { get { return _IsLockedEnd; } set { _IsLockedEnd = value; if (value) SetInLockedMode(null); } }

        // Valeur commune aux graphiques
        private DateTime _XMin = DateTime.UtcNow;
        public DateTime XMin { get { return _XMin; } private set { if (value != _XMin) { _XMin = value; RaiseRangeChanged(this, new ChartUpdateEventArg(null)); } } }
        /// <summary>
        /// In end-locked mode the requested value is discarded and the window is re-pinned. While
        /// Locked is set, the bound stays unchanged but the event is still raised with the
        /// modifier.
        /// </summary>
        public void SetXMin(DateTime Value, GraphElement2 Modifier)
        {
            if (IsLockedEnd)
            {
                SetInLockedMode(Modifier);
                return;
            }

            if (Value != _XMin)
            {
                if (!Locked)
                    _XMin = Value;

                RaiseRangeChanged(this, new ChartUpdateEventArg(Modifier));
            }
        }

        /// <summary>
        /// XMax is set before XMin so that XMin is derived from the new end. Each private setter
        /// raises its own event when its value changes, and one more follows, so listeners may
        /// receive up to three notifications.
        /// </summary>
        private void SetInLockedMode(GraphElement2 Modifier)
        {
            XMax = FullMax;
            XMin = XMax.AddMinutes(-LockEndRange);
            RaiseRangeChanged(this, new ChartUpdateEventArg(null));
        }

        public DateTime _XMax = DateTime.UtcNow;
        public void SetXMax(DateTime Value, GraphElement2 Modifier)
        {
            if (IsLockedEnd)
            {
                SetInLockedMode(Modifier);
                return;
            }

            if (Value != _XMax)
            {
                if (!Locked)
                    _XMax = Value;


                RaiseRangeChanged(this, new ChartUpdateEventArg(Modifier));
            }
        }

        public DateTime XMax { get { return _XMax; } private set { if (value != _XMax) { _XMax = value; RaiseRangeChanged(this, new ChartUpdateEventArg(null)); } } }

        private DateTime LockXmin;
        private DateTime LockXmax;

        private bool _Locked;
        public bool Locked
        {
            get { return _Locked; }
            // Locking saves the current bounds. Unlocking restores them through the private
            // setters, which raise events, and then raises one final event.
            set { if (value != _Locked) { _Locked = value; if (!Locked) { XMin = LockXmin; XMax = LockXmax; RaiseRangeChanged(this, new ChartUpdateEventArg(null)); } else { LockXmin = XMin; LockXmax = XMax; } } }
        }

        public DataTable Source;
        private TableLayoutPanel GraphPnl;

        private void RaiseRangeChanged(object sender, ChartUpdateEventArg e)
        {
            // Each notification is a separate thread-pool work item, so queued changes may reach
            // handlers concurrently and in any order.
            ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshWork), new RaiseChangedParam() { Sender = sender, EventArg = e });
        }

        void RefreshWork(object ParametersObject)
        {
            RaiseChangedParam Params = (RaiseChangedParam)ParametersObject;
            RangeChange?.Invoke(Params.Sender, Params.EventArg);
        }

        struct RaiseChangedParam
        {
            public object Sender;
            public ChartUpdateEventArg EventArg;
        }

        public GraphMainControl(DataTable Source, TableLayoutPanel GraphPnl)
        { 
            this.Source = Source;
            this.GraphPnl = GraphPnl;
            EventTimer = new System.Timers.Timer(1000) { AutoReset = false };
        }

        public DataRow[] GetPoints(string VarName, out int TimeID, out int VarId)
        {
            TimeID = -1;
            VarId = -1;

            // The loop stops as soon as both the Time column and the requested column have been
            // found.
            for (int i = 0; i < Source.Columns.Count && (TimeID == -1 || VarId == -1); i++)
            {
                if (Source.Columns[i].ColumnName == "Time")
                    TimeID = i;
                if (Source.Columns[i].ColumnName == VarName)
                    VarId = i;
            }

            // Both columns must exist, in which case the whole table is returned sorted by Time.
            // Otherwise an empty array is returned, and any missing index stays at -1.
            if (TimeID > -1 && VarId > -1)
            {
                return Source.Select("", "Time ASC");
            }
            else
                return new DataRow[0];
        }
        public class ChartUpdateEventArg : EventArgs
        {
            public GraphElement2 Updater { get; private set; }

            public ChartUpdateEventArg(GraphElement2 Updater)
            {
                this.Updater = Updater;
            }
        }

        public delegate void RangeChangeDelegate(object sender, ChartUpdateEventArg e);

        public event RangeChangeDelegate RangeChange;
    }
}
