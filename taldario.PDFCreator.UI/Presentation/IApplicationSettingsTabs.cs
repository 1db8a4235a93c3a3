using System.Collections.Generic;

namespace taldario.PDFCreator.UI.Presentation
{
    /// <summary>
    /// The tabs of the application settings.
    /// </summary>
    public interface IApplicationSettingsTabs
    {
        string RegionName { get; }
        IEnumerable<PrismHelper.Tab.ITab> Tabs { get; }
    }
}
