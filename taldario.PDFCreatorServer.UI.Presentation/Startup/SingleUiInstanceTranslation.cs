using System.Diagnostics.CodeAnalysis;
using Translatable;

namespace taldario.PDFCreatorServer.UI.Presentation.Startup
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class SingleUiInstanceTranslation : ITranslatable
    {
        /// <summary>
        /// Shown when a second instance of the management screen is started.
        /// </summary>
        public string InstanceAlreadyRunning { get; private set; } = "Another instance of PDFCreator Server is already running!";
    }
}
