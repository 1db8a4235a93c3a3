namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    /// <summary>
    /// Gives the number of jobs to process in parallel.
    /// </summary>
    public interface IThreadNumberCalculator
    {
        /// <summary>
        /// Determine, how many processes should run in parallel
        /// </summary>
        int CalculateOptimalNumberOfThreads();
    }
}
