/*
 * Printer choices; Printing defaults to NoPrinterSelection, the last member.
 */
namespace taldario.PDFCreator.Conversion.Settings.Enums
{
    public enum SelectPrinter
    {
        DefaultPrinter,
        SelectedPrinter,
        AskUser,
        NoPrinterSelection
    }
}
