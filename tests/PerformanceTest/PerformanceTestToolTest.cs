/*
 * Checks PerformanceTestSettingsManager, which loads and saves the performance test's presets,
 * backs up the server's registry settings and PDFCreator printers, and restores them. It also
 * checks ResultLogger's CSV output. The manager is built on the service container's settings
 * loader, a UacAssistant and a PrinterHelper, and the tests use these same helpers to change
 * printers and registry settings around it. Printers a test adds are deleted at its end or in a
 * finally block, and the working directory is restored in one.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Printing.Port;
using taldario.PDFCreator.Core.Printing.Printer;
using taldario.PDFCreator.UI.Presentation.Assistants;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreatorServer.PerformanceTest;
using taldario.PDFCreatorServer.PerformanceTest.Result;
using taldario.PDFCreatorServer.Service;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;
using Xunit;

namespace PDFCreatorServer.Tests.PerformanceTest
{
    /// <summary>
    /// The performance test's presets in its ini file, its result files and the settings and
    /// printers it restores on close.
    /// </summary>
    public class PerformanceTestToolTest
    {
        /// <summary>
        /// Hands out the helpers it builds, so a test can change registry settings and printers
        /// with the same objects the manager uses.
        /// </summary>
        private static PerformanceTestSettingsManager NewSettingsManager(out IServerSettingsLoader loader, out IUacAssistant uacAssistant, out IPrinterHelper printerHelper)
        {
            TestEnvironment.Init();
            loader = ServiceBootstrapper.ConfigureContainer().GetInstance<IServerSettingsLoader>();
            uacAssistant = new UacAssistant(new AssemblyHelper(typeof(PerformanceTestToolTest).Assembly));
            printerHelper = new taldario.PDFCreator.Core.Printing.Printer.PrinterHelper();
            return new PerformanceTestSettingsManager(loader, uacAssistant, printerHelper);
        }

        [Fact]
        public void PresetsAreSavedInTheIniFileAndChangesSeen()
        {
            var manager = NewSettingsManager(out _, out _, out _);
            var folder = Directory.GetCurrentDirectory();
            // Switches to an empty folder so the manager finds no ini file there; the finally
            // block restores the working directory for other tests.
            Directory.SetCurrentDirectory(TestEnvironment.NewFolder());
            try
            {
                // First run: no ini yet, and closing finds nothing to save.
                var settings = manager.LoadSettings();
                Assert.False(manager.CheckForChangesInPresets(settings));
                settings.GeneralSettings.Runs = 3;
                settings.Presets.Add(new Preset { Name = "Small", Jobs = 10, Printers = 2, Threads = 4, Document = "a.rtf" });
                manager.SaveSettings(settings);

                // Reloading shows that the run count and the single preset survive the round trip;
                // the freshly loaded presets count as unchanged until a preset's job count is
                // edited.
                var loaded = manager.LoadSettings();
                Assert.Equal(3, loaded.GeneralSettings.Runs);
                Assert.Equal(new[] { "Small" }, loaded.Presets.Select(p => p.Name));
                Assert.Equal(10, loaded.Presets[0].Jobs);
                Assert.False(manager.CheckForChangesInPresets(loaded));
                loaded.Presets[0].Jobs = 20;
                Assert.True(manager.CheckForChangesInPresets(loaded));
            }
            finally
            {
                Directory.SetCurrentDirectory(folder);
            }
        }

        [Fact]
        public void ResultsAreWrittenAsCsv()
        {
            var logger = new ResultLogger();
            logger.LogResult(new TestSetResult
            {
                Preset = "Small", Runs = 2, Document = "a.rtf", NumberOfPrinters = 2, NumberOfThreadsInService = 4, NumberOfJobs = 10,
                MsPerJobAverage = 150, MsPerJobMin = 100, MsPerJobMax = 200,
                TestResults = new[] { new TestResult(TimeSpan.FromSeconds(1), 100), new TestResult(TimeSpan.FromSeconds(2), 200) }
            });

            var lines = File.ReadAllLines(Path.Combine(logger.ResultDirectory, "Result.csv"));
            Assert.StartsWith("JobsFirst;Preset;", lines[0]);
            // JobsFirst is not set and is written as false. The other values follow in order:
            // preset, runs, document, printers, threads and jobs, then the average, minimum and
            // maximum milliseconds per job.
            Assert.StartsWith("false;Small;2;a.rtf;2;4;10;150;100;200;", lines[1]);
            var preset = File.ReadAllLines(Path.Combine(logger.ResultDirectory, "Preset_Small.csv"));
            // Each TestResult becomes a line of its number and its duration; for example, 1 second
            // and 100 give 100;0:00:01;. Only the last two lines are compared, so any lines above
            // them do not matter.
            Assert.Equal(new[] { "100;0:00:01;", "200;0:00:02;" }, preset.Skip(preset.Length - 2));
        }

        [Fact]
        public void SettingsAndPrintersAreRestoredOnClose()
        {
            var manager = NewSettingsManager(out var loader, out var uacAssistant, out var printerHelper);
            // A random six-character suffix keeps the printer name from clashing with existing
            // printers.
            var printer = "Performance Restore " + Guid.NewGuid().ToString("N").Substring(0, 6);
            uacAssistant.AddPrinter(printer, true);
            var original = loader.LoadSettings();
            original.ApplicationSettings.PrinterMappings.Add(new PrinterMapping(printer, original.Queues[0].Guid));
            loader.SaveSettingsInRegistry(original);
            // The backup is taken after the new printer and its mapping are saved, so they are
            // part of what RestoreSettings must bring back.
            manager.BackUpExistingSettings();

            // The test replaces printers and settings.
            uacAssistant.DeletePrinter(printerHelper.GetPDFCreatorPrinters().ToArray());
            uacAssistant.AddPrinters(new[] { printer + " Test" }, true);
            var changed = loader.LoadSettings();
            // Picks a thread count that differs from the backed-up one, so the restore has a
            // change to undo.
            changed.ServerAppSettings.NumberOfThreads = original.ServerAppSettings.NumberOfThreads == 1 ? 2 : 1;
            loader.SaveSettingsInRegistry(changed);

            // After the restore, the original printer is back, the test printer is gone and the
            // thread count matches the backup.
            manager.RestoreSettings();
            var printers = printerHelper.GetPDFCreatorPrinters();
            Assert.Contains(printer, printers);
            Assert.DoesNotContain(printer + " Test", printers);
            Assert.Equal(original.ServerAppSettings.NumberOfThreads, loader.LoadSettings().ServerAppSettings.NumberOfThreads);
            // Removes the printer this test added.
            uacAssistant.DeletePrinter(printer);
        }

        [Fact]
        public void TestPrintersGetAPortEachWhenOnePortPerPrinterIsSet()
        {
            NewSettingsManager(out _, out var uacAssistant, out _);
            var printers = new[] { "Performance Port A", "Performance Port B" };
            // As the test adds its printers when OnePortPerPrinter is set.
            uacAssistant.AddPrinters(printers, true);
            try
            {
                var ports = printers.Select(printer =>
                {
                    // Reads each printer's Port value from its key under the local machine
                    // printers key; two distinct values mean one port per printer.
                    using (var key = Registry.LocalMachine.OpenSubKey(PrinterProvider.PrintersKey + "\\" + printer))
                        return (string)key.GetValue("Port");
                }).ToList();
                Assert.Equal(2, ports.Distinct().Count());
                // Their jobs still reach the spool folder the service reads.
                var portReader = new PrinterPortReader();
                // Each port's temp folder must equal that of the pdfcmon port.
                Assert.All(ports, port => Assert.Equal(portReader.ReadPrinterPort("pdfcmon").TempFolderName, portReader.ReadPrinterPort(port).TempFolderName));
            }
            finally
            {
                uacAssistant.DeletePrinter(printers);
            }
        }
    }
}
