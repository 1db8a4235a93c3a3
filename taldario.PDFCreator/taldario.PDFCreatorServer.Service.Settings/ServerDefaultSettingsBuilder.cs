/*
 * Fills new ServerSettings objects for three cases: blank settings, first-run defaults, and a
 * restore that keeps the current queues, printer mappings and thread count.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;

namespace taldario.PDFCreatorServer.Service.Settings
{
    /// <summary>
    /// Settings of a new server: one queue that saves PDFs into the shared documents, the setup
    /// language, the usual title replacements and a time server.
    /// </summary>
    public class ServerDefaultSettingsBuilder : IDefaultSettingsBuilder
    {
        /// <summary>
        /// No queue, language or mapping at all, unlike the defaults below.
        /// </summary>
        public SettingsBase CreateEmptySettings()
        {
            return new ServerSettings();
        }

        public SettingsBase CreateDefaultSettings(string primaryPrinter, string defaultLanguage)
        {
            var settings = new ServerSettings();
            // A null, empty or blank language falls back to "en".
            settings.ApplicationSettings.Language = string.IsNullOrWhiteSpace(defaultLanguage) ? "en" : defaultLanguage;
            // The queue must exist before the printer mapping below, which points to
            // Queues[0].Guid. Each call makes a new GUID, so two calls never share a queue.
            settings.Queues.Add(CreateDefaultQueue());
            // Start entries match the beginning of a title and end entries its end, so "Microsoft
            // Word - Report.docx" loses both parts.
            settings.ApplicationSettings.TitleReplacement = new ObservableCollection<TitleReplacement>
            {
                new TitleReplacement { ReplacementType = ReplacementType.Start, Search = "Microsoft Word - " },
                new TitleReplacement { ReplacementType = ReplacementType.Start, Search = "Microsoft Excel - " },
                new TitleReplacement { ReplacementType = ReplacementType.End, Search = ".docx" },
                new TitleReplacement { ReplacementType = ReplacementType.End, Search = ".doc" },
                new TitleReplacement { ReplacementType = ReplacementType.End, Search = ".xlsx" },
                new TitleReplacement { ReplacementType = ReplacementType.End, Search = ".txt" }
            };
            // Each call adds a time server account with a fresh id.
            settings.ApplicationSettings.Accounts.TimeServerAccounts.Add(new TimeServerAccount { AccountId = Guid.NewGuid().ToString(), Url = "http://timestamp.digicert.com" });
            // A null or empty printer name adds no mapping, leaving the queue unmapped.
            if (!string.IsNullOrEmpty(primaryPrinter))
                settings.ApplicationSettings.PrinterMappings.Add(new PrinterMapping { PrinterName = primaryPrinter, ProfileGuid = settings.Queues[0].Guid });
            return settings;
        }

        /// <summary>
        /// Defaults for the settings the user can restore, with the queues and printers of the
        /// current settings kept.
        /// </summary>
        public SettingsBase CreateDefaultSettings(SettingsBase current)
        {
            // Throws InvalidCastException when the settings passed in are not ServerSettings.
            var currentSettings = (ServerSettings)current;
            // An empty printer name here keeps the defaults from adding a mapping that would clash
            // with the restored ones.
            var settings = (ServerSettings)CreateDefaultSettings("", currentSettings.ApplicationSettings.Language);
            // Queues and mappings come from copies of the current settings, not from its own
            // collections.
            settings.Queues = currentSettings.Copy().Queues;
            settings.ApplicationSettings.PrinterMappings = currentSettings.Copy().ApplicationSettings.PrinterMappings;
            // Only the thread count is carried over; the other server app settings keep the
            // defaults of a new ServerAppSettings.
            settings.ServerAppSettings.NumberOfThreads = currentSettings.ServerAppSettings.NumberOfThreads;
            return settings;
        }

        /// <summary>
        /// The shared documents, or the documents of the account where a system has none.
        /// </summary>
        private static string DocumentsFolder
        {
            get
            {
                // CommonDocuments can come back empty; then the account's MyDocuments is used.
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                return string.IsNullOrEmpty(folder) ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) : folder;
            }
        }

        private static ConversionProfile CreateDefaultQueue()
        {
            // Jobs are saved as PDF under <documents>\PDFCreator Server\Default Queue, named after
            // the title, with an index appended when the file already exists.
            return new ConversionProfile
            {
                Name = "Default Queue",
                Guid = Guid.NewGuid().ToString(),
                TargetDirectory = Path.Combine(DocumentsFolder, "PDFCreator Server", "Default Queue"),
                FileNameTemplate = "<Title>",
                OutputFormat = OutputFormat.Pdf,
                AutoSave = { Enabled = true, ExistingFileBehaviour = AutoSaveExistingFileBehaviour.AppendIndex }
            };
        }
    }
}
