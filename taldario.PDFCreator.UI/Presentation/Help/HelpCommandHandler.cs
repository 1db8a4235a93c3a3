using System.Windows;
using System.Windows.Input;

namespace taldario.PDFCreator.UI.Presentation.Help
{
    /// <summary>
    /// F1 in any window opens the help of the topic set on the focused element or its parents
    /// (HelpProvider's topic is inherited down the element tree).
    /// </summary>
    public class HelpCommandHandler
    {
        private static bool _registered;
        private readonly IUserGuideHelper _userGuideHelper;

        public HelpCommandHandler(IUserGuideHelper userGuideHelper)
        {
            _userGuideHelper = userGuideHelper;
        }

        public void RegisterHelpCommandBinding()
        {
            if (_registered)
                return;
            _registered = true;
            CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(ApplicationCommands.Help,
                (sender, args) => _userGuideHelper.ShowHelp(args.OriginalSource is DependencyObject source ? HelpProvider.GetHelpTopic(source) : HelpTopic.General)));
        }
    }
}
