/*
 * Empty implementation of IClipboardService, whose interface declares no members.
 */
namespace taldario.PDFCreator.UI.Presentation.UserControls.Misc
{
    public class ClipboardService : IClipboardService
    {
    }
}
