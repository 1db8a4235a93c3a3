/*
 * Bundles the profiles, printer mappings and accounts so that a check of the current settings
 * receives them as one argument.
 */
using System.Collections.ObjectModel;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.Conversion.ActionsInterface
{
    /// <summary>
    /// The settings a check of the current profiles looks at.
    /// </summary>
    public class CurrentCheckSettings
    {
        /// <summary>
        /// Keeps references to the passed collections rather than copies, so later changes to them
        /// show through these properties.
        /// </summary>
        public CurrentCheckSettings(ObservableCollection<ConversionProfile> profiles, ObservableCollection<PrinterMapping> printerMappings, Accounts accounts)
        {
            Profiles = profiles;
            PrinterMappings = printerMappings;
            Accounts = accounts;
        }

        public ObservableCollection<ConversionProfile> Profiles { get; }
        public ObservableCollection<PrinterMapping> PrinterMappings { get; }
        public Accounts Accounts { get; }
    }
}
