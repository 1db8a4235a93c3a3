using System;

namespace taldario.PDFCreatorServer.PerformanceTest.Result
{
    public class TestResult
    {
        /// <summary>
        /// timeTotal holds the total elapsed time of this single run.
        /// </summary>
        public TestResult(TimeSpan timeTotal, int msPerJob)
        {
            TimeTotal = timeTotal;
            MsPerJob = msPerJob;
        }

        public TimeSpan TimeTotal { get; set; }
        public int MsPerJob { get; set; }
    }
}
