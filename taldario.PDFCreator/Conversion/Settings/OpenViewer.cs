/*
 * Viewer settings: two switches, both off by default.
 */
namespace taldario.PDFCreator.Conversion.Settings
{
    public class OpenViewer : SettingsBase
    {
        public bool Enabled { get; set; }
        public bool OpenWithPdfArchitect { get; set; }
    }
}
