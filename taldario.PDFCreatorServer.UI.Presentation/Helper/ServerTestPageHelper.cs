/*
 * Prints a test page by running it through the server's own workflow rather than a print queue.
 * The overrides supply TestPageHelperBase with the spool folder, the printing step and the
 * cleanup, and PrintQueueSettingsTestPage starts the base's CreateAndPrintTestPage for a given
 * queue profile. Printing reads job info from the inf file, builds a server job with queue.Copy(),
 * turns off forwarding to a further profile and runs a new workflow. When the workflow's action
 * result is false, an error message is raised through the dispatcher. Texts for that message come
 * from a translation the updater keeps current.
 */
using NLog;
using taldario.Obsidian.Trigger;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Jobs.Jobs;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Controller;
using taldario.PDFCreator.Core.Services.Translation;
using taldario.PDFCreator.Core.Workflow;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;
using taldario.PDFCreator.UI.Presentation.Helper;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.UI.Presentation.Helper.TestPage;
using taldario.PDFCreator.UI.Presentation.WorkflowQuery;
using taldario.PDFCreator.Utilities.Tokens;
using taldario.PDFCreatorServer.Service.ServiceCore.Factories;
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using System.Linq;
using SystemInterface.Diagnostics;
using SystemInterface.IO;
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class ServerTestPageHelper : TestPageHelperBase, IServerTestPageHelper
    {
        private readonly SystemHelper _systemHelper;
        private readonly IDirectory _directory;
        private readonly IWorkflowFactory _workflowFactory;
        private readonly IJobInfoManager _jobInfoManager;
        private readonly IServerJobBuilder _serverJobBuilder;
        private readonly IDispatcher _dispatcher;
        private readonly IInteractionRequest _interactionRequester;
        private readonly ITranslationFactory _translationFactory;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This initial instance is replaced through the updater callback registered in the
        /// constructor.
        /// </summary>
        private InteractiveWorkflowTranslation _translation = new InteractiveWorkflowTranslation();

        public ServerTestPageHelper(
            SystemHelper systemHelper,
            IDirectory directory, 
            IWorkflowFactory workflowFactory,
            IJobInfoManager jobInfoManager,
            ITestPageCreator testPageCreator,
            IServerJobBuilder serverJobBuilder,
            IDispatcher dispatcher,
            ITranslationFactory translationFactory,
            ITranslationUpdater translationUpdater,
            IInteractionRequest interactionRequester,
            IProcess process)
            : base(testPageCreator, directory, process)
        {
            _systemHelper = systemHelper;
            _directory = directory;
            _workflowFactory = workflowFactory;
            _jobInfoManager = jobInfoManager;
            _serverJobBuilder = serverJobBuilder;
            _dispatcher = dispatcher;
            _interactionRequester = interactionRequester;
            _translationFactory = translationFactory;

            // The callback swaps in the updated or newly created translation, so error messages
            // use the current language.
            translationUpdater.RegisterAndSetTranslation(f =>
                _translation = f.UpdateOrCreateTranslation(_translation));
        }

        protected override string GetSpoolFolder()
        {
            // With TempPath "C:\Temp\", the spool folder is "C:\Temp\PDFCreator-Server".
            return PathSafe.Combine(_systemHelper.TempPath, "PDFCreator-Server");
        }

        protected override void PrintTestPage(string infFilePath, ConversionProfile queue = null)
        {
            // queue must be non-null here, because GetJob calls queue.Copy() on it.
            var job = GetJob(infFilePath, queue);

            if (!CreateAndRunWorkflow(job)) 
                _logger.Error("Could not print testpage!");
        }

        protected override void CleanUp(string tempFolderPath)
        {
            RemoveEmptyDirectory(tempFolderPath);
        }

        private Job GetJob(string infFilePath, ConversionProfile queue)
        {
            var jobInfo = _jobInfoManager.ReadFromInfFile(infFilePath);
            return _serverJobBuilder.CreateJob(jobInfo, queue.Copy());
        }

        private bool CreateAndRunWorkflow(Job job)
        {
            var serverWorkflow = _workflowFactory.CreateWorkflow();

            // Forwarding is disabled before the run, so the test page is not passed on to a
            // further profile.
            ApplyTestPageRestrictions(job.Profile);

            var result = serverWorkflow.RunWorkflow(job);

            // Success needs both a Success state and at least one output file; a successful run
            // without output still returns false.
            if (result.State == WorkflowResultState.Success && job.OutputFiles.Any())
                return true;

            // The message is shown only when the action result converts to false. Other failures
            // return false silently, leaving only the caller's log entry.
            if (!result.ActionResult)
                _dispatcher.BeginInvoke(() =>
                {
                    var errorTitle = _translation.Error;
                    var icon = MessageIcon.Error;
                    // The interpreter turns the failed ActionResult into readable text, using
                    // AnErrorOccured as the fallback text.
                    var errorText = new ErrorCodeInterpreter(_translationFactory).GetErrorText(result.ActionResult, false, "",
                        _translation.AnErrorOccured);

                    var errorInteraction = new MessageInteraction(errorText, errorTitle, MessageOptions.OK, icon);

                    _interactionRequester.Raise(errorInteraction);
                });

            return false;
        }

        public void PrintQueueSettingsTestPage(ConversionProfile queue)
        {
            CreateAndPrintTestPage(queue, false);
        }

        private static void ApplyTestPageRestrictions(ConversionProfile profile)
        {
            profile.ForwardToFurtherProfile.Enabled = false;
        }

        private void RemoveEmptyDirectory(string tempPath)
        {
            // The folder is deleted only if it exists and has no files or subfolders; a folder
            // that still holds entries is left in place.
            if (_directory.Exists(tempPath) && !_directory.EnumerateFileSystemEntries(tempPath).Any())
                _directory.Delete(tempPath);
        }
    }
}
