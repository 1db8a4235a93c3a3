using System;
using System.Collections.Generic;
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
}
