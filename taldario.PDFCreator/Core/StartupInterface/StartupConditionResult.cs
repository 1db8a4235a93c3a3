/*
 * Immutable result of a startup check, built only through two factories: a success with exit code
 * 0, an empty message and no retry, or an error with a given code and message and a retry flag
 * that defaults to false.
 */
namespace taldario.PDFCreator.Core.StartupInterface
{
    public class StartupConditionResult
    {
        private StartupConditionResult(bool isSuccessful, int exitCode, string message, bool canRetry)
        {
            IsSuccessful = isSuccessful;
            ExitCode = exitCode;
            Message = message;
            CanRetry = canRetry;
        }

        public bool IsSuccessful { get; }
        public int ExitCode { get; }
        public string Message { get; }
        public bool CanRetry { get; }

        /// <summary>
        /// An error built with a message is shown to the user.
        /// </summary>
        public bool ShowMessage => !IsSuccessful && !string.IsNullOrEmpty(Message);

        public static StartupConditionResult BuildSuccess() => new StartupConditionResult(true, 0, "", false);

        /// <summary>
        /// An error built with an empty or null message has ShowMessage false.
        /// </summary>
        public static StartupConditionResult BuildErrorWithMessage(int exitCode, string message, bool canRetry = false) =>
            new StartupConditionResult(false, exitCode, message, canRetry);
    }
}
