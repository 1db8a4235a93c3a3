// Stand-in for LiveCharts, which no registry serves here: the chart values and the date-time
// points that the job history chart is given. Drawing the chart is not rebuilt.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    public class ChartValues<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> values)
        {
            foreach (var value in values)
                Add(value);
        }
    }
}

namespace LiveCharts.Defaults
{
    public class DateTimePoint
    {
        public DateTimePoint(DateTime dateTime, double value)
        {
            DateTime = dateTime;
            Value = value;
        }

        public DateTime DateTime { get; set; }
        public double Value { get; set; }
    }
}

namespace LiveCharts.Configurations
{
    /// <summary>
    /// How a point maps onto the chart's axes: the date as X, the value as Y.
    /// </summary>
    public static class Mappers
    {
        public static Func<Defaults.DateTimePoint, (double X, double Y)> DateTimePoint { get; } = p => (p.DateTime.Ticks, p.Value);
    }
}
