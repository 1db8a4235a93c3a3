namespace taldario.PDFCreator.Utilities
{
    /// <summary>
    /// Fonts of the machine, handed to the settings upgrade.
    /// </summary>
    public interface IFontHelper
    {
    }
}
