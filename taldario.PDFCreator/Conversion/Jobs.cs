using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SystemInterface.IO;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreator.Conversion.Jobs.Jobs
{
    /// <summary>
    /// A job on its way through the conversion: its job info, the queue's profile and the files it
    /// produced.
    /// </summary>
    public class Job
    {
        public Job(JobInfo.JobInfo jobInfo, ConversionProfile profile)
        {
            JobInfo = jobInfo;
            Profile = profile;
        }

        public JobInfo.JobInfo JobInfo { get; set; }
        public ConversionProfile Profile { get; set; }

        /// <summary>
        /// Full path of the first output file, as composed before the conversion.
        /// </summary>
        public string OutputFileTemplate { get; set; } = "";
        public List<string> OutputFiles { get; set; } = new List<string>();
        public string JobTempFolder { get; set; } = "";
        public string JobTempOutputFolder { get; set; } = "";

        /// <summary>
        /// Set when the job has been converted; NumberOfPages then holds its pages.
        /// </summary>
        public bool Completed { get; set; }
        public int NumberOfPages { get; set; }
    }
}

namespace taldario.PDFCreator.Conversion.Jobs
{
    public interface ITitleReplacerProvider
    {
        TitleReplacer BuildTitleReplacer();
    }

    /// <summary>
    /// Applies the title replacements in their order: Replace everywhere, Start and End only at
    /// that end of the title, RegEx as a regular expression.
    /// </summary>
    public class TitleReplacer
    {
        private readonly List<TitleReplacement> _replacements = new List<TitleReplacement>();

        public void AddReplacements(IEnumerable<TitleReplacement> replacements)
        {
            _replacements.AddRange(replacements);
        }

        public string ReplaceTitle(string title)
        {
            foreach (var replacement in _replacements.Where(r => !string.IsNullOrEmpty(r.Search)))
            {
                switch (replacement.ReplacementType)
                {
                    case ReplacementType.Start:
                        if (title.StartsWith(replacement.Search, StringComparison.OrdinalIgnoreCase))
                            title = replacement.Replace + title.Substring(replacement.Search.Length);
                        break;
                    case ReplacementType.End:
                        if (title.EndsWith(replacement.Search, StringComparison.OrdinalIgnoreCase))
                            title = title.Substring(0, title.Length - replacement.Search.Length) + replacement.Replace;
                        break;
                    case ReplacementType.RegEx:
                        try
                        {
                            title = Regex.Replace(title, replacement.Search, replacement.Replace);
                        }
                        catch (ArgumentException)
                        {
                            // An invalid expression leaves the title as it is.
                        }
                        break;
                    default:
                        title = Regex.Replace(title, Regex.Escape(replacement.Search), replacement.Replace.Replace("$", "$$"), RegexOptions.IgnoreCase);
                        break;
                }
            }
            return title;
        }
    }

    public interface IMailSignatureHelper
    {
        string ComposeMailSignature();
    }

    /// <summary>
    /// File extensions of the output formats.
    /// </summary>
    public class OutputFormatHelper
    {
        public string GetExtension(OutputFormat format)
        {
            switch (format)
            {
                case OutputFormat.Png: return ".png";
                case OutputFormat.Jpeg: return ".jpg";
                case OutputFormat.Tif: return ".tif";
                case OutputFormat.Txt: return ".txt";
                default: return ".pdf";
            }
        }
    }

    public interface ISplitDocumentFilePathHelper
    {
        /// <summary>
        /// Path of one part of a split document: the number is added before the extension.
        /// </summary>
        string GetSplitFilePath(string filePath, int number);
    }

    public class SplitDocumentFilePathHelper : ISplitDocumentFilePathHelper
    {
        public string GetSplitFilePath(string filePath, int number)
        {
            return PathSafe.ChangeExtension(filePath, null) + "_" + number + PathSafe.GetExtension(filePath);
        }
    }
}

namespace taldario.PDFCreator.Conversion.Jobs.FolderProvider
{
    public interface ITempFolderProvider
    {
        string TempFolder { get; }
        string CreatePrefixTempFolder(string prefix);
    }

    public interface ISpoolerProvider
    {
        string SpoolFolder { get; }
    }

    public interface IAppDataProvider
    {
        string LocalAppDataFolder { get; }
        string RoamingAppDataFolder { get; }
    }
}
