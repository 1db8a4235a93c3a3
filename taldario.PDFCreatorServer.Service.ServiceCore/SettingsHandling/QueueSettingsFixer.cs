/*
 * Prepares queues (conversion profiles) for unattended server use, changing each profile in place.
 * A queue with a blank GUID gets a new one, the e-mail client and viewer actions are switched off,
 * an ask-the-user printer choice is cleared, and AutoSave is turned on. The collection overload
 * applies the single-queue fix to every element in turn.
 */
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.Enums;
using System;
using System.Collections.Generic;

namespace taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling
{
    public static class QueueSettingsFixer
    {
        public static void FixQueueSettings(ConversionProfile queue)
        {
            AddGuid(queue);
            RemoveInvalidActions(queue);
            EnableAutoSave(queue);
        }

        public static void FixQueueSettings(IEnumerable<ConversionProfile> queues)
        {
            foreach (var queue in queues)
                FixQueueSettings(queue);
        }

        private static void AddGuid(ConversionProfile queue)
        {
            if (string.IsNullOrWhiteSpace(queue.Guid))
                queue.Guid = Guid.NewGuid().ToString();
        }

        private static void RemoveInvalidActions(ConversionProfile queue)
        {
            queue.EmailClientSettings.Enabled = false;
            queue.OpenViewer.Enabled = false;
            queue.OpenViewer.OpenWithPdfArchitect = false;

            // Only AskUser is replaced, with NoPrinterSelection; every other printer choice stays
            // as it is.
            if (queue.Printing.SelectPrinter == SelectPrinter.AskUser)
                queue.Printing.SelectPrinter = SelectPrinter.NoPrinterSelection;
        }

        /// <summary>
        /// Enables AutoSave for the queue.
        /// </summary>
        private static void EnableAutoSave(ConversionProfile queue)
        {
            queue.AutoSave.Enabled = true;
        }
    }
}
