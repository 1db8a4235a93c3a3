using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.DesignTime
{
    /// <summary>
    /// For the designer: one empty profile, nothing stored.
    /// </summary>
    public class DesignTimeCurrentSettingsProvider : ICurrentSettingsProvider
    {
        public DesignTimeCurrentSettingsProvider()
        {
            Profiles = new ObservableCollection<ConversionProfile> { new ConversionProfile() };
            SelectedProfile = Profiles[0];
        }

        public ConversionProfile SelectedProfile { get; set; }
        public ObservableCollection<ConversionProfile> Profiles { get; }
        public event PropertyChangedEventHandler SelectedProfileChanged;
        public event EventHandler SettingsChanged;

        public void StoreCurrentSettings()
        {
        }

        public void Reset(bool fullClone)
        {
        }
    }

    /// <summary>
    /// For the designer: no commands.
    /// </summary>
    public class DesignTimeCommandLocator : ICommandLocator
    {
        public T GetCommand<T>() where T : class, ICommand => null;
    }
}

namespace taldario.PDFCreator.UI.Presentation.DesignTime.Helper
{
    /// <summary>
    /// For the designer: the English texts.
    /// </summary>
    public class DesignTimeTranslationUpdater : ITranslationUpdater
    {
        private readonly ITranslationFactory _translationFactory = new TranslationFactory(null);

        public void RegisterAndSetTranslation(ITranslatableViewModel viewModel) => viewModel.SetTranslation(_translationFactory);

        public void RegisterAndSetTranslation(Action<ITranslationFactory> setTranslation) => setTranslation(_translationFactory);
    }

    /// <summary>
    /// For the designer: new default settings.
    /// </summary>
    public class DesignTimeCurrentSettings<T> : ICurrentSettings<T>
    {
        public T Settings { get; } = Activator.CreateInstance<T>();
    }
}
