using System;
using System.Collections.Generic;
using System.Linq;
using taldario.PDFCreator.UI.Presentation.Help;

namespace taldario.PDFCreator.UI.PrismHelper.Tab
{
    /// <summary>
    /// A tab: its view model (the header), the views it shows one below the other, the region
    /// they are shown in and its help topic.
    /// </summary>
    public interface ITab
    {
        string RegionName { get; }
        HelpTopic HelpTopic { get; }
        Type ViewModelType { get; }
        IList<Type> ViewTypes { get; }
    }

    public class MultiTab<TViewModel> : ITab
    {
        public MultiTab(string regionName, HelpTopic helpTopic, params Type[] viewTypes)
        {
            RegionName = regionName;
            HelpTopic = helpTopic;
            ViewTypes = viewTypes.ToList();
        }

        public string RegionName { get; }
        public HelpTopic HelpTopic { get; }
        public Type ViewModelType => typeof(TViewModel);
        public IList<Type> ViewTypes { get; }
    }

    public class SimpleTab<TView, TViewModel> : MultiTab<TViewModel>
    {
        public SimpleTab(string regionName, HelpTopic helpTopic) : base(regionName, helpTopic, typeof(TView))
        {
        }
    }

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
