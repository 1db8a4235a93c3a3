/*
 * Chooses the worker thread count as the total physical core count reported by WMI, falling back
 * to 4 when the query or the parsing throws.
 */
using System;
using NLog;
using System.Management;

namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public class ThreadNumberCalculator : IThreadNumberCalculator
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

         public int CalculateOptimalNumberOfThreads()
        {
            var numberOfThreads = 4;

            try
            {
                // If the query throws partway, the assignment never happens and the default 4 is
                // kept.
                numberOfThreads = GetTotalAmountOfCores();
            }
            catch (Exception e)
            {
                _logger.Warn("An error occured while calculating the optimal number of threads! \n" +  e);
                _logger.Warn("Optimal number of threads was set to default value of 4.");
            }

            return numberOfThreads;
        }

        private int GetTotalAmountOfCores()
        {
            var totalAmountOfCores = 0;

            using var searcher = new ManagementObjectSearcher("Select NumberOfCores from Win32_Processor");
            using var cpus = searcher.Get();

            // Each Win32_Processor object is one processor; for example, two processors with 8
            // cores each give 16. If the query returns no objects, the result is 0.
            foreach (var cpu in cpus)
            {
                totalAmountOfCores += int.Parse(cpu["NumberOfCores"].ToString());
            }

            return totalAmountOfCores;
        }
    }
}
