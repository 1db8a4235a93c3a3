/*
 * Runs every added preset in order, each for the configured number of runs, and turns the results
 * of those runs into one TestSetResult per preset. A fresh PerformanceTest is built for every run,
 * so the setup of printers and settings is repeated each time. Each summary goes to a ResultLogger
 * created once per RunTestSet call and then to AddResult handlers, while UpdateStatus and
 * SetDisplayTime report progress. RunTestSet works synchronously, so the events fire on the
 * calling thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using taldario.PDFCreatorServer.PerformanceTest.Result;

namespace taldario.PDFCreatorServer.PerformanceTest.Test
{
    internal class PerformanceTestManager
    {
        private readonly GeneralSettings _settings;
        private readonly IPerformanceTestFactory _performanceTestFactory;
        private readonly IList<Preset> _presets;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public PerformanceTestManager(GeneralSettings settings, IPerformanceTestFactory performanceTestFactory)
        {
            _settings = settings;
            _performanceTestFactory = performanceTestFactory;
            _presets = new List<Preset>();
        }

        public string ResultFolderPath { get; set; }

        public event EventHandler<TestSetResult> AddResult;
        public event EventHandler<StringEventArgs> UpdateStatus;
        public event EventHandler SetDisplayTime;

        public void AddPreset(Preset preset)
        {
            _presets.Add(preset);
        }

        public void RunTestSet()
        {
            var resultLogger = new ResultLogger();

            // Set before any run starts, so handlers can read the folder while the tests are still
            // going.
            ResultFolderPath = resultLogger.ResultDirectory;

            foreach (var testPreset in _presets)
            {
                var results = new List<TestResult>();

                for (var i = 0; i < _settings.Runs; i++)
                {
                    // Raised without a null check, unlike the other events, so a handler must be
                    // attached before RunTestSet is called.
                    SetDisplayTime.Invoke(this, EventArgs.Empty);

                    var updateString = $"Run {i + 1}/{_settings.Runs} in Preset {testPreset.Name}";
                    _logger.Info("Executing: " + updateString);
                    UpdateStatus?.Invoke(this, new StringEventArgs(updateString));

                    var test = _performanceTestFactory.BuildPerformanceTest(testPreset, _settings);
                    var result = test.RunTest();

                    results.Add(result);
                }

                // With zero runs the list is empty and Min throws InvalidOperationException. For
                // per-job times of 100, 120 and 110 ms the average is 110, and JobsPerSec is
                // 1000/110 = 9.09, rounded to 9.1. JobsPerSec uses the unrounded average, not
                // MsPerJobAverage.
                var testSetResult = new TestSetResult
                {
                    CreateJobsFirst = _settings.CreatePrintJobsFirst,
                    Preset = testPreset.Name,
                    Document = testPreset.Document,
                    Runs = _settings.Runs,
                    NumberOfJobs = testPreset.Jobs,
                    NumberOfPrinters = testPreset.Printers,
                    NumberOfThreadsInService = testPreset.Threads,

                    MsPerJobMin = results.Select(tr => tr.MsPerJob).Min(),
                    MsPerJobMax = results.Select(tr => tr.MsPerJob).Max(),
                    MsPerJobAverage = (int)results.Select(tr => tr.MsPerJob).Average(),

                    JobsPerSec = Math.Round((1000.0 / results.Select(tr => tr.MsPerJob).Average()), 1),

                    TimePerRunMin = results.Select(tr => tr.TimeTotal).Min(),
                    TimePerRunMax = results.Select(tr => tr.TimeTotal).Max(),
                    TimePerRunAverage = TimeSpan.FromTicks((long)results.Select(tr => tr.TimeTotal.Ticks).Average()),
                    TotalTime = TimeSpan.FromTicks(results.Select(tr => tr.TimeTotal.Ticks).Sum()),

                    TestResults = results
                };

                resultLogger.LogResult(testSetResult);

                AddResult?.Invoke(this, testSetResult);
            }
            UpdateStatus?.Invoke(this, new StringEventArgs("Test completed"));
        }
    }
}
