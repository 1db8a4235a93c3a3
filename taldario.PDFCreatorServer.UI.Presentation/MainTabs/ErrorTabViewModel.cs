/*
 * Keeps an observable list of Sentry error events read from the error-handling helper and offers
 * commands to clear or send either the selected report or all of them. When the helper raises
 * OnReportsChanged, the list is rebuilt on the dispatcher and a selection at a similar position is
 * restored. A shared CanSend flag is cleared while a send worker runs and set again when the
 * worker completes, so all four commands are disabled meanwhile. ComposeErrorText turns the
 * selected event into display text through ErrorHelper.
 */
using System;
using System.Collections.ObjectModel;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.ErrorReport;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper.ErrorReports;
using taldario.PDFCreatorServer.Service.Settings;
using Sentry;
using taldario.Obsidian;

namespace taldario.PDFCreatorServer.UI.Presentation.MainTabs
{
    public class ErrorTabViewModel : TranslatableViewModelBase<ErrorTabTranslation>
    {
        private readonly IErrorHandlingHelper _errorHandler;
        private readonly ErrorHelper _errorHelper;
        private bool _canSend = true;
        private ServerSettings _settings;
        private SentryEvent _selectedItem;

        public DelegateCommand ClearCommand { get; private set; }

        public DelegateCommand ClearAndSendCommand { get; private set; }

        public DelegateCommand ClearSelectedCommand { get; private set; }

        public DelegateCommand SendSelectedReportCommand { get; private set; }

        public ObservableCollection<SentryEvent> Errors { get; set; }

        private IDispatcher Dispatcher { get; set; }

        public ErrorTabViewModel(IErrorHandlingHelper errorHandler, IDispatcher dispatcher,
            ITranslationUpdater translationUpdater, ErrorHelper errorHelper) : base(translationUpdater)
        {
            _errorHandler = errorHandler;
            _errorHelper = errorHelper;

            // The handler does not rebuild inline; it queues SetupErrors on the dispatcher.
            _errorHandler.OnReportsChanged += ErrorHandlerOnOnReportsChanged;

            // The commands must exist before SetupErrors runs below, because it calls
            // RaiseCanExecuteChanged on them and may set SelectedItem, whose setter does the same.
            ClearCommand = new DelegateCommand(ExecuteClearReports, CanExecuteClearReports);
            ClearAndSendCommand = new DelegateCommand(ExecuteClearAndSendCommand, CanExecuteClearAndSendCommand);

            ClearSelectedCommand = new DelegateCommand(ExecuteClearSelectedReport, CanExecuteClearSelectedReport);
            SendSelectedReportCommand = new DelegateCommand(ExecuteSendSelectedReport, CanExecuteSendSelectedReport);

            Dispatcher = dispatcher;
            SetupErrors();
        }

        private void ExecuteSendSelectedReport(object obj)
        {
            // Clearing CanSend disables every command until the worker's RunWorkerCompleted
            // handler sets it again.
            CanSend = false;
            var worker = _errorHandler.SendReport(_selectedItem);
            worker.RunWorkerCompleted += (sender, args) => { CanSend = true; };
        }

        private bool CanExecuteSendSelectedReport(object obj)
        {
            return SelectedItem != null && CanSend;
        }

        private bool CanExecuteClearSelectedReport(object obj)
        {
            return SelectedItem != null && CanSend;
        }

        /// <summary>
        /// True whenever any error exists and no send is running. Unlike
        /// CanExecuteClearSelectedReport, it does not look at the selection.
        /// </summary>
        public bool CanClearSelectedReport
        {
            get { return Errors.Count > 0 && CanSend; }
        }

        public bool CanSendSelectedReport
        {
            get { return Errors.Count > 0 && CanSend; }
        }

        private void ExecuteClearSelectedReport(object obj)
        {
            // Does nothing when nothing is selected.
            if (SelectedItem != null)
                _errorHandler.ClearReport(_selectedItem);
        }

        private bool CanExecuteClearReports(object obj)
        {
            return Errors.Count > 0 && CanSend;
        }

        public bool CanClearCommand
        {
            // The argument is ignored by CanExecuteClearReports, so null is passed.
            get { return CanExecuteClearReports(null); }
        }

        private bool CanExecuteClearAndSendCommand(object obj)
        {
            return Errors.Count > 0 && CanSend;
        }

        public bool CanClearAndSendCommand
        {
            get { return CanExecuteClearAndSendCommand(null); }
        }

        private void ErrorHandlerOnOnReportsChanged(object sender, EventArgs eventArgs)
        {
            // BeginInvoke queues the rebuild on the dispatcher rather than running it inside the
            // event raiser.
            Dispatcher.BeginInvoke(SetupErrors);
        }

