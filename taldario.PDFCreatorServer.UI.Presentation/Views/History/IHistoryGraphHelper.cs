/*
 * Computes the chart values for the history graph between two dates, using the requested number of
 * points.
 */
using System;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    public interface IHistoryGraphHelper
    {
        HistoryChartValues GetChartValues(DateTime fromDate, DateTime toDate, int numberOfPoints);
    }
}
