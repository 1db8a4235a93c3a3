/*
 * Implements IScriptActionHelper with an empty body and adds no members.
 */
namespace taldario.PDFCreator.Conversion.Actions.Actions
{
    public class ScriptAction : Conversion.Actions.IScriptActionHelper
    {
    }
}
