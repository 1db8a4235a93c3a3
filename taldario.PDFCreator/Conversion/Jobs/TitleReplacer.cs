/*
 * Rewrites a document title by running the stored replacements over it one after another, each
 * working on the result of the one before. AddReplacements appends, so batches that were added
 * earlier run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreator.Conversion.Jobs
{
    /// <summary>
    /// Applies the title replacements in their order: Replace everywhere, Start and End only at
    /// that end of the title, RegEx as a regular expression.
    /// </summary>
    public class TitleReplacer
    {
        private readonly List<TitleReplacement> _replacements = new List<TitleReplacement>();

        public void AddReplacements(IEnumerable<TitleReplacement> replacements)
        {
            _replacements.AddRange(replacements);
        }

        public string ReplaceTitle(string title)
        {
            foreach (var replacement in _replacements.Where(r => !string.IsNullOrEmpty(r.Search)))
            {
                switch (replacement.ReplacementType)
                {
                    case ReplacementType.Start:
                        // Start and End ignore case and change at most one occurrence; for
                        // example, Search "draft - " on "Draft - Report" gives Replace + "Report".
                        if (title.StartsWith(replacement.Search, StringComparison.OrdinalIgnoreCase))
                            title = replacement.Replace + title.Substring(replacement.Search.Length);
                        break;
                    case ReplacementType.End:
                        if (title.EndsWith(replacement.Search, StringComparison.OrdinalIgnoreCase))
                            title = title.Substring(0, title.Length - replacement.Search.Length) + replacement.Replace;
                        break;
                    case ReplacementType.RegEx:
                        try
                        {
                            // Matching is case-sensitive unless the pattern sets otherwise, and
                            // group references such as $1 in Replace are expanded.
                            title = Regex.Replace(title, replacement.Search, replacement.Replace);
                        }
                        catch (ArgumentException)
                        {
                            // An invalid expression leaves the title as it is.
                        }
                        break;
                    default:
                        // Search is escaped and each $ in Replace is doubled, so both are taken
                        // literally while case is ignored; for example, Replace "v$1" inserts the
                        // text "v$1".
                        title = Regex.Replace(title, Regex.Escape(replacement.Search), replacement.Replace.Replace("$", "$$"), RegexOptions.IgnoreCase);
                        break;
                }
            }
            return title;
        }
    }
}
