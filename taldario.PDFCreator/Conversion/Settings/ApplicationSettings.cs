/*
 * Application-wide settings. SettingsBase stores each property under its own name, so the
 * collections become numbered lists and Accounts and JobHistory become subsections.
 */
using System.Collections.ObjectModel;
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreator.Conversion.Settings
{
    public class ApplicationSettings : SettingsBase
    {
        /// <summary>
        /// Each entry pairs a printer name with a profile Guid and is stored as
        /// PrinterMappings\numClasses plus one numbered subsection per entry.
        /// </summary>
        public ObservableCollection<PrinterMapping> PrinterMappings { get; set; } = new ObservableCollection<PrinterMapping>();
        public string Language { get; set; } = "";
        public LoggingLevel LoggingLevel { get; set; } = LoggingLevel.Info;
        public ObservableCollection<TitleReplacement> TitleReplacement { get; set; } = new ObservableCollection<TitleReplacement>();
        public Accounts Accounts { get; set; } = new Accounts();
        public JobHistory JobHistory { get; set; } = new JobHistory();
        public UpdateInterval UpdateInterval { get; set; } = UpdateInterval.Weekly;
        public UsageStatistics UsageStatistics { get; set; } = new UsageStatistics();
    }
}
