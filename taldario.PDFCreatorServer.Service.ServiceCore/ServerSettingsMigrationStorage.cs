/*
 * Storage decorator that reads settings through another IStorage and then upgrades the read data
 * in place to the target version when the upgrader reports it is needed. Writes go straight to the
 * wrapped storage, so upgraded values are stored only when WriteData is later called with that
 * data.
 */
using taldario.DataStorage;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;

namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public class ServerSettingsMigrationStorage : IStorage
    {
        private readonly IStorage _baseStorage;
        private readonly IFontHelper _fontHelper;
        private readonly int _targetVersion;

        public ServerSettingsMigrationStorage(IStorage baseStorage, IFontHelper fontHelper, int targetVersion)
        {
            _baseStorage = baseStorage;
            _fontHelper = fontHelper;
            _targetVersion = targetVersion;
        }

        public void ReadData(Data data)
        {
            _baseStorage.ReadData(data);

            var upgrader = new ServerSettingsUpgrader(data,_fontHelper);
            // Data already at the target version is left as read.
            if (upgrader.RequiresUpgrade(_targetVersion))
            {
                upgrader.Upgrade(_targetVersion);
            }
        }

        public void WriteData(Data data)
        {
            _baseStorage.WriteData(data);
        }
    }
}
