using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;
using Prism.Regions;
using taldario.Obsidian;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings
{
    /// <summary>
    /// The application settings: the tabs of IApplicationSettingsTabs with their views.
    /// </summary>
    public class ApplicationSettingsViewModel : ObservableObject
    {
        private SettingsTab _selectedTab;

        public ApplicationSettingsViewModel(IApplicationSettingsTabs applicationSettingsTabs, IContainerExtension container, IRegionManager regionManager)
        {
            Tabs = applicationSettingsTabs.Tabs.Select(tab => new SettingsTab
            {
                Name = tab.ViewTypes.First().Name,
                Header = container.Resolve(tab.ViewModelType),
                HelpTopic = tab.HelpTopic,
                // The tab's views and, as view discovery does, those the shell registered with the
                // tab's region since, each once.
                CreateViews = () => tab.ViewTypes.Union(regionManager.GetViewTypes(tab.RegionName)).Select(container.Resolve).ToList()
            }).ToList();
            _selectedTab = Tabs.FirstOrDefault();
        }

        public IList<SettingsTab> Tabs { get; }

        public SettingsTab SelectedTab
        {
            get => _selectedTab;
            set
            {
                _selectedTab = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Selects the tab that shows the view of that name.
        /// </summary>
        public void SelectTab(string viewName)
        {
            SelectedTab = Tabs.FirstOrDefault(t => t.Views.Any(v => v.GetType().Name == viewName)) ?? SelectedTab;
        }
    }
}
