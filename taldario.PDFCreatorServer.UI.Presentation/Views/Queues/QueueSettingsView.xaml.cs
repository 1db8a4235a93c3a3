/*
 * Code-behind for the queue settings view. It binds the view model and, while the view is loaded,
 * applies each topic published through SetProfileTabHelpTopicEvent as the view's help topic by way
 * of the dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Prism;
using Prism.Events;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.Utilities.Threading;
using taldario.PDFCreator.Utilities.Tokens;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Events;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Help;
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Queues
{
    /// <summary>
    /// Interaction logic for QueueSettingsView.xaml
    /// </summary>
    public partial class QueueSettingsView : UserControl
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IDispatcher _dispatcher;

        public QueueSettingsView(QueueSettingsViewModel viewModel, IEventAggregator eventAggregator, IDispatcher dispatcher)
        {
            _eventAggregator = eventAggregator;
            _dispatcher = dispatcher;
            // The data context is set before InitializeComponent, so XAML bindings resolve against
            // the view model from the start.
            DataContext = viewModel;

            InitializeComponent();
            TransposerHelper.Register(this, viewModel);
        }

        #region SetTopic

        private void QueueSettingsView_OnLoaded(object sender, RoutedEventArgs eventArgs)
        {
            // Passing true keeps a strong reference to this handler, so the unsubscribe on
            // Unloaded is what lets the view be released.
            _eventAggregator.GetEvent<SetProfileTabHelpTopicEvent>().Subscribe(OnSetTopic, true);
        }

        private void QueueSettingsView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _eventAggregator.GetEvent<SetProfileTabHelpTopicEvent>().Unsubscribe(OnSetTopic);
        }

        private void OnSetTopic(HelpTopic helpTopic)
        {
            try
            {
                // Prism runs the handler on the publisher's thread, but the help topic is a
                // dependency property and must be set on the dispatcher's thread.
                _dispatcher.BeginInvoke(() =>
                {
                    SetValue(HelpProvider.HelpTopicProperty, helpTopic);
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        #endregion
    }
}
