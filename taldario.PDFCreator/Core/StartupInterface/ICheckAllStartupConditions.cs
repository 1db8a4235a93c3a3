/*
 * Contract to check all startup conditions in one call.
 */
namespace taldario.PDFCreator.Core.StartupInterface
{
    public interface ICheckAllStartupConditions
    {
        void CheckAll();
    }
}
