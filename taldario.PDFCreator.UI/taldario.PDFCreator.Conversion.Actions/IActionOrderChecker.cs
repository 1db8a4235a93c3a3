namespace taldario.PDFCreator.Conversion.Actions
{
    /// <summary>
    /// Checks the order of a profile's actions; registered, nothing asks it yet.
    /// </summary>
    public interface IActionOrderChecker
    {
    }
}
