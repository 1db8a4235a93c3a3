/*
 * Mounts a view model when its view's Loaded event fires and unmounts it on Unloaded. A view model
 * that implements both interfaces gets both calls, the synchronous one first and then the awaited
 * async one.
 */
using System.Windows;

namespace taldario.PDFCreator.UI.Presentation.Helper
{
    /// <summary>
    /// Mounts a view's view model while the view is loaded.
    /// </summary>
    public static class TransposerHelper
    {
        public static void Register(FrameworkElement view, object viewModel)
        {
            // The handlers stay attached for the view's life, so every time the view loads again
            // the view model is mounted again.
            view.Loaded += async (sender, args) =>
            {
                (viewModel as IMountable)?.MountView();
                if (viewModel is IMountableAsync mountableAsync)
                    await mountableAsync.MountViewAsync();
            };
            view.Unloaded += async (sender, args) =>
            {
                (viewModel as IMountable)?.UnmountView();
                if (viewModel is IMountableAsync mountableAsync)
                    await mountableAsync.UnmountViewAsync();
            };
        }
    }
}
