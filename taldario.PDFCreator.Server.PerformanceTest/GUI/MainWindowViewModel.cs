/*
 * Holds the presets, documents and results the main window binds to, and runs the performance test
 * on a background thread. On construction it loads settings, optionally starts file logging, and
 * fills the preset list. Any preset whose document is missing from the print documents is pointed
 * at the first document. StartAllCommand first asks what to do with leftover spool files, then a
 * worker thread builds a PerformanceTestManager from the enabled presets. The manager's status and
 * result events are sent back through the dispatcher captured at construction. Saving and change
 * detection both copy the preset list into Settings before passing it to
 * PerformanceTestSettingsManager.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Data;
using System.Windows.Threading;
using NLog;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Server.PerformanceTest.Result;
using taldario.PDFCreator.Server.PerformanceTest.Settings;
using taldario.PDFCreator.Server.PerformanceTest.Test;
using taldario.PDFCreator.Shared.Helper.Logging;
using taldario.PDFCreator.Shared.ViewModels;
using taldario.PDFCreator.Shared.Views;

namespace taldario.PDFCreator.Server.PerformanceTest.GUI
{
    public class MainWindowViewModel : INotifyPropertyChanged
    {
        public Action SaveSuccessful { get; set; }

        /// <summary>
        /// Captured when the view model is constructed, so it belongs to the thread that created
        /// it. The event handlers use it to update bound properties from the test thread.
        /// </summary>
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        public MainWindowViewModel()
        {
            StartAllCommand = new DelegateCommand(StartAllExecute);
            SaveCommand = new DelegateCommand(SaveExecute);
            CancelTestCommand = new DelegateCommand(CancelTestExecute);
            ShowResult = new DelegateCommand(ShowResultExecute);
            Results = new ObservableCollection<TestSetResult>();
            Documents = RtfPrinter.GetPrintDocuments();
            Presets = new ObservableCollection<Preset>();
            PresetsListView = CollectionViewSource.GetDefaultView(Presets);
            Settings = PerformanceTestSettingsManager.LoadSettings();
            // Logging is only set up here, at construction, when the loaded settings ask for it.
            if (Settings.GeneralSettings.Log)
            {
                InitLogger();
            }
            AddPresetsFromSettingsToList();
        }

        private void InitLogger()
        {
            string logfile = Path.GetFullPath("PerformanceTest.log");
            LoggingHelper.InitFileLogger("PerformanceTestPrinter", LogLevel.Info, logfile);
        }

        public System.Collections.Generic.IList<string> Documents { get; set; }
        public PerformanceTestSettings Settings { get; private set; }

        public Action Shutdown { get; set; }

        public Preset CurrentPreset
        {
            get
            {
                // Null before PresetsListView is assigned. The cast also gives null when no item
                // is current, for example after the last preset is deleted.
                if (PresetsListView == null)
                    return null;

                return PresetsListView.CurrentItem as Preset;
            }
        }

        public ObservableCollection<Preset> Presets { get; set; }
        public ICollectionView PresetsListView { get; set; }
        public ObservableCollection<TestSetResult> Results { get; set; }

        public DelegateCommand StartAllCommand { get; set; }

        public DelegateCommand SaveCommand { get; set; }
        public DelegateCommand CancelTestCommand { get; set; }

        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                RaisePropertyChanged("IsRunning");
            }
        }

        private bool _displayShowResultButton;
        private bool _isRunning;
        private string _status;

        public DelegateCommand ShowResult { get; set; }

        public bool DisplayShowResultButton { get { return _displayShowResultButton; } set { _displayShowResultButton = value; RaisePropertyChanged("DisplayShowResultButton"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        private PerformanceTestManager _testManager;
        private Thread _thread;

        private void ShowResultExecute(object obj)
        {
            // _testManager is set by StartTest, so this needs a run to have been started. Any
            // error starting Explorer is swallowed and the click then does nothing.
            string path = _testManager.ResultFolderPath;

            try
            {
                Process.Start("explorer.exe", path);
            }
            catch (Exception)
            {
            }
        }

        private void CancelTestExecute(object obj)
        {
            // Thread.Abort stops the test thread wherever it is; IsRunning and Status are then
            // reset here on the UI side.
            _thread.Abort();
            IsRunning = false;
            Status = "Test was canceled.";
        }

        private void StartAllExecute(object obj)
        {
            DisplayShowResultButton = false;

            // If the user declines to clear the spool folder, the run does not start and IsRunning
            // is not set.
            if (!CheckSpoolFolderForFiles())
                return;

            IsRunning = true;

            // The test runs on its own thread so the window stays responsive. The thread is kept
            // in a field so CancelTestExecute can abort it.
            _thread = new Thread(StartTest);
            _thread.Start();
        }

        private void StartTest()
        {
            // Each run gets a new manager, with the run count and the job ordering flag taken from
            // the general settings. Presets is read here on the worker thread.
            _testManager = new PerformanceTestManager(Settings.GeneralSettings.Runs, Settings.GeneralSettings.CreatePrintJobsFirst);
            _testManager.AddResult += TestManager_AddResult;
            _testManager.UpdateStatus += TestManager_UpdateStatus;
            foreach (var preset in Presets)
            {
                if (preset.IsEnabled)
                    _testManager.AddPreset(preset);
            }
            _testManager.RunTestSet();
        }

        private void TestManager_UpdateStatus(object sender, StringEventArgs e)
        {
            _dispatcher.Invoke(new Action(() => { Status = e.Message; }));
            // The exact text "Test completed" is the only status that ends a run here. It sets
            // IsRunning to false and shows the result button; any other text only updates Status.
            if (e.Message.Equals("Test completed"))
            {
                _dispatcher.Invoke(new Action(() => { IsRunning = false; }));
                _dispatcher.Invoke(new Action(() => { DisplayShowResultButton = true; }));
            }
        }

        private void TestManager_AddResult(object sender, TestSetResult data)
        {
            // Inserting at index 0 keeps the newest result at the top of the list.
            _dispatcher.Invoke(new Action(() => { Results.Insert(0, data); }));
        }

        private void SaveExecute(object obj)
        {
            // Settings.Presets is rebuilt from the editable list, so deleted and new presets reach
            // the saved file. SaveSuccessful is called only when saving succeeded and a callback
            // was set.
            Settings.Presets.Clear();
            foreach (var preset in Presets)
            {
                Settings.Presets.Add(preset);
            }
            if (PerformanceTestSettingsManager.SaveSettings(Settings) && SaveSuccessful != null)
            {
                SaveSuccessful();
            }
        }

        private void AddPresetsFromSettingsToList()
        {
            foreach (var preset in Settings.Presets)
            {
                // App_OnStartup opens the window only when at least one document exists, so First
                // has an item to return here.
                if (!Documents.Contains(preset.Document))
                    preset.Document = Documents.First();
                Presets.Add(preset);
            }
            PresetsListView.MoveCurrentToFirst();
        }

        /// <summary>
        /// Runs the current preset once, on the calling thread, with only a result handler
        /// attached.
        /// </summary>
        private void StartCurrentExecute(object obj)
        {
            if (!CheckSpoolFolderForFiles())
                return;

            _testManager = new PerformanceTestManager(1, Settings.GeneralSettings.CreatePrintJobsFirst);
            _testManager.AddResult += TestManager_AddResult;
            _testManager.AddPreset(CurrentPreset);
            _testManager.RunTestSet();
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Example: with presets "A" and "B", "B" and "" are rejected and "C" is accepted. Equals
        /// compares case-sensitively, so "b" is also accepted.
        /// </summary>
        public InputBoxValidation PresetNameIsValid(string name)
        {
            if (name == null)
                return new InputBoxValidation(false, "The entered preset name is invalid or does already exist.");

            if(name.Length <=0)
                return new InputBoxValidation(false, "The entered preset name is invalid or does already exist.");

            var isValid = !Presets.Any(x => x.Name.Equals(name));

            string message = isValid ? null : "The entered preset name is invalid or does already exist.";

            return new InputBoxValidation(isValid, message);
        }

        public void DeleteCurrentPreset()
        {
            // After removal the first preset becomes current, or none when the list is now empty.
            Presets.Remove(CurrentPreset);
            PresetsListView.MoveCurrentToFirst();
        }

        public void AddNewPreset(string newName)
        {
            // A new preset starts as a copy of the current one, or with defaults when none is
            // selected, and then becomes current.
            Preset newPreset = CurrentPreset == null ? new Preset() : CurrentPreset.Copy();
            newPreset.Name = newName;
            Presets.Add(newPreset);
            PresetsListView.MoveCurrentToLast();
        }

        public void RenameCurrentPreset(string newName)
        {
            CurrentPreset.Name = newName;
            // Refresh re-reads the view so the changed name is shown.
            PresetsListView.Refresh();
        }

        private bool CheckSpoolFolderForFiles()
        {
            var tempPath = new TempPathWrapper();
            var spoolFolder = Path.Combine(tempPath.TempFolder, "Spool");

            if (!Directory.Exists(spoolFolder))
                return true;

            // The enumeration is lazy: Any and the delete loop each walk the folder tree again.
            var jobsInSpoolFolder = Directory.EnumerateFiles(spoolFolder, "*", System.IO.SearchOption.AllDirectories);

            if (!jobsInSpoolFolder.Any())
                return true;

            if(!QueryDeleteFilesInSpool())
                return false;

            foreach (var jobInSpoolFolder in jobsInSpoolFolder)
            {
                File.Delete(jobInSpoolFolder);
            }

            foreach (var directory in Directory.EnumerateDirectories(spoolFolder))
            {
                // Recursive, so empty folders below go too; the files were deleted above.
                Directory.Delete(directory, true);
            }

            return true;
        }

        private bool QueryDeleteFilesInSpool()
        {
            var result = MessageWindow.ShowTopMost(
            "PrintJobs found in spool. Should those files be deleted?", "Delete spool files?", MessageWindowButtons.YesNo,
                MessageWindowIcon.Question);
            if (result.Equals(MessageWindowResponse.Yes))
                return true;
            return false;
        }

        public bool CheckForChangesInPresets()
        {
            // Same copy step as SaveExecute, so the comparison sees the presets as currently
            // edited. This also changes Settings.Presets without saving it.
            Settings.Presets.Clear();
            foreach (var preset in Presets)
            {
                Settings.Presets.Add(preset);
            }
            return PerformanceTestSettingsManager.CheckForChangesInPresets(Settings);
        }
    }
}
