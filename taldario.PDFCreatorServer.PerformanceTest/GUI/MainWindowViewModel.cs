/*
 * View model for the performance test window. It holds the editable preset list, the folder of
 * print documents and the list of test set results, and it runs the tests. Settings are loaded
 * once in the constructor, and the preset list is copied back into them before saving or checking
 * for changes. StartAllCommand checks the setup, presets, documents and spool folder, then runs a
 * PerformanceTestManager on a dedicated thread. The manager's status and result events are passed
 * to the UI thread through the dispatcher captured at construction. The window calls the preset
 * methods after its own dialogs and supplies the Shutdown and SaveSuccessful callbacks.
 */
using NLog;
using taldario.Obsidian;
using taldario.Obsidian.Interaction.DialogInteractions;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreatorServer.PerformanceTest.Printer;
using taldario.PDFCreatorServer.PerformanceTest.Result;
using taldario.PDFCreatorServer.PerformanceTest.Test;
using taldario.PDFCreatorServer.PerformanceTestPrinter;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Threading;

namespace taldario.PDFCreatorServer.PerformanceTest.GUI
{
    public class MainWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Captured on the thread that creates the view model, so that events from the test thread
        /// can update bound properties and the results collection there.
        /// </summary>
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        private readonly IInteractionRequest _interactionRequest;
        private readonly IServerFolderProvider _tempFolderProvider;
        private readonly PerformanceTestSettingsManager _performanceTestSettingsManager;
        private readonly IPerformanceTestFactory _performanceTestFactory;
        private readonly IInteractionInvoker _interactionInvoker;
        private bool _displayShowResultButton;
        private bool _isRunning;
        private DateTime _startTime = DateTime.MinValue;
        private string _status;
        private PerformanceTestManager _testManager;
        private Thread _thread;
        private bool _displayStartTime;

        public MainWindowViewModel(IInteractionRequest interactionRequest,
            IServerFolderProvider tempFolderProvider,
            PerformanceTestSettingsManager performanceTestSettingsManager,
            IPerformanceTestFactory performanceTestFactory,
            IInteractionInvoker interactionInvoker)
        {
            _interactionRequest = interactionRequest;
            _tempFolderProvider = tempFolderProvider;
            _performanceTestSettingsManager = performanceTestSettingsManager;
            _performanceTestFactory = performanceTestFactory;
            _interactionInvoker = interactionInvoker;

            BrowseDocumentsFolderCommand = new DelegateCommand(BrowseDocumentsFolderExecute);

            StartAllCommand = new AsyncCommand(StartAllExecute);

            SaveCommand = new DelegateCommand(SaveExecute);

            CancelTestCommand = new DelegateCommand(CancelTestExecute);

            ShowResult = new DelegateCommand(ShowResultExecute);

            Results = new ObservableCollection<TestSetResult>();
            // TotalTime is computed, so each change to the results list must announce it.
            Results.CollectionChanged += (sender, args) => RaisePropertyChanged(nameof(TotalTime));

            Presets = new ObservableCollection<Preset>();
            // The default view tracks the selected preset, which CurrentPreset reads.
            PresetsListView = CollectionViewSource.GetDefaultView(Presets);

            Settings = performanceTestSettingsManager.LoadSettings();

            if (Settings.GeneralSettings.Log)
                InitLogger();

            // Settings must already be loaded, because LoadStoredPresets reads the documents
            // folder and presets from them. The view above must also exist, because it moves the
            // selection.
            LoadStoredPresets();
        }

        private void BrowseDocumentsFolderExecute(object obj)
        {
            var interaction = new FolderBrowserInteraction
            {
                SelectedPath = DocumentsDir
            };

            _interactionInvoker.Invoke(interaction);

            // On cancel the folder stays as it was.
            if (interaction.Success)
                DocumentsDir = interaction.SelectedPath;

            RaisePropertyChanged(nameof(DocumentsDir));
        }

