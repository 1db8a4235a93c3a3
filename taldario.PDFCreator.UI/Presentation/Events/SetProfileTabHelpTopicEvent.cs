/*
 * Carries the help topic that the profile tab should use.
 */
using Prism.Events;
using taldario.PDFCreator.UI.Presentation.Help;

namespace taldario.PDFCreator.UI.Presentation.Events
{
    public class SetProfileTabHelpTopicEvent : PubSubEvent<HelpTopic>
    {
    }
}
