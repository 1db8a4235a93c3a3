using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Presentation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreatorServer.UI.Presentation.Commands.QueueManagementCommands
{
    /// <summary>
    /// Intended as base class for commands changing the profile collection
    /// </summary>
    public abstract class QueueCommandBase : TranslatableViewModelBase<QueueManagementTranslation>, ICommand
    {
        /// <summary>
        /// Both properties expose the injected providers to derived queue commands.
        /// </summary>
        protected readonly ICurrentSettingsProvider CurrentSettingsProvider;
        protected readonly ICurrentSettings<ObservableCollection<ConversionProfile>> _profilesProvider;

        protected QueueCommandBase(ICurrentSettingsProvider currentSettingsProvider,
            ICurrentSettings<ObservableCollection<ConversionProfile>> profilesProvider,
            ITranslationUpdater translationUpdater)
                : base(translationUpdater)
        {
            CurrentSettingsProvider = currentSettingsProvider;
            _profilesProvider = profilesProvider;
            // Registers this command so Translation is set and refreshed when the language
            // changes.
            translationUpdater.RegisterAndSetTranslation(this);
        }

        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        /// <summary>
        ///     Check if the queue name is valid, empty or already existing queue names are not allowed
        /// </summary>
        /// <param name="queueName">The queue name to check</param>
        /// <returns>Returns true if the queue name is valid, otherwise returns false</returns>
        protected InputValidation QueueNameIsValid(string queueName)
        {
            var invalidQueueNameMsg = Translation.InvalidQueueName;
            // Whitespace-only names count as empty.
            if (string.IsNullOrWhiteSpace(queueName))
            {
                return new InputValidation(false, invalidQueueNameMsg);
            }

            // The comparison is exact and case-sensitive, so "Queue" and "queue" can coexist. In a
            // rename, keeping the current name fails because that name already exists.
            var isValid = _profilesProvider.Settings.All(q => q.Name != queueName);
            return new InputValidation(isValid, isValid ? null : invalidQueueNameMsg);
        }

        protected void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
