/*
 * Declares ActionLocator as an IActionLocator; its class body adds no members.
 */
namespace taldario.PDFCreator.Conversion.ActionsInterface
{
    public class ActionLocator : IActionLocator
    {
    }
}
