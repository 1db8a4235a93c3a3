/*
 * Base for view models that show part of the selected profile. CurrentProfile reads straight
 * through to the provider. While the view is mounted, a SelectedProfileChanged handler re-raises
 * CurrentProfile through the dispatcher. MountView and UnmountView must be called in pairs, for
 * example by TransposerHelper, and an override that skips the base call leaves the handler
 * unsubscribed.
 */
using System.ComponentModel;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles
{
    /// <summary>
    /// A view model that shows a part of the selected profile.
    /// </summary>
    public abstract class ProfileUserControlViewModel<TTranslation> : TranslatableViewModelBase<TTranslation>, IMountable where TTranslation : ITranslatable, new()
    {
        protected readonly ISelectedProfileProvider _selectedProfileProvider;
        private readonly IDispatcher _dispatcher;

        protected ProfileUserControlViewModel(ITranslationUpdater translationUpdater, ISelectedProfileProvider selectedProfileProvider, IDispatcher dispatcher)
            : base(translationUpdater)
        {
            _selectedProfileProvider = selectedProfileProvider;
            _dispatcher = dispatcher;
        }

        public ConversionProfile CurrentProfile => _selectedProfileProvider?.SelectedProfile;

        private void OnSelectedProfileChanged(object sender, PropertyChangedEventArgs args)
        {
            // BeginInvoke queues the notification rather than raising it inside the event, so the
            // handler returns at once.
            _dispatcher.BeginInvoke(() => RaisePropertyChanged(nameof(CurrentProfile)));
        }

        public virtual void MountView()
        {
            // Mounting twice without unmounting subscribes twice, so each selection change then
            // raises the notification twice.
            _selectedProfileProvider.SelectedProfileChanged += OnSelectedProfileChanged;
        }

        public virtual void UnmountView()
        {
            _selectedProfileProvider.SelectedProfileChanged -= OnSelectedProfileChanged;
        }
    }
}
