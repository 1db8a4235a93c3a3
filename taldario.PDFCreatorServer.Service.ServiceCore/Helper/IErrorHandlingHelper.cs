/*
 * Declares the error-report operations: building and saving reports, listing and clearing them,
 * sending one report or all of them on background workers, watching the report folder, and
 * announcing changes through one event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Sentry;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public interface IErrorHandlingHelper
    {
        SentryEvent BuildReport(Exception ex, Dictionary<string, string> additionalEntries);
        bool BuildAndSaveReport(Exception ex);
        bool SaveReport(SentryEvent report, string reportFile);
        List<SentryEvent> GetAllErrors();
        void ClearReports();
        BackgroundWorker SendAllReports();
        event EventHandler OnReportsChanged;
        void ClearReport(SentryEvent selectedItem);

        BackgroundWorker SendReport(SentryEvent selectedItem);

        void StartWatchingLogDirectory();
    }
}
