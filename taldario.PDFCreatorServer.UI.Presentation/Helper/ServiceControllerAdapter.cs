/*
 * Puts the ServiceController type from System.ServiceProcess behind IServiceControllerAdapter, so
 * callers work against the interface. Each interface member is implemented explicitly and forwards
 * to the inherited member of the same name.
 */
using taldario.PDFCreator.Conversion.Jobs.Annotations;
using System;
using System.ServiceProcess;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class ServiceControllerAdapter : ServiceController, IServiceControllerAdapter
    {
        /// <summary>
        /// The service name goes to the ServiceController constructor unchanged; NotNull marks that
        /// callers must not pass null.
        /// </summary>
        public ServiceControllerAdapter([NotNull] string name)
            : base(name)
        {
        }

        ServiceControllerStatus IServiceControllerAdapter.Status => Status;

        void IServiceControllerAdapter.WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            WaitForStatus(desiredStatus, timeout);
        }

        void IServiceControllerAdapter.Start()
        {
            Start();
        }

        void IServiceControllerAdapter.Stop()
        {
            Stop();
        }

        void IServiceControllerAdapter.Close() => Close();

        void IServiceControllerAdapter.Refresh() => Refresh();
    }
}
