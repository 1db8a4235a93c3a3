/*
 * Holds the default English texts for the add, rename and remove queue dialogs, including
 * validation and confirmation messages.
 */
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.QueueManagementCommands
{
    public class QueueManagementTranslation : ITranslatable
    {
        public string AddNewQueue { get; private set; } = "Add new queue";
        public string QueueNameLabel { get; private set; } = "Queue Name:";
        public string RenameQueue { get; private set; } = "Rename queue";
        public string InvalidQueueName { get; private set; } = "The entered queue name is invalid or does already exist.";
        public string EnterNewQueueName { get; private set; } = "Please enter new queue name:";
        public string RemoveQueue { get; private set; } = "Remove queue";
        /// <summary>
        /// Private, so callers can only get it filled in through FormatRemoveQueueForSure.
        /// </summary>
        private string RemoveQueueForSure { get; set; } = "Do you want to remove the queue '{0}'?";

        /// <summary>
        /// For a queue named "Invoices", this returns "Do you want to remove the queue
        /// 'Invoices'?".
        /// </summary>
        public string FormatRemoveQueueForSure(string queueName)
        {
            return string.Format(RemoveQueueForSure, queueName);
        }
    }
}
