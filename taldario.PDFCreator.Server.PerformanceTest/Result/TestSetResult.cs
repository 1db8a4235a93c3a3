/*
 * Holds the combined outcome of all runs of one preset, together with that preset's parameters. It
 * derives from EventArgs so the whole object can be passed as an event argument.
 */
using System;
using System.Collections.Generic;

namespace taldario.PDFCreator.Server.PerformanceTest.Result
{
  public class TestSetResult : EventArgs
  {
    public IList<TestResult> TestResults { get; set; }


    public string Preset { get; set; }
    public string Document { get; set; }
    public int Runs { get; set; }

    public TimeSpan TimePerRunAverage { get; set; }
    public TimeSpan TimePerRunMin { get; set; }
    public TimeSpan TimePerRunMax { get; set; }

    public TimeSpan TotalTime { get; set; }

    /// <summary>
    /// Minimum, maximum and truncated integer average of the per-run MsPerJob values in
    /// TestResults.
    /// </summary>
    public int MsPerJobAverage { get; set; }
    public int MsPerJobMin { get; set; }
    public int MsPerJobMax { get; set; }

    public int NumberOfJobs { get; set; }
    public int NumberOfPrinters { get; set; }
    public int NumberOfThreadsInService { get; set; }
    public bool CreateJobsFirst { get; set; }
  }
}
