/*
 * A startup condition that fails unless an installed Windows service is named PDFCreatorServer. On
 * failure it returns exit code 1 with a translated not-installed message marked to be shown.
 */
using System.Linq;
using System.ServiceProcess;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreatorServer.UI.Presentation.Startup;
using Translatable;

namespace taldario.PDFCreator.Server.GUI.Startup
{
    public class ServiceCondition : IStartupCondition
    {
        private readonly ServiceConditionTranslation _translation;

        public ServiceCondition(ITranslationFactory translationFactory)
        {
            _translation = translationFactory.CreateTranslation<ServiceConditionTranslation>();
        }

        /// <summary>
        /// Nothing sets this get-only property, so it always reads false.
        /// </summary>
        public bool CanRequestUserInteraction { get; }

        public StartupConditionResult Check()
        {
            // The name comparison is exact and case-sensitive.
            if (ServiceController.GetServices().All(s => s.ServiceName != "PDFCreatorServer"))
                return StartupConditionResult.BuildErrorWithMessage(1, _translation.ServiceNotInstalled, true);
            return StartupConditionResult.BuildSuccess();
        }
    }
}
