/*
 * English default captions of the settings buttons; SaveCancelButtonsViewModel takes its
 * Translation from this type.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings
{
    public class SettingsButtonsTranslation : ITranslatable
    {
        public string Save { get; private set; } = "Save";
        public string Cancel { get; private set; } = "Cancel";
        public string LoadSettings { get; private set; } = "Load settings";
        public string SaveSettings { get; private set; } = "Save settings";
    }
}
