/*
 * Checks every profile in the current settings. A blank or whitespace-only target directory or
 * file name template adds an error code to that profile's ActionResult. Each profile gets an entry
 * keyed by its name, even when it has no errors. The dictionary and the change flag are returned
 * together in a SettingsCheckResult.
 */
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreator.UI.Presentation.NavigationChecks
{
    /// <summary>
    /// Every queue needs a target folder and a file name template; the result also tells whether
    /// the settings differ from the saved ones.
    /// </summary>
    public class TabSwitchSettingsCheck : ITabSwitchSettingsCheck
    {
        private readonly ICurrentSettingsProvider _currentSettingsProvider;
        private readonly ISettingsChanged _settingsChanged;

        public TabSwitchSettingsCheck(ICurrentSettingsProvider currentSettingsProvider, ISettingsChanged settingsChanged)
        {
            _currentSettingsProvider = currentSettingsProvider;
            _settingsChanged = settingsChanged;
        }

        public SettingsCheckResult CheckAllSettings()
        {
            var result = new ActionResultDict();
            foreach (var profile in _currentSettingsProvider.Profiles)
            {
                var actionResult = new ActionResult();
                // The two checks are independent, so a profile that lacks both settings gets two
                // codes, 12100 and then 12101.
                if (string.IsNullOrWhiteSpace(profile.TargetDirectory))
                    actionResult.Add((int)ProfileErrorCode.NoTargetDirectory);
                if (string.IsNullOrWhiteSpace(profile.FileNameTemplate))
                    actionResult.Add((int)ProfileErrorCode.NoFileNameTemplate);
                result[profile.Name] = actionResult;
            }
            // HaveChanged is asked once, after all profiles have been checked, and it does not
            // affect the error results.
            return new SettingsCheckResult(result, _settingsChanged.HaveChanged());
        }
    }
}
