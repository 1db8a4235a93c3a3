/*
 * Exposes a single read-only string, the current region's name.
 */
namespace taldario.PDFCreator.UI.Presentation
{
    public interface IRegionHelper
    {
        string CurrentRegionName { get; }
    }
}
