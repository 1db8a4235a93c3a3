/*
 * Maps each forbidden character to one underscore, so the length is kept until the trim, and null
 * becomes an empty string.
 */
using System;
using System.Linq;

namespace taldario.PDFCreator.Utilities
{
    /// <summary>
    /// Replaces characters that Windows does not allow in names with an underscore.
    /// </summary>
    public class PathUtil : IPathUtil
    {
        /// <summary>
        /// The nine reserved characters plus the control codes 0 to 31.
        /// </summary>
        private static readonly char[] InvalidFileNameChars = "<>:\"/\\|?*".ToCharArray().Concat(Enumerable.Range(0, 32).Select(i => (char)i)).ToArray();

        public string MakeValidFileName(string fileName)
        {
            return new string((fileName ?? "").Select(c => InvalidFileNameChars.Contains(c) ? '_' : c).ToArray()).Trim();
        }

        public string MakeValidFolderName(string folderName)
        {
            // Folder names keep ':', '/' and '\', so a full path such as C:\Out\Docs passes
            // through unchanged.
            return new string((folderName ?? "").Select(c => "<>\"|?*".Contains(c) || c < 32 ? '_' : c).ToArray()).Trim();
        }
    }
}
