/*
 * Gives the GUI tests a service container with their settings applied and the GUI's
 * current-settings layer over its settings provider. AnsweringInteractionRequest records every
 * dialog raised and fills in the response or input the test has set before any callback runs.
 * RaiseAsync goes the same way and returns a task that has already completed. Settings<T> wraps a
 * selector over ServerSettings in the form the queue and printer commands take.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using SimpleInjector;
using taldario.Obsidian.Interaction;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreatorServer.Service;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.Settings;
using taldario.PDFCreatorServer.UI.Presentation.Settings;
using Translatable;

namespace PDFCreatorServer.Tests.Gui
{
    /// <summary>
    /// Answers the GUI's dialogs as the test says: the button of every message and, for an input,
    /// the text (or the proposed one), confirmed when it is valid.
    /// </summary>
    public class AnsweringInteractionRequest : IInteractionRequest
    {
        /// <summary>
        /// Every interaction is kept in the order raised, for the tests to inspect.
        /// </summary>
        public List<IInteraction> Raised { get; } = new List<IInteraction>();
        /// <summary>
        /// Yes by default, so confirmations pass unless a test sets No.
        /// </summary>
        public MessageResponse Response { get; set; } = MessageResponse.Yes;
        public string Input { get; set; }

        public void Raise<T>(T interaction, Action<T> callback = null) where T : IInteraction
        {
            Raised.Add(interaction);
            if (interaction is MessageInteraction message)
                message.Response = Response;
            if (interaction is InputInteraction input)
            {
                // A null Input keeps the dialog's proposed text. An empty string replaces it and
                // is then judged by the dialog's own validation.
                input.InputText = Input ?? input.InputText;
                // Success follows the dialog's validation, so an input it rejects, such as the
                // empty name in the cancel test, acts as the user backing out.
                input.Success = input.IsValidInput(input.InputText).IsValid;
            }
            // The callback sees the interaction after its answer has been filled in.
            callback?.Invoke(interaction);
        }

        public Task<T> RaiseAsync<T>(T interaction) where T : IInteraction
        {
            Raise(interaction);
            // The task is already complete, since no user is waited for.
            return Task.FromResult(interaction);
        }
    }

    /// <summary>
    /// The GUI's current settings over the service core, as the GUI's container joins them, with
    /// printers through the printer stand-in.
    /// </summary>
    public class GuiContext
    {
        public GuiContext(ServerSettings settings)
        {
            TestEnvironment.Init();
            Core = ServiceBootstrapper.ConfigureContainer();
            SettingsProvider = Core.GetInstance<IServerSettingsProvider>();
            Current = new ServerCurrentSettingsProvider(SettingsProvider);
            SettingsProvider.UpdateSettings(settings);
        }

        public Container Core { get; }
        public IServerSettingsProvider SettingsProvider { get; }
        public ServerCurrentSettingsProvider Current { get; }
        public AnsweringInteractionRequest Request { get; } = new AnsweringInteractionRequest();
        public ITranslationUpdater TranslationUpdater { get; } = new TranslationUpdater(new TranslationFactory(null));
        /// <summary>
        /// Printers added through this helper and UacAssistant outlast a test, which is why the
        /// queue tests delete theirs in Dispose.
        /// </summary>
        public IPrinterHelper PrinterHelper { get; } = new taldario.PDFCreator.Core.Printing.Printer.PrinterHelper();
        public IUacAssistant UacAssistant { get; } = new UacAssistant(new AssemblyHelper(typeof(GuiContext).Assembly));

        public ICurrentSettings<T> Settings<T>(Expression<Func<ServerSettings, T>> select)
        {
            // Each call builds a new wrapper over Current. The commands take one wrapper for each
            // part they edit, such as s => s.Queues or the printer mappings.
            return new ServerCurrentSettings<T>(select, Current);
        }
    }
}
