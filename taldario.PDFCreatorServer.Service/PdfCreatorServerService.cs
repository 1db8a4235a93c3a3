/*
 * Runs the server as a Windows service. OnStart sets up event log logging, builds the container,
 * runs the startup checks and loads the settings. Only then does it start the server, the client
 * hub and the job history clean-up timer, and no later step runs once an earlier one throws. The
 * container and the server are kept in fields for OnStop, whose null-conditional calls skip
 * anything a failed start never created.
 */
using System;
using System.ServiceProcess;
using NLog;
using SimpleInjector;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreatorServer.Service.ServiceCore;
using taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication;
using taldario.PDFCreatorServer.Service.ServiceCore.JobHistory;
using taldario.PDFCreatorServer.Service.ServiceCore.SettingsHandling;

namespace taldario.PDFCreatorServer.Service
{
    /// <summary>
    /// The Windows service: checks the startup conditions, loads the settings and runs the server
    /// from start to stop.
    /// </summary>
    public class PdfCreatorServerService : ServiceBase
    {
        public const string Name = "PDFCreator Server";
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private Container _container;
        private Server _server;

        public PdfCreatorServerService()
        {
            // The name the admin GUI and the performance test look for among the services.
            ServiceName = "PDFCreatorServer";
        }

        protected override void OnStart(string[] args)
        {
            // This is set up before the try block, so even a failure while building the container
            // reaches the event log.
            LoggingHelper.InitEventLogLogger(Name, Name, LoggingLevel.Info);
            try
            {
                _container = ServiceBootstrapper.ConfigureContainer();
                _container.GetInstance<ICheckAllStartupConditions>().CheckAll();
                _container.GetInstance<IServerSettingsManager>().LoadSettings();
                _server = _container.GetInstance<Server>();
                _server.Start();
                _container.GetInstance<ClientHub>().Start();
                _container.GetInstance<IServerJobHistoryDataMapper>().LaunchCleanUpTimer();
                _logger.Info("{0} started", Name);
            }
            catch (StartupConditionFailedException ex)
            {
                _logger.Error(ex.Message);
                // ExitCode is the code Windows reports for the service, and rethrowing makes the
                // Service Control Manager treat the start as failed.
                ExitCode = ex.ExitCode;
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "{0} could not start", Name);
                throw;
            }
        }

        protected override void OnStop()
        {
            // The GUIs are told first, while the jobs still end.
            _container?.GetInstance<ClientHub>().Stop();
            _server?.Stop();
            _container?.Dispose();
            _logger.Info("{0} stopped", Name);
        }
    }
}
