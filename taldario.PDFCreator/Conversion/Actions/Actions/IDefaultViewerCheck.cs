/*
 * Checks one DefaultViewer and returns an ActionResult of error codes, which is empty when the
 * check passes.
 */
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.Conversion.Actions.Actions
{
    using taldario.PDFCreator.Conversion.Jobs;

    public interface IDefaultViewerCheck
    {
        ActionResult Check(DefaultViewer defaultViewer);
    }
}
