/*
 * Code-behind for the main window. It hands the view model its Shutdown and SaveSuccessful
 * callbacks and backs up the existing server settings while the window is being built. Button
 * handlers ask the user through dialogs for a preset name, a delete confirmation or unsaved
 * changes, then call the view model. The close button and the window's Closed event both go
 * through Shutdown, which restores the backed-up settings and printers before ending the process.
 * F1 opens the help topic from a help file found beside the executable or two folders up.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using taldario.PDFCreator.Shared.Helper;
using taldario.PDFCreator.Shared.ViewModels;
using taldario.PDFCreator.Shared.Views;

namespace taldario.PDFCreator.Server.PerformanceTest.GUI
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            ViewModel.Shutdown = Shutdown;
            ViewModel.SaveSuccessful = SaveSuccessful;

            // Writes the current server settings to an ini file, which RestoreSettings reads back
            // when the window shuts down.
            PerformanceTestSettingsManager.BackUpExistingSettings();

            UserGuideHelper.HelpFile = FindHelpFilePath();
        }

        public MainWindowViewModel ViewModel
        {
            // The cast throws for any other DataContext type and yields null when none is set; the
            // constructor relies on it being set once InitializeComponent has run.
            get { return (MainWindowViewModel)DataContext; }
        }

        private void CreateNewButton_OnClick(object sender, RoutedEventArgs e)
        {
            string userInput = QueryPresetName();

            // Null means the dialog was cancelled, so no preset is added.
            if (userInput == null)
                return;

            ViewModel.AddNewPreset(userInput);
        }

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            if(!QueryDeletePreset())
                return;

            ViewModel.DeleteCurrentPreset();
        }

        private bool QueryDeletePreset()
        {
            string message = string.Format("Do you really want to delete the preset {0}", ViewModel.CurrentPreset.Name);
            string caption = "Delete preset";

            var result = MessageWindow.ShowTopMost(message, caption, MessageWindowButtons.YesNo,
                MessageWindowIcon.Warning);

            if (result != MessageWindowResponse.Yes)
                return false;

            return true;
        }

        private void RenameButton_OnClick(object sender, RoutedEventArgs e)
        {
            var oldPreset = ViewModel.CurrentPreset;

            // The current name is offered as the starting text. Because PresetNameIsValid rejects
            // any name already in the list, keeping the same name counts as invalid.
            string userInput = QueryPresetName(oldPreset.Name);

            if (userInput == null)
                return;

            ViewModel.RenameCurrentPreset(userInput);
        }

        private string QueryPresetName(string name = null)
        {
            var inputBoxWindow = new InputBoxWindow();

            // The dialog is given the view model's check, which rejects null, empty and already
            // used names.
            inputBoxWindow.IsValidInput = ViewModel.PresetNameIsValid;
            inputBoxWindow.QuestionText = "Please enter a name for the preset:";
            inputBoxWindow.InputText = name ?? "NewPreset";
            inputBoxWindow.Title = "Preset name";

            var dialogResult = inputBoxWindow.ShowDialog();
            // ShowDialog returns a nullable bool; both null and false count as a cancel.
            if (dialogResult == null || !dialogResult.Value)
                return null;

            return inputBoxWindow.InputText;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.CheckForChangesInPresets())
            {
                // QueryKeepChanges returns true when the user answers No, meaning they want to
                // stay, so the method returns before Shutdown.
                if (QueryKeepChanges())
                    return;
            }

            Shutdown();
        }

        private bool QueryKeepChanges()
        {
            string message = "You have made changes to the presets that were not yet saved."
                             + " Do you want to exit the application and discard them?";
            string caption = "Unsaved changes";

            var result = MessageWindow.ShowTopMost(message, caption, MessageWindowButtons.YesNo,
                MessageWindowIcon.Error);

            // The question asks whether to discard, so No means keep the changes and the window
            // stays open.
            return result == MessageWindowResponse.No;
        }

        private void Shutdown()
        {
            PerformanceTestSettingsManager.RestoreSettings();
            // Environment.Exit ends the process with code 0, only after the settings and printers
            // have been restored.
            Environment.Exit(0);
        }

        private void MainWindow_OnClosed(object sender, EventArgs e)
        {
            // Closing the window any other way still restores the settings and printers.
            Shutdown();
        }

        private void ShowHelp()
        {
            // Any exception from opening help is shown to the user in a message window, so the
            // application keeps running.
            try
            {
                UserGuideHelper.ShowHelp(HelpTopic.PerformanceTest);
            }
            catch (Exception exception)
            {
                MessageWindow.ShowTopMost(exception.Message, "Error", MessageWindowButtons.OK,
                    MessageWindowIcon.Error);
            }
        }

        private void MainWindow_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                ShowHelp();
            }
        }

        private void ClearListButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Clears only the displayed result list; presets and settings are left as they are.
            ViewModel.Results.Clear();
        }

        private void SaveSuccessful()
        {
            MessageWindow.ShowTopMost("The presets were successfully saved.", "Save successful", MessageWindowButtons.OK, MessageWindowIcon.Information);
        }

        private string FindHelpFilePath()
        {
            // Tried in order: a UserGuide folder beside the executable, then one two levels up.
            // The first folder that holds PDFCreator.chm wins.
            var relativePaths = new[] { @"UserGuide", @"..\..\UserGuide" };

            string binDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            foreach (var path in relativePaths)
            {
                string folder = Path.GetFullPath(Path.Combine(binDir, path));
                string file = Path.Combine(folder, "PDFCreator.chm");
                if (Directory.Exists(folder) && File.Exists(file))
                    return file;
            }

            // Empty path when neither location has the file.
            return "";
        }
    }
}
