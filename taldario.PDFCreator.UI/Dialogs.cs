using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Ioc;
using Prism.Regions;
using taldario.Obsidian;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.ViewModelBases;
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Dialogs
{
    public class DialogTranslation : ITranslatable
    {
        public string Ok { get; private set; } = "OK";
        public string Cancel { get; private set; } = "Cancel";
        public string Yes { get; private set; } = "Yes";
        public string No { get; private set; } = "No";
    }

    /// <summary>
    /// A message: the buttons its options name; the one pressed is its response.
    /// </summary>
    public class MessageViewModel : OverlayViewModelBase<MessageInteraction, DialogTranslation>
    {
        public MessageViewModel(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
            RespondCommand = new DelegateCommand(response =>
            {
                Interaction.Response = (MessageResponse)response;
                FinishInteraction();
            });
        }

        public override string Title => Interaction?.Title;
        public ICommand RespondCommand { get; }

        public IEnumerable<MessageResponse> Responses
        {
            get
            {
                switch (Interaction?.Buttons)
                {
                    case MessageOptions.OKCancel: return new[] { MessageResponse.OK, MessageResponse.Cancel };
                    case MessageOptions.YesNo: return new[] { MessageResponse.Yes, MessageResponse.No };
                    case MessageOptions.YesNoCancel: return new[] { MessageResponse.Yes, MessageResponse.No, MessageResponse.Cancel };
                    default: return new[] { MessageResponse.OK };
                }
            }
        }

        protected override void HandleInteractionObjectChanged()
        {
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(Responses));
        }
    }

    /// <summary>
    /// Asks for a text; OK is possible while the text is valid.
    /// </summary>
    public class InputBoxViewModel : OverlayViewModelBase<InputInteraction, DialogTranslation>
    {
        public InputBoxViewModel(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
            OkCommand = new DelegateCommand(_ => Close(true), _ => Interaction != null && Interaction.IsValidInput(InputText).IsValid);
            CancelCommand = new DelegateCommand(_ => Close(false));
        }

        public override string Title => Interaction?.Title;
        public DelegateCommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        public string ValidationMessage => Interaction?.IsValidInput(InputText).Message;

        public string InputText
        {
            get => Interaction?.InputText;
            set
            {
                Interaction.InputText = value;
                RaisePropertyChanged(nameof(ValidationMessage));
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        private void Close(bool success)
        {
            Interaction.Success = success;
            FinishInteraction();
        }

        protected override void HandleInteractionObjectChanged()
        {
            RaisePropertyChanged(nameof(Title));
            RaisePropertyChanged(nameof(InputText));
            RaisePropertyChanged(nameof(ValidationMessage));
            OkCommand.RaiseCanExecuteChanged();
        }
    }
}

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings
{
    /// <summary>
    /// One tab of the application settings: its view model as header and its views, made when
    /// they are first shown.
    /// </summary>
    public class SettingsTab
    {
        private IList<object> _views;

        public string Name { get; set; }
        public object Header { get; set; }
        public Func<IList<object>> CreateViews { get; set; }
        public IList<object> Views => _views ?? (_views = CreateViews());
    }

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
