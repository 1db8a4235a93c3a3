namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    /// <summary>
    /// The columns of the job history that a search can look in.
    /// </summary>
    public enum TableColumns
    {
        Filename,
        Directory,
        Title,
        Author,
        Subject,
        Keywords,
        PrintJobName,
        PrintJobAuthor,
        ComputerName,
        Format
    }
}
