/*
 * Holds the English default texts for the queue settings page: the label, the button captions and
 * the hints shown when no queue or printer exists. Through ITranslatable the translation layer can
 * replace them.
 */
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Queues
{
    public class QueueSettingsTranslation : ITranslatable
    {
        public string QueueLabel { get; private set; } = "Queue:";
        public string AddButton { get; private set; } = "Add";
        public string RenameButton { get; private set; } = "Rename";
        public string RemoveButton { get; private set; } = "Remove";
        /// <summary>
        /// Unlike the captions, this hint and NoPrintersHint have a public setter, so code outside
        /// the translation layer can assign them.
        /// </summary>
        public string NoQueuesHint { get; set; } = "You have no print queues yet. Add your first queue now!";
        public string Printer { get; private set; } = "Printer";
        public string AddPrinterHint { get; private set; } = "Add printers";
        public string NoPrintersHint { get; set; } = "You have no printers yet. Please add a printer to your queue.";
    }
}
