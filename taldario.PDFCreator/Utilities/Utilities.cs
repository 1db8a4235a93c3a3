using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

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
                var text = arg.TrimStart('/', '-');
                var separator = text.IndexOf('=');
                if (separator < 0)
                    _arguments[text] = null;
                else
                    _arguments[text.Substring(0, separator)] = text.Substring(separator + 1).Trim('"');
            }
        }

        public bool HasArgument(string name) => _arguments.ContainsKey(name);

        public bool HasArgumentWithValue(string name) => !string.IsNullOrEmpty(GetArgument(name));

        public string GetArgument(string name) => _arguments.TryGetValue(name, out var value) ? value : null;
    }

    public interface IPathUtil
    {
        string MakeValidFileName(string fileName);
        string MakeValidFolderName(string folderName);
    }

    /// <summary>
    /// Replaces characters that Windows does not allow in names with an underscore.
    /// </summary>
    public class PathUtil : IPathUtil
    {
        private static readonly char[] InvalidFileNameChars = "<>:\"/\\|?*".ToCharArray().Concat(Enumerable.Range(0, 32).Select(i => (char)i)).ToArray();

        public string MakeValidFileName(string fileName)
        {
            return new string((fileName ?? "").Select(c => InvalidFileNameChars.Contains(c) ? '_' : c).ToArray()).Trim();
        }

        public string MakeValidFolderName(string folderName)
        {
            return new string((folderName ?? "").Select(c => "<>\"|?*".Contains(c) || c < 32 ? '_' : c).ToArray()).Trim();
        }
    }

    public interface IAssemblyHelper
    {
        string GetAssemblyDirectory();
    }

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

    public class InstallationPathProvider : Core.SettingsManagementInterface.IInstallationPathProvider
    {
        public InstallationPathProvider(string applicationRegistryPath, string settingsRegistryPath, string applicationGuid, Microsoft.Win32.RegistryHive registryHive)
        {
            ApplicationRegistryPath = applicationRegistryPath;
            SettingsRegistryPath = settingsRegistryPath;
            ApplicationGuid = applicationGuid;
            RegistryHive = registryHive;
        }

        public string ApplicationRegistryPath { get; }
        public string SettingsRegistryPath { get; }
        public string ApplicationGuid { get; }
        public Microsoft.Win32.RegistryHive RegistryHive { get; }
    }

    /// <summary>
    /// Fonts of the machine, handed to the settings upgrade.
    /// </summary>
    public interface IFontHelper
    {
    }

    public class FontHelper : IFontHelper
    {
    }
}

namespace taldario.PDFCreator.Utilities.IO
{
    /// <summary>
    /// The folder a program of the server keeps its temporary files in: the machine's temp folder
    /// (TMP, else TEMP, else %windir%\Temp) and the temp folder name of the pdfcmon port, as the
    /// service resolves it.
    /// </summary>
    public class TempPathWrapper
    {
        public string TempFolder
        {
            get
            {
                var tempPath = Environment.GetEnvironmentVariable("TMP", EnvironmentVariableTarget.Machine);
                if (string.IsNullOrWhiteSpace(tempPath))
                    tempPath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine);
                if (string.IsNullOrWhiteSpace(tempPath))
                    tempPath = Path.Combine(Environment.GetEnvironmentVariable("windir") ?? @"C:\Windows", "Temp");
                var port = new Core.Printing.Port.PrinterPortReader().ReadPrinterPort("pdfcmon");
                return Path.Combine(tempPath, port == null ? "PDFCreator Server" : port.TempFolderName);
            }
        }
    }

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

namespace taldario.PDFCreator.Utilities.Threading
{
    public class ThreadFinishedEventArgs : EventArgs
    {
        public ThreadFinishedEventArgs(ISynchronizedThread synchronizedThread)
        {
            SynchronizedThread = synchronizedThread;
        }

        public ISynchronizedThread SynchronizedThread { get; }
    }

    public interface ISynchronizedThread
    {
        string Name { get; set; }
        event EventHandler<ThreadFinishedEventArgs> OnThreadFinished;
        void Start();
    }

    /// <summary>
    /// A thread that raises OnThreadFinished when its work ends, also when the work throws.
    /// </summary>
    public class SynchronizedThread : ISynchronizedThread
    {
        private readonly Thread _thread;

        public SynchronizedThread(ThreadStart threadStart)
        {
            _thread = new Thread(() =>
            {
                try
                {
                    threadStart();
                }
                finally
                {
                    OnThreadFinished?.Invoke(this, new ThreadFinishedEventArgs(this));
                }
            });
        }

        public string Name
        {
            get => _thread.Name;
            set => _thread.Name = value;
        }

        public event EventHandler<ThreadFinishedEventArgs> OnThreadFinished;

        public void Start()
        {
            _thread.Start();
        }
    }
}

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
            _tokens[name] = value ?? "";
        }

        public string ReplaceTokens(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text ?? "";
            foreach (var token in _tokens)
                text = System.Text.RegularExpressions.Regex.Replace(text, "<" + System.Text.RegularExpressions.Regex.Escape(token.Key) + ">", token.Value.Replace("$", "$$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return text;
        }
    }
}
