/*
 * Error codes that TabSwitchSettingsCheck adds to a profile's result when a setting is blank.
 */
namespace taldario.PDFCreator.UI.Presentation.NavigationChecks
{
    public enum ProfileErrorCode
    {
        NoTargetDirectory = 12100,
        NoFileNameTemplate = 12101
    }
}
