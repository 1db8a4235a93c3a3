using System.Collections.ObjectModel;
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreator.Conversion.Settings
{
    /// <summary>
    /// One queue of the server: where and how its jobs are converted.
    /// </summary>
    public class ConversionProfile : SettingsBase
    {
        public string Name { get; set; } = "";
        public string Guid { get; set; } = "";
        public string TargetDirectory { get; set; } = "";
        /// <summary>
        /// Output file name without extension; tokens such as &lt;Title&gt; are replaced per job.
        /// </summary>
        public string FileNameTemplate { get; set; } = "<Title>";
        public OutputFormat OutputFormat { get; set; } = OutputFormat.Pdf;
        public AutoSave AutoSave { get; set; } = new AutoSave();
        public OpenViewer OpenViewer { get; set; } = new OpenViewer();
        public EmailClientSettings EmailClientSettings { get; set; } = new EmailClientSettings();
        public Printing Printing { get; set; } = new Printing();
        public ForwardToFurtherProfile ForwardToFurtherProfile { get; set; } = new ForwardToFurtherProfile();

        /// <summary>
        /// Names of the queue's actions in the order they run.
        /// </summary>
        public ObservableCollection<string> ActionOrder { get; set; } = new ObservableCollection<string>();

        public ConversionProfile Copy() => CopyAs<ConversionProfile>();
    }

    public class AutoSave : SettingsBase
    {
        public bool Enabled { get; set; }
        public AutoSaveExistingFileBehaviour ExistingFileBehaviour { get; set; } = AutoSaveExistingFileBehaviour.AppendIndex;
    }

    public class OpenViewer : SettingsBase
    {
        public bool Enabled { get; set; }
        public bool OpenWithPdfArchitect { get; set; }
    }

    public class EmailClientSettings : SettingsBase
    {
        public bool Enabled { get; set; }
    }

    public class Printing : SettingsBase
    {
        public bool Enabled { get; set; }
        public SelectPrinter SelectPrinter { get; set; } = SelectPrinter.NoPrinterSelection;
        public string PrinterName { get; set; } = "";
    }

    /// <summary>
    /// Hands the result of a queue on to a further queue as a new job.
    /// </summary>
    public class ForwardToFurtherProfile : SettingsBase
    {
        public bool Enabled { get; set; }
        public string ProfileGuid { get; set; } = "";
    }

    public class PrinterMapping : SettingsBase
    {
        public PrinterMapping()
        {
        }

        public PrinterMapping(string printerName, string profileGuid)
        {
            PrinterName = printerName;
            ProfileGuid = profileGuid;
        }

        public string PrinterName { get; set; } = "";
        public string ProfileGuid { get; set; } = "";
    }

    public class TitleReplacement : SettingsBase
    {
        public ReplacementType ReplacementType { get; set; } = ReplacementType.Replace;
        public string Search { get; set; } = "";
        public string Replace { get; set; } = "";
    }

    public class TimeServerAccount : SettingsBase
    {
        public string AccountId { get; set; } = "";
        public string Url { get; set; } = "";
    }

    public class Accounts : SettingsBase
    {
        public ObservableCollection<TimeServerAccount> TimeServerAccounts { get; set; } = new ObservableCollection<TimeServerAccount>();
    }

    public class JobHistory : SettingsBase
    {
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Rows on a page of the history screen, and the column its search looks in.
        /// </summary>
        public int Capacity { get; set; } = 25;
        public taldario.PDFCreatorServer.UI.Presentation.Views.History.TableColumns Column { get; set; } = taldario.PDFCreatorServer.UI.Presentation.Views.History.TableColumns.Filename;
    }

    public class UsageStatistics : SettingsBase
    {
        public bool Enable { get; set; }
    }

    public class ApplicationSettings : SettingsBase
    {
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
