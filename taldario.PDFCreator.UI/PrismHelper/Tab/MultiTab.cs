/*
 * A tab that takes its view model type from TViewModel and keeps its view types in the order they
 * were passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using taldario.PDFCreator.UI.Presentation.Help;

namespace taldario.PDFCreator.UI.PrismHelper.Tab
{
    public class MultiTab<TViewModel> : ITab
    {
        public MultiTab(string regionName, HelpTopic helpTopic, params Type[] viewTypes)
        {
            RegionName = regionName;
            HelpTopic = helpTopic;
            // Copied into a new list; passing no view types gives an empty list.
            ViewTypes = viewTypes.ToList();
        }

        public string RegionName { get; }
        public HelpTopic HelpTopic { get; }
        public Type ViewModelType => typeof(TViewModel);
        public IList<Type> ViewTypes { get; }
    }
}
