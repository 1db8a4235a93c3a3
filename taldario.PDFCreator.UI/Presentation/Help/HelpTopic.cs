/*
 * The help pages that an element can point to; General is the default.
 */
namespace taldario.PDFCreator.UI.Presentation.Help
{
    public enum HelpTopic
    {
        General,
        ApplicationSettingsGeneralTab,
        ApplicationSettingsTitleReplacementTab,
        ApplicationSettingsLicenseTab,
        PerformanceTest
    }
}
