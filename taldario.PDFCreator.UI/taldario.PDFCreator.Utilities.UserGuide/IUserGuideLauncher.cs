/*
 * Contract to set the path of a user guide and show help for a HelpTopic.
 */
using taldario.PDFCreator.UI.Presentation.Help;

namespace taldario.PDFCreator.Utilities.UserGuide
{
    public interface IUserGuideLauncher
    {
        void SetUserGuide(string userGuidePath);
        void ShowHelp(HelpTopic topic);
    }
}
