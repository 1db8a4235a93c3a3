/*
 * Keeps a working copy of the server settings for the UI. It starts from a default with one empty
 * queue. Each time the server settings provider raises SettingsChanged, it replaces the copy with
 * a clone, reselects the queue with the same Guid (or else the first queue), and raises change
 * notifications. Profiles, accounts, title replacements and printer mappings are read straight
 * from whichever copy is current, so a reference taken before an update still points into the old
 * copy. StoreCurrentSettings hands the working copy back to the provider.
 */
using taldario.Obsidian;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.Settings;
using taldario.PDFCreator.Conversion.ActionsInterface;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Presentation;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace taldario.PDFCreatorServer.UI.Presentation.Settings
{
    public class ServerCurrentSettingsProvider : ObservableObject, ICurrentSettingsProvider, ISelectedProfileProvider
    {
        private readonly IServerSettingsProvider _serverSettingsProvider;
        private ConversionProfile _selectedProfile;
        /// <summary>
        /// Starts with a single default queue so SelectedProfile has a value before the server's
        /// settings arrive.
        /// </summary>
        private ServerSettings _currentSettings = DefaultSettings();

        private static ServerSettings DefaultSettings()
        {
            // The collection initializer adds to the Queues collection the new object already
            // holds; it does not assign a new collection.
            return new ServerSettings {Queues = {new ConversionProfile()}};
        }

        public ConversionProfile SelectedProfile
        {
            get => _selectedProfile;
            set
            {
                // Null is ignored, so if an update brings no queues the previous profile stays
                // selected even though it is no longer in Profiles.
                if (value != null)
                {
                    _selectedProfile = value;
                    RaisePropertyChanged(nameof(SelectedProfile));
                    SelectedProfileChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedProfile)));
                }
            }
        }

        public ObservableCollection<ConversionProfile> Profiles
        {
            get => _currentSettings.Queues;
        }

        public CurrentCheckSettings CheckSettings
        {
            // Builds a new object on every read from the collections of the current copy.
            get => new CurrentCheckSettings(Profiles, PrinterMappings, Accounts);
        }

        public ConversionProfile GetProfileByName(string name)
        {
            // Returns the first profile with that name, or null if none matches.
            return Profiles.FirstOrDefault(p => p.Name == name);
        }

        public event PropertyChangedEventHandler SelectedProfileChanged;
        public event EventHandler SettingsChanged;

        public int GetRegisteredSelectedProfileChangedListener()
        {
            return 0;
        }

        public Accounts Accounts
        {
            get => _currentSettings.ApplicationSettings.Accounts;
        }

        public ObservableCollection<TitleReplacement> TitleReplacements
        {
            get => _currentSettings.ApplicationSettings.TitleReplacement;
        }

        public ObservableCollection<PrinterMapping> PrinterMappings
        {
            get => _currentSettings.ApplicationSettings.PrinterMappings;
        }

        public ServerCurrentSettingsProvider(IServerSettingsProvider serverSettingsProvider)
        {
            // Runs before the subscription, so the selection starts on the default queue.
            SelectedProfile = _currentSettings.Queues.FirstOrDefault();
            _serverSettingsProvider = serverSettingsProvider;
            serverSettingsProvider.SettingsChanged += (sender, args) =>
            {
                UpdateSettings(serverSettingsProvider.Settings);
            };
        }

        private void UpdateSettings(ServerSettings settings)
        {
            // The Guid is taken before the copy is replaced; the old profile object is not in the
            // new copy, so the match has to go by Guid. Example: if the selected queue had Guid
            // "a" and the new settings list queues "b","a", queue "a" is reselected; if "a" is
            // gone, "b" is.
            string currentQueueId = _selectedProfile?.Guid;
            _currentSettings = CloneSettings(settings);
            var newSelectedProfile = _currentSettings.Queues.FirstOrDefault();
            if (currentQueueId != null)
            {
                var foundProfile = _currentSettings.Queues.FirstOrDefault(q => q.Guid == currentQueueId);
                if (foundProfile != null)
                    newSelectedProfile = foundProfile;
            }

            // The setter already raises both notifications for SelectedProfile, and they are
            // raised again below, so listeners can see the selection change twice per update.
            SelectedProfile = newSelectedProfile;

            SettingsChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(nameof(Accounts));
            RaisePropertyChanged(nameof(TitleReplacements));
            RaisePropertyChanged(nameof(PrinterMappings));
            RaisePropertyChanged(nameof(SelectedProfile));
            SelectedProfileChanged?.Invoke(this, new PropertyChangedEventArgs((nameof(SelectedProfile))));
        }

        public void StoreCurrentSettings()
        {
            // Passes the working copy itself, not a clone.
            _serverSettingsProvider.UpdateSettings(_currentSettings);
        }

        public ServerSettings Settings => _currentSettings;

        public void Reset(bool fullClone)
        {
            // Drops local edits by cloning the provider's settings again, whatever fullClone is.
            UpdateSettings(_serverSettingsProvider.Settings);
        }

        private ServerSettings CloneSettings(ServerSettings settings)
        {
            return settings.CopyAndPreserveApplicationSettings();
        }
    }
}
