/*
 * Keeps name-to-value pairs and substitutes each "<name>" in a text with its value, using one
 * case-insensitive regular expression per token.
 */
using System;
using System.Collections.Generic;

namespace taldario.PDFCreator.Utilities.Tokens
{
    /// <summary>
    /// Replaces tokens such as &lt;Title&gt; in a text; token names ignore case.
    /// </summary>
    public class TokenReplacer
    {
        private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void AddToken(string name, string value)
        {
            // A later name that differs only in case replaces the earlier value; null is stored as
            // empty.
            _tokens[name] = value ?? "";
        }

        public string ReplaceTokens(string text)
        {
            // Null gives "", and "" is returned as it is.
            if (string.IsNullOrEmpty(text))
                return text ?? "";
            // Tokens apply one after another to the running result, so a value that contains
            // another "<token>" may itself be replaced later.
            foreach (var token in _tokens)
                text = System.Text.RegularExpressions.Regex.Replace(text, "<" + System.Text.RegularExpressions.Regex.Escape(token.Key) + ">", token.Value.Replace("$", "$$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return text;
        }
    }
}
