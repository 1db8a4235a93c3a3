/*
 * Builds an error report for an exception, adding the in-memory log joined into lines and the
 * assembly directory, and can show that report in a Yes/No message box. A client to send the
 * report is built only when the user answers Yes.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace taldario.PDFCreator.ErrorReport
{
    using taldario.PDFCreator.Core.Services.Logging;
    using taldario.PDFCreator.Utilities;

    /// <summary>
    /// Shows an error that the program did not handle, with the last log lines, and sends it as
    /// an error report when the user agrees.
    /// </summary>
    public class ErrorReportHelper
    {
        private readonly InMemoryLogger _inMemoryLogger;
        private readonly IAssemblyHelper _assemblyHelper;
        private readonly ErrorHelper _errorHelper;

        public ErrorReportHelper(InMemoryLogger inMemoryLogger, IAssemblyHelper assemblyHelper, ErrorHelper errorHelper)
        {
            _inMemoryLogger = inMemoryLogger;
            _assemblyHelper = assemblyHelper;
            _errorHelper = errorHelper;
        }

        public Sentry.SentryEvent BuildReport(Exception exception)
        {
            // The keys "log" and "directory" carry the extra data that is passed to
            // ErrorHelper.BuildReport.
            return _errorHelper.BuildReport(exception, new Dictionary<string, string>
            {
                ["log"] = string.Join(Environment.NewLine, _inMemoryLogger.GetLogs()),
                ["directory"] = _assemblyHelper.GetAssemblyDirectory()
            });
        }

        public void ShowErrorReport(Exception exception)
        {
            var report = BuildReport(exception);
            // The message box is modal, so the calling thread waits here for the user's answer.
            var answer = MessageBox.Show(_errorHelper.ComposeErrorText(report) + Environment.NewLine + "Send this error report?",
                _errorHelper.ApplicationName, MessageBoxButton.YesNo, MessageBoxImage.Error);
            if (answer == MessageBoxResult.Yes)
                using (var client = _errorHelper.BuildSentryClient())
                {
                    client.CaptureEvent(report);
                    // Blocks for up to ten seconds so that queued events can be sent before the
                    // using block disposes the client.
                    client.FlushAsync(TimeSpan.FromSeconds(10)).Wait();
                }
        }
    }
}
