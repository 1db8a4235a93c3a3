/*
 * English defaults for the job history view's texts: the recording switch, the chart and clear
 * buttons with the confirmation question, search with reset and refresh, the From and To labels,
 * the grouping and summary labels, the running threads label and the column headings. The two
 * arrays at the end hold translations for the values of the GroupingColumn and TableColumns enums.
 */
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    public class JobHistoryTranslation : ITranslatable
    {
        public string JobHistory { get; private set; } = "Job History";
        public string HistoryEnabled { get; private set; } = "Record the job history";
        public string ShowChart { get; private set; } = "Show chart";
        public string ClearHistory { get; private set; } = "Clear history";
        public string AskClearHistory { get; private set; } = "Do you want to delete all entries of the job history?";
        public string Search { get; private set; } = "Search";
        public string Reset { get; private set; } = "Reset";
        public string Refresh { get; private set; } = "Refresh";
        public string From { get; private set; } = "From:";
        public string To { get; private set; } = "To:";
        public string GroupBy { get; private set; } = "Group by:";
        public string Finished { get; private set; } = "Finished:";
        public string Errors { get; private set; } = "Errors:";
        public string RunningThreads { get; private set; } = "Running threads";
        public string Go { get; private set; } = "Go";
        public string File { get; private set; } = "File";
        public string Folder { get; private set; } = "Folder";
        public string Title { get; private set; } = "Title";
        public string Author { get; private set; } = "Author";
        public string Computer { get; private set; } = "Computer";
        public string Size { get; private set; } = "Size";
        public string Date { get; private set; } = "Date";
        public string Result { get; private set; } = "Result";
        /// <summary>
        /// Unlike the string properties, these are built by a call rather than a literal.
        /// CreateDefaultEnumTranslation takes no argument, so its entries come from the enum type
        /// alone.
        /// </summary>
        public EnumTranslation<GroupingColumn>[] GroupingColumnTranslation { get; private set; } = EnumTranslation<GroupingColumn>.CreateDefaultEnumTranslation();
        public EnumTranslation<TableColumns>[] TableColumnsTranslation { get; private set; } = EnumTranslation<TableColumns>.CreateDefaultEnumTranslation();
    }
}
