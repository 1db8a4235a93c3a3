using System;

namespace taldario.PDFCreator.Server.PerformanceTest.Result
{
  /// <summary>
  /// A single unit test. Stores TimeSpan and msPerJob of the test.
  /// </summary>
  public class TestResult
  {
    /// <summary>
    /// Takes the elapsed time of a single run. MsPerJob is that time divided by the job count,
    /// truncated, for example 1000 ms over 3 jobs gives 333.
    /// </summary>
    public TestResult(TimeSpan timeTotal, int msPerJob)
    {
      TimeTotal = timeTotal;
      MsPerJob = msPerJob;
    }
    /// <summary>
    /// Total time of this run
    /// </summary>
    public TimeSpan TimeTotal { get; set; }
    /// <summary>
    /// Time per job in ms
    /// </summary>
    public int MsPerJob { get; set; }
  }
}
