/*
 * Backs the error tab, which lists stored error reports as SentryEvent items and lets the user
 * clear or send one report or all of them. Errors is rebuilt from the error handler at
 * construction and again, through the dispatcher, whenever the handler reports a change, and the
 * selection is kept near its previous position. Sending runs on the background worker the handler
 * returns. While it runs, SendingNotInProgress is false, which disables all four commands until
 * the worker completes. Changing the selection refreshes the composed error text and the commands
 * that act on the selected item.
 */
using taldario.Obsidian;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.ErrorReport;
using taldario.PDFCreator.UI.Presentation.DesignTime.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using taldario.PDFCreator.UI.Presentation.Wrapper;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreator.Utilities.IO;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper.ErrorReports;
using Sentry;
using System;
using System.Collections.ObjectModel;

namespace taldario.PDFCreatorServer.UI.Presentation.MainTabs.ErrorTab
{
    public class ErrorTabViewModel : TranslatableViewModelBase<ErrorTabTranslation>
    {
        private readonly IErrorHandlingHelper _errorHandler;
        private readonly ErrorHelper _errorHelper;
        /// <summary>
        /// Starts true, so the commands are usable until a send begins.
        /// </summary>
        private bool _sendingNotInProgress = true;

        private SentryEvent _selectedItem;

        /// <summary>
        /// Shows "0%" until the first progress report of a send-all.
        /// </summary>
        private string _uploadProgress = "0%";

        public ErrorTabViewModel(IErrorHandlingHelper errorHandler, IDispatcher dispatcher,
            ITranslationUpdater translationUpdater, ErrorHelper errorHelper) : base(translationUpdater)
        {
            _errorHandler = errorHandler;
            _errorHelper = errorHelper;

            // The handler subscription is made before the first SetupErrors, so later report
            // changes also rebuild the list.
            _errorHandler.OnReportsChanged += ErrorHandlerOnOnReportsChanged;

            ClearCommand = new DelegateCommand(ExecuteClearReports, CanExecuteClearReports);
            ClearAndSendCommand =
                new DelegateCommand(ExecuteClearAndSendCommand, CanExecuteClearAndSendCommand);
            ClearSelectedCommand = new DelegateCommand(ExecuteClearSelectedReport, CanExecuteClearSelectedReport);
            SendSelectedReportCommand =
                new DelegateCommand(ExecuteSendSelectedReport, CanExecuteSendSelectedReport);

            Dispatcher = dispatcher;

            // SetupErrors runs last because it uses the commands and can set SelectedItem, whose
            // setter raises CanExecuteChanged on them.
            SetupErrors();
        }

        public SentryEvent SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
                // ComposeErrorText depends on SelectedItem, so bindings are told to re-read it.
                RaisePropertyChanged(nameof(ComposeErrorText));
                RaisePropertyChanged(nameof(CanClearSelectedReport));
                ClearSelectedCommand.RaiseCanExecuteChanged();
                SendSelectedReportCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand ClearCommand { get; private set; }

        public DelegateCommand ClearAndSendCommand { get; private set; }

        public DelegateCommand ClearSelectedCommand { get; private set; }

        public DelegateCommand SendSelectedReportCommand { get; private set; }

        public ObservableCollection<SentryEvent> Errors { get; set; }

        private IDispatcher Dispatcher { get; }

        private bool SendingNotInProgress
        {
            get => _sendingNotInProgress;
            set
            {
                _sendingNotInProgress = value;
                // Every command includes this flag in its CanExecute check, so all four are
                // re-evaluated whenever it changes.
                ClearAndSendCommand.RaiseCanExecuteChanged();
                SendSelectedReportCommand.RaiseCanExecuteChanged();
                ClearCommand.RaiseCanExecuteChanged();
                ClearSelectedCommand.RaiseCanExecuteChanged();
            }
        }

        private bool CanExecuteSendSelectedReport(object obj)
        {
            // Only a SentryEvent command parameter enables this command; null or any other object
            // disables it.
            return (obj is SentryEvent) && SendingNotInProgress;
        }

        private bool CanExecuteClearSelectedReport(object obj)
        {
            return (obj is SentryEvent) && SendingNotInProgress;
        }

        /// <summary>
        /// Both properties check only that the list has items, not that a report is selected.
        /// </summary>
        public bool CanClearSelectedReport => Errors.Count != 0 && SendingNotInProgress;
        public bool CanSendSelectedReport => Errors.Count != 0 && SendingNotInProgress;

        private void ExecuteSendSelectedReport(object obj)
        {
            var report = obj as SentryEvent;

            SendingNotInProgress = false;

            // The flag is reset when the worker completes; sending a single report does not clear
            // it from the list.
            _errorHandler.SendReport(report).RunWorkerCompleted += (sender, args) =>
            {
                SendingNotInProgress = true;
            };
        }

