/*
 * Keeps Sentry error reports as files in the server's error-log folder: it builds, saves, lists,
 * deletes and sends them, and raises OnReportsChanged whenever the set may have changed.
 * StartWatchingLogDirectory must run first. It creates the send-all worker, loads the folder into
 * the report list and path map, and then lets a file watcher add .err files as they are written.
 * When saving and when the watcher adds a report, duplicates are judged by the first fingerprint
 * entry. Sends run on background workers, and the shared IsSending flag keeps a new send from
 * starting while one is flagged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Linq;
using taldario.LicenseValidator.Interface;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using taldario.PDFCreator.ErrorReport;
using taldario.LicenseValidator.Interface.Data;
using Sentry;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper.ErrorReports
{
    public class ErrorHandlingHelper : IErrorHandlingHelper
    {
        /// <summary>
        /// Number of attempts LoadReport makes on a locked file. After each failure it pauses 500
        /// ms, so the default of 5 waits up to 2.5 seconds before giving up.
        /// </summary>
        public static int MAX_LOAD_RETRIES = 5;

        /// <summary>
        /// Paths the watcher has already reported once. Entries are never removed, so each path is
        /// ignored only on its first notification.
        /// </summary>
        private readonly List<string> _loaded = new List<string>();
        private readonly IServerFolderProvider _serverFolderProvider;
        private readonly ILicenseChecker _liceneChecker;
        private readonly SentryClient _sentryClient;
        /// <summary>
        /// Null until the first GetAllErrors or LoadAllErrors call. LoadAllErrors swaps in a new
        /// list, so lists handed out earlier stop tracking later changes.
        /// </summary>
        private List<SentryEvent> _reports;
        /// <summary>
        /// Maps each loaded report to its file, so ClearReport can delete the right file. It is
        /// rebuilt together with the report list.
        /// </summary>
        public Dictionary<SentryEvent, string> ReportFilePaths;
        /// <summary>
        /// Shared by SendReport and SendAllReportsWork; each send clears it in a finally block,
        /// even when sending throws.
        /// </summary>
        public bool IsSending;
        private BackgroundWorker _sendAllReportsWorker;
        private readonly ErrorHelper _errorHelper;

        public event EventHandler OnReportsChanged;

        /// <summary>
        /// A null sentry factory leaves both the error helper and the Sentry client null, and every
        /// method that builds, loads, saves or sends reports goes through them.
        /// </summary>
        public ErrorHandlingHelper(IServerFolderProvider serverFolderProvider, ILicenseChecker licenseChecker,
            IServerSentryClientFactory sentryFactory)
        {
            _serverFolderProvider = serverFolderProvider;
            _liceneChecker = licenseChecker;
            _errorHelper = sentryFactory?.Build();
            _sentryClient = _errorHelper?.BuildSentryClient();
        }

        public void StartWatchingLogDirectory()
        {
            string logPath = _serverFolderProvider.ErrorLogFolder;

            // FileSystemWatcher rejects a folder that does not exist, so the folder is created
            // before the watcher.
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }

            var watcher = new FileSystemWatcher(_serverFolderProvider.ErrorLogFolder)
            {
                NotifyFilter = NotifyFilters.LastWrite,
                Filter = "*.err"
            };

            // This is the only place the send-all worker is created, so SendAllReports depends on
            // this method having run. ReportProgress throws unless WorkerReportsProgress is
            // enabled.
            _sendAllReportsWorker = new BackgroundWorker();
            _sendAllReportsWorker.WorkerReportsProgress = true;
            _sendAllReportsWorker.DoWork += (sender, args) => SendAllReportsWork();
            // The stored reports are loaded before the watcher reports a change, which is
            // compared with them.
            GetAllErrors();
            watcher.Changed += OnChanged;

            watcher.EnableRaisingEvents = true;
        }

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            // The file is read from a path's second notification onwards. For a new file written
            // in two LastWrite events, the first adds the path here and the second loads the
            // report.
            if (!_loaded.Contains(e.FullPath))
            {
                _loaded.Add(e.FullPath);
                return;
            }

            var newReport = LoadReport(e.FullPath);
            // A file that stayed locked for every attempt is loaded on a later change.
            if (newReport == null)
                return;
            // Reports whose first fingerprint entry matches a loaded report are dropped.
            if (_reports.All(r => r.Fingerprint.FirstOrDefault() != newReport.Fingerprint.FirstOrDefault()))
            {
                _reports.Add(newReport);
                ReportFilePaths[newReport] = e.FullPath;
            }

            // Raised even when the report was a duplicate and nothing was added.
            OnReportsChanged?.Invoke(this, new EventArgs());
        }

        private SentryEvent LoadReport(string path)
        {
            SentryEvent loaded = null;
            // Only IOException is retried, with a pause after every failed attempt; any other
            // exception ends the loop and propagates. Returns null when every attempt fails.
            for (var i = 0; i < MAX_LOAD_RETRIES; i++)
            {
                try
                {
                    loaded = _errorHelper.LoadReport(path);
                }
                catch (IOException)
                {
                    Thread.Sleep(500);
                    continue;
                }

                break;
            }

            return loaded;
        }

        public void ClearReport(SentryEvent selectedItem)
        {
            // The lookup sits outside the try, so a report missing from the map throws
            // KeyNotFoundException without being printed.
            var path = ReportFilePaths[selectedItem];
            try
            {
                var info = new FileInfo(path);
                // The file is deleted before the in-memory entries are removed, so a failed delete
                // leaves the list and map unchanged and the exception is rethrown after printing.
                info.Delete();
                _reports.Remove(selectedItem);
                ReportFilePaths.Remove(selectedItem);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
            OnReportsChanged?.Invoke(this, EventArgs.Empty);
        }

        public SentryEvent BuildReport(Exception ex, Dictionary<string, string> additionalEntries)
        {
            return _errorHelper.BuildReport(ex, additionalEntries: additionalEntries);
        }

        public void LoadAllErrors()
        {
            _reports = new List<SentryEvent>();
            ReportFilePaths = new Dictionary<SentryEvent, string>();
            var directory = new DirectoryInfo(_serverFolderProvider.ErrorLogFolder);
            if (directory.Exists)
            {
                // Every file in the folder is read, not only .err files.
                foreach (var file in directory.GetFiles())
                {
                    if (file.Exists)
                    {
                        try
                        {
                            var report = _errorHelper.LoadReport(file.FullName);
                            _reports.Add(report);
                            ReportFilePaths[report] = file.FullName;
                        }
                        catch (IOException)
                        {
                            // Still being written: kept, and loaded on a later reload.
                        }
                        catch
                        {
                            // Any failure other than IOException deletes the file from disk
                            // instead of trying again later.
                            file.Delete();

                        }
                    }
                }
            }
            // Raised even when the folder is missing and the list stays empty.
            OnReportsChanged?.Invoke(this, new EventArgs());
        }

        public List<SentryEvent> GetAllErrors()
        {
            // Reads the disk only on the first call; later calls return the same live list without
            // rereading the folder.
            if (_reports == null)
            {
                LoadAllErrors();
                return _reports;
            }
            return _reports;
        }

        public BackgroundWorker SendAllReports()
        {
            // Starts the worker only when no send is flagged or running, but returns it either way
            // so callers can attach to its events.
            if (!IsSending && !_sendAllReportsWorker.IsBusy)
                _sendAllReportsWorker.RunWorkerAsync();

            return _sendAllReportsWorker;
        }

        private void SendAllReportsWork()
        {
            var count = 0;
            IsSending = true;
            try
            {
                // A copy, because the watcher adds reports on its own thread.
                var reports = GetAllErrors().ToList();
                foreach (var report in reports)
                {
                    // Sent reports stay in the list and in the folder; nothing here removes them.
                    _sentryClient.CaptureEvent(report);
                    count++;
                    // Integer percentage of reports sent so far: with 3 reports it reports 33, 66
                    // and then 100. An empty list never reaches the division.
                    _sendAllReportsWorker.ReportProgress(count * 100 / reports.Count);
                }
            }
            finally
            {
                IsSending = false;
            }
        }

        public BackgroundWorker SendReport(SentryEvent selectedItem)
        {
            // While any send is flagged, no new worker starts and the send-all worker is returned
            // instead, even when the running send covers a single report.
            if (IsSending)
            {
                return _sendAllReportsWorker;
            }
            // Set before the worker starts, so a call made right after this one already sees a
            // send in progress.
            IsSending = true;
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += (sender, args) =>
            {
                try
                {
                    _sentryClient.CaptureEvent(selectedItem);
                }
                finally
                {
                    IsSending = false;
                }
            };
            backgroundWorker.RunWorkerAsync();
            return backgroundWorker;
        }

        public void ClearReports()
        {
            var directoryInfo = new DirectoryInfo(_serverFolderProvider.ErrorLogFolder);
            // Deletes every file in the folder, not only .err files. The folder must exist, and
            // reports must already be loaded, because the list and map are cleared next.
            foreach (var file in directoryInfo.GetFiles())
            {
                file.Delete();
            }
            _reports.Clear();
            ReportFilePaths.Clear();
            OnReportsChanged?.Invoke(this, new EventArgs());
        }

        public bool BuildAndSaveReport(Exception ex)
        {
            var report = BuildReport(ex, BuildAdditionalEntries());

            // Two-digit year, month, day, hour, minute and second joined by hyphens; the GUID
            // after the underscore keeps names unique within one second.
            var timestamp = DateTime.Now.ToString("yy-MM-dd-HH-mm-ss");
            var guid = Guid.NewGuid().ToString();
            var reportFileName = $"{timestamp}_{guid}.err";
            var reportsFolder = _serverFolderProvider.ErrorLogFolder;

            if (!Directory.Exists(reportsFolder))
            {
                Directory.CreateDirectory(reportsFolder);
            }
            // Reloads the folder and skips saving when a stored report has the same first
            // fingerprint entry; one job at a time, as the reload replaces the list.
            lock (this)
            {
                // A report with an empty fingerprint skips both the reload and the duplicate
                // check, so it is always written. The reload also raises OnReportsChanged.
                if (report.Fingerprint.Count > 0)
                {
                    LoadAllErrors();
                    foreach (var sentryEvent in _reports)
                    {
                        if (sentryEvent.Fingerprint.FirstOrDefault() == report.Fingerprint.FirstOrDefault())
                            return false;
                    }
                }
                return SaveReport(report, Path.Combine(reportsFolder, reportFileName));
            }
        }

        private Dictionary<string, string> BuildAdditionalEntries()
        {
            var additionalEntries = new Dictionary<string, string>();
            // Entries are added only when a saved activation exists; without one, the dictionary
            // stays empty.
            _liceneChecker.GetSavedActivation().MatchSome(a =>
            {
                additionalEntries["user.license-key"] = a.Key;
                additionalEntries["user.machine-id"] = a.MachineId;
            });

            return additionalEntries;
        }

        public bool SaveReport(SentryEvent report, string reportFile)
        {
            try
            {
                // The saved report is not added to the list here; it appears once the watcher
                // picks up the file or the folder is reloaded.
                _errorHelper.SaveReport(report, reportFile);
                OnReportsChanged?.Invoke(this, new EventArgs());
                return true;
            }
            catch (Exception)
            {
                // Any failure is swallowed and shows only as a false result.
                return false;
            }
        }
    }
}
