/*
 * Drives the queue and printer commands of the queue settings screen through GuiContext, and each
 * test starts from one queue named First. The commands get the interaction request, whose Input
 * and Response give the user's answers, along with wrappers from GuiContext.Settings for the
 * queues and the printer mappings. Results are checked in Current's profiles and mappings and in
 * the machine's printer list. Printer names begin with a random prefix for each test instance, and
 * Dispose deletes every printer that still carries it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.DesignTime;
using taldario.PDFCreatorServer.Service.Settings;
using taldario.PDFCreatorServer.UI.Presentation.Commands.PrinterCommands;
using taldario.PDFCreatorServer.UI.Presentation.Commands.QueueManagementCommands;
using taldario.PDFCreatorServer.UI.Presentation.Views.Queues;
using Xunit;

namespace PDFCreatorServer.Tests.Gui
{
    /// <summary>
    /// Queues and their printers as the queue settings screen changes them.
    /// </summary>
    public class QueueAndPrinterCommandsTest : IDisposable
    {
        private readonly GuiContext _gui;
        /// <summary>
        /// Eight hex digits of a new GUID make the prefix unique. Renamed printers only extend it,
        /// for example with " B", so Dispose still finds them.
        /// </summary>
        private readonly string _printer = "Queue Test " + Guid.NewGuid().ToString("N").Substring(0, 8);

        public QueueAndPrinterCommandsTest()
        {
            var settings = new ServerSettings { Queues = { new ConversionProfile { Name = "First", Guid = "first", TargetDirectory = TestEnvironment.NewFolder() } } };
            _gui = new GuiContext(settings);
        }

        public void Dispose()
        {
            // StartsWith matches both an added printer and its renamed form.
            foreach (var printer in _gui.PrinterHelper.GetPDFCreatorPrinters().Where(p => p.StartsWith(_printer)))
                _gui.UacAssistant.DeletePrinter(printer);
        }

        /// <summary>
        /// The property is read from Current on each access, so it sees a collection replaced by
        /// the commands.
        /// </summary>
        private ObservableCollection<PrinterMapping> Mappings => _gui.Current.PrinterMappings;

        /// <summary>
        /// A new command is built on every call, each over fresh settings wrappers.
        /// </summary>
        private QueueAddCommand QueueAddCommand() => new QueueAddCommand(_gui.Request, _gui.Settings(s => s.Queues), _gui.Settings(s => s.ApplicationSettings.PrinterMappings),
            _gui.Current, _gui.TranslationUpdater, _gui.PrinterHelper, _gui.UacAssistant);

        [Fact]
        public void AddedQueueGetsItsPrinterAndRemovingItDeletesThePrinter()
        {
            // The add dialog gets the printer name as input, and the new queue takes the same
            // name.
            _gui.Request.Input = _printer;
            QueueAddCommand().Execute(null);

            var queue = _gui.Current.SelectedProfile;
            Assert.Equal(_printer, queue.Name);
            Assert.Contains(queue, _gui.Current.Profiles);
            Assert.Contains(_printer, _gui.PrinterHelper.GetPDFCreatorPrinters());
            // The new printer is mapped to the Guid of the new queue.
            Assert.Equal(queue.Guid, Mappings.Single(m => m.PrinterName == _printer).ProfileGuid);

            // Removing the selected queue also deletes its printer and mapping, and the selection
            // falls back to First.
            new QueueRemoveCommand(_gui.Request, _gui.Settings(s => s.Queues), _gui.Settings(s => s.ApplicationSettings.PrinterMappings), _gui.Current,
                _gui.TranslationUpdater, _gui.UacAssistant).Execute(null);
            Assert.DoesNotContain(queue, _gui.Current.Profiles);
            Assert.Equal("First", _gui.Current.SelectedProfile.Name);
            Assert.DoesNotContain(_printer, _gui.PrinterHelper.GetPDFCreatorPrinters());
            Assert.Empty(Mappings);
        }

        [Fact]
        public void QueueListFollowsSavedSettingsRenamesAndRemovals()
        {
            var viewModel = new QueueSettingsViewModel(_gui.TranslationUpdater, _gui.Current, _gui.Settings(s => s.Queues), new DesignTimeCommandLocator(), new QueuedDispatcher());
            var announced = new List<string>();
            viewModel.PropertyChanged += (sender, args) => announced.Add(args.PropertyName);
            viewModel.MountView();

            // Saving replaces the queues by copies: the list and the selection follow them.
            _gui.Current.Profiles.Add(new ConversionProfile { Name = "Second", Guid = "second" });
            announced.Clear();
            _gui.Current.StoreCurrentSettings();
            Assert.Contains(nameof(viewModel.Queues), announced);
            // After the save, the selection is the first profile object now in Current, not the
            // object from before the save.
            Assert.Same(_gui.Current.Profiles[0], viewModel.SelectedQueue);

            announced.Clear();
            _gui.Request.Input = "Renamed";
            // Rename acts on the selected queue, First, which is why "Renamed" leads the list
            // afterwards.
            new QueueRenameCommand(_gui.Request, _gui.Current, _gui.Settings(s => s.Queues), _gui.TranslationUpdater).Execute(null);
            Assert.Contains(nameof(viewModel.Queues), announced);
            Assert.Equal(new[] { "Renamed", "Second" }, viewModel.Queues.Select(q => q.Name));

            // A removed queue gives way to the one left; without queues the hint shows.
            var remove = new QueueRemoveCommand(_gui.Request, _gui.Settings(s => s.Queues), _gui.Settings(s => s.ApplicationSettings.PrinterMappings), _gui.Current,
                _gui.TranslationUpdater, _gui.UacAssistant);
            // The first remove takes the selected queue, Renamed, and Second becomes selected.
            remove.Execute(null);
            Assert.Equal("Second", viewModel.SelectedQueue.Name);
            announced.Clear();
            // The second remove empties the list, so HasNoQueues must be both true and announced.
            remove.Execute(null);
            Assert.True(viewModel.HasNoQueues);
            Assert.Contains(nameof(viewModel.HasNoQueues), announced);
            viewModel.UnmountView();
        }

        [Fact]
        public void QueueNamesMustBeNewAndNotEmpty()
        {
            var rename = new QueueRenameCommand(_gui.Request, _gui.Current, _gui.Settings(s => s.Queues), _gui.TranslationUpdater);
            _gui.Current.Profiles.Add(new ConversionProfile { Name = "Second", Guid = "second" });

            // A name that Second already uses and a blank name both leave the queue unchanged;
            // only a new, non-empty name is applied.
            _gui.Request.Input = "Second";
            rename.Execute(null);
            Assert.Equal("First", _gui.Current.SelectedProfile.Name);
            _gui.Request.Input = " ";
            rename.Execute(null);
            Assert.Equal("First", _gui.Current.SelectedProfile.Name);
            _gui.Request.Input = "Renamed";
            rename.Execute(null);
            Assert.Equal("Renamed", _gui.Current.SelectedProfile.Name);
        }

        [Fact]
        public void NewQueueIsNotAddedWhenTheUserCancels()
        {
            // An empty name acts as cancelling the dialog, and neither a queue nor a mapping must
            // be added.
            _gui.Request.Input = "";
            QueueAddCommand().Execute(null);
            Assert.Single(_gui.Current.Profiles);
            Assert.Empty(Mappings);
        }

        [Fact]
        public async Task PrintersOfAQueueAreAddedRenamedAndRemoved()
        {
            // One assistant serves add, rename and remove, each answered through the same request.
            var assistant = new PrinterAssistant(_gui.Request, _gui.UacAssistant, _gui.PrinterHelper, _gui.TranslationUpdater);
            var mappings = _gui.Settings(s => s.ApplicationSettings.PrinterMappings);

            _gui.Request.Input = _printer;
            // The printer is added for the selected queue First, whose Guid is "first".
            await new AddPrinterAsyncCommand(_gui.Current, mappings, assistant).ExecuteAsync(null);
            Assert.Equal("first", Mappings.Single().ProfileGuid);
            Assert.Contains(_printer, _gui.PrinterHelper.GetPDFCreatorPrinters());

            _gui.Request.Input = _printer + " B";
            var rename = new RenamePrinterAsyncCommand(_gui.Current, mappings, assistant);
            // CanExecute takes the name of the printer to rename as its parameter.
            Assert.True(rename.CanExecute(_printer));
            var shown = Mappings.Single();
            await rename.ExecuteAsync(_printer);
            Assert.Equal(_printer + " B", Mappings.Single().PrinterName);
            // The printer list shows the renamed printer as a new item.
            Assert.NotSame(shown, Mappings.Single());
            Assert.Contains(_printer + " B", _gui.PrinterHelper.GetPDFCreatorPrinters());
            Assert.DoesNotContain(_printer, _gui.PrinterHelper.GetPDFCreatorPrinters());

            var remove = new RemovePrinterAsyncCommand(_gui.Current, mappings, assistant);
            // With the answer No the removal is declined and the mapping stays. With Yes both the
            // mapping and the printer go.
            _gui.Request.Response = MessageResponse.No;
            await remove.ExecuteAsync(_printer + " B");
            Assert.Single(Mappings);
            _gui.Request.Response = MessageResponse.Yes;
            await remove.ExecuteAsync(_printer + " B");
            Assert.Empty(Mappings);
            Assert.DoesNotContain(_printer + " B", _gui.PrinterHelper.GetPDFCreatorPrinters());
        }
    }
}
