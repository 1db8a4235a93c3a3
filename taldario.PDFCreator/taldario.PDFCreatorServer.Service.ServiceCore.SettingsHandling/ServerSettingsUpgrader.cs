using System.Globalization;
using taldario.DataStorage;
using taldario.PDFCreator.Utilities;

namespace taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling
{
    /// <summary>
    /// Brings stored settings of an older version to the current one, one version at a time.
    /// </summary>
    public class ServerSettingsUpgrader
    {
        private const string VersionKey = "ServerAppSettings\\SettingsVersion";
        private readonly Data _data;
        private readonly IFontHelper _fontHelper;

        public ServerSettingsUpgrader(Data data, IFontHelper fontHelper)
        {
            _data = data;
            _fontHelper = fontHelper;
        }

        public int SettingsVersion
        {
            get
            {
                int.TryParse(_data.GetValue(VersionKey), out var version);
                return version;
            }
        }

        public bool RequiresUpgrade(int targetVersion)
        {
            return SettingsVersion < targetVersion;
        }

        public void Upgrade(int targetVersion)
        {
            // Version 1 is the first versioned layout: there is nothing to move before it.
            for (var version = SettingsVersion; version < targetVersion; version++)
                _data.SetValue(VersionKey, (version + 1).ToString(CultureInfo.InvariantCulture));
        }
    }
}
