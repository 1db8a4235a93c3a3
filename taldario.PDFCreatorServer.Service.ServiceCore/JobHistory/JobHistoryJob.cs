/*
 * Describes one job as it is kept in the job history and exchanged as JSON through
 * Newtonsoft.Json. Every property has a private setter, so values come only through the
 * constructor. Json.NET also uses that constructor when it deserializes. The workflow result comes
 * in as an enum but is stored as its name string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Core.Workflow;
using System;
using System.IO;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    public class JobHistoryJob
    {
        public int JobId { get; private set; }

        public string FileName { get; private set; }

        public string Directory { get; private set; }

        public long SizeInBytes { get; private set; }

        /// <summary>
        /// StringEnumConverter writes the format as its enum name rather than its number, and it
        /// reads the name back.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public OutputFormat Format { get; private set; }

        public DateTime CreationTime { get; private set; }

        public Metadata Metadata { get; private set; }

        public int NumberOfPages { get; private set; }

        public TimeSpan ElapsedTime { get; private set; }

        public string Result { get; private set; }

        public string ClientComputerName { get; private set; }

        /// <summary>
        /// Json.NET binds constructor parameters to JSON properties by name, so each parameter name
        /// must keep matching its property.
        /// </summary>
        [JsonConstructor]
        public JobHistoryJob(int jobId, string fileName, string directory, long sizeInBytes, OutputFormat format, DateTime creationTime, Metadata metadata, string clientComputerName, int numberOfPages, TimeSpan elapsedTime, WorkflowResultState result)
        {
            JobId = jobId;
            SizeInBytes = sizeInBytes;
            FileName = fileName;
            Directory = directory;
            Format = format;
            CreationTime = creationTime;
            Metadata = metadata;
            ClientComputerName = clientComputerName;
            NumberOfPages = numberOfPages;
            ElapsedTime = elapsedTime;
            // The enum is stored as its name, so WorkflowResultState.Cancel becomes "Cancel".
            Result = result.ToString();
        }
    }
}
