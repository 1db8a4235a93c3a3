/*
 * Default English labels for the general tab's title, language and update interval fields, exposed
 * through ITranslatable.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.General
{
    public class GeneralSettingsTranslation : ITranslatable
    {
        public string Title { get; private set; } = "General";
        public string Language { get; private set; } = "Language:";
        public string UpdateInterval { get; private set; } = "Check for updates:";
    }
}
