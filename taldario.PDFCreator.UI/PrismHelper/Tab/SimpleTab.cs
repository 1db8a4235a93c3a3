/*
 * Shorthand for a MultiTab with exactly one view, TView, and the view model TViewModel.
 */
using taldario.PDFCreator.UI.Presentation.Help;

namespace taldario.PDFCreator.UI.PrismHelper.Tab
{
    public class SimpleTab<TView, TViewModel> : MultiTab<TViewModel>
    {
        public SimpleTab(string regionName, HelpTopic helpTopic) : base(regionName, helpTopic, typeof(TView))
        {
        }
    }
}
