/*
 * Scans the spool folder, taken from the server folder provider, for .inf files and hands each
 * file path to the callback in HandleJobAction, one at a time, in the order the directory listing
 * returns them. Nothing happens when the folder is missing or no callback is set, so the callback
 * must be assigned before FindSpooledJobs is called.
 */
using System;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using NLog;
using SystemInterface.IO;

namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public class JobFinder : IJobFinder
    {
        private readonly IDirectory _directory;
        private readonly IServerFolderProvider _serverFolderProvider;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public JobFinder(IServerFolderProvider serverFolderProvider, IDirectory directory)
        {
            _serverFolderProvider = serverFolderProvider;
            _directory = directory;
        }

        public Action<string> HandleJobAction { get; set; }

        public virtual void FindSpooledJobs()
        {
            var folder = GetSpoolFolder();
            if (!_directory.Exists(folder))
                return;

            if (HandleJobAction == null)
                return;

            // AllDirectories also returns .inf files in nested subfolders of the spool folder.
            var incompleteJobs = _directory.GetFiles(folder, "*.inf", System.IO.SearchOption.AllDirectories);
            _logger.Info("Looking for existing print jobs in spool. {0} jobs found.", incompleteJobs.Length);
            foreach (var incompleteJob in incompleteJobs)
            {
                _logger.Trace("Found job in spool: {0}", incompleteJob);
                HandleJobAction(incompleteJob);
            }
        }

        private string GetSpoolFolder()
        {
            return _serverFolderProvider.SpoolFolder;
        }
    }
}
