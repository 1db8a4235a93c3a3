// Stand-in for the SystemWrapper library (SystemInterface and SystemWrapper), which no registry
// serves: interfaces over System.IO and Microsoft.Win32 with only the members this project calls.
using System.Collections.Generic;
using System.IO;

namespace SystemInterface.IO
{
    public interface IFile
    {
        bool Exists(string path);
    }

    public interface IDirectory
    {
        bool Exists(string path);
        string[] GetFiles(string path, string searchPattern, SearchOption searchOption);
        void CreateDirectory(string path);
        void Delete(string path);
        IEnumerable<string> EnumerateFileSystemEntries(string path);
    }

    public interface IPath
    {
        string GetRandomFileName();
    }

    public interface IFileInfo
    {
        bool Exists { get; }
        long Length { get; }
    }
}

namespace SystemInterface.Microsoft.Win32
{
    public interface IRegistryKey : System.IDisposable
    {
        IRegistryKey OpenSubKey(string name);
        object GetValue(string name);
    }

    public interface IRegistry
    {
        IRegistryKey LocalMachine { get; }
    }
}

namespace SystemInterface.IO
{
    /// <summary>
    /// Path functions that accept any text, also where System.IO.Path would reject characters.
    /// </summary>
    public static class PathSafe
    {
        public static string Combine(params string[] paths)
        {
            var result = "";
            foreach (var path in paths)
            {
                if (string.IsNullOrEmpty(path))
                    continue;
                if (result == "" || path.StartsWith("/") || path.StartsWith("\\") || (path.Length > 1 && path[1] == ':'))
                    result = path;
                else
                    result = result.TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar + path;
            }
            return result;
        }

        public static string GetFileNameWithoutExtension(string path)
        {
            var name = GetFileName(path);
            var dot = name.LastIndexOf('.');
            return dot <= 0 ? name : name.Substring(0, dot);
        }

        public static string GetFileName(string path)
        {
            var separator = path.LastIndexOfAny(new[] { '/', '\\' });
            return path.Substring(separator + 1);
        }

        public static string GetExtension(string path)
        {
            var name = GetFileName(path);
            var dot = name.LastIndexOf('.');
            return dot < 0 ? "" : name.Substring(dot);
        }

        public static string ChangeExtension(string path, string extension)
        {
            var withoutExtension = path.Substring(0, path.Length - GetExtension(path).Length);
            return string.IsNullOrEmpty(extension) ? withoutExtension : withoutExtension + (extension.StartsWith(".") ? extension : "." + extension);
        }
    }
}

namespace SystemInterface.Diagnostics
{
    public interface IProcess
    {
        void Start(string fileName);
    }
}
