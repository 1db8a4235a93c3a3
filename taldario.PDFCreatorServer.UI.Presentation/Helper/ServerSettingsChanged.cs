/*
 * Tracks whether the server settings edited in the UI differ from a reference snapshot. The
 * snapshot is a Copy of the settings, retaken on every save and taken once from the current
 * provider on its first change event. HaveChanged compares the provider's current settings against
 * that snapshot.
 */
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.Settings;
using taldario.PDFCreatorServer.UI.Presentation.Settings;
using System;
using System.Xml.Serialization;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class ServerSettingsChanged : ISettingsChanged
    {
        private readonly ServerCurrentSettingsProvider _serverCurrentSettingsProvider;

        private ServerSettings _currentSettingsSnapshot;

        public ServerSettingsChanged(IServerSettingsManager serverSettingsManager, ServerCurrentSettingsProvider serverCurrentSettingsProvider)
        {
            _serverCurrentSettingsProvider = serverCurrentSettingsProvider;

            serverSettingsManager.SettingsSaved += (sender, args) => TakeSettingsSnapshot(serverSettingsManager.Settings);
            serverCurrentSettingsProvider.SettingsChanged += (sender, args) =>
            {
                // Only the first change event takes a snapshot. Retaking it on later edits would
                // make the snapshot follow the edits, and HaveChanged would then report no change.
                if (_currentSettingsSnapshot == null)
                    TakeSettingsSnapshot();
            };
        }

        public void TakeSettingsSnapshot()
        {
            TakeSettingsSnapshot(_serverCurrentSettingsProvider.Settings);
        }

        private void TakeSettingsSnapshot(ServerSettings settings)
        {
            _currentSettingsSnapshot = settings.Copy();
        }

        public bool HaveChanged()
        {
            // A snapshot must exist first: until a save, a change event or TakeSettingsSnapshot,
            // the field is null.
            return !_currentSettingsSnapshot.Equals(_serverCurrentSettingsProvider.Settings);
        }
    }
}
