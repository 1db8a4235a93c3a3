/*
 * Immutable pair returned by a settings check: the results per profile, keyed by profile name, and
 * the flag ISettingsChanged reported.
 */
using taldario.PDFCreator.Conversion.Jobs;

namespace taldario.PDFCreator.UI.Presentation.NavigationChecks
{
    public class SettingsCheckResult
    {
        public SettingsCheckResult(ActionResultDict result, bool settingsHaveChanged)
        {
            Result = result;
            SettingsHaveChanged = settingsHaveChanged;
        }

        public ActionResultDict Result { get; }
        public bool SettingsHaveChanged { get; }
    }
}
