/*
 * Holds two LiveCharts series of time-stamped points, one for successful jobs and one for failed
 * jobs, which the graph helper fills.
 */
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Defaults;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreatorServer.Service.ServiceCore.JobHistory;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    public class HistoryChartValues
    {
        /// <summary>
        /// Both series start empty rather than null.
        /// </summary>
        public HistoryChartValues()
        {
            Successful = new ChartValues<DateTimePoint>();
            Failed = new ChartValues<DateTimePoint>();
        }

        public ChartValues<DateTimePoint> Successful { get; set; }
        public ChartValues<DateTimePoint> Failed { get; set; }
    }
}
