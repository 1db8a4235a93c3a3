/*
 * Start and Stop of the link; CommunicationClientController returns an already completed task.
 */
using System.Threading.Tasks;

namespace CommunicationClient
{
    public interface ICommunicationClientController
    {
        Task Start();
        void Stop();
    }
}
