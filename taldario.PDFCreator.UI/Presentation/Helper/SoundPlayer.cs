/*
 * The sound player; it has no members.
 */
namespace taldario.PDFCreator.UI.Presentation.Helper
{
    public class SoundPlayer : ISoundPlayer
    {
    }
}
