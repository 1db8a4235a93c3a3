/*
 * Wires the performance test's object graph into a SimpleInjector container. It registers
 * interactions, printer and language helpers, registry-based installation paths, server settings
 * loading, threading and communication services, file and registry wrappers, the action order and
 * typed settings views. Nearly every registration is a singleton, so all consumers of an interface
 * share one instance. Several concrete classes are registered once and exposed under several
 * service types so they all resolve to the same object. ConfigureContainer must run before
 * anything is resolved, and it also fills the static ViewRegistry.
 */
using CommunicationClient;
using taldario.DataStorage.Storage;
using taldario.Obsidian;
using taldario.Obsidian.Interaction;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Actions;
using taldario.PDFCreator.Conversion.ActionsInterface;
using taldario.PDFCreator.Conversion.Actions.Actions;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Core.Printing.Port;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Core.SettingsManagement.DefaultSettings;
using taldario.PDFCreator.Core.SettingsManagementInterface;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.UI.Presentation.Help;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Tokens;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.UserControls.Dialogs;
using taldario.PDFCreator.UI.Presentation.UserControls.Misc;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreator.Utilities.Process;
using taldario.PDFCreator.Utilities.Threading;
using taldario.PDFCreator.Utilities.UserGuide;
using taldario.PDFCreatorServer.PerformanceTest.Test;
using taldario.PDFCreatorServer.Service.ServiceCore;
using taldario.PDFCreatorServer.Service.ServiceCore.Assistant;
using taldario.PDFCreatorServer.Service.ServiceCore.EventHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using taldario.PDFCreatorServer.Service.Settings;
using taldario.PDFCreatorServer.UI.Presentation;
using taldario.PDFCreatorServer.UI.Presentation.Helper;
using taldario.PDFCreatorServer.UI.Presentation.Settings;
using SimpleInjector;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Media;
using Lifestyle = SimpleInjector.Lifestyle;

