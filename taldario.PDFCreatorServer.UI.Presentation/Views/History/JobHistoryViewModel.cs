/*
 * View model for the job history page. It pages through history records fetched from the data
 * mapper, filtered by a text in one column and by a date range, and shows them through a
 * collection view with sorting and grouping. It also shows a chart for the date range, the running
 * thread states and whether the service is connected. Search is the core: it clamps the page,
 * computes the offset, queries, recomputes the page count, then refreshes command availability,
 * grouping and result counts. Page size, search column and the enabled flag live in the job
 * history settings. Connection and thread-state events are moved onto the dispatcher before they
 * touch bound properties.
 */
using taldario.Obsidian;
using taldario.Obsidian.Trigger;
using taldario.PDFCreatorServer.Service.ServiceCore.EventHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.JobHistory;
using taldario.PDFCreatorServer.UI.Presentation.Commands;
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using taldario.PDFCreatorServer.UI.Presentation.Views.RunningThreads;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Events;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.UserControls.Profiles;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    public class JobHistoryViewModel : TranslatableViewModelBase<JobHistoryTranslation>, IMountableAsync
    {
        private readonly IServerJobHistoryDataMapper _serverJobHistoryDataMapper;
        private readonly IInteractionRequest _interactionRequest;
        private readonly ICurrentSettings<JobHistory> _jobHistoryProvider;
        private readonly IServerThreadStateManager _serverThreadStateManager;
        private readonly IDispatcher _dispatcher;
        private readonly IHistoryGraphHelper _historyGraphHelper;
        private readonly ISettingsChanged _settingsChanged;
        private readonly IEventAggregator _eventAggregator;
        private readonly ServerSaveChangedSettingsCommand _saveSettingsCommand;

        /// <summary>
        /// Stores the dependencies, sets the default page sizes and a one-year date range, and
        /// creates the commands. Then it reads the connection state, subscribes to connection and
        /// thread-state events and fills the thread list. creatorService and clientServiceEvents
        /// are used only here.
        /// </summary>
        public JobHistoryViewModel(IServerJobHistoryDataMapper serverJobHistoryDataMapper, IInteractionRequest interactionRequest,
            ICurrentSettings<JobHistory> jobHistoryProvider, IServerThreadStateManager serverThreadStateManager, IDispatcher dispatcher,
            IHistoryGraphHelper historyGraphHelper, ISettingsChanged settingsChanged, IEventAggregator eventAggregator,
            ServerSaveChangedSettingsCommand saveSettingsCommand, IPdfCreatorService creatorService, IServiceClientEvents clientServiceEvents,
            taldario.PDFCreator.UI.Presentation.Helper.Translation.ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
            _serverJobHistoryDataMapper = serverJobHistoryDataMapper;
            _interactionRequest = interactionRequest;
            _jobHistoryProvider = jobHistoryProvider;
            _serverThreadStateManager = serverThreadStateManager;
            _dispatcher = dispatcher;
            _historyGraphHelper = historyGraphHelper;
            _settingsChanged = settingsChanged;
            _eventAggregator = eventAggregator;
            _saveSettingsCommand = saveSettingsCommand;

            // The page sizes offered; the first one is the fallback page size when no job history
            // settings are available.
            SearchRowLimits = new[] { 25, 50, 100, 250 };
            ToDate = DateTime.Today;
            // ToDate is midnight today, but Search widens it to the end of that day.
            FromDate = ToDate.Subtract(TimeSpan.FromDays(365));
            // Assigned through the setter so HistoryDataCollectionView exists before the first
            // search; RefreshGrouping uses it without a null check.
            HistoryJobsList = new List<JobHistoryJob>();

            ToggleHistoryEnabledCommand = new DelegateCommand(_ => HistoryEnabled = !HistoryEnabled);
            RefreshHistoryAsyncCommand = new AsyncCommand(_ => RefreshHistoryAsync());
            DeleteTableAsyncCommand = new AsyncCommand(DeleteTable);
            ApplySearchOptionsAsyncCommand = new AsyncCommand(SearchWithFilterAsync);
            ResetSearchAsyncCommand = new AsyncCommand(ResetSearchExecute);
            // Can-execute depends on CurrentPage and TotalPageCount; Search raises
            // CanExecuteChanged after it updates them.
            FirstPageCommand = new AsyncCommand(_ => Search(1), _ => CurrentPage > 1);
            PreviousPageCommand = new AsyncCommand(_ => Search(CurrentPage - 1), _ => CurrentPage > 1);
            NextPageCommand = new AsyncCommand(_ => Search(CurrentPage + 1), _ => CurrentPage < TotalPageCount);
            LastPageCommand = new AsyncCommand(_ => Search(TotalPageCount), _ => CurrentPage < TotalPageCount);
            // Re-runs the current page, for example after the page size changes.
            GoToCurrentPageCommand = new AsyncCommand(_ => Search(CurrentPage));
            SortColumnCommand = new DelegateCommand(SortColumn);
            OpenDirectoryInExplorerCommand = new DelegateCommand(OpenDirectoryInExplorerExecute);

            // Runs after the commands exist, because a connection change runs
            // RefreshHistoryAsyncCommand.
            SetupIsConnected(creatorService);
            SetupClientServiceEvents(clientServiceEvents);
            SetupThreadState();
        }

        /// <summary>
        /// A plain auto-property with no notification, so each assignment is followed by an
        /// explicit RaisePropertyChanged; FinishedCount, ErrorsCount, TotalPageCount and
        /// CurrentPage work the same way.
        /// </summary>
        public bool IsConnectedToService { get; set; }
        public ICommand ToggleHistoryEnabledCommand { get; }

        private DateTime _fromDate;
        private DateTime _toDate;

        private string _historySearchText;

        public IAsyncCommand RefreshHistoryAsyncCommand { get; }
        public IAsyncCommand DeleteTableAsyncCommand { get; }

        public IAsyncCommand ApplySearchOptionsAsyncCommand { get; }
        public IAsyncCommand ResetSearchAsyncCommand { get; }

        public AsyncCommand FirstPageCommand { get; }
        public AsyncCommand NextPageCommand { get; }
        public IAsyncCommand GoToCurrentPageCommand { get; }
        public AsyncCommand PreviousPageCommand { get; }
        public AsyncCommand LastPageCommand { get; }

        public ICommand SortColumnCommand { get; }
        public ICommand OpenDirectoryInExplorerCommand { get; }

        public string FinishedCount { get; set; }
        public string ErrorsCount { get; set; }

        public int PageCapacityCombo
        {
            // Falls back to the first offered size, 25, when the provider or its settings are
            // null.
            get => _jobHistoryProvider?.Settings?.Capacity ?? SearchRowLimits.First();
            set
            {
                var capacity = value;
                // The old capacity has to be read before it is overwritten, because the page
                // recalculation below needs both values.
                var oldCapacity = _jobHistoryProvider.Settings.Capacity;
                _jobHistoryProvider.Settings.Capacity = capacity;

                RaisePropertyChanged(nameof(PageCapacityCombo));

                // Keeps the first row of the old page visible after a capacity change: integer
                // division gives the page holding that row. Example: page 4 at 20 rows starts at
                // row 61; with 50 rows, (4*20-20+50)/50 = 110/50 = 2, and page 2 holds rows
                // 51-100. With capacity zero this divides by zero.
                CurrentPage = (CurrentPage * oldCapacity - oldCapacity + capacity) / capacity;

                // Search clamps the recalculated page into range before querying.
                GoToCurrentPageCommand.Execute(null);
            }
        }

        public DateTime FromDate
        {
            get => _fromDate;
            set
            {
                _fromDate = value;
                RaisePropertyChanged(nameof(FromDate));
            }
        }

        public DateTime ToDate
        {
            get => _toDate;
            set
            {
                _toDate = value;
                RaisePropertyChanged(nameof(ToDate));
            }
        }

        public string HistorySearchText
        {
            get => _historySearchText;
            set
            {
                _historySearchText = value;
                RaisePropertyChanged(nameof(HistorySearchText));
            }
        }

        public TableColumns CurrentTableColumn
        {
            // Defaults to the file name column when no settings are present.
            get => _jobHistoryProvider?.Settings?.Column ?? TableColumns.Filename;
            set
            {
                _jobHistoryProvider.Settings.Column = value;
                RaisePropertyChanged(nameof(CurrentTableColumn));
                // Changing the column clears the search text and goes back to the first page,
                // since a text typed for the old column no longer fits.
                HistorySearchText = "";
                RaisePropertyChanged(nameof(HistorySearchText));
                FirstPageCommand.Execute(null);
            }
        }

        public bool HistoryEnabled
        {
            get => _jobHistoryProvider.Settings.Enabled;
            set
            {
                _jobHistoryProvider.Settings.Enabled = value;
                RaisePropertyChanged(nameof(HistoryEnabled));
                // Each toggle saves the settings right away, without a notification.
                _saveSettingsCommand?.ExecuteWithoutNotification();
            }
        }

        /// <summary>
        /// Replaced on every HistoryJobsList assignment, so sort and group descriptions on the old
        /// view are lost; Search reapplies grouping afterwards, but not sorting.
        /// </summary>
        public ICollectionView HistoryDataCollectionView { get; set; }

        public int[] SearchRowLimits { get; }

        /// <summary>
        /// Replaced as a whole by UpdateThreadView rather than changed in place.
        /// </summary>
        public ObservableCollection<ThreadOverviewInfo> ThreadDataCollectionView { get; set; }

        /// <summary>
        /// After any search TotalPageCount is at least 1; before the first search it is 0.
        /// </summary>
        public int TotalPageCount { get; set; }
        public int CurrentPage { get; set; }

        private void OpenDirectoryInExplorerExecute(object obj)
        {
            // Arguments that are not strings, and paths that do not name an existing directory,
            // are ignored.
            if (obj is string stringObj && Directory.Exists(stringObj))
                Process.Start(stringObj);
        }

        /// <summary>
        /// Wraps the refresh command as a parameterless Action for the event aggregator.
        /// </summary>
        private Action RefreshHistory => () => RefreshHistoryAsyncCommand.Execute(null);

        public async Task MountViewAsync()
        {
            // The first search is awaited before subscribing, so refresh requests are only
            // received after the initial load.
            await RefreshHistoryAsync();
            _eventAggregator.GetEvent<RefreshHistoryRequestedEvent>().Subscribe(RefreshHistory);
        }

        public Task UnmountViewAsync()
        {
            _eventAggregator.GetEvent<RefreshHistoryRequestedEvent>().Unsubscribe(RefreshHistory);

            return Task.FromResult(true);
        }

        private void SetupIsConnected(IPdfCreatorService creatorService)
        {
            // Read once here; later changes arrive through ConnectionChanged.
            IsConnectedToService = creatorService.IsRunning();
            RaisePropertyChanged(nameof(IsConnectedToService));
        }

        private void SetupClientServiceEvents(IServiceClientEvents clientServiceEvents)
        {
            // The events are optional; without them the connection state never updates after
            // construction.
            if (clientServiceEvents == null)
                return;
            clientServiceEvents.ConnectionChanged += OnConnectionChanged;
        }

        private void OnConnectionChanged(object sender, bool value)
        {
            // The event can come from another thread, so the update is queued on the dispatcher.
            // Each connection change also reloads page 1 and the chart.
            _dispatcher.BeginInvoke(new Action(() =>
            {
                IsConnectedToService = value;
                RaisePropertyChanged(nameof(IsConnectedToService));
                RefreshHistoryAsyncCommand.Execute(null);
            }));
        }

        private void SetupThreadState()
        {
            // Without a manager the thread list stays null.
            if (_serverThreadStateManager == null)
                return;

            _serverThreadStateManager.OnChanged += UpdateThreadView;
            // Fills the list once now; after that it is refilled on each OnChanged.
            UpdateThreadView();
        }

        private void UpdateThreadView(object sender, EventArgs e)
        {
            // Event handler overload that posts the parameterless overload to the dispatcher.
            _dispatcher.BeginInvoke(new Action(UpdateThreadView));
        }

        private void UpdateThreadView()
        {
            // A new collection plus a change notification makes bindings pick up the whole list.
            // If the manager's list is null, the view gets an empty collection.
            ThreadDataCollectionView = new ObservableCollection<ThreadOverviewInfo>();
            _serverThreadStateManager.ThreadDataCollectionView?.ForEach(x => ThreadDataCollectionView.Add(x));
            RaisePropertyChanged(nameof(ThreadDataCollectionView));
        }

        private bool _enableHistoryGraph;

        public bool EnableHistoryGraph
        {
            get => _enableHistoryGraph;
            set
            {
                _enableHistoryGraph = value;
                RaisePropertyChanged(nameof(EnableHistoryGraph));
            }
        }

        private List<JobHistoryJob> _historyJobsList;

        /// <summary>
        /// The setter turns null or empty input into a new empty list, wraps it in a new observable
        /// collection and takes that collection's default view.
        /// </summary>
        private List<JobHistoryJob> HistoryJobsList
        {
            get => _historyJobsList;
            set
            {
                _historyJobsList = value;
                if (_historyJobsList == null || _historyJobsList.Count <= 0)
                {
                    _historyJobsList = new List<JobHistoryJob>();
                }
                HistoryDataCollectionView = CollectionViewSource.GetDefaultView(_historyJobsList.ToObservableCollection());
                RaisePropertyChanged(nameof(HistoryDataCollectionView));
            }
        }

        private async Task Search(int currentPage)
        {
            // Example: a request for page 0 becomes 1, and page 7 with 5 pages becomes 5. While
            // TotalPageCount is still 0 there is no upper clamp.
            if (currentPage < 1)
                currentPage = 1;
            if (TotalPageCount > 0 && currentPage > TotalPageCount)
                currentPage = TotalPageCount;

            // Example: page 3 at 25 rows gives offset 50, so rows 51 to 75 are fetched.
            var offset = currentPage * PageCapacityCombo - PageCapacityCombo;
            var tableColumn = CurrentTableColumn.ToString();
            // Makes ToDate inclusive: midnight of the next day minus one tick is the last instant
            // of ToDate.
            var toDate = ToDate.AddDays(1).Subtract(TimeSpan.FromTicks(1));

            var (historyJobsList, totalCount) = await _serverJobHistoryDataMapper.SearchAsync(
                tableColumn,
                HistorySearchText,
                offset,
                PageCapacityCombo,
                FromDate,
                toDate);

            HistoryJobsList = historyJobsList;

            // Example at 50 rows per page: 120 results give 2 with remainder 20, so 3 pages; 100
            // give exactly 2; 0 give 0, raised to 1 so there is always at least one page.
            TotalPageCount = totalCount / PageCapacityCombo;
            if ((totalCount % PageCapacityCombo != 0) || (TotalPageCount <= 0))
                TotalPageCount++;

            RaisePropertyChanged(nameof(TotalPageCount));
            // Stores the clamped page, not the requested one.
            CurrentPage = currentPage;
            RaisePropertyChanged(nameof(CurrentPage));

            // Tells the paging buttons to re-query can-execute now that the page and page count
            // have changed.
            FirstPageCommand.RaiseCanExecuteChanged();
            PreviousPageCommand.RaiseCanExecuteChanged();
            NextPageCommand.RaiseCanExecuteChanged();
            LastPageCommand.RaiseCanExecuteChanged();

            // The setter above built a new view, so grouping has to be applied again.
            RefreshGrouping();

            // Counts only the rows of the current page, comparing Result with the exact strings
            // "Error" and "Success".
            ErrorsCount = HistoryJobsList.Count(hj => hj.Result == "Error").ToString();
            RaisePropertyChanged(nameof(ErrorsCount));
            FinishedCount = HistoryJobsList.Count(hj => hj.Result == "Success").ToString();
            RaisePropertyChanged(nameof(FinishedCount));
        }

        private async Task RefreshHistoryAsync()
        {
            // A refresh always returns to page 1 and then rebuilds the chart.
            await Search(1);
            UpdateHistoryGraph();
        }

        private async Task ResetSearchExecute(object obj)
        {
            // Restores an empty text and a one-year range, then searches page 1 and saves the
            // settings.
            HistorySearchText = "";
            FromDate = DateTime.Today.Subtract(TimeSpan.FromDays(365));
            ToDate = DateTime.Today;

            await SearchWithFilterAsync(obj);

            // After the search and chart update, FromDate is set to the creation time of the last
            // row on page 1, so the chart already drawn still covers the full year.
            if (HistoryJobsList.Count > 0)
            {
                FromDate = HistoryJobsList[HistoryJobsList.Count - 1].CreationTime;
            }
        }

        private async Task SearchWithFilterAsync(object obj)
        {
            await Search(1);
            // Saves the page size, column and enabled flag without a notification.
            _saveSettingsCommand?.ExecuteWithoutNotification();
            UpdateHistoryGraph();
        }

        /// <summary>
        /// Chart x values are DateTime ticks stored as doubles, shown with the culture's "g" short
        /// date and time pattern.
        /// </summary>
        public Func<double, string> XFormatter { get; } = value => new DateTime((long)value).ToString("g");

        public HistoryChartValues HistoryChartValues { get; set; }

        private void UpdateHistoryGraph()
        {
            // The chart is built for the current date range, split into 60 equal time intervals.
            HistoryChartValues = _historyGraphHelper.GetChartValues(FromDate, ToDate, 60);
            RaisePropertyChanged(nameof(HistoryChartValues));
        }

        private async Task DeleteTable(object obj)
        {
            // Asks with a Yes/No dialog; only Yes clears the history and reloads page 1 and the
            // chart.
            var interaction = new MessageInteraction(
                Translation.AskClearHistory,
                Translation.ClearHistory,
                MessageOptions.YesNo,
                MessageIcon.Question);

            await _interactionRequest.RaiseAsync(interaction);

            if (interaction.Response == MessageResponse.Yes)
            {
                await _serverJobHistoryDataMapper.ClearAsync();
                await RefreshHistoryAsync();
            }
        }

        private void SortColumn(object obj)
        {
            // Expects the clicked column header, whose Tag holds the property path to sort by; a
            // null argument returns here.
            var column = (System.Windows.Controls.GridViewColumnHeader)obj;
            if (column == null)
                return;
            string sortBy = column.Tag.ToString();

            if (HistoryDataCollectionView == null)
                return;

            // The direction toggles whatever column was clicked. If the current first sort is
            // descending, the clicked column is sorted ascending; otherwise (no sort, or
            // ascending) it is sorted descending. So the first click always sorts descending.
            if (HistoryDataCollectionView.SortDescriptions.Count > 0)
            {
                if (HistoryDataCollectionView.SortDescriptions.First().Direction == ListSortDirection.Descending)
                {
                    HistoryDataCollectionView.SortDescriptions.Clear();
                    HistoryDataCollectionView.SortDescriptions.Add(new SortDescription(sortBy, ListSortDirection.Ascending));
                    return;
                }
            }
            HistoryDataCollectionView.SortDescriptions.Clear();
            HistoryDataCollectionView.SortDescriptions.Add(new SortDescription(sortBy, ListSortDirection.Descending));
        }

        private GroupingColumn _groupingColumn;

        /// <summary>
        /// The setter reapplies grouping but raises no property change.
        /// </summary>
        public GroupingColumn GroupingColumn
        {
            get => _groupingColumn;
            set
            {
                _groupingColumn = value;
                RefreshGrouping();
            }
        }

        private void RefreshGrouping()
        {
            // Clearing first keeps at most one group description on the view.
            HistoryDataCollectionView.GroupDescriptions.Clear();
            if (GroupingColumn == GroupingColumn.None)
                return;

            var propertyName = "";

            switch (GroupingColumn)
            {
                case GroupingColumn.Author:
                    // Dotted paths group by a property of the nested Metadata object.
                    propertyName = "Metadata.Author";
                    break;

                case GroupingColumn.Title:
                    propertyName = "Metadata.Title";
                    break;

                case GroupingColumn.Result:
                    propertyName = "Result";
                    break;

                case GroupingColumn.ComputerName:
                    propertyName = "ClientComputerName";
                    break;

                case GroupingColumn.FileName:
                    propertyName = "FileName";
                    break;

                // Any other enum value groups by Result.
                default:
                    propertyName = "Result";
                    break;
            }
            HistoryDataCollectionView.GroupDescriptions.Add(new PropertyGroupDescription(propertyName));
        }

        /// <summary>
        /// Rebuilds the translated dropdown lists when the language changes.
        /// </summary>
        protected override void OnTranslationChanged()
        {
            base.OnTranslationChanged();

            RaisePropertyChanged(nameof(TranslatedGroupingColumns));
            RaisePropertyChanged(nameof(TranslatedTableColumns));
        }

        /// <summary>
        /// Builds a new list on every read from the current translation.
        /// </summary>
        public List<EnumTranslation<GroupingColumn>> TranslatedGroupingColumns => Translation.GroupingColumnTranslation.ToList();

        public List<EnumTranslation<TableColumns>> TranslatedTableColumns => Translation.TableColumnsTranslation.ToList();
    }
}
