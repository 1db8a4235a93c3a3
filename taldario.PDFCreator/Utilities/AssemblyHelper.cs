/*
 * Returns the folder the given assembly was loaded from, taken from its Location path.
 */
using System.IO;
using System.Reflection;

namespace taldario.PDFCreator.Utilities
{
    public class AssemblyHelper : IAssemblyHelper
    {
        private readonly Assembly _assembly;

        public AssemblyHelper(Assembly assembly)
        {
            _assembly = assembly;
        }

        public string GetAssemblyDirectory()
        {
            return Path.GetDirectoryName(_assembly.Location);
        }
    }
}
