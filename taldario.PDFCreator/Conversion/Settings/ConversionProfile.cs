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
}
