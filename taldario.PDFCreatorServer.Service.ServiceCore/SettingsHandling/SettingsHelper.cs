/*
 * Looks up queues and printer mappings in a single ServerSettings instance. Lookup by GUID falls
 * back to the shared DummyQueue placeholder instead of returning null, while lookup by name
 * returns null when nothing matches. Deleting a queue clears the GUID on its printer mappings and
 * then invokes the optional PrinterMappingsChangedAction callback.
 */
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreatorServer.Service.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling
{
    public class SettingsHelper
    {
        public static ConversionProfile DummyQueue { get; set; } = new ConversionProfile()
        {
            Guid = "",
            Name = "please select a queue"
        };

        private readonly ServerSettings _settings;

        public SettingsHelper(ServerSettings settings)
        {
            _settings = settings;
        }

        public Action PrinterMappingsChangedAction { get; set; }

        public ConversionProfile GetQueueById(string guid)
        {
            // SingleOrDefault throws if two queues share the same GUID, rather than picking one of
            // them.
            return _settings.Queues.SingleOrDefault(x => x.Guid == guid) ?? DummyQueue;
        }

        public ConversionProfile GetQueueByName(string queueName)
        {
            // As with GUIDs, a duplicate queue name makes SingleOrDefault throw.
            return _settings.Queues.SingleOrDefault(x => x.Name == queueName);
        }

        public List<PrinterMapping> GetMappingsForQueue(ConversionProfile queue)
        {
            return _settings.ApplicationSettings.PrinterMappings.Where(printerMapping => printerMapping.ProfileGuid == queue.Guid).ToList();
        }

        public void UpdatePrinterMappingsAfterDeletingQueue(ConversionProfile queue)
        {
            var mappingsForQueue = GetMappingsForQueue(queue);

            foreach (var printerMapping in mappingsForQueue)
            {
                // The mapping objects are changed in place, so the ApplicationSettings list they
                // belong to sees the cleared GUIDs.
                printerMapping.ProfileGuid = "";
            }

            PrinterMappingsChangedAction?.Invoke();
        }
    }
}
