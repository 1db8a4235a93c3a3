/*
 * Lists the columns that history entries can be grouped by, each with a display text marked for
 * translation.
 */
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    [Translatable]
    public enum GroupingColumn
    {
        [Translation("Author")]
        Author = 1,

        [Translation("Computer Name")]
        ComputerName = 2,

        [Translation("Filename")]
        FileName = 3,

        [Translation("Title")]
        Title = 4,

        [Translation("Result")]
        Result = 5,

        /// <summary>
        /// None has the value 0, the enum's default, while the real columns are numbered from 1 to
        /// 5.
        /// </summary>
        [Translation("None")]
        None = 0
    }
}
