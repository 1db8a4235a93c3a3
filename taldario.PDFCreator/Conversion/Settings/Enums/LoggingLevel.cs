/*
 * Logging levels from Error to Trace; ApplicationSettings defaults to Info.
 */
namespace taldario.PDFCreator.Conversion.Settings.Enums
{
    public enum LoggingLevel
    {
        Error,
        Warn,
        Info,
        Debug,
        Trace
    }
}
