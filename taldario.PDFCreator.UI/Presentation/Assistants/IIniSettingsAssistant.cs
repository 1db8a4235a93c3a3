/*
 * Loads settings from a chosen ini file, and saves the settings into one.
 */
using System.Threading.Tasks;

namespace taldario.PDFCreator.UI.Presentation.Assistants
{
    public interface IIniSettingsAssistant
    {
        Task<bool> LoadIniSettings();
        bool SaveIniSettings();
    }
}
