/*
 * English default text of the usage statistics setting, read through UsageStatisticsViewModel's
 * Translation.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings.UsageStatisticsSettings
{
    public class UsageStatisticsTranslation : ITranslatable
    {
        public string EnableUsageStatistics { get; private set; } = "Send anonymous usage statistics";
    }
}
