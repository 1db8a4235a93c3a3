/*
 * Implements the error-report helper without behaviour: no method touches a file or the network.
 * Builders return a new empty event, and save attempts return false. Listing returns an empty list
 * and clearing does nothing. The send methods return new workers that are never started, so their
 * handlers never run. OnReportsChanged is declared but never raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Sentry;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper.ErrorReports
{
    public class DesignTimeErrorHandlingHelper : IErrorHandlingHelper
    {
        public SentryEvent BuildReport(Exception ex, Dictionary<string, string> additionalEntries)
        {
            return new SentryEvent();
        }

        public bool BuildAndSaveReport(Exception ex)
        {
            return false;
        }

        public bool SaveReport(SentryEvent report, string reportFile)
        {
            return false;
        }

        public List<SentryEvent> GetAllErrors()
        {
            return new List<SentryEvent>();
        }

        public void ClearReports()
        {
        }

        public BackgroundWorker SendAllReports()
        {
            return new BackgroundWorker();
        }

        public event EventHandler OnReportsChanged;
        public void ClearReport(SentryEvent selectedItem)
        {
            
        }

        public BackgroundWorker SendReport(SentryEvent selectedItem)
        {
            return new BackgroundWorker();
        }

        public void StartWatchingLogDirectory()
        {
        }
    }
}
