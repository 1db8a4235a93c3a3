/*
 * The result of checking an input text: whether it is valid and, when it is not, the message to
 * show.
 */
namespace taldario.PDFCreator.UI.Interactions
{
    public class InputValidation
    {
        public InputValidation(bool isValid, string message = null)
        {
            IsValid = isValid;
            Message = message;
        }

        public bool IsValid { get; }
        public string Message { get; }
    }
}