        public Action SaveSuccessful { get; set; }
        public IList<string> Documents { get; private set; }

        public string DocumentsDir
        {
            get
            {
                // An empty setting is replaced with the full path of a PrintDocuments folder under
                // the current working directory, and that path is written back into the settings.
                if (string.IsNullOrWhiteSpace(Settings.GeneralSettings.PrintDocumentsFolder))
                {
                    Settings.GeneralSettings.PrintDocumentsFolder = Path.GetFullPath("PrintDocuments");
                }

                return Settings.GeneralSettings.PrintDocumentsFolder;
            }
            set
            {
                Settings.GeneralSettings.PrintDocumentsFolder = value;
                RaisePropertyChanged(nameof(DocumentsDir));
                // Changing the folder reloads the printable files and moves each preset onto a
                // file that exists in the new folder.
                Documents = RtfPrinter.GetPrintableFilesFromDirectory(DocumentsDir);
                RaisePropertyChanged(nameof(Documents));
                CheckDocumentsInPresets();
            }
        }

        public PerformanceTestSettings Settings { get; }
        public Action Shutdown { get; set; }

        public Preset CurrentPreset
        {
            get
            {
                if (PresetsListView == null)
                    return null;

                // Returns null when there is no view, no selection, or the current item is not a
                // Preset.
                return PresetsListView.CurrentItem as Preset;
            }
        }

        public ObservableCollection<Preset> Presets { get; set; }
        public ICollectionView PresetsListView { get; set; }
        public ObservableCollection<TestSetResult> Results { get; set; }

        /// <summary>
        /// Sums the ticks of each result. For example, results of 1.5 s and 2 s give 3.5 s, and an
        /// empty list gives zero.
        /// </summary>
        public TimeSpan TotalTime => new TimeSpan(Results.Sum(testResult => testResult.TotalTime.Ticks));

