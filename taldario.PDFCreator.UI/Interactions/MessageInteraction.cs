/*
 * A message dialog's request: the text, a title, the buttons and an icon, with an optional second
 * text and action result dictionary. The caller raises it through an interaction request and then
 * reads Response.
 */
using taldario.Obsidian.Interaction;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.UI.Interactions.Enums;

namespace taldario.PDFCreator.UI.Interactions
{
    /// <summary>
    /// A message with buttons; Response is the button the user chose.
    /// </summary>
    public class MessageInteraction : IInteraction
    {
        public MessageInteraction(string text, string title, MessageOptions buttons, MessageIcon icon, ActionResultDict actionResultDict = null, string secondText = null)
        {
            Text = text;
            Title = title;
            Buttons = buttons;
            Icon = icon;
            ActionResultDict = actionResultDict;
            SecondText = secondText;
        }

        public string Text { get; }
        public string Title { get; }
        public MessageOptions Buttons { get; }
        public MessageIcon Icon { get; }
        public ActionResultDict ActionResultDict { get; }
        public string SecondText { get; }
        /// <summary>
        /// Cancel stays the answer when the dialog closes without a button being chosen, so callers
        /// that test for Yes or OK treat that as a refusal.
        /// </summary>
        public MessageResponse Response { get; set; } = MessageResponse.Cancel;
    }
}
