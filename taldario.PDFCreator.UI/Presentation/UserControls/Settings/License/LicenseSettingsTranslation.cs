/*
 * English default texts of the license settings page; LicenseSettingsViewModel shows ValidLicense
 * or NoValidLicense as its LicenseState, and exposes the others through its Translation.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.License
{
    public class LicenseSettingsTranslation : ITranslatable
    {
        public string Title { get; private set; } = "License";
        public string LicenseKey { get; private set; } = "License key:";
        public string Activate { get; private set; } = "Activate";
        public string NoValidLicense { get; private set; } = "There is no valid license.";
        public string ValidLicense { get; private set; } = "The license is valid.";
    }
}
