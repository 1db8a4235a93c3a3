using System;
using System.Linq;
using CommunicationClient;
using taldario.PDFCreatorServer.Service.ServiceCore.EventHandling;

namespace ServiceEventsExample
{
    /// <summary>
    /// Drives the GUI's client controller outside WPF: prints every event the service raises on
    /// it; a line "reload" asks the service to reload its settings, an empty line ends.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var events = new ServiceClientEvents();
            events.JobStarted += (s, e) => Print("JobStarted", e);
            events.JobFinished += (s, e) => Print("JobFinished", e);
            events.JobFailed += (s, e) => Print("JobFailed", e);
            events.ServiceConnected += (s, e) => Print("ServiceConnected", e);
            events.ServiceStopped += (s, e) => Console.WriteLine("ServiceStopped");
            events.ConnectionChanged += (s, connected) => Console.WriteLine("ConnectionChanged " + connected);

            var controller = new CommunicationClientController(events);
            controller.Start().Wait();
            string line;
            while (!string.IsNullOrEmpty(line = Console.ReadLine()))
                if (line == "reload")
                    events.RaiseRequestReloadSettings();
            controller.Stop();
        }

        private static void Print(string name, InformJobArgs args)
        {
            Console.WriteLine(name + ": " + string.Join(", ", args.Jobs.Select(j => j.JobInfo.SourceFiles.FirstOrDefault()?.Filename)));
        }
    }
}