        public DelegateCommand BrowseDocumentsFolderCommand { get; }
        public AsyncCommand StartAllCommand { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand CancelTestCommand { get; }

        public DateTime StartTime
        {
            get => _startTime;
            set
            {
                _startTime = value;
                RaisePropertyChanged(nameof(StartTime));
            }
        }

        public bool DisplayStartTime
        {
            get => _displayStartTime;
            set
            {
                _displayStartTime = value;
                RaisePropertyChanged(nameof(DisplayStartTime));
            }
        }

        public string Status
        {
            get => _status;
            set
            {
                _status = value;
                RaisePropertyChanged(nameof(Status));
            }
        }

        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                _isRunning = value;
                RaisePropertyChanged(nameof(IsRunning));
            }
        }

        public DelegateCommand ShowResult { get; set; }

        public bool DisplayShowResultButton
        {
            get => _displayShowResultButton;
            set
            {
                _displayShowResultButton = value;
                RaisePropertyChanged(nameof(DisplayShowResultButton));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void InitLogger()
        {
            var path = Path.GetFullPath("PerformanceTest.log");
            LoggingHelper.InitFileLogger("PerformanceTestPrinter", LogLevel.Info, path);
        }

        private void ShowResultExecute(object obj)
        {
            // Opens the result folder of the most recent run in Explorer; any exception from
            // starting the process is ignored.
            var directory = _testManager.ResultFolderPath;

            try
            {
                Process.Start("explorer.exe", directory);
            }
            catch (Exception)
            {
            }
        }

        private void CancelTestExecute(object obj)
        {
            // Aborts the worker thread started by StartAllExecute.
            _thread.Abort();
            IsRunning = false;
            Status = "Test was canceled.";
        }

        private async Task StartAllExecute(object obj)
        {
            if (!_performanceTestFactory.CheckSetup())
                return;

            if (!CheckStartConditions())
                return;

            // The result button is hidden before the spool check, so it stays hidden if the user
            // then declines.
            DisplayShowResultButton = false;

            if (!await CheckSpoolFolderForFiles())
                return;

            // IsRunning is set before the thread starts. It is cleared on cancel or when the test
            // reports completion.
            IsRunning = true;
            // A dedicated thread keeps the UI responsive and gives CancelTestExecute a thread to
            // abort.
            _thread = new Thread(StartTest);
            _thread.Start();
        }

        private bool CheckStartConditions()
        {
            if (!Presets.Any())
            {
                var interaction = new MessageInteraction("Please add a preset for testing.", "No preset found",
                    MessageOptions.OK, MessageIcon.Warning);

                _interactionRequest.Raise(interaction);
                return false;
            }

            if (!Directory.Exists(DocumentsDir))
            {
                var notification = new MessageInteraction("The PrintDocuments folder was not found!",
                    "No PrintData found", MessageOptions.OK, MessageIcon.Warning);

                _interactionRequest.Raise(notification);
                return false;
            }

            // Documents was filled by the DocumentsDir setter, either during LoadStoredPresets or
            // on the last folder change.
            if (!Documents.Any())
            {
                var notification = new MessageInteraction("The PrintDocuments folder contains no valid documents",
                    "No PrintData found", MessageOptions.OK, MessageIcon.Warning);

                _interactionRequest.Raise(notification);
                return false;
            }

            return true;
        }

        private void StartTest()
        {
            // A new manager is created for each run, so ResultFolderPath always belongs to the
            // latest run.
            _testManager = new PerformanceTestManager(Settings.GeneralSettings, _performanceTestFactory);
            _testManager.AddResult += TestManager_AddResult;
            _testManager.UpdateStatus += TestManager_UpdateStatus;
            _testManager.SetDisplayTime += TestManager_SetDisplayTime;

            foreach (var preset in Presets)
            {
                // Only enabled presets are tested, in list order.
                if (preset.IsEnabled)
                    _testManager.AddPreset(preset);
            }

            _testManager.RunTestSet();
        }

        private void TestManager_UpdateStatus(object sender, StringEventArgs e)
        {
            _dispatcher.Invoke(() => Status = e.Message);

            // Only this exact, case-sensitive message ends the run: it clears IsRunning and shows
            // the result button.
            if (e.Message.Equals("Test completed"))
            {
                _dispatcher.Invoke(() => IsRunning = false);
                _dispatcher.Invoke(() => { DisplayShowResultButton = true; });
            }
        }

        private void TestManager_SetDisplayTime(object sender, EventArgs eventArgs)
        {
            // Records the current time as the displayed start time and makes it visible.
            DisplayStartTime = true;
            StartTime = DateTime.Now;
        }

        private void TestManager_AddResult(object sender, TestSetResult data)
        {
            _dispatcher.Invoke(() =>
            {
                // Inserting at index 0 keeps the newest result at the top.
                Results.Insert(0, data);
            });
        }

        private void SaveExecute(object obj)
        {
            // Rebuilds the stored preset list from the editable list, so both deletions and
            // additions are carried over.
            Settings.Presets.Clear();
            foreach (var preset in Presets)
                Settings.Presets.Add(preset);

            // The success message only after the file was written.
            if (_performanceTestSettingsManager.SaveSettings(Settings))
                SaveSuccessful?.Invoke();
        }

        private void CheckDocumentsInPresets()
        {
            // Keeps each preset pointing at a file in the current list. For Documents [a.rtf,
            // b.rtf], a preset on b.rtf keeps it and one on c.rtf moves to a.rtf. With no
            // documents, every preset gets an empty string.
            foreach (var preset in Presets)
                if (Documents.Count > 0)
                {
                    if (!Documents.Contains(preset.Document))
                        preset.Document = Documents.First();
                }
                else
                {
                    preset.Document = "";
                }
        }

        private void LoadStoredPresets()
        {
            // Going through the setter loads Documents. Presets is still empty at that point, so
            // the document check is repeated after the presets are added.
            DocumentsDir = Settings.GeneralSettings.PrintDocumentsFolder;

            foreach (var preset in Settings.Presets)
                Presets.Add(preset);

            CheckDocumentsInPresets();
            // Selects the first preset, or nothing if there are none.
            PresetsListView.MoveCurrentToFirst();
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public InputValidation PresetNameIsValid(string name)
        {
            // Null or empty names are rejected. Duplicates are found with case-sensitive Equals,
            // so with Test present, test is still accepted.
            if (name == null || name.Length <= 0)
                return new InputValidation(false, "The entered preset name is invalid or does already exist.");

            var validName = Presets.Any(x => x.Name.Equals(name)) == false;

            return new InputValidation(validName, validName ? null : "The entered preset name is invalid or does already exist.");
        }

        public void DeleteCurrentPreset()
        {
            Presets.Remove(CurrentPreset);
            // Moves the selection to the first remaining preset; with none left, CurrentPreset
            // becomes null.
            PresetsListView.MoveCurrentToFirst();
        }

        public void AddNewPreset(string newName)
        {
            // A new preset copies the selected one, or starts as a default Preset when nothing is
            // selected, and is then selected itself.
            var newPreset = CurrentPreset == null ? new Preset() : CurrentPreset.Copy();
            newPreset.Name  = newName;
            Presets.Add(newPreset);
            PresetsListView.MoveCurrentToLast();
        }

        public void RenameCurrentPreset(string newName)
        {
            CurrentPreset.Name = newName;
            // Refreshes the view so the list shows the new name.
            PresetsListView.Refresh();
        }

        /// <summary>
        /// Returns true when a test may start: the spool folder is missing, empty, or its files
        /// were deleted. Files in all subfolders are deleted before the top-level folders, which
        /// are deleted with the empty folders below them.
        /// </summary>
        private async Task<bool> CheckSpoolFolderForFiles()
        {
            var spoolFolder = _tempFolderProvider.SpoolFolder;

            if (!Directory.Exists(spoolFolder))
                return true;

            // The files are collected into an array before deleting, so the list does not change
            // while files are removed.
            var foundFiles = Directory.EnumerateFiles(spoolFolder, "*", SearchOption.AllDirectories).ToArray();

            if (!foundFiles.Any())
                return true;

            // Declining leaves the files in place and stops the start.
            if (!await QueryDeleteFilesInSpool())
                return false;

            try
            {
                foreach (var file in foundFiles)
                    File.Delete(file);

                foreach (var folder in Directory.EnumerateDirectories(spoolFolder))
                    Directory.Delete(folder, true);
            }
            catch (IOException)
            {
                // On an IOException the user is told to delete the files by hand, and the test
                // does not start.
                await NotifyFailedDeleteSpoolFiles();
                return false;
            }

            return true;
        }

        private async Task<bool> QueryDeleteFilesInSpool()
        {
            var interaction = new MessageInteraction(
                "PrintJobs found in spool. Should those files be deleted?",
                "Delete spool files?", MessageOptions.YesNo, MessageIcon.Exclamation);
            await _interactionRequest.RaiseAsync(interaction);

            if (interaction.Response == MessageResponse.Yes)
                return true;

            return false;
        }

        private async Task NotifyFailedDeleteSpoolFiles()
        {
            var interaction = new MessageInteraction(
                "Could not delete all print jobs, please delete the files manually.",
                "Delete spool files", MessageOptions.OK,
                MessageIcon.Warning);
            await _interactionRequest.RaiseAsync(interaction);
        }

        public bool CheckForChangesInPresets()
        {
            // Copies the editable list into the settings the same way SaveExecute does, so the
            // manager compares the current presets. This replaces Settings.Presets even when
            // nothing is saved.
            Settings.Presets.Clear();
            foreach (var preset in Presets)
                Settings.Presets.Add(preset);

            return _performanceTestSettingsManager.CheckForChangesInPresets(Settings);
        }
    }
}
