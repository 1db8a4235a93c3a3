/*
 * WPF value converter that dims thread entries. A ThreadOverviewInfo whose status is Waiting or
 * NotStarted gives opacity 0.5. Any other status, null, or a value of another type gives 1.0. It
 * works in one direction only: ConvertBack throws.
 */
using taldario.PDFCreatorServer.UI.Presentation.Views.RunningThreads;
using System;
using System.Globalization;
using System.Windows.Data;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    public class ThreadItemOpacityConverter : IValueConverter
    {
        private const double FullOpacity = 1.0;
        private const double ReducedOpacity = 0.5;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ThreadOverviewInfo info)
            {
                switch (info.Status)
                {
                    case ThreadStatus.Waiting:
                    case ThreadStatus.NotStarted:
                        return ReducedOpacity;
                }
            }

            return FullOpacity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
