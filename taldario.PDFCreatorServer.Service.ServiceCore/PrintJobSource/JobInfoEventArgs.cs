/*
 * Carries the INF file path of a newly announced print job.
 */
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.PrintJobSource
{
    public class JobInfoEventArgs : EventArgs
    {
        public string InfFilePath { get; set; }
    }
}
