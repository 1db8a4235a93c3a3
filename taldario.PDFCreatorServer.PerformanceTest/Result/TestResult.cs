using System;

namespace taldario.PDFCreatorServer.PerformanceTest.Result
{
    public class TestResult
    {
        /// <summary>
        /// timeTotalAverage holds the total elapsed time of this single run.
        /// </summary>
        public TestResult(TimeSpan timeTotalAverage, int msPerJob)
        {
            TimeTotal = timeTotalAverage;
            MsPerJob = msPerJob;
        }

        public TimeSpan TimeTotal { get; set; }
        public int MsPerJob { get; set; }
    }
}
