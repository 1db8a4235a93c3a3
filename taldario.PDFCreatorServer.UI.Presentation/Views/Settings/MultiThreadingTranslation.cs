/*
 * English default texts for the multi-threading settings block: the header, the thread-count label
 * and the recommended-count label, replaceable through ITranslatable.
 */
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    public class MultiThreadingTranslation : ITranslatable
    {
        public string HeaderText { get; private set; } = "Multi Threading";
        public string NumberOfThreads { get; private set; } = "Number of Threads:";
        public string RecommendedNumberOfThreadsLabel { get; set; } = "Recommended Number of Threads:";
    }
}
