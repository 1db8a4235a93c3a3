/*
 * Event data that carries a sequence of jobs to the job-started, job-finished, job-failed and
 * service-connected handlers.
 */
using System;
using System.Collections.Generic;
using taldario.PDFCreator.Conversion.Jobs.Jobs;

namespace taldario.PDFCreatorServer.Service.ServiceCore.EventHandling
{
    public class InformJobArgs : EventArgs
    {
        public IEnumerable<Job> Jobs { get; }

        public InformJobArgs(IEnumerable<Job> jobs)
        {
            Jobs = jobs;
        }
    }
}
