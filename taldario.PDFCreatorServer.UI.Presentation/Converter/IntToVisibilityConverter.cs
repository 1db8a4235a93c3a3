/*
 * Maps an int to a Visibility, with configurable results for zero and for any other value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace taldario.PDFCreatorServer.UI.Presentation.Converter
{
    [ValueConversion(typeof(int), typeof(Visibility))]
    public class IntToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// By default a count of zero collapses the element and any other value shows it.
        /// </summary>
        public IntToVisibilityConverter()
        {
            EmptyValue = Visibility.Collapsed;
            FilledValue = Visibility.Visible;
        }

        public Visibility EmptyValue { get; set; }
        public Visibility FilledValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-int value gives null.
            if (!(value is int))
            {
                return null;
            }

            return (int)value == 0 ? EmptyValue : FilledValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns 0 whatever the input is.
            return 0;
        }
    }
}
