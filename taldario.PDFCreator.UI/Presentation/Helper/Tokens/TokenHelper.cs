/*
 * Builds a token replacer filled with example values: a translated title, the current user as
 * Author and PrintJobAuthor, the machine name, the printer name "PDFCreator Server" and the
 * current time. Derived classes can override CreateTokenReplacerWithPlaceHolders and call the base
 * builder to add more tokens.
 */
using System;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;
using taldario.PDFCreator.Utilities.Tokens;

namespace taldario.PDFCreator.UI.Presentation.Helper.Tokens
{
    /// <summary>
    /// A token replacer with example values, to show what a template gives.
    /// </summary>
    public class TokenHelper : ITokenHelper
    {
        private TokenPlaceHoldersTranslation _translation = new TokenPlaceHoldersTranslation();

        public TokenHelper(ITranslationUpdater translationUpdater)
        {
            translationUpdater.RegisterAndSetTranslation(f => _translation = f.UpdateOrCreateTranslation(_translation));
        }

        /// <summary>
        /// Each read builds a new replacer, so the time and title are current at that moment.
        /// </summary>
        public TokenReplacer TokenReplacerWithPlaceHolders => CreateTokenReplacerWithPlaceHolders();

        protected virtual TokenReplacer CreateTokenReplacerWithPlaceHolders() => CreateTokenReplacerWithPlaceHoldersBase();

        protected TokenReplacer CreateTokenReplacerWithPlaceHoldersBase()
        {
            var tokenReplacer = new TokenReplacer();
            tokenReplacer.AddToken("Title", _translation.TitleOfThePrintJob);
            tokenReplacer.AddToken("Author", Environment.UserName);
            tokenReplacer.AddToken("PrintJobAuthor", Environment.UserName);
            tokenReplacer.AddToken("ClientComputer", Environment.MachineName);
            tokenReplacer.AddToken("PrinterName", "PDFCreator Server");
            // Fourteen digits running from the year down to the seconds.
            tokenReplacer.AddToken("DateTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            return tokenReplacer;
        }
    }
}
