/*
 * Settings for one title rewrite rule: a replacement type, Replace by default, and search and
 * replace strings, both empty by default.
 */
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreator.Conversion.Settings
{
    public class TitleReplacement : SettingsBase
    {
        public ReplacementType ReplacementType { get; set; } = ReplacementType.Replace;
        public string Search { get; set; } = "";
        public string Replace { get; set; } = "";
    }
}
