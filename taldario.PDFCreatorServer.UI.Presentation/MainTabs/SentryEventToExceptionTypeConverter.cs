/*
 * Turns a Sentry event into the type name of its first exception so a WPF binding can display it,
 * and works in that one direction only.
 */
using Sentry;
using Sentry.Protocol;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace taldario.PDFCreatorServer.UI.Presentation.MainTabs
{
    public class SentryEventToExceptionTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A SentryEvent without exceptions gives null; any other value gives the fixed text
            // "Exception".
            if (value is SentryEvent sentryEvent)
            {
                // Only the first exception's type is shown, and any later exceptions in the list
                // are ignored.
                return sentryEvent.SentryExceptions?.FirstOrDefault()?.Type;
            }

            return "Exception";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings must stay one-way, because a two-way binding would call this method and
            // throw.
            throw new NotImplementedException();
        }
    }
}
