using System.Collections.Generic;

namespace taldario.PDFCreator.UI.PrismHelper.Tab
{
    /// <summary>
    /// The tabs of a tab region, in their order.
    /// </summary>
    public class TabRegion
    {
        private readonly List<ITab> _tabs = new List<ITab>();

        public TabRegion(string regionName)
        {
            RegionName = regionName;
        }

        public string RegionName { get; }
        public IEnumerable<ITab> Tabs => _tabs;

        public void Add(ITab tab)
        {
            _tabs.Add(tab);
        }
    }
}
