// Stand-in for LiveCharts, which no registry serves here: the chart values and the date-time
// points that the job history chart is given, and a plain chart control that draws them as lines.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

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

namespace LiveCharts.Wpf
{
    /// <summary>
    /// One line of a chart: its points and its colour.
    /// </summary>
    public class LineSeries : FrameworkElement
    {
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register(nameof(Values), typeof(IEnumerable<Defaults.DateTimePoint>),
            typeof(LineSeries), new PropertyMetadata(null, (series, args) => (VisualTreeHelper.GetParent(series) as UIElement)?.InvalidateVisual()));

        public IEnumerable<Defaults.DateTimePoint> Values
        {
            get => (IEnumerable<Defaults.DateTimePoint>)GetValue(ValuesProperty);
            set => SetValue(ValuesProperty, value);
        }

        public Brush Stroke { get; set; } = Brushes.Black;
    }

    /// <summary>
    /// Draws its line series over time, points mapped by Mappers.DateTimePoint: each point a dot,
    /// joined by lines, the highest value at the top and the first and last times, written by
    /// LabelFormatter, at the bottom.
    /// </summary>
    public class CartesianChart : Panel
    {
        public static readonly DependencyProperty LabelFormatterProperty = DependencyProperty.Register(nameof(LabelFormatter), typeof(Func<double, string>),
            typeof(CartesianChart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public Func<double, string> LabelFormatter
        {
            get => (Func<double, string>)GetValue(LabelFormatterProperty);
            set => SetValue(LabelFormatterProperty, value);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            var series = Children.OfType<LineSeries>().Where(s => s.Values != null)
                .Select(s => (s.Stroke, Points: s.Values.Select(Configurations.Mappers.DateTimePoint).ToList())).ToList();
            var all = series.SelectMany(s => s.Points).ToList();
            if (all.Count == 0)
                return;

            double minX = all.Min(p => p.X), maxX = all.Max(p => p.X), maxY = Math.Max(1, all.Max(p => p.Y));
            var height = Math.Max(0, ActualHeight - 15);
            Point At((double X, double Y) p) => new Point(maxX > minX ? (p.X - minX) / (maxX - minX) * ActualWidth : 0, height - p.Y / maxY * height);
            foreach (var (stroke, points) in series)
            {
                var pen = new Pen(stroke, 1.5);
                for (var i = 0; i < points.Count; i++)
                {
                    drawingContext.DrawEllipse(stroke, null, At(points[i]), 2, 2);
                    if (i > 0)
                        drawingContext.DrawLine(pen, At(points[i - 1]), At(points[i]));
                }
            }

            var format = LabelFormatter ?? (x => x.ToString(CultureInfo.CurrentCulture));
            drawingContext.DrawText(Label(maxY.ToString(CultureInfo.CurrentCulture)), new Point(0, 0));
            drawingContext.DrawText(Label(format(minX)), new Point(0, height));
            var last = Label(format(maxX));
            drawingContext.DrawText(last, new Point(Math.Max(0, ActualWidth - last.Width), height));
        }

        private FormattedText Label(string text)
        {
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 11, Brushes.Gray,
                VisualTreeHelper.GetDpi(this).PixelsPerDip);
        }
    }
}
