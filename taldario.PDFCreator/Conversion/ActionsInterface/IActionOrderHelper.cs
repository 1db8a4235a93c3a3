/*
 * Contract that cleans up the action order of each given profile and makes it valid.
 */
using System.Collections.Generic;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.Conversion.ActionsInterface
{
    public interface IActionOrderHelper
    {
        void CleanUpAndEnsureValidOrder(IList<ConversionProfile> profiles);
    }
}
