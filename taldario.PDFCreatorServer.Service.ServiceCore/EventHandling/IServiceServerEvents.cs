/*
 * Declares one event that carries a string, plus a method that raises it.
 */
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.EventHandling
{
    public interface IServiceServerEvents
    {
        event EventHandler<string> RequestMessage;

        void InvokeRequestMessage(string message);
    }
}
