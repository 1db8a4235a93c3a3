using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using taldario.Obsidian;
using taldario.Obsidian.Interaction;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation
{
    /// <summary>
    /// One part of the settings that the GUI edits.
    /// </summary>
    public interface ICurrentSettings<T>
    {
        T Settings { get; }
    }

    public interface ISelectedProfileProvider
    {
        ConversionProfile SelectedProfile { get; set; }
        event PropertyChangedEventHandler SelectedProfileChanged;
        event EventHandler SettingsChanged;
    }

    /// <summary>
    /// The settings the GUI edits; StoreCurrentSettings hands them to the settings provider.
    /// </summary>
    public interface ICurrentSettingsProvider : ISelectedProfileProvider
    {
        ObservableCollection<ConversionProfile> Profiles { get; }
        void StoreCurrentSettings();

        /// <summary>
        /// Drops the changes: the settings are taken again from the settings provider.
        /// </summary>
        void Reset(bool fullClone);
    }

    /// <summary>
    /// A view model that starts and stops its work when its view is shown and hidden.
    /// </summary>
    public interface IMountable
    {
        void MountView();
        void UnmountView();
    }

    public interface IMountableAsync
    {
        Task MountViewAsync();
        Task UnmountViewAsync();
    }

    public interface IRegionHelper
    {
        string CurrentRegionName { get; }
    }

    /// <summary>
    /// The names of a set of regions: the values of its constants.
    /// </summary>
    public abstract class RegionNameCollection
    {
        public IEnumerable<string> GetRegionNames()
        {
            return GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Where(f => f.IsLiteral && f.FieldType == typeof(string))
                .Select(f => (string)f.GetValue(null));
        }
    }

    public class RegionNames : RegionNameCollection
    {
        public const string ApplicationSettingsView = "ApplicationSettingsView";
        public const string ApplicationSettingsTabsRegion = "ApplicationSettingsTabsRegion";
        public const string ApplicationSaveCancelButtonsRegion = "ApplicationSaveCancelButtonsRegion";
        public const string ProfileSaveCancelButtonsRegion = "ProfileSaveCancelButtonsRegion";
        public const string GeneralSettingsTabContentRegion = "GeneralSettingsTabContentRegion";
        public const string GeneralSettingsRegion = "GeneralSettingsRegion";
        public const string GeneralSettingsButtonRegion = "GeneralSettingsButtonRegion";
        public const string DebugSettingsTabContentRegion = "DebugSettingsTabContentRegion";
        public const string TitleReplacementTabContentRegion = "TitleReplacementTabContentRegion";
        public const string LicenseSettingsRegion = "LicenseSettingsRegion";
        public const string PrinterSaveButtonRegion = "PrinterSaveButtonRegion";
        public const string SaveOutputFormatMetadataView = "SaveOutputFormatMetadataView";
        public const string TestButtonWorkflowEditorRegion = "TestButtonWorkflowEditorRegion";
    }

    /// <summary>
    /// The tabs of the application settings.
    /// </summary>
    public interface IApplicationSettingsTabs
    {
        string RegionName { get; }
        IEnumerable<PrismHelper.Tab.ITab> Tabs { get; }
    }
}

namespace taldario.PDFCreator.UI.Presentation.Helper.Translation
{
    /// <summary>
    /// Takes the texts of the current language from the factory.
    /// </summary>
    public interface ITranslatableViewModel
    {
        void SetTranslation(ITranslationFactory translationFactory);
    }

    /// <summary>
    /// Sets the translations of view models now and again when the language changes.
    /// </summary>
    public interface ITranslationUpdater
    {
        void RegisterAndSetTranslation(ITranslatableViewModel viewModel);
        void RegisterAndSetTranslation(Action<ITranslationFactory> setTranslation);
    }

    public class TranslationUpdater : ITranslationUpdater
    {
        private readonly ITranslationFactory _translationFactory;
        private readonly List<Action<ITranslationFactory>> _registered = new List<Action<ITranslationFactory>>();

        public TranslationUpdater(ITranslationFactory translationFactory)
        {
            _translationFactory = translationFactory;
        }

        public void RegisterAndSetTranslation(ITranslatableViewModel viewModel)
        {
            RegisterAndSetTranslation(viewModel.SetTranslation);
        }

        public void RegisterAndSetTranslation(Action<ITranslationFactory> setTranslation)
        {
            lock (_registered)
                _registered.Add(setTranslation);
            setTranslation(_translationFactory);
        }
    }
}

namespace taldario.PDFCreator.UI.Presentation.ViewModelBases
{
    public abstract class TranslatableViewModelBase<TTranslation> : ObservableObject, ITranslatableViewModel where TTranslation : ITranslatable, new()
    {
        protected TranslatableViewModelBase(ITranslationUpdater translationUpdater)
        {
            translationUpdater.RegisterAndSetTranslation(this);
        }

        public TTranslation Translation { get; private set; } = new TTranslation();

        public void SetTranslation(ITranslationFactory translationFactory)
        {
            Translation = translationFactory.UpdateOrCreateTranslation(Translation);
            RaisePropertyChanged(nameof(Translation));
            OnTranslationChanged();
        }

        protected virtual void OnTranslationChanged()
        {
        }
    }

    public abstract class TranslatableCommandBase<TTranslation> : TranslatableViewModelBase<TTranslation>, ICommand where TTranslation : ITranslatable, new()
    {
        protected TranslatableCommandBase(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
        }

        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        protected void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public abstract class TranslatableAsyncCommandBase<TTranslation> : TranslatableViewModelBase<TTranslation>, IAsyncCommand where TTranslation : ITranslatable, new()
    {
        protected TranslatableAsyncCommandBase(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
        }

        public event EventHandler CanExecuteChanged;

        public abstract bool CanExecute(object parameter);

        public abstract Task ExecuteAsync(object parameter);

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        protected void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The view model of a dialog: it is given its interaction, fills it in and ends it.
    /// </summary>
    public abstract class OverlayViewModelBase<TInteraction, TTranslation> : TranslatableViewModelBase<TTranslation>, IInteractionAware
        where TInteraction : IInteraction where TTranslation : ITranslatable, new()
    {
        private Action _finish;

        protected OverlayViewModelBase(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
        }

        public TInteraction Interaction { get; private set; }

        public abstract string Title { get; }

        public void SetInteraction(IInteraction interaction, Action finish)
        {
            Interaction = (TInteraction)interaction;
            _finish = finish;
            RaisePropertyChanged(nameof(Interaction));
            HandleInteractionObjectChanged();
        }

        protected void FinishInteraction() => _finish?.Invoke();

        protected virtual void HandleInteractionObjectChanged()
        {
        }
    }
}

namespace taldario.PDFCreator.UI.Presentation.Commands
{
    public interface IPrintTestPageAsyncCommand : IAsyncCommand
    {
    }

    public interface ISaveChangedSettingsCommand : ICommand
    {
    }
}
