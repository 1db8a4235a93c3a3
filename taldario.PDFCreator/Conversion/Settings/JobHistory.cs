namespace taldario.PDFCreator.Conversion.Settings
{
    public class JobHistory : SettingsBase
    {
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Rows on a page of the history screen, and the column its search looks in.
        /// </summary>
        public int Capacity { get; set; } = 25;
        public taldario.PDFCreatorServer.UI.Presentation.Views.History.TableColumns Column { get; set; } = taldario.PDFCreatorServer.UI.Presentation.Views.History.TableColumns.Filename;
    }
}
