/*
 * Shows the printer mappings of the selected profile through a filtered collection view and
 * exposes commands to add, remove and rename printers. UpdatePrinterView rebuilds that view over
 * the provider's current list and moves the CollectionChanged subscription to it.
 * OnCollectionChanged only refreshes the emptiness flag. MountView hooks profile and settings
 * changes to the rebuild, and UnmountView unhooks them.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Services;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.UserControls.Profiles;
using taldario.PDFCreatorServer.UI.Presentation.Commands.PrinterCommands;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Queues {
    public class QueuePrinterViewModel : ProfileUserControlViewModel<QueueSettingsTranslation> {
        private readonly ICurrentSettings<ObservableCollection<PrinterMapping>> _printerMappingProvider;

        public ICommand AddPrinterAsyncCommand { get; }

        public ICommand RemovePrinterAsyncCommand { get; }

        public ICommand RenamePrinterAsyncCommand { get; }

        /// <summary>
        /// The list that OnCollectionChanged is attached to, kept so the handler can be removed
        /// from it when the provider hands out a different list.
        /// </summary>
        private ObservableCollection<PrinterMapping> activeList;

        /// <summary>
        /// True when no mapping passes the profile filter; the setter raises nothing, so every
        /// writer calls RaisePropertyChanged for it afterwards.
        /// </summary>
        public bool QueueHasNoPrinter { get; set; }

        public ICollectionView CurrentQueuePrinters { get; private set; }

        public QueuePrinterViewModel(ITranslationUpdater translationUpdater, ISelectedProfileProvider selectedProfileProvider, ICurrentSettings<ObservableCollection<PrinterMapping>> printerMappingProvider, ICommandLocator commandLocator, IDispatcher dispatcher) : base(translationUpdater, selectedProfileProvider, dispatcher) {
            _printerMappingProvider = printerMappingProvider;

            AddPrinterAsyncCommand = commandLocator.GetCommand<AddPrinterAsyncCommand>();
            RemovePrinterAsyncCommand = commandLocator.GetCommand<RemovePrinterAsyncCommand>();
            RenamePrinterAsyncCommand = commandLocator.GetCommand<RenamePrinterAsyncCommand>();

            // Builds the view right away so it has content before MountView runs; this also
            // attaches OnCollectionChanged to the list.
            UpdatePrinterView(_printerMappingProvider.Settings, null);
        }

        private void UpdatePrinterView(object sender = null, EventArgs args = null) {
            var newList = _printerMappingProvider.Settings;
            if (activeList != null) {
                activeList.CollectionChanged -= OnCollectionChanged;
            }

            var view = CollectionViewSource.GetDefaultView(newList);
            // Keeps only mappings whose ProfileGuid equals the selected profile's Guid; the filter
            // is reassigned on every call, so switching profiles re-filters even when the list is
            // unchanged.
            view.Filter = o => ((PrinterMapping) o).ProfileGuid == CurrentProfile.Guid;
            CurrentQueuePrinters = view;
            QueueHasNoPrinter = CurrentQueuePrinters.IsEmpty;
            RaisePropertyChanged(nameof(CurrentQueuePrinters));
            RaisePropertyChanged(nameof(QueueHasNoPrinter));
            activeList = newList;
            activeList.CollectionChanged += OnCollectionChanged;
        }

        /// <summary>
        /// Only recomputes the flag, because the filtered view already wraps the same observable
        /// list.
        /// </summary>
        private void OnCollectionChanged(object sender = null, EventArgs args = null) {
            QueueHasNoPrinter = CurrentQueuePrinters.IsEmpty;
            RaisePropertyChanged(nameof(CurrentQueuePrinters));
            RaisePropertyChanged(nameof(QueueHasNoPrinter));
        }

        public override void MountView() {
            // A profile switch changes the filter key and a settings change may replace the list,
            // so both need a full rebuild.
            _selectedProfileProvider.SelectedProfileChanged += UpdatePrinterView;
            _selectedProfileProvider.SettingsChanged += UpdatePrinterView;
            // Detached from the list the constructor may have attached it to; UpdatePrinterView
            // below attaches it to the current list once.
            _printerMappingProvider.Settings.CollectionChanged -= OnCollectionChanged;
            UpdatePrinterView();
            base.MountView();
        }

        public override void UnmountView() {
            _selectedProfileProvider.SelectedProfileChanged -= UpdatePrinterView;
            _selectedProfileProvider.SettingsChanged -= UpdatePrinterView;
            _printerMappingProvider.Settings.CollectionChanged -= OnCollectionChanged;
            base.UnmountView();
        }
    }
}
