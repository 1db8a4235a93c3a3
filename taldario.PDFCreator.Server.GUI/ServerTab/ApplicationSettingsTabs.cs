/*
 * Defines the server GUI's application settings tabs as one tab region that holds four tabs:
 * general, debug, title replacement and license. Each tab is tied to its own content region and
 * help topic, and is either a multi-view tab or a single-view tab.
 */
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Help;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.DebugSettings;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.General;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.License;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.TitleReplacementSettings;
using taldario.PDFCreator.UI.Presentation.UserControls.Settings.UsageStatisticsSettings;
using taldario.PDFCreator.UI.PrismHelper.Tab;
using taldario.PDFCreatorServer.UI.Presentation.Views.Settings;

namespace taldario.PDFCreator.Server.GUI.ServerTab
{
    public class ApplicationSettingsTabs : TabRegion, IApplicationSettingsTabs
    {
        public ApplicationSettingsTabs()
            : base(RegionNames.ApplicationSettingsTabsRegion)
        {
            // The general tab puts four views into one content region: language, multithreading,
            // update interval and usage statistics.
            Add(new MultiTab<GeneralSettingsViewModel>(
                RegionNames.GeneralSettingsTabContentRegion,
                HelpTopic.ApplicationSettingsGeneralTab,
                typeof(LanguageSelectionSettingsView),
                typeof(MultiThreadingView),
                typeof(UpdateIntervalSettingsView),
                typeof(UsageStatisticsView)
            ));

            // The debug tab groups event log, restore and export settings, and uses the general
            // tab's help topic instead of a topic of its own.
            Add(new MultiTab<DebugSettingsViewModel>(
                RegionNames.DebugSettingsTabContentRegion,
                HelpTopic.ApplicationSettingsGeneralTab,
                typeof(EventLogSettingView),
                typeof(RestoreSettingsView),
                typeof(ExportSettingView))
            );

            // Single-view tabs pair one view with its view model type in their content region.
            Add(new SimpleTab<TitleReplacementsView, TitleReplacementsViewModel>(
                RegionNames.TitleReplacementTabContentRegion,
                HelpTopic.ApplicationSettingsTitleReplacementTab)
            );

            Add(new SimpleTab<LicenseSettingsView, LicenseSettingsViewModel>(
                RegionNames.LicenseSettingsRegion,
                HelpTopic.ApplicationSettingsLicenseTab
            ));
        }
    }
}
