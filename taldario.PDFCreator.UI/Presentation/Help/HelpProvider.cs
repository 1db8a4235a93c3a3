/*
 * An attached help topic that WPF inherits down the element tree, with General as the default.
 * Setting it on a tab gives every child that topic unless a child sets its own.
 */
using System.Windows;

namespace taldario.PDFCreator.UI.Presentation.Help
{
    public static class HelpProvider
    {
        public static readonly DependencyProperty HelpTopicProperty =
            DependencyProperty.RegisterAttached("HelpTopic", typeof(HelpTopic), typeof(HelpProvider), new FrameworkPropertyMetadata(HelpTopic.General, FrameworkPropertyMetadataOptions.Inherits));

        public static HelpTopic GetHelpTopic(DependencyObject element) => (HelpTopic)element.GetValue(HelpTopicProperty);
        public static void SetHelpTopic(DependencyObject element, HelpTopic value) => element.SetValue(HelpTopicProperty, value);
    }
}
