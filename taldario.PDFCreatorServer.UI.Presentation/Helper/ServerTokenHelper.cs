/*
 * Token helper for the server UI whose placeholder token replacer is exactly the one TokenHelper
 * builds in its base method, with nothing added.
 */
using taldario.PDFCreator.UI.Presentation.Helper.Tokens;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.Utilities.Tokens;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class ServerTokenHelper : TokenHelper
    {
        public ServerTokenHelper(ITranslationUpdater translationUpdater) : base(translationUpdater)
        {
        }

        protected override TokenReplacer CreateTokenReplacerWithPlaceHolders()
        {
            return CreateTokenReplacerWithPlaceHoldersBase();
        }
    }
}
