/*
 * Settings record for an account: an id and a URL, both empty by default.
 */
namespace taldario.PDFCreator.Conversion.Settings
{
    public class TimeServerAccount : SettingsBase
    {
        public string AccountId { get; set; } = "";
        public string Url { get; set; } = "";
    }
}
