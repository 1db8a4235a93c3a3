/*
 * Plain data for one printer port: its name, description and temp folder name.
 */
namespace taldario.PDFCreator.Core.Printing.Port
{
    public class PrinterPort
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string TempFolderName { get; set; }
    }
}
