using System.IO;

namespace taldario.PDFCreator.Utilities.IO
{
    /// <summary>
    /// Finds a folder name that does not exist yet by appending _2, _3, ...
    /// </summary>
    public class UniqueDirectory
    {
        private readonly string _path;

        public UniqueDirectory(string path)
        {
            _path = path;
        }

        public string MakeUniqueDirectory()
        {
            var path = _path;
            for (var i = 2; Directory.Exists(path) || File.Exists(path); i++)
                path = _path + "_" + i;
            return path;
        }
    }
}
