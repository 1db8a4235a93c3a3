namespace taldario.PDFCreator.UI.Presentation.NavigationChecks
{
    /// <summary>
    /// Checks the settings before the user leaves a tab.
    /// </summary>
    public interface ITabSwitchSettingsCheck
    {
        SettingsCheckResult CheckAllSettings();
    }
}
