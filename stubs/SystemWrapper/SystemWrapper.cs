// Stand-in for the SystemWrapper library, which no registry serves: each class hands its calls on
// to System.IO or Microsoft.Win32.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using SystemInterface.IO;
using SystemInterface.Microsoft.Win32;

namespace SystemWrapper.IO
{
    public class FileWrap : IFile
    {
        public bool Exists(string path) => File.Exists(path);
    }

    public class DirectoryWrap : IDirectory
    {
        public bool Exists(string path) => Directory.Exists(path);
        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption) => Directory.GetFiles(path, searchPattern, searchOption);
        public void CreateDirectory(string path) => Directory.CreateDirectory(path);
        public void Delete(string path) => Directory.Delete(path);
        public IEnumerable<string> EnumerateFileSystemEntries(string path) => Directory.EnumerateFileSystemEntries(path);
    }

    public class PathWrap : IPath
    {
        public string GetRandomFileName() => Path.GetRandomFileName();
    }

    public class FileInfoWrap : IFileInfo
    {
        private readonly FileInfo _fileInfo;

        public FileInfoWrap(string path)
        {
            _fileInfo = new FileInfo(path);
        }

        public bool Exists => _fileInfo.Exists;
        public long Length => _fileInfo.Length;
    }
}

namespace SystemWrapper.Microsoft.Win32
{
    public class RegistryKeyWrap : IRegistryKey
    {
        private readonly RegistryKey _key;

        public RegistryKeyWrap(RegistryKey key)
        {
            _key = key;
        }

        public IRegistryKey OpenSubKey(string name)
        {
            var subKey = _key.OpenSubKey(name);
            return subKey == null ? null : new RegistryKeyWrap(subKey);
        }

        public object GetValue(string name) => _key.GetValue(name);

        public void Dispose() => _key.Dispose();
    }

    public class RegistryWrap : IRegistry
    {
        public IRegistryKey LocalMachine => new RegistryKeyWrap(Registry.LocalMachine);
    }
}

namespace SystemWrapper.Diagnostics
{
    public class ProcessWrap : SystemInterface.Diagnostics.IProcess
    {
        public void Start(string fileName) => System.Diagnostics.Process.Start(fileName);
    }
}
