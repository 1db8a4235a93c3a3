/*
 * Settings for the designer. The constructor makes one default profile and selects it. Neither
 * event is ever raised here, and StoreCurrentSettings and Reset do nothing, so bindings see only
 * this one profile.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.UI.Presentation.DesignTime
{
    /// <summary>
    /// For the designer: one empty profile, nothing stored.
    /// </summary>
    public class DesignTimeCurrentSettingsProvider : ICurrentSettingsProvider
    {
        public DesignTimeCurrentSettingsProvider()
        {
            Profiles = new ObservableCollection<ConversionProfile> { new ConversionProfile() };
            // The selected profile is the collection's own instance, not a copy.
            SelectedProfile = Profiles[0];
        }

        public ConversionProfile SelectedProfile { get; set; }
        public ObservableCollection<ConversionProfile> Profiles { get; }
        public event PropertyChangedEventHandler SelectedProfileChanged;
        public event EventHandler SettingsChanged;

        public void StoreCurrentSettings()
        {
        }

        public void Reset(bool fullClone)
        {
        }
    }
}