namespace taldario.PDFCreatorServer.PerformanceTest
{
    public class PerformanceTestBootstrapper
    {
        /// <summary>
        ///     Registers the application's dependencies in the SimpleInjector container
        /// </summary>
        /// <param name="container"></param>
        public void ConfigureContainer(Container container)
        {
            // The invoker and request are singletons so every view model shares one interaction
            // channel. RegisterInteractions then binds the interaction types to their views in the
            // static registry, not in the container.
            container.RegisterSingleton<IInteractionInvoker, InteractionInvoker>();
            container.RegisterSingleton<IInteractionRequest, InteractionRequest>();
            RegisterInteractions();

            RegisterPrinterHelper(container);

            RegisterLanguageProvider(container);

            // The settings key is derived from the base key, for example
            // Software\taldario\PDFCreator Server\Settings, and both are read from the
            // LocalMachine hive.
            var regPath = @"Software\taldario\PDFCreator Server";
            container.RegisterSingleton<IInstallationPathProvider>(() => new InstallationPathProvider(
                regPath, regPath + @"\Settings",
                @"{0001B4FD-9EA3-4D90-A79E-FD14BA3AB01D}", Microsoft.Win32.RegistryHive.LocalMachine));

            // Registered as the concrete class because consumers resolve it directly. Its three
            // constructor dependencies, the settings loader, UAC assistant and printer helper, are
            // all registered in this method.
            container.RegisterSingleton<PerformanceTestSettingsManager>();
            container.RegisterSingleton<IDefaultSettingsBuilder, ServerDefaultSettingsBuilder>();
            container.RegisterSingleton<IServerSettingsManager, ServerSettingsManager>();
            container.RegisterSingleton<IServerSettingsProvider, ServerSettingsProvider>();
            container.RegisterSingleton<ITokenHelper, TokenHelper>();
            container.RegisterSingleton<IPathUtil, PathUtil>();
            container.RegisterSingleton<IProcessStarter, ProcessStarter>();
            container.RegisterSingleton<IScriptActionHelper, ScriptAction>(); //ScriptAction == IScriptActionHelper
            container.RegisterSingleton<IServerSettingsLoader, ServerSettingsLoader>();
            container.RegisterSingleton<IServerFolderProvider, ServerFolderProvider>();
            container.RegisterSingleton<IThreadNumberCalculator, ThreadNumberCalculator>();
            container.RegisterSingleton<IPrinterPortReader, PrinterPortReader>();
            container.RegisterSingleton<IDataStorageFactory, DataStorageFactory>();
            container.RegisterSingleton<IUacAssistant, UacAssistant>();
            container.RegisterSingleton<IShellExecuteHelper, ShellExecuteHelper>();
            container.RegisterSingleton<IPDFCreatorNameProvider, PDFCreatorNameProvider>();
            container.RegisterSingleton<ISystemPrinterProvider, SystemPrinterProvider>();
            container.RegisterSingleton<IAssemblyHelper, AssemblyHelper>();

            container.RegisterSingleton<IPerformanceTestFactory, PerformanceTestFactory>(); 
            // Register without a lifestyle is transient in SimpleInjector, so each resolve of
            // HelpCommandHandler, and of IClipboardService below, creates a new object.
            container.Register<HelpCommandHandler>();
            container.RegisterSingleton<IThreadManager, ThreadManager>();
            container.RegisterSingleton<IServiceClientEvents, ServiceClientEvents>();
            container.RegisterSingleton<ICommunicationClientController, CommunicationClientController>();
            container.RegisterSingleton<IUserGuideLauncher, ServerUserGuideLauncher>();
            container.RegisterSingleton<IUserGuideHelper, UserGuideHelper>();
            container.RegisterSingleton<ITranslationUpdater, TranslationUpdater>();

            // The factory is built explicitly because its constructor takes an argument, here
            // null, that the container would not supply.
            container.RegisterSingleton<Translatable.ITranslationFactory>(() =>
                new Translatable.TranslationFactory(null));
            // GetType() returns the runtime type, so a subclass of this bootstrapper registers its
            // own assembly, not this one.
            container.RegisterSingleton(() => GetType().Assembly);
            container.Register<IClipboardService, ClipboardService>();
            container.RegisterSingleton<IFontHelper, FontHelper>();

            container.RegisterSingleton<IActionOrderChecker, ActionOrderChecker>();


            // The highlight color is a fixed mid gray with equal red, green and blue of 120.
            container.RegisterSingleton<IHightlightColorRegistration>(() =>
                new HightlightColorRegistration(Color.FromRgb(120, 120, 120)));

            // File, path, directory and registry access go through these SystemWrapper interfaces,
            // so consumers depend on interfaces instead of the static System.IO and registry
            // classes.
            container.RegisterSingleton<SystemInterface.IO.IFile, SystemWrapper.IO.FileWrap>();
            container.RegisterSingleton<SystemInterface.IO.IPath, SystemWrapper.IO.PathWrap>();
            container.RegisterSingleton<SystemInterface.IO.IDirectory, SystemWrapper.IO.DirectoryWrap>();
            container.RegisterSingleton<SystemInterface.Microsoft.Win32.IRegistry, SystemWrapper.Microsoft.Win32.RegistryWrap>();
            container.RegisterSingleton<ISoundPlayer, SoundPlayer>();

            // Virtual so a subclass can supply a different action order. The settings providers
            // are registered last, and their lambdas resolve the shared provider only when they
            // are first requested.
            RegisterActions(container);

            RegisterCurrentSettingsProvider(container);
            RegisterAllTypedSettingsProvider(container);
        }

        /// <summary>
        /// One registration object is added under three service types so they share a single
        /// instance. Separate RegisterSingleton calls would give each service type its own
        /// instance.
        /// </summary>
        private void RegisterCurrentSettingsProvider(Container container)
        {
            var registration = Lifestyle.Singleton.CreateRegistration<ServerCurrentSettingsProvider>(container);
            container.AddRegistration(typeof (ServerCurrentSettingsProvider), registration);

            container.AddRegistration(typeof (ICurrentSettingsProvider), registration);
            container.AddRegistration(typeof (ISelectedProfileProvider), registration);
        }

