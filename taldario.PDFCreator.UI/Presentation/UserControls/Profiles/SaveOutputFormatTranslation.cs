/*
 * Default English labels for the target folder, file name template and output format fields,
 * exposed through ITranslatable.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles
{
    public class SaveOutputFormatTranslation : ITranslatable
    {
        public string TargetFolder { get; private set; } = "Target folder:";
        public string FileNameTemplate { get; private set; } = "File name template:";
        public string OutputFormat { get; private set; } = "Output format:";
    }
}
