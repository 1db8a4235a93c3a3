/*
 * Contract giving the program's language and raising an event when the language changes.
 */
using System;

namespace taldario.PDFCreator.Core.SettingsManagementInterface
{
    public interface IApplicationLanguageProvider
    {
        string GetApplicationLanguage();
        event EventHandler<LanguageChangedEventArgs> LanguageChanged;
    }
}
