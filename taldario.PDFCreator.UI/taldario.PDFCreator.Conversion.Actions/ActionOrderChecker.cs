/*
 * Implements IActionOrderChecker with an empty body and adds no members.
 */
namespace taldario.PDFCreator.Conversion.Actions
{
    public class ActionOrderChecker : IActionOrderChecker
    {
    }
}
