/*
 * Backs the thread-count slider in the server settings. NumberOfThreads reads and writes the
 * current ServerAppSettings directly, while Max, SelectionStart and SelectionEnd frame the slider
 * around a recommendation computed once in the constructor. When the settings provider reports a
 * change, only NumberOfThreads is announced again, since the slider bounds do not depend on
 * settings.
 */
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using taldario.PDFCreator.UI.Presentation.DesignTime.Helper;
using taldario.PDFCreator.UI.Presentation.DesignTime;
using taldario.PDFCreatorServer.Service.Settings;
using taldario.PDFCreatorServer.Service.ServiceCore;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    public class MultiThreadingViewModel : TranslatableViewModelBase<MultiThreadingTranslation>
    {
        private readonly IThreadNumberCalculator _threadNumberCalculator;
        private readonly ICurrentSettings<ServerAppSettings> _serverAppSettings;

        /// <summary>
        /// The setter raises no change notification; the new value goes into the shared settings
        /// object at once.
        /// </summary>
        public int NumberOfThreads
        {
            get { return _serverAppSettings.Settings.NumberOfThreads; }
            set { _serverAppSettings.Settings.NumberOfThreads = value; }
        }

        private int _max;
        public int Max
        {
            get { return _max; }
            set
            {
                _max = value;
                RaisePropertyChanged("Max");
            }
        }

        private int _selectionStart;
        public int SelectionStart
        {
            get { return _selectionStart; }
            set
            {
                _selectionStart = value;
                RaisePropertyChanged("SelectionStart");
            }
        }

        private int _selectionEnd;

        public int SelectionEnd
        {
            get { return _selectionEnd; }
            set
            {
                _selectionEnd = value;
                RaisePropertyChanged("SelectionEnd");
            }
        }

        public MultiThreadingViewModel(IThreadNumberCalculator threadNumberCalculator,
            ICurrentSettings<ServerAppSettings> serverAppSettings, ICurrentSettingsProvider provider,
            ITranslationUpdater translationUpdater)
            : base(translationUpdater)
        {
            _threadNumberCalculator = threadNumberCalculator;
            _serverAppSettings = serverAppSettings;

            // After a settings change the getter may return a different value, so the binding is
            // told to re-read it.
            provider.SettingsChanged += (sender, args) =>
            {
                RaisePropertyChanged("NumberOfThreads");
            };
            SetNumberOfThreadsSliderValues();
        }

        public int RecommendedNumberOfThreads { get; set; }

        private void SetNumberOfThreadsSliderValues()
        {
            // Example: a recommendation of 4 gives Max 8, a highlighted range of 2 to 4 and
            // RecommendedNumberOfThreads 4; a recommendation of 1 gives Max 2 and a range of 1 to
            // 1.
            var recommendedNumberOfThreads = _threadNumberCalculator.CalculateOptimalNumberOfThreads();
            //Max value is 2 times the recommended value
            Max = recommendedNumberOfThreads*2;
            SelectionStart = recommendedNumberOfThreads == 1 ? 1 : 2;
            SelectionEnd = recommendedNumberOfThreads;
            RecommendedNumberOfThreads = recommendedNumberOfThreads;
            // RecommendedNumberOfThreads is a plain auto-property, so its change is announced
            // here.
            RaisePropertyChanged(nameof(RecommendedNumberOfThreads));
        }
    }
}
