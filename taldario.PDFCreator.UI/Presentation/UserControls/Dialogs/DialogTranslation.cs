/*
 * English default texts for the dialog buttons OK, Cancel, Yes and No, exposed through
 * ITranslatable for translation.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Dialogs
{
    public class DialogTranslation : ITranslatable
    {
        public string Ok { get; private set; } = "OK";
        public string Cancel { get; private set; } = "Cancel";
        public string Yes { get; private set; } = "Yes";
        public string No { get; private set; } = "No";
    }
}
