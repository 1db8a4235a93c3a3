/*
 * Parses the switches once, in the constructor, into a case-insensitive map that the three lookups
 * read.
 */
using System;
using System.Collections.Generic;

namespace taldario.PDFCreator.Utilities
{
    /// <summary>
    /// Reads arguments of the form /Name=Value or /Name; names ignore case.
    /// </summary>
    public class CommandLineParser
    {
        private readonly Dictionary<string, string> _arguments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CommandLineParser(IEnumerable<string> args)
        {
            foreach (var arg in args)
            {
                // Any run of leading slashes and dashes is stripped, so "/x", "-x" and "--x" all
                // give "x". A repeated name keeps its last value.
                var text = arg.TrimStart('/', '-');
                // Only the first '=' splits, so "/Out=a=b" gives name "Out" and value "a=b".
                // Surrounding quotes are then trimmed from the value.
                var separator = text.IndexOf('=');
                if (separator < 0)
                    _arguments[text] = null;
                else
                    _arguments[text.Substring(0, separator)] = text.Substring(separator + 1).Trim('"');
            }
        }

        public bool HasArgument(string name) => _arguments.ContainsKey(name);

        /// <summary>
        /// A bare switch or "/x=" counts here as having no value, although HasArgument still finds
        /// it.
        /// </summary>
        public bool HasArgumentWithValue(string name) => !string.IsNullOrEmpty(GetArgument(name));

        public string GetArgument(string name) => _arguments.TryGetValue(name, out var value) ? value : null;
    }
}