        private void ExecuteClearSelectedReport(object obj)
        {
            var errorReport = obj as SentryEvent;

            // A parameter that is not a SentryEvent does nothing.
            if (errorReport is null)
                return;

            _errorHandler.ClearReport(errorReport);
        }


        private bool CanExecuteClearReports(object obj)
        {
            return (Errors.Count != 0) && SendingNotInProgress;
        }

        /// <summary>
        /// The parameter is ignored by the check, so null is passed.
        /// </summary>
        public bool CanClearCommand => CanExecuteClearReports(null);

        private bool CanExecuteClearAndSendCommand(object obj)
        {
            return (Errors.Count != 0) && SendingNotInProgress;
        }

        public bool CanClearAndSendCommand => CanExecuteClearAndSendCommand(null);

        private void ErrorHandlerOnOnReportsChanged(object sender, EventArgs eventArgs)
        {
            // The rebuild is queued on the dispatcher instead of running on the thread that raised
            // the event.
            Dispatcher.BeginInvoke(SetupErrors);
        }

        private void SetupErrors()
        {
            // If the selected report is no longer in Errors, IndexOf returns -1; the clamp below
            // turns this into 0.
            var lastSelectedIndex = 0;
            if (_selectedItem != null)
                lastSelectedIndex = Errors.IndexOf(_selectedItem);

            // A new collection replaces the old one, so the Errors property change must be raised
            // for bindings to pick it up.
            Errors = new ObservableCollection<SentryEvent>();

            foreach (var error in _errorHandler.GetAllErrors())
                Errors.Add(error);

            RaisePropertyChanged(nameof(Errors));
            RaisePropertyChanged(nameof(ComposeErrorText));
            RaisePropertyChanged(nameof(CanClearAndSendCommand));
            RaisePropertyChanged(nameof(CanClearCommand));
            RaisePropertyChanged(nameof(CanClearSelectedReport));
            RaisePropertyChanged(nameof(CanSendSelectedReport));

            ClearCommand.RaiseCanExecuteChanged();
            ClearAndSendCommand.RaiseCanExecuteChanged();

            if (Errors.Count > 0)
            {
                // The old index is clamped into the new list: index 4 of 5 errors, with 4 left,
                // selects index 3.
                if (lastSelectedIndex >= Errors.Count)
                    lastSelectedIndex = Errors.Count - 1;

                lastSelectedIndex = Math.Max(lastSelectedIndex, 0);

                SelectedItem = Errors[lastSelectedIndex];
            }
        }

        private void ExecuteClearAndSendCommand(object obj)
        {
            SendingNotInProgress = false;

            var sendWorker = _errorHandler.SendAllReports();

            sendWorker.RunWorkerCompleted += (sender, workerCompletedEventArgs) =>
            {
                SendingNotInProgress = true;

                // Reports are cleared only after the worker completes, so they still exist while
                // being sent; the completion arguments are not checked.
                _errorHandler.ClearReports();
            };

            sendWorker.ProgressChanged += (sender, progressEventArgs) =>
            {
                // A progress value of 40 is shown as "40%".
                UploadProgress = progressEventArgs.ProgressPercentage + "%";
            };
        }

        private void ExecuteClearReports(object obj)
        {
            // The Errors collection is not edited here; it is only rebuilt by SetupErrors when the
            // handler raises OnReportsChanged.
            _errorHandler.ClearReports();

            RaisePropertyChanged(nameof(Errors));
        }

        public string ComposeErrorText
        {
            get
            {
                if (SelectedItem != null)
                    return _errorHelper.ComposeErrorText(SelectedItem);

                // Without a selection, the translated no-reports text is shown.
                return Translation.NoErrorReports;
            }
        }

        public string UploadProgress
        {
            get => _uploadProgress;
            private set
            {
                _uploadProgress = value;
                RaisePropertyChanged(nameof(UploadProgress));
            }
        }
    }

    /// <summary>
    /// Design-time version that can be built without arguments, using a design-time error handler,
    /// a new dispatcher wrapper, design-time translations and an ErrorHelper with fixed sample
    /// values.
    /// </summary>
    public class DesignTimeErrorTabViewModel : ErrorTabViewModel
    {
        public DesignTimeErrorTabViewModel() : base(
            new DesignTimeErrorHandlingHelper(), new DispatcherWrapper(), new DesignTimeTranslationUpdater(),
            new ErrorHelper("test", "Test", new Version(1, 2, 3), ""))
        {
        }
    }
}
