/*
 * Adds to the selected-profile base only the list of output formats to choose from, built from the
 * values of the OutputFormat enum. Any profile values come from the inherited CurrentProfile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.UI.Presentation.Helper.Translation;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles
{
    /// <summary>
    /// Where and how the selected queue saves: folder, file name template and output format.
    /// </summary>
    public class SaveOutputFormatMetadataViewModel : ProfileUserControlViewModel<SaveOutputFormatTranslation>
    {
        public SaveOutputFormatMetadataViewModel(ITranslationUpdater translationUpdater, ISelectedProfileProvider selectedProfileProvider, IDispatcher dispatcher)
            : base(translationUpdater, selectedProfileProvider, dispatcher)
        {
        }

        /// <summary>
        /// A new sequence on every read, listing the enum values in the order of their values.
        /// </summary>
        public IEnumerable<Conversion.Settings.Enums.OutputFormat> OutputFormats => Enum.GetValues(typeof(Conversion.Settings.Enums.OutputFormat)).Cast<Conversion.Settings.Enums.OutputFormat>();
    }
}
