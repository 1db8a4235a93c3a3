/*
 * Turns an exception into a Sentry event, writes such events to disk as JSON, reads them back and
 * renders them as plain text. BuildReport walks the exception and each inner exception into one
 * Sentry exception entry apiece, with frames taken from the .NET stack trace. SaveReport and
 * LoadReport round-trip an event through Utf8JsonWriter and JsonDocument, and ComposeErrorText
 * flattens an event for display. Release and environment come from the constructor and are set the
 * same way on each event and on the client from BuildSentryClient.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using Sentry;

namespace taldario.PDFCreator.ErrorReport
{
    /// <summary>
    /// Builds error reports for Sentry, keeps them as .err files (the report as JSON) and builds
    /// the client that sends them to the configured address.
    /// </summary>
    public class ErrorHelper
    {
        /// <summary>
        /// Used only by BuildSentryClient.
        /// </summary>
        private readonly string _dsn;

        public ErrorHelper(string applicationName, string environment, Version version, string dsn)
        {
            ApplicationName = applicationName;
            Environment = environment;
            Version = version;
            _dsn = dsn;
        }

        public string ApplicationName { get; }
        public string Environment { get; }
        public Version Version { get; }

        /// <summary>
        /// The report groups by its fingerprint: the exception type and the place it was thrown.
        /// </summary>
        public SentryEvent BuildReport(Exception ex, Dictionary<string, string> additionalEntries = null)
        {
            var report = new SentryEvent(ex)
            {
                Release = ApplicationName + "@" + Version,
                Environment = Environment,
                Level = SentryLevel.Error,
                Message = new SentryMessage { Formatted = ex.Message },
                Fingerprint = new[] { ex.GetType().FullName + "|" + (ex.StackTrace ?? ex.Message) },
                SentryExceptions = ExceptionChain(ex).Select(e => new Sentry.Protocol.SentryException
                {
                    Type = e.GetType().FullName,
                    Value = e.Message,
                    Module = e.GetType().Assembly.GetName().Name,
                    Stacktrace = new SentryStackTrace
                    {
                        Frames = (new StackTrace(e, true).GetFrames() ?? new StackFrame[0]).Select(f => new SentryStackFrame
                        {
                            Module = f.GetMethod()?.DeclaringType?.FullName,
                            Function = f.GetMethod()?.Name,
                            LineNumber = f.GetFileLineNumber()
                        }).ToList()
                    }
                }).ToList()
            };
            // Each entry becomes a Sentry extra; null means no extras are added.
            if (additionalEntries != null)
                foreach (var entry in additionalEntries)
                    report.SetExtra(entry.Key, entry.Value);
            return report;
        }

        /// <summary>
        /// Yields the given exception first, then each InnerException in turn, stopping at the
        /// first null.
        /// </summary>
        private static IEnumerable<Exception> ExceptionChain(Exception ex)
        {
            for (var e = ex; e != null; e = e.InnerException)
                yield return e;
        }

        public void SaveReport(SentryEvent report, string reportFile)
        {
            // File.Create replaces any existing report. The writer is disposed before the stream,
            // which flushes the buffered JSON into it.
            using (var stream = File.Create(reportFile))
            using (var writer = new Utf8JsonWriter(stream))
                report.WriteTo(writer, null);
        }

        public SentryEvent LoadReport(string reportFile)
        {
            // The whole report is read into memory. The parsed document is disposed once FromJson
            // has built the event.
            using (var document = JsonDocument.Parse(File.ReadAllBytes(reportFile)))
                return SentryEvent.FromJson(document.RootElement);
        }

        public SentryClient BuildSentryClient()
        {
            // Session tracking is switched off, so the client only sends what it is given. Release
            // and environment use the same format as BuildReport.
            return new SentryClient(new SentryOptions { Dsn = _dsn, Release = ApplicationName + "@" + Version, Environment = Environment, AutoSessionTracking = false });
        }

        public string ComposeErrorText(SentryEvent report)
        {
            var sb = new StringBuilder();
            // Timestamp first, in 24-hour form, then the message, each exception with its frames,
            // then the extras.
            sb.AppendLine(report.Timestamp.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.AppendLine(report.Message?.Formatted);
            foreach (var exception in report.SentryExceptions ?? Enumerable.Empty<Sentry.Protocol.SentryException>())
            {
                sb.AppendLine(exception.Type + ": " + exception.Value);
                // Frames print as "   at Module.Function" without line numbers; a null stack trace
                // prints no frames.
                foreach (var frame in exception.Stacktrace?.Frames ?? new List<SentryStackFrame>())
                    sb.AppendLine("   at " + frame.Module + "." + frame.Function);
            }
            foreach (var extra in report.Extra)
                sb.AppendLine(extra.Key + ": " + extra.Value);
            return sb.ToString();
        }
    }
}
