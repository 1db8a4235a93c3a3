using System;
using taldario.Obsidian.Interaction;

namespace taldario.PDFCreator.UI.Interactions
{
    /// <summary>
    /// Asks for a text; Success is set when the user confirms a valid one.
    /// </summary>
    public class InputInteraction : IInteraction
    {
        public InputInteraction(string title, string questionText, Func<string, InputValidation> isValidInput = null)
        {
            Title = title;
            QuestionText = questionText;
            IsValidInput = isValidInput ?? (s => new InputValidation(true));
        }

        public string Title { get; }
        public string QuestionText { get; }
        public Func<string, InputValidation> IsValidInput { get; }
        public string InputText { get; set; } = "";
        public bool Success { get; set; }
    }
}
