/*
 * Formats a byte count as a string in bytes, KB or MB, using 1024 per unit and rounding to two
 * decimals. It converts one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace taldario.PDFCreatorServer.UI.Presentation.Converter
{
    public class ByteSizeFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var bytesPerUnit = 1024;
            if (value != null)
            {
                // Only a boxed long is accepted. A boxed int also throws.
                if (!(value is long))
                {
                    throw new InvalidOperationException("The value type must be of type long");
                }

                if (targetType != typeof (string))
                    throw new InvalidOperationException("The target must be of type string");

                var val = (long) value;
                // Examples: 500 gives "500 Bytes", 1536 gives "1.5 KB", and 3145728 gives "3 MB".
                if (val >= Math.Pow(bytesPerUnit, 2))
                {
                    return Math.Round(val/Math.Pow(bytesPerUnit, 2), 2) + " MB";
                }

                if (val >= bytesPerUnit)
                {
                    return Math.Round(val/(double) bytesPerUnit, 2) + " KB";
                }

                return val + " Bytes";
            }
            // Null shows as an empty string.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: converting back always throws.
            throw new NotImplementedException();
        }
    }
}
