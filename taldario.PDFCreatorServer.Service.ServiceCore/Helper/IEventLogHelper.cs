/*
 * Declares a check for error entries in a named log within a time span.
 */
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public interface IEventLogHelper
    {
        bool HasErrors(string logName, TimeSpan timeSpan);
    }
}
