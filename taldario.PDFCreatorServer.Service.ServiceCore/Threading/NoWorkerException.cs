/*
 * Thrown by CustomThreadPool.StartThread when every worker slot is taken.
 */
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Threading
{
    public class NoWorkerException : Exception
    {
    }
}
