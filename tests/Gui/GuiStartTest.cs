/*
 * Checks three parts of the admin GUI's start. First, a container built with only the service core
 * registration and the history job events handler must hand out the server's conversion workflow.
 * Second, the start's condition check must take the translation language from the stored settings
 * and fall back to English when that value is gone. Third, the single instance condition must fail
 * while another process of the same name runs and the mutex is held. The language test changes the
 * machine's stored settings and puts the old language back before its asserts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using SimpleInjector;
using taldario.PDFCreator.Core.Services.JobEvents;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreator.Server.GUI.Startup;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreatorServer.Service;
using taldario.PDFCreatorServer.Service.ServiceCore.Factories;
using taldario.PDFCreatorServer.Service.ServiceCore.JobHistory;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using taldario.PDFCreatorServer.Service.Settings;
using Translatable;
using Xunit;

namespace PDFCreatorServer.Tests.Gui
{
    /// <summary>
    /// The start of the admin GUI: the service core its container shares, its language, and one
    /// instance.
    /// </summary>
    public class GuiStartTest
    {
        [Fact]
        public void GuiServiceCoreResolvesTheConversionWorkflow()
        {
            TestEnvironment.Init();
            // A bare container rather than ConfigureContainer, so it holds only what
            // RegisterServiceCore adds plus the one collection registered below.
            var container = new Container();
            // The GUI's container joins the service core as ServerUiBootstrapper does (WPF aside).
            ServiceBootstrapper.RegisterServiceCore(container, "GUI");
            container.Collection.Register<IJobEventsHandler>(new[] { typeof(HistoryJobEventsHandler) }, Lifestyle.Singleton);

            Assert.IsType<ServerConversionWorkflow>(container.GetInstance<IWorkflowFactory>().CreateWorkflow());
        }

        [Fact]
        public void StartReadsTheLanguageWhereTheSettingsStoreIt()
        {
            var gui = new GuiContext(new ServerSettings());
            var manager = gui.Core.GetInstance<IServerSettingsManager>();
            manager.LoadSettings();
            // The test works on a copy of the loaded settings and keeps the old language so it can
            // restore it afterwards.
            var settings = manager.Settings.Copy();
            var language = settings.ApplicationSettings.Language;
            settings.ApplicationSettings.Language = "de";
            manager.SaveSettings(settings);
            var translationHelper = new BaseTranslationHelper();

            // AppStart gets a condition check with no conditions and the translation helper, and
            // every other argument is null, so CheckApplicationConditions runs without any of
            // them.
            new AppStart(null, null, new CheckAllConditionsAndShowMessage(new IStartupCondition[0], null), translationHelper, null, null, null, null, null, null, null, null, null)
                .CheckApplicationConditions();
            // Without a Language value the start goes on in English.
            using (var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\taldario\\PDFCreator Server\\Settings\\GeneralSettings", true))
                key.DeleteValue("Language");
            var withoutLanguage = new BaseTranslationHelper();
            new AppStart(null, null, new CheckAllConditionsAndShowMessage(new IStartupCondition[0], null), withoutLanguage, null, null, null, null, null, null, null, null, null)
                .CheckApplicationConditions();
            // The original language is saved again before any assert can fail.
            settings.ApplicationSettings.Language = language;
            manager.SaveSettings(settings);

            Assert.Equal("de", translationHelper.CurrentLanguage);
            Assert.Equal("en", withoutLanguage.CurrentLanguage);
        }

        [Fact]
        public void SecondInstanceFailsItsConditionAtOnce()
        {
            // A unique mutex name keeps other runs from interfering.
            var name = "PDFCreatorServerTest-" + Guid.NewGuid();
            var first = new GlobalMutex(name);
            // The first instance holds the mutex for the whole test.
            first.Acquire();
            // The second instance: a process of this one's name, while the first holds the mutex.
            var copy = Path.Combine(TestEnvironment.NewFolder(), Process.GetCurrentProcess().ProcessName);
            File.Copy("/bin/sleep", copy);
            using (var second = Process.Start(copy, "30"))
            {
                var secondStart = new Thread(() => new GlobalMutex(name).Acquire()) { IsBackground = true };
                secondStart.Start();
                // The join must finish within 5 seconds, so a second Acquire on the held name
                // returns instead of waiting.
                Assert.True(secondStart.Join(5000));
                var result = new SingleUiInstanceCondition(new TranslationFactory(null)).Check();
                // The process is killed and the mutex released before the asserts, so a failing
                // assert leaves neither behind.
                second.Kill();
                first.Release();

                // The condition must fail and ask for its message to be shown.
                Assert.False(result.IsSuccessful);
                Assert.True(result.ShowMessage);
            }
        }
    }
}
