/*
 * Links a printer name to the Guid of a profile. SettingsBase creates list entries through the
 * parameterless constructor when it reads a list.
 */
namespace taldario.PDFCreator.Conversion.Settings
{
    public class PrinterMapping : SettingsBase
    {
        public PrinterMapping()
        {
        }

        public PrinterMapping(string printerName, string profileGuid)
        {
            PrinterName = printerName;
            ProfileGuid = profileGuid;
        }

        public string PrinterName { get; set; } = "";
        public string ProfileGuid { get; set; } = "";
    }
}
