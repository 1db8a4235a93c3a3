using System;
using System.Collections.Generic;
using System.Linq;
using taldario.PDFCreator.Server.PerformanceTest.Result;
using taldario.PDFCreator.Server.PerformanceTest.Settings;
using NLog;

namespace taldario.PDFCreator.Server.PerformanceTest.Test
{
  /// <summary>
  /// Controls the execution of the performance test, performing individual tests and logging the results.
  /// </summary>
  internal class PerformanceTestManager
  {
    /// <summary>
    /// Number of repetitions per preset. Each repetition builds a new PerformanceTest, which
    /// reinstalls printers and resets the service settings.
    /// </summary>
    private readonly int _runs;
    private readonly bool _createJobsFirst;
    private IList<Preset> _presets;
    private Logger _logger = LogManager.GetCurrentClassLogger();

    public PerformanceTestManager(int runs, bool createJobsFirst)
    {
      _runs = runs;
      _createJobsFirst = createJobsFirst;
      _presets = new List<Preset>();
    }

    /// <summary>
    /// Raised when the TestSet is finished to provide the result to the GUI
    /// </summary>
    public event EventHandler<TestSetResult> AddResult;
    /// <summary>
    /// Raised when the status of the test changes, i.e. another test starts or the test is finished
    /// </summary>
    public event EventHandler<StringEventArgs> UpdateStatus;
    public string ResultFolderPath { get; set; }

    public void AddPreset(Preset preset)
    {
      _presets.Add(preset);
    }

    /// <summary>
    /// Run the tests for each preset
    /// </summary>
    public void RunTestSet()
    {
      var resultLogger = new ResultLogger();
      // Read the folder from this logger, because all presets of this set write into its
      // directory.
      ResultFolderPath = resultLogger.ResultDirectory;

      foreach (var preset in _presets)
      {
        var testResults = new List<TestResult>();

        // With zero runs, Min, Max and Average below throw on the empty result list.
        for (var i = 0; i < _runs; i++)
        {
          var runString = string.Format("Run {0}/{1} in Preset {2}", i + 1, _runs, preset.Name);
          _logger.Info("Executing: " + runString);

          // The handler is optional, so it is only raised when something is subscribed.
          if (UpdateStatus != null)
            UpdateStatus(this, new StringEventArgs(runString));

          // The PerformanceTest constructor already stops the service and recreates printers, so
          // every run starts from the same setup.
          var test = new PerformanceTest(preset);
          test.CreatePrintJobsFirst = _createJobsFirst;
          test.RunTest();
          testResults.Add(test.TestResult);
        }


        var testSetResult = new TestSetResult();
        testSetResult.CreateJobsFirst = _createJobsFirst;
        testSetResult.Preset = preset.Name;
        testSetResult.Document = preset.Document;
        testSetResult.Runs = _runs;
        testSetResult.NumberOfJobs = preset.Jobs;
        testSetResult.NumberOfPrinters = preset.Printers;
        testSetResult.NumberOfThreadsInService = preset.Threads;

        testSetResult.MsPerJobMin = testResults.Select(tr => tr.MsPerJob).Min();
        testSetResult.MsPerJobMax = testResults.Select(tr => tr.MsPerJob).Max();
        // The average is truncated to whole milliseconds, for example runs of 100 and 101 ms/job
        // give 100.
        testSetResult.MsPerJobAverage = (int)testResults.Select(tr => tr.MsPerJob).Average();

        testSetResult.TimePerRunMin = testResults.Select(tr => tr.TimeTotal).Min();
        testSetResult.TimePerRunMax = testResults.Select(tr => tr.TimeTotal).Max();
        // TimeSpan cannot be averaged directly, so its ticks are averaged and then turned back
        // into a TimeSpan.
        testSetResult.TimePerRunAverage = new TimeSpan((long) testResults.Select(tr => tr.TimeTotal.Ticks).Average());

        // The sum of all run durations, not the wall-clock time of the whole set, which also
        // includes setup.
        testSetResult.TotalTime = new TimeSpan(testResults.Select(tr => tr.TimeTotal.Ticks).Sum());

        testSetResult.TestResults = testResults;

        resultLogger.LogResult(testSetResult);

        if (AddResult != null) //Ask if there is a subscriber
          AddResult(this, testSetResult);
      }

      if (UpdateStatus != null)
        UpdateStatus(this, new StringEventArgs("Test completed"));
    }
  }
}
