/*
 * English default texts for the title replacements page: its title, the add and remove buttons,
 * and the Type, Search and Replace labels.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.TitleReplacementSettings
{
    public class TitleReplacementsTranslation : ITranslatable
    {
        public string Title { get; private set; } = "Title";
        public string Add { get; private set; } = "Add";
        public string Remove { get; private set; } = "Remove";
        public string Type { get; private set; } = "Type";
        public string Search { get; private set; } = "Search";
        public string Replace { get; private set; } = "Replace";
    }
}
