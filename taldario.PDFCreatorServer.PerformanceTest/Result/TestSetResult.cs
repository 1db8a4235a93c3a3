/*
 * Summary of all runs of one preset, filled in by PerformanceTestManager and passed both to
 * ResultLogger and to AddResult handlers as event arguments. The millisecond fields are whole
 * numbers, with the average truncated, and JobsPerSec is rounded to one decimal.
 */
using System;
using System.Collections.Generic;

namespace taldario.PDFCreatorServer.PerformanceTest.Result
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

        public int MsPerJobAverage { get; set; }
        public int MsPerJobMin { get; set; }
        public int MsPerJobMax { get; set; }

        public double JobsPerSec { get; set; }
        public int NumberOfJobs { get; set; }
        public int NumberOfPrinters { get; set; }
        public int NumberOfThreadsInService { get; set; }
        public bool CreateJobsFirst { get; set; }
    }
}
