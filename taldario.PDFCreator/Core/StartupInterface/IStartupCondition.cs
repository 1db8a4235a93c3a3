/*
 * Contract for one startup check, telling whether it may ask the user.
 */
namespace taldario.PDFCreator.Core.StartupInterface
{
    public interface IStartupCondition
    {
        bool CanRequestUserInteraction { get; }
        StartupConditionResult Check();
    }
}
