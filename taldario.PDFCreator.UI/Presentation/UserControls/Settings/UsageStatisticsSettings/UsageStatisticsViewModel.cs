/*
 * Binds the usage statistics switch straight to the Enable flag of the current settings object,
 * with no copy kept here.
 */
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.UsageStatisticsSettings
{
    public class UsageStatisticsViewModel : TranslatableViewModelBase<UsageStatisticsTranslation>
    {
        private readonly ICurrentSettings<UsageStatistics> _usageStatistics;

        public UsageStatisticsViewModel(ITranslationUpdater translationUpdater, ICurrentSettings<UsageStatistics> usageStatistics, ICurrentSettingsProvider currentSettingsProvider) : base(translationUpdater)
        {
            _usageStatistics = usageStatistics;
            // When the provider reports changed settings, Enable is raised so the view reads the
            // flag again from the current object.
            currentSettingsProvider.SettingsChanged += (sender, args) => RaisePropertyChanged(nameof(Enable));
        }

        public bool Enable
        {
            get => _usageStatistics.Settings.Enable;
            set
            {
                _usageStatistics.Settings.Enable = value;
                // The setter writes before raising, so listeners that read Enable already see the
                // new value.
                RaisePropertyChanged();
            }
        }
    }
}
