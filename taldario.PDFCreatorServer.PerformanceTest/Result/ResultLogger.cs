/*
 * Writes the results of one test set to CSV files in a new temp folder named after the time the
 * logger is created. The constructor creates the folder and starts Result.csv with a
 * semicolon-separated header. Each LogResult call appends one summary row for a preset to
 * Result.csv and writes a separate file for that preset listing every run.
 */
using System;
using System.IO;
using System.Text;

namespace taldario.PDFCreatorServer.PerformanceTest.Result
{
    internal class ResultLogger
    {
        private readonly string _file;

        public ResultLogger()
        {
            // A 24-hour clock, so a morning run and an evening run get folders of their own, which
            // sort by time.
            var now = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            var resultDirectoryBase = Path.Combine(Path.GetTempPath(), "PDFCreator-PerformanceTest\\Result");
            // Two loggers created in the same second share this folder, and Result.csv then
            // receives a second header, since the file is appended to rather than replaced.
            ResultDirectory = Path.Combine(resultDirectoryBase, now);
            if (!Directory.Exists(ResultDirectory))
                Directory.CreateDirectory(ResultDirectory);

            _file = Path.Combine(ResultDirectory, "Result.csv");

            var header = "JobsFirst;Preset;Runs;Document;Printer;Threads;Jobs;ms/job avrg; ms/job min; ms/job max; time/run avrg; time/run min; time/run max;Total Time;" + "\r\n";
            File.AppendAllText(_file, header);
        }

        public string ResultDirectory { get; }

        public void LogResult(TestSetResult resultSet)
        {
            var jobsFirst = resultSet.CreateJobsFirst ? "true" : "false";
            // Columns follow the header order. The four TimeSpan values use the "g" format, so a
            // run of 83.5 seconds is written as 0:01:23.5.
            var line = $"{jobsFirst};{resultSet.Preset};{resultSet.Runs};{resultSet.Document};" +
                       $"{resultSet.NumberOfPrinters};{resultSet.NumberOfThreadsInService};{resultSet.NumberOfJobs};" +
                       $"{resultSet.MsPerJobAverage};{resultSet.MsPerJobMin};{resultSet.MsPerJobMax};" +
                       $"{resultSet.TimePerRunAverage.ToString("g")};{resultSet.TimePerRunMin.ToString("g")};{resultSet.TimePerRunMax.ToString("g")};{resultSet.TotalTime.ToString("g")};" + "\n";
            File.AppendAllText(_file, line);

            var individualFile = "Preset_" + resultSet.Preset + ".csv";

            var sb = new StringBuilder();
            sb.AppendLine("Preset: ;" + resultSet.Preset + ";");
            sb.AppendLine("Runs: ;" + resultSet.Runs + ";");
            sb.AppendLine("Number of printers: ;" + resultSet.NumberOfPrinters + ";");
            sb.AppendLine("Threads in service: ;" + resultSet.NumberOfThreadsInService + ";");
            sb.AppendLine("Amount of jobs: ;" + resultSet.NumberOfJobs + ";");
            sb.AppendLine("Document: ;" + resultSet.Document + ";");
            sb.AppendLine("Print jobs created beforehand: ;" + resultSet.CreateJobsFirst + ";");
            sb.AppendLine("");
            sb.AppendLine("MsPerJob;Total Time for this Run;");
            foreach (var tr in resultSet.TestResults)
            {
                var timeTotalString = tr.TimeTotal.ToString("g");
                var individual = $"{tr.MsPerJob};{timeTotalString};";
                sb.AppendLine(individual);
            }

            // WriteAllText replaces an existing file, so two presets with the same name leave only
            // the last one's details. The file holds one row per TestResult, in the order of the
            // runs.
            File.WriteAllText(Path.Combine(ResultDirectory, individualFile), sb.ToString());
        }
    }
}
