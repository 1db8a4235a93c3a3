/*
 * Event data for a language change, holding the application settings and the list of conversion
 * profiles passed in; both are set once in the constructor and cannot be reassigned, though the
 * list object is the caller's own.
 */
using System;
using System.Collections.Generic;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.Core.SettingsManagementInterface
{
    public class LanguageChangedEventArgs : EventArgs
    {
        public LanguageChangedEventArgs(ApplicationSettings applicationSettings, IList<ConversionProfile> profiles)
        {
            ApplicationSettings = applicationSettings;
            Profiles = profiles;
        }

        public ApplicationSettings ApplicationSettings { get; }
        public IList<ConversionProfile> Profiles { get; }
    }
}