        protected virtual void RegisterActions(Container container)
        {
            // These names are handed unchanged to ActionOrderHelper. The order of this list is the
            // order it receives, so changing the order here changes it there.
            var actionTypesInOrder = new List<string>
            {
                "BackgroundPage",
                "AttachmentPage",
                "CoverPage",
                "Stamping",
                "Ftp",
                "EmailSmtpSettings",
                "Printing",
                "EmailClientSettings",
                "Scripting",
                "DropboxSettings",
                "HttpSettings",
                "Security",
                "Signature"
            };

            container.RegisterSingleton<IActionOrderHelper>(() => new ActionOrderHelper(actionTypesInOrder));
        }

        /// <summary>
        /// Each call exposes one part of ServerSettings as its own ICurrentSettings&lt;T&gt;, from
        /// narrow parts such as Accounts up to all of ApplicationSettings.
        /// </summary>
        private void RegisterAllTypedSettingsProvider(Container container)
        {
            RegisterTypedSettingsProvider(settings => settings.ApplicationSettings.Accounts, container);
            RegisterTypedSettingsProvider(settings => settings.ApplicationSettings.PrinterMappings, container);
            RegisterTypedSettingsProvider(settings => settings.ApplicationSettings.TitleReplacement, container);
            RegisterTypedSettingsProvider(settings => settings.Queues, container);

            RegisterTypedSettingsProvider(settings => settings.ServerAppSettings, container);

            RegisterTypedSettingsProvider(settings => settings.ApplicationSettings, container);
            RegisterTypedSettingsProvider(settings => settings.ApplicationSettings.UpdateInterval, container);
            RegisterTypedSettingsProvider(settings => settings.ApplicationSettings.JobHistory, container);
            RegisterTypedSettingsProvider(settings => settings.ApplicationSettings.UsageStatistics, container);
        }

        /// <summary>
        /// The expression is captured and passed to ServerCurrentSettings together with the shared
        /// provider, which is resolved from the container only on the first request. Because this
        /// is a singleton per TTarget, each target type can be registered only once.
        /// </summary>
        private void RegisterTypedSettingsProvider<TTarget>(Expression<Func<ServerSettings, TTarget>> expression,
            Container container)
        {
            container.RegisterSingleton<ICurrentSettings<TTarget>>(
                () => new ServerCurrentSettings<TTarget>(expression, container.GetInstance<ServerCurrentSettingsProvider>()));
        }

        /// <summary>
        /// Maps each interaction type to the view that displays it; this is static state outside
        /// the container.
        /// </summary>
        private void RegisterInteractions()
        {
            ViewRegistry.RegisterInteraction(typeof (MessageInteraction), typeof (MessageView));
            ViewRegistry.RegisterInteraction(typeof (InputInteraction), typeof (InputBoxUserControl));
        }

        /// <summary>
        /// One PrinterHelper instance serves as IPrinterHelper, as IPrinterProvider and as itself.
        /// </summary>
        private void RegisterPrinterHelper(Container container)
        {
            var registration = Lifestyle.Singleton.CreateRegistration<PrinterHelper>(container);
            container.AddRegistration(typeof (IPrinterHelper), registration);
            container.AddRegistration(typeof (IPrinterProvider), registration);
            container.AddRegistration(typeof (PrinterHelper), registration);
        }

        /// <summary>
        /// The same shared-registration pattern, so the application and general language interfaces
        /// resolve to one PerformanceTestLanguageProvider.
        /// </summary>
        private void RegisterLanguageProvider(Container container)
        {
            var registration = Lifestyle.Singleton.CreateRegistration<PerformanceTestLanguageProvider>(container);
            container.AddRegistration(typeof (IApplicationLanguageProvider), registration);
            container.AddRegistration(typeof (ILanguageProvider), registration);
            container.AddRegistration(typeof (PerformanceTestLanguageProvider), registration);
        }
    }
}
