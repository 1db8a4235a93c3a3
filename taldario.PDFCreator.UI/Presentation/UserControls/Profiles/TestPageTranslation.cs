/*
 * Default English caption for the test page button, exposed through ITranslatable.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles
{
    public class TestPageTranslation : ITranslatable
    {
        public string PrintTestPage { get; private set; } = "Print test page";
    }
}
