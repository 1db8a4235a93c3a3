using System.Diagnostics.CodeAnalysis;
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Startup
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class ServiceConditionTranslation : ITranslatable
    {
        /// <summary>
        /// Shown at startup when the service is not installed.
        /// </summary>
        public string ServiceNotInstalled { get; private set; } = "The PDFCreator Server service is currently not installed. Please reinstall PDFCreator Server to solve this problem.";
    }
}
