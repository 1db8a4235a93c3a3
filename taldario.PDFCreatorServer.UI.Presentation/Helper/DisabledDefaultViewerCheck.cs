/*
 * Stubs out the default viewer check: whatever viewer is passed, Check ignores it and returns a
 * newly constructed ActionResult.
 */
using taldario.PDFCreator.Conversion.Actions.Actions;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class DisabledDefaultViewerCheck : IDefaultViewerCheck
    {
        public ActionResult Check(DefaultViewer defaultViewer)
        {
            return new ActionResult();
        }
    }
}
