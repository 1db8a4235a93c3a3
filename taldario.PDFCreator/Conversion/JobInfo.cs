using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using taldario.DataStorage;
using taldario.DataStorage.Storage;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.Conversion.Jobs.JobInfo
{
    /// <summary>
    /// One spooled file of a print job and what the spooler tells about it.
    /// </summary>
    public class SourceFileInfo
    {
        public string Filename { get; set; } = "";
        public string PrinterName { get; set; } = "";
        public string DocumentTitle { get; set; } = "";
        public string Author { get; set; } = "";
        public string WinStation { get; set; } = "";
        public string ClientComputer { get; set; } = "";
        public int JobId { get; set; }
        public int JobCounter { get; set; }
        public int TotalPages { get; set; }
    }

    public class Metadata
    {
        public string Title { get; set; } = "";
        public string Author { get; set; } = "";
        public string Subject { get; set; } = "";
        public string Keywords { get; set; } = "";
        public string PrintJobAuthor { get; set; } = "";
        public string PrintJobName { get; set; } = "";
    }

    /// <summary>
    /// A print job as its .inf file describes it: one ini section per source file ("0", "1", ...)
    /// and the section "Job" with the split document. Source file names without a folder are
    /// relative to the folder of the .inf.
    /// </summary>
    public class JobInfo
    {
        public JobInfo()
        {
        }

        public JobInfo(string infFile)
        {
            InfFile = infFile;
            // A missing .inf is no empty job: it fails as reading a missing file does.
            if (!File.Exists(infFile))
                throw new FileNotFoundException("The job file is missing.", infFile);
            var data = Data.CreateDataStorage();
            new IniStorage(infFile).ReadData(data);
            var folder = Path.GetDirectoryName(Path.GetFullPath(infFile));
            for (var i = 0; data.GetValue(i + "\\Filename") != null; i++)
            {
                var section = i + "\\";
                var fileName = data.GetValue(section + "Filename");
                SourceFiles.Add(new SourceFileInfo
                {
                    Filename = Path.IsPathRooted(fileName) ? fileName : Path.Combine(folder, fileName),
                    PrinterName = data.GetValue(section + "PrinterName") ?? "",
                    DocumentTitle = data.GetValue(section + "DocumentTitle") ?? "",
                    Author = data.GetValue(section + "Author") ?? "",
                    WinStation = data.GetValue(section + "WinStation") ?? "",
                    ClientComputer = data.GetValue(section + "ClientComputer") ?? "",
                    JobId = ReadInt(data, section + "JobId"),
                    JobCounter = ReadInt(data, section + "JobCounter"),
                    TotalPages = ReadInt(data, section + "TotalPages")
                });
            }
            SplitDocument = data.GetValue("Job\\SplitDocument") ?? "";
            TotalPages = SourceFiles.Sum(s => s.TotalPages);
            PrintDateTime = File.GetLastWriteTime(infFile);
        }

        public string InfFile { get; set; }
        public List<SourceFileInfo> SourceFiles { get; set; } = new List<SourceFileInfo>();
        public Metadata Metadata { get; set; } = new Metadata();
        public int TotalPages { get; set; }

        /// <summary>
        /// When the job was printed: the time its .inf was written.
        /// </summary>
        public DateTime PrintDateTime { get; set; } = DateTime.Now;

        /// <summary>
        /// The rest of a split document, to be converted as a job of its own; empty when there is none.
        /// </summary>
        public string SplitDocument { get; set; } = "";

        public void SaveInf(string infFile)
        {
            var data = Data.CreateDataStorage();
            for (var i = 0; i < SourceFiles.Count; i++)
            {
                var section = i + "\\";
                var sourceFile = SourceFiles[i];
                data.SetValue(section + "Filename", sourceFile.Filename);
                data.SetValue(section + "PrinterName", sourceFile.PrinterName);
                data.SetValue(section + "DocumentTitle", sourceFile.DocumentTitle);
                data.SetValue(section + "Author", sourceFile.Author);
                data.SetValue(section + "WinStation", sourceFile.WinStation);
                data.SetValue(section + "ClientComputer", sourceFile.ClientComputer);
                data.SetValue(section + "JobId", sourceFile.JobId.ToString(CultureInfo.InvariantCulture));
                data.SetValue(section + "JobCounter", sourceFile.JobCounter.ToString(CultureInfo.InvariantCulture));
                data.SetValue(section + "TotalPages", sourceFile.TotalPages.ToString(CultureInfo.InvariantCulture));
            }
            if (!string.IsNullOrEmpty(SplitDocument))
                data.SetValue("Job\\SplitDocument", SplitDocument);
            new IniStorage(infFile).WriteData(data);
            InfFile = infFile;
        }

        private static int ReadInt(Data data, string key)
        {
            int.TryParse(data.GetValue(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value);
            return value;
        }
    }

    public interface IJobInfoManager
    {
        JobInfo ReadFromInfFile(string infFile);
        void SaveToInfFile(JobInfo jobInfo);
    }

    /// <summary>
    /// Reads a job from its .inf and fills its metadata; the title goes through the title replacements.
    /// </summary>
    public class JobInfoManager : IJobInfoManager
    {
        private readonly ITitleReplacerProvider _titleReplacerProvider;
        private readonly SystemInterface.IO.IFile _file;

        /// <param name="file">Checks that the .inf exists; null reads through the file system itself.</param>
        public JobInfoManager(ITitleReplacerProvider titleReplacerProvider, SystemInterface.IO.IFile file)
        {
            _titleReplacerProvider = titleReplacerProvider;
            _file = file ?? new SystemWrapper.IO.FileWrap();
        }

        public JobInfo ReadFromInfFile(string infFile)
        {
            if (!_file.Exists(infFile))
                throw new FileNotFoundException("The job file is missing.", infFile);
            var jobInfo = new JobInfo(infFile);
            var first = jobInfo.SourceFiles.FirstOrDefault() ?? new SourceFileInfo();
            jobInfo.Metadata = new Metadata
            {
                PrintJobName = first.DocumentTitle,
                PrintJobAuthor = first.Author,
                Author = first.Author,
                Title = _titleReplacerProvider.BuildTitleReplacer().ReplaceTitle(first.DocumentTitle)
            };
            return jobInfo;
        }

        public void SaveToInfFile(JobInfo jobInfo)
        {
            jobInfo.SaveInf(jobInfo.InfFile);
        }
    }

    public interface IJobInfoDuplicator
    {
        /// <summary>
        /// Builds the job for the rest of a split document: a new .inf beside the old one with the
        /// split document as its only source file.
        /// </summary>
        JobInfo CreateJobInfoForSplitDocument(JobInfo jobInfo, string splitDocument, string outputFileTemplate, int numberOfPages, string profileGuid);
    }

    public class JobInfoDuplicator : IJobInfoDuplicator
    {
        public JobInfo CreateJobInfoForSplitDocument(JobInfo jobInfo, string splitDocument, string outputFileTemplate, int numberOfPages, string profileGuid)
        {
            var original = jobInfo.SourceFiles.First();
            var folder = Path.GetDirectoryName(Path.GetFullPath(jobInfo.InfFile));
            var infFile = Path.Combine(folder, Path.GetFileNameWithoutExtension(jobInfo.InfFile) + "_split.inf");
            var splitJobInfo = new JobInfo
            {
                SourceFiles =
                {
                    new SourceFileInfo
                    {
                        Filename = splitDocument,
                        PrinterName = original.PrinterName,
                        DocumentTitle = original.DocumentTitle,
                        Author = original.Author,
                        WinStation = original.WinStation,
                        ClientComputer = original.ClientComputer,
                        JobId = original.JobId,
                        JobCounter = original.JobCounter,
                        TotalPages = numberOfPages
                    }
                },
                Metadata = jobInfo.Metadata,
                TotalPages = numberOfPages
            };
            splitJobInfo.SaveInf(infFile);
            return splitJobInfo;
        }
    }
}
