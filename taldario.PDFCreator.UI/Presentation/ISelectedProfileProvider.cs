/*
 * Holds the selected conversion profile, which can also be set, and raises separate events when
 * the selection changes and when the settings change.
 */
using System;
using System.ComponentModel;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.UI.Presentation
{
    public interface ISelectedProfileProvider
    {
        ConversionProfile SelectedProfile { get; set; }
        event PropertyChangedEventHandler SelectedProfileChanged;
        event EventHandler SettingsChanged;
    }
}
