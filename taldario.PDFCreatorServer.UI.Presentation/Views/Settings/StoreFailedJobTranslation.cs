/*
 * English default texts for the failed-job storage settings: the header and the option
 * description, replaceable through ITranslatable.
 */
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    public class StoreFailedJobTranslation : ITranslatable
    {
        public string HeaderText { get; private set; } = "Store failed print jobs";
        public string StoreFailedJobsDescription { get; set; } = "Store files of failed print jobs in selected directory";
    }
}
