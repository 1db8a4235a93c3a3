using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using taldario.DataStorage;
using taldario.DataStorage.Storage;

namespace taldario.PDFCreator.Conversion.Jobs.JobInfo
{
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
            // Resolved as the source files are, beside the .inf.
            var splitDocument = data.GetValue("Job\\SplitDocument");
            SplitDocument = string.IsNullOrEmpty(splitDocument) ? "" : Path.Combine(folder, splitDocument);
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
}
