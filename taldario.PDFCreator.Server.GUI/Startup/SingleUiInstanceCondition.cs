/*
 * A startup condition that fails with exit code 1 and a translated, shown message when more than
 * one process has the current process's name.
 */
using System.Diagnostics;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreatorServer.UI.Presentation.Startup;
using Translatable;

namespace taldario.PDFCreator.Server.GUI.Startup
{
    public class SingleUiInstanceCondition : IStartupCondition
    {
        private readonly ITranslationFactory _translationFactory;

        public SingleUiInstanceCondition(ITranslationFactory translationFactory)
        {
            _translationFactory = translationFactory;
        }

        public bool CanRequestUserInteraction => false;

        public StartupConditionResult Check()
        {
            // The current process is in the result itself, so a length of 2 means one other
            // instance. Matching is by process name only.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                // The translation is created only on the failure path.
                var translation = _translationFactory.CreateTranslation<SingleUiInstanceTranslation>();
                return StartupConditionResult.BuildErrorWithMessage(1, translation.InstanceAlreadyRunning, true);
            }

            return StartupConditionResult.BuildSuccess();
        }
    }
}