        private void SetupErrors()
        {
            // Remember where the old selection sat in the previous list so a nearby item can be
            // selected after the rebuild. IndexOf gives -1 if the item is not found, and the clamp
            // below turns that into 0.
            int index = 0;
            if (SelectedItem != null)
                index = Errors.IndexOf(_selectedItem);

            // The collection is replaced rather than edited, so the view learns of it only through
            // the "Errors" notification below.
            Errors = new ObservableCollection<SentryEvent>();

            foreach (var error in _errorHandler.GetAllErrors())
                Errors.Add(error);

            RaisePropertyChanged("Errors");
            RaisePropertyChanged("ComposeErrorText");
            RaisePropertyChanged("CanClearAndSendCommand");
            RaisePropertyChanged("CanClearCommand");
            RaisePropertyChanged("CanClearSelectedReport");
            RaisePropertyChanged("CanSendSelectedReport");
            // The two selection commands are re-queried through the SelectedItem setter below,
            // which runs only when the list is not empty.
            ClearCommand.RaiseCanExecuteChanged();
            ClearAndSendCommand.RaiseCanExecuteChanged();

            // With an empty list SelectedItem is left unchanged.
            if (Errors.Count > 0)
            {
                //select the same index in the updated list
                if (index >= Errors.Count)
                    index = Errors.Count - 1;
                // Example: the old index was 4 and 3 errors remain, so the index becomes 2. An old
                // index of -1 becomes 0.
                index = Math.Max(index, 0);

                SelectedItem = Errors[index];
            }
        }

        /// <summary>
        /// Progress text for send-all, updated from the worker's ProgressChanged events.
        /// </summary>
        private string _uploadProgress = "0%";

        private void ExecuteClearAndSendCommand(object obj)
        {
            CanSend = false;
            var worker = _errorHandler.SendAllReports();

            // Reports are cleared only once the send-all worker has completed, together with
            // re-enabling the commands.
            worker.RunWorkerCompleted += (sender, args) =>
            {
                CanSend = true;
                _errorHandler.ClearReports();
            };

            worker.ProgressChanged += (sender, args) =>
            {
                // A percentage of 40 is shown as "40%".
                UploadProgress = args.ProgressPercentage.ToString() + "%";
            };
        }

        private void ExecuteClearReports(object obj)
        {
            _errorHandler.ClearReports();
            // This only raises a notification. The Errors collection itself is replaced only by
            // SetupErrors.
            RaisePropertyChanged("Errors");
        }

        private bool CanSend
        {
            get { return _canSend; }
            // Every command's CanExecute reads CanSend, so all four are re-queried on each change.
            set
            {
                _canSend = value;
                ClearAndSendCommand.RaiseCanExecuteChanged();
                SendSelectedReportCommand.RaiseCanExecuteChanged();
                ClearCommand.RaiseCanExecuteChanged();
                ClearSelectedCommand.RaiseCanExecuteChanged();
            }
        }

        public ServerSettings Settings
        {
            get { return _settings; }
            private set
            {
                _settings = value;
                RaisePropertyChanged("Settings");
            }
        }

        public SentryEvent SelectedItem
        {
            get { return _selectedItem; }
            // ComposeErrorText and the selection-dependent commands follow the selection, so they
            // are notified here.
            set
            {
                _selectedItem = value;
                RaisePropertyChanged("SelectedItem");
                RaisePropertyChanged("ComposeErrorText");
                RaisePropertyChanged("CanClearSelectedReport");

                ClearSelectedCommand.RaiseCanExecuteChanged();
                SendSelectedReportCommand.RaiseCanExecuteChanged();
            }
        }

        public string ComposeErrorText
        {
            get
            {
                // With no selection, the translated no-reports text is shown instead of an error
                // description.
                if (SelectedItem == null)
                    return Translation.NoErrorReports;
                return _errorHelper.ComposeErrorText(SelectedItem);
            }
        }

        public string UploadProgress
        {
            get { return _uploadProgress; }
            private set
            {
                _uploadProgress = value;
                RaisePropertyChanged("UploadProgress");
            }
        }
    }

    /// <summary>
    /// Parameterless subclass that supplies design-time helpers and a fixed ErrorHelper, so the
    /// view model can be created without dependency injection.
    /// </summary>
    public class DesignTimeErrorTabViewModel : ErrorTabViewModel
    {
        public DesignTimeErrorTabViewModel() : base(new DesignTimeErrorHandlingHelper(),
            new taldario.PDFCreator.UI.Presentation.Wrapper.DispatcherWrapper(),
            new taldario.PDFCreator.UI.Presentation.DesignTime.Helper.DesignTimeTranslationUpdater(),
            new ErrorHelper("test", "Test", new Version(1, 2, 3), ""))
        {
        }
    }
}
