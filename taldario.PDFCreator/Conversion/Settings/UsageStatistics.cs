/*
 * Settings section with one switch, Enable, which is false by default.
 */
namespace taldario.PDFCreator.Conversion.Settings
{
    public class UsageStatistics : SettingsBase
    {
        public bool Enable { get; set; }
    }
}
