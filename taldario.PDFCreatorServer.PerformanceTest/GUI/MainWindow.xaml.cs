/*
 * Code-behind for the main window. It asks the user for preset names and confirmations through the
 * injected interaction request and passes the answers on to the view model. The constructor backs
 * up the current settings. Every exit path ends in Shutdown: the close button, the Closed event
 * and the view model's Shutdown callback. Shutdown restores the settings on a worker thread behind
 * a progress window and then ends the process.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using MahApps.Metro.Controls;
using taldario.Obsidian;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Help;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreator.Utilities.UserGuide;

namespace taldario.PDFCreatorServer.PerformanceTest.GUI
{
    public partial class MainWindow : MetroWindow
    {
        private readonly PerformanceTestSettingsManager _performanceTestSettingsManager;
        private readonly IUserGuideLauncher _userGuideLauncher;

        public MainWindow(IInteractionRequest interactionRequest,
            MainWindowViewModel viewModel,
            PerformanceTestSettingsManager performanceTestSettingsManager,
            HelpCommandHandler helpCommandHandler,
            IAssemblyHelper assemblyHelper,
            IUserGuideLauncher userGuideLauncher)
        {
            // This must come first, because the ViewModel property below just casts DataContext.
            DataContext = viewModel;
            InteractionRequest = interactionRequest;
            _performanceTestSettingsManager = performanceTestSettingsManager;
            _userGuideLauncher = userGuideLauncher;

            InitializeComponent();

            ViewModel.Shutdown = async () => { await Shutdown(); };

            ViewModel.SaveSuccessful = SaveSuccessful;

            // Saves the current settings so that Shutdown can put them back.
            _performanceTestSettingsManager.BackUpExistingSettings();
            helpCommandHandler.RegisterHelpCommandBinding();

            SetUserGuide(assemblyHelper);
        }

        public IInteractionRequest InteractionRequest { get; }
        public MainWindowViewModel ViewModel => (MainWindowViewModel) DataContext;

        private void SetUserGuide(IAssemblyHelper assemblyHelper)
        {
            var assemblyDir = assemblyHelper.GetAssemblyDirectory();
            var userGuidePaths = new[]
            {
                @"UserGuide\PDFCreator_english.chm",
                @"PDFCreator_english.chm"
            };

            // The candidate paths are tried in order, relative to the assembly folder. The first
            // file that exists becomes the user guide, and if none exists no guide is set.
            foreach (var path in userGuidePaths)
            {
                var checkPath = Path.Combine(assemblyDir, path);
                if (!File.Exists(checkPath))
                    continue;

                _userGuideLauncher.SetUserGuide(checkPath);
                return;
            }
        }

        private async void CreateNewButton_OnClick(object sender, RoutedEventArgs e)
        {
            var name = await QueryPresetName();
            // A null name means the dialog was cancelled.
            if (name == null)
                return;

            ViewModel.AddNewPreset(name);
        }

        private async void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!await QueryDeletePreset())
                return;

            ViewModel.DeleteCurrentPreset();
        }

        private async Task<bool> QueryDeletePreset()
        {
            var message = "Do you really want to delete the preset " + ViewModel.CurrentPreset.Name;
            var caption = "Delete preset";

            var interaction = new MessageInteraction(message, caption, MessageOptions.YesNo, MessageIcon.Error);
            await InteractionRequest.RaiseAsync(interaction);

            // Only an explicit Yes deletes the preset.
            return interaction.Response == MessageResponse.Yes;
        }

        private async void RenameButton_OnClick(object sender, RoutedEventArgs e)
        {
            var currentPreset = ViewModel.CurrentPreset;

            var name = await QueryPresetName(currentPreset.Name);

            if (name == null)
                return;

            ViewModel.RenameCurrentPreset(name);
        }

        private async Task<string> QueryPresetName(string name = default(string))
        {
            // The view model's validator rejects empty names and names already in the list. When
            // no name is given, the field starts as NewPreset.
            var interaction = new InputInteraction("Preset name", "Please enter a name for the preset:",
                ViewModel.PresetNameIsValid)
            {
                InputText = name ?? "NewPreset"
            };

            await InteractionRequest.RaiseAsync(interaction);

            return interaction.Success ? interaction.InputText : null;
        }

        private async void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Example: with unsaved changes, answering Yes (discard) makes QueryKeepChanges return
            // false and the window shuts down. Answering No keeps the window open.
            var changesInPreset = ViewModel.CheckForChangesInPresets();
            if (changesInPreset)
                changesInPreset = await QueryKeepChanges();

            if (changesInPreset) return;

            await Shutdown();
        }

        private async Task<bool> QueryKeepChanges()
        {
            var message =
                "You have made changes to the presets that were not yet saved. Do you want to exit the application and discard them?";
            var caption = "Unsaved changes";

            var interaction = new MessageInteraction(message, caption, MessageOptions.YesNo, MessageIcon.Question);
            await InteractionRequest.RaiseAsync(interaction);

            // Yes means discard and exit, so the result is true only when the user answers No and
            // wants to keep the changes.
            return interaction.Response == MessageResponse.No;
        }

        private async Task Shutdown()
        {
            var restoreWindow = new RestoreSettingsWindow();

            // An owner is set only while this window is visible. Otherwise, as after it has
            // closed, the restore window is centered on the screen.
            if (IsVisible)
                restoreWindow.Owner = this;
            else
                restoreWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            restoreWindow.Show();

            // The restore runs on the thread pool so that the UI thread stays free to show the
            // restore window meanwhile.
            await Task.Run(() => { _performanceTestSettingsManager.RestoreSettings(); });

            restoreWindow.Hide();
            // Ends the whole process, including any test thread still running.
            Environment.Exit(0);
        }

        private async void MainWindow_OnClosed(object sender, EventArgs e)
        {
            // Closing the window through its frame also restores the backed-up settings.
            await Shutdown();
        }

        private void ClearListButton_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.Results.Clear();
        }

        private void SaveSuccessful()
        {
            var notification = new MessageInteraction("The presets were successfully saved.", "Save successful",
                MessageOptions.OK, MessageIcon.Information);

            InteractionRequest.Raise(notification);
        }
    }
}
