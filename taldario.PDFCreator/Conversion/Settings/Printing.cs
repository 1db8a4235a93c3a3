/*
 * Printing settings: disabled by default, with SelectPrinter starting at NoPrinterSelection and
 * PrinterName empty.
 */
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreator.Conversion.Settings
{
    public class Printing : SettingsBase
    {
        public bool Enabled { get; set; }
        public SelectPrinter SelectPrinter { get; set; } = SelectPrinter.NoPrinterSelection;
        public string PrinterName { get; set; } = "";
    }
}
