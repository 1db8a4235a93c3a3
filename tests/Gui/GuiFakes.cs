/*
 * Two test helpers for the GUI view models. QueuedDispatcher holds the actions handed to it until
 * a test calls RunPending, so a test can check state both before and after that work runs. It is
 * also its own factory. ServiceControllerFake records each call and keeps a status that Start and
 * Stop change, raising StatusChanged after each change.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreatorServer.UI.Presentation.Helper;

namespace PDFCreatorServer.Tests.Gui
{
    /// <summary>
    /// The GUI's UI thread: what is handed to it runs later, when the test runs what is pending.
    /// </summary>
    public class QueuedDispatcher : IDispatcher, IDispatcherFactory
    {
        /// <summary>
        /// Every access locks the queue itself, so actions can be queued from any thread while
        /// RunPending drains it.
        /// </summary>
        private readonly Queue<Action> _pending = new Queue<Action>();

        public void BeginInvoke(Action action)
        {
            lock (_pending)
                _pending.Enqueue(action);
        }

        /// <summary>
        /// It returns itself, so every dispatcher created shares the one queue.
        /// </summary>
        public IDispatcher CreateDispatcher() => this;

        public void RunPending()
        {
            Action next;
            // The loop takes one action at a time and does not hold the lock while the action
            // runs. An action that queues another is therefore run in the same call, and the loop
            // ends only when the queue is empty.
            while ((next = Next()) != null)
                next();
        }

        private Action Next()
        {
            lock (_pending)
                return _pending.Count > 0 ? _pending.Dequeue() : null;
        }
    }

    /// <summary>
    /// The Windows service controller for an installed service, its state kept here.
    /// </summary>
    public class ServiceControllerFake : IServiceController
    {
        public List<string> Calls { get; } = new List<string>();
        public ServiceControllerStatus Status { get; set; } = ServiceControllerStatus.Stopped;
        public bool Fails { get; set; }
        public event EventHandler<ServiceStatusChangedEventArgs> StatusChanged;

        public void Start()
        {
            Calls.Add("Start");
            // With Fails set, the call is recorded and the exception is thrown before Status
            // changes, so no event is raised.
            if (Fails)
                throw new InvalidOperationException("The service did not start.");
            Status = ServiceControllerStatus.Running;
            StatusChanged?.Invoke(this, new ServiceStatusChangedEventArgs(Status));
        }

        public void Stop()
        {
            Calls.Add("Stop");
            Status = ServiceControllerStatus.Stopped;
            StatusChanged?.Invoke(this, new ServiceStatusChangedEventArgs(Status));
        }

        /// <summary>
        /// Close and Init only record the call, and the list of installed services always holds the
        /// one name.
        /// </summary>
        public void Close() => Calls.Add("Close");
        public IList<string> GetNamesOfInstalledServices() => new List<string> { "PDFCreatorServer" };
        public void Init(string serviceName) => Calls.Add("Init " + serviceName);
    }
}
