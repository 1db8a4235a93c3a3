/*
 * Declares GpoSettingsDefaults as an IGpoSettings; its class body adds no members.
 */
namespace taldario.PDFCreator.Conversion.Settings.GroupPolicies
{
    public class GpoSettingsDefaults : IGpoSettings
    {
    }
}
