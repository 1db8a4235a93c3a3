/*
 * Declares a spooled-job search and a settable string callback for handling jobs.
 */
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public interface IJobFinder
    {
        Action<string> HandleJobAction { get; set; }

        void FindSpooledJobs();
    }
}
