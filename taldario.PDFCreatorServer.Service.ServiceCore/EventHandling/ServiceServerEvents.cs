/*
 * Implements the server event: InvokeRequestMessage passes a string to every RequestMessage
 * handler and does nothing when none is subscribed.
 */
using System;

namespace taldario.PDFCreatorServer.Service.ServiceCore.EventHandling
{
    public class ServiceServerEvents: IServiceServerEvents
    {
        public event EventHandler<string> RequestMessage;



        public void InvokeRequestMessage(string message)
        {
            RequestMessage?.Invoke(this, message);
        }
    }
}
