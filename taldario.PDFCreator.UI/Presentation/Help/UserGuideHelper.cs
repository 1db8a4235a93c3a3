/*
 * Opens help through the user guide launcher. UpdateLanguage hands the launcher the file under the
 * assembly directory, for example "<dir>\UserGuide\PDFCreator_english.chm". ShowHelp only forwards
 * the topic to the launcher.
 */
using System.IO;

namespace taldario.PDFCreator.UI.Presentation.Help
{
    /// <summary>
    /// The user guide of the program's language: UserGuide\PDFCreator_english.chm beside it.
    /// </summary>
    public class UserGuideHelper : IUserGuideHelper
    {
        private readonly Utilities.UserGuide.IUserGuideLauncher _userGuideLauncher;
        private readonly Utilities.IAssemblyHelper _assemblyHelper;

        public UserGuideHelper(Utilities.UserGuide.IUserGuideLauncher userGuideLauncher, Utilities.IAssemblyHelper assemblyHelper)
        {
            _userGuideLauncher = userGuideLauncher;
            _assemblyHelper = assemblyHelper;
        }

        public void UpdateLanguage()
        {
            _userGuideLauncher.SetUserGuide(Path.Combine(_assemblyHelper.GetAssemblyDirectory(), "UserGuide", "PDFCreator_english.chm"));
        }

        public void ShowHelp(HelpTopic topic) => _userGuideLauncher.ShowHelp(topic);
    }
}
