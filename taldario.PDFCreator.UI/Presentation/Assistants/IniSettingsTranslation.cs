/*
 * Default English texts for the settings-file dialogs. FormatMissingPrinters joins the names with
 * a comma and a space; the names B and C give "These printers of the settings are not installed:
 * B, C. Do you want to add them?".
 */
using System.Collections.Generic;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.Assistants
{
    public class IniSettingsTranslation : ITranslatable
    {
        public string InvalidSettingsTitle { get; private set; } = "Invalid settings";
        public string InvalidSettings { get; private set; } = "The file does not hold valid settings.";
        public string MissingPrintersTitle { get; private set; } = "Missing printers";
        private string MissingPrinters { get; set; } = "These printers of the settings are not installed: {0}. Do you want to add them?";
        public string FormatMissingPrinters(IEnumerable<string> printers) => string.Format(MissingPrinters, string.Join(", ", printers));
    }
}
