/*
 * Lets the user enter a license key and activate it, and reports whether the saved activation
 * holds a still valid license. The activate command passes LicenseKey to the license checker and
 * then raises LicenseState, so the view reads the state again.
 */
using System.Windows.Input;
using taldario.Obsidian;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.License
{
    using taldario.LicenseValidator.Interface;

    /// <summary>
    /// The license: its state, and activation with a key through the license checker.
    /// </summary>
    public class LicenseSettingsViewModel : TranslatableViewModelBase<LicenseSettingsTranslation>
    {
        private readonly ILicenseChecker _licenseChecker;

        public LicenseSettingsViewModel(ITranslationUpdater translationUpdater, ILicenseChecker licenseChecker) : base(translationUpdater)
        {
            _licenseChecker = licenseChecker;
            ActivateCommand = new DelegateCommand(_ =>
            {
                _licenseChecker.ActivateWithKey(LicenseKey);
                RaisePropertyChanged(nameof(LicenseState));
            });
        }

        public string LicenseKey { get; set; } = "";

        /// <summary>
        /// Recomputed on each read, but bound views only see a new value after LicenseState is
        /// raised, as the activate command does.
        /// </summary>
        public string LicenseState => _licenseChecker.GetSavedActivation().Exists(a => a.IsLicenseStillValid()) ? Translation.ValidLicense : Translation.NoValidLicense;

        public ICommand ActivateCommand { get; }
    }
}
