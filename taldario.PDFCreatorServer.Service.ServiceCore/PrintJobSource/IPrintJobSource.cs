using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.PrintJobSource
{
    /// <summary>
    /// Turns spooler INF files into jobs and reports each one through NewJob.
    /// </summary>
    public interface IPrintJobSource
    {
        /// <summary>
        /// Raised once for every job created from an INF file.
        /// </summary>
        event EventHandler<JobInfoEventArgs> NewJob;

        /// <summary>
        /// Method which creates a new print job waiting to be processed from an INF file
        /// </summary>
        /// <param name="infFilePath">INF file to be converted into a job</param>
        void CreateNewPrintJob(string infFilePath);

        /// <summary>
        /// Call before jobs are expected, and pair with Shutdown.
        /// </summary>
        void Init();

        /// <summary>
        /// After this, no further NewJob events should be expected.
        /// </summary>
        void Shutdown();
    }
}
