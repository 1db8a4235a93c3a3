/*
 * Opens the user guide at a topic.
 */
namespace taldario.PDFCreator.UI.Presentation.Help
{
    public interface IUserGuideHelper
    {
        void ShowHelp(HelpTopic topic);
    }
}
