/*
 * Settings section with a single Enabled switch, which is off by default.
 */
namespace taldario.PDFCreator.Conversion.Settings
{
    public class EmailClientSettings : SettingsBase
    {
        public bool Enabled { get; set; }
    }
}
