/*
 * Contract to load settings from an ini file given by name.
 */
using taldario.DataStorage;

namespace taldario.PDFCreator.Core.SettingsManagement.SettingsLoading
{
    public interface IIniSettingsLoader
    {
        ISettings LoadIniSettings(string fileName);
    }
}
