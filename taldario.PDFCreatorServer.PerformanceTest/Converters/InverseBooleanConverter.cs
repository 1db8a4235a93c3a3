/*
 * Turns a bool into its opposite for WPF bindings; a non-bool value or a non-bool target type
 * throws, and converting back is never supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace taldario.PDFCreatorServer.PerformanceTest.Converters
{
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool) || targetType != typeof(bool))
                throw new NotSupportedException();

            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
