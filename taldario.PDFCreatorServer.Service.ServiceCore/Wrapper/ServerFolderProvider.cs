/*
 * Computes the server's fixed folder layout once in the constructor and serves it through several
 * provider interfaces. A base temp path is built from the machine-level TMP or TEMP variable and a
 * folder name taken from the pdfcmon printer port, and the Temp, Spool and ErrorLog folders sit
 * beneath it; the app data folders come from the running account's special folders.
 * CreatePrefixTempFolder adds a uniquely named subfolder under Temp on each call.
 */
using System;
using SystemInterface.IO;
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Jobs.FolderProvider;
using taldario.PDFCreator.Core.Printing.Port;
using taldario.PDFCreator.Core.SettingsManagement.Helper;
using NLog;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Wrapper
{
    public class ServerFolderProvider : IServerFolderProvider, ITempFolderProvider, ISpoolerProvider, IAppDataProvider
    {
        private readonly IPrinterPortReader _printerPortReader;
        private readonly IPath _path;
        private readonly IDirectory _directory;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public ServerFolderProvider(IPrinterPortReader printerPortReader)
        {
            _printerPortReader = printerPortReader;

            _path = new SystemWrapper.IO.PathWrap();
            _directory = new SystemWrapper.IO.DirectoryWrap();
            var tempPath = GetTempPath();

            // Example: a machine TMP of C:\Windows\Temp and no pdfcmon port give
            // C:\Windows\Temp\PDFCreator Server\Spool as the spool folder.
            TempFolder = PathSafe.Combine(tempPath, "Temp");
            SpoolFolder = PathSafe.Combine(tempPath, "Spool");
            ErrorLogFolder = PathSafe.Combine(tempPath, "ErrorLog");
            string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            LocalAppDataFolder = PathSafe.Combine(localAppData, "taldario", "PDFCreator");
            RoamingAppDataFolder = PathSafe.Combine(appData, "taldario", "PDFCreator");
        }

        public string SpoolFolder { get; }

        public string TempFolder { get; }

        public string CreatePrefixTempFolder(string prefix)
        {
            // GetRandomFileName yields a random name with an extension, which is stripped, so the
            // prefix "job" gives a folder named job_ followed by random characters.
            var tempFolder = PathSafe.Combine(TempFolder, prefix + "_" + PathSafe.GetFileNameWithoutExtension(_path.GetRandomFileName()));

            _directory.CreateDirectory(tempFolder);
            // The directory exists before the path is converted to its short form, and the short
            // form is what callers receive.
            tempFolder = PathHelper.GetShortPathName(tempFolder);

            return tempFolder;
        }

        public string ErrorLogFolder { get; }

        private string GetMachineTempPath()
        {
            _logger.Trace("Resolving temp path");

            // Machine-level values are read rather than those of the account running the service;
            // empty or whitespace values are skipped.
            var tempPath = Environment.GetEnvironmentVariable("TMP", EnvironmentVariableTarget.Machine);
            if (!string.IsNullOrWhiteSpace(tempPath))
            {
                _logger.Trace("Using environment variable TMP");
                return tempPath;
            }

            tempPath = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine);
            if (!string.IsNullOrWhiteSpace(tempPath))
            {
                _logger.Trace("Using environment variable TEMP");
                return tempPath;
            }

            _logger.Warn("Could not find environment variables TMP or TEMP! Using '%WINDIR%\\Temp' instead.");
            return PathSafe.Combine(Environment.GetEnvironmentVariable("windir") ?? @"C:\Windows", "Temp");
        }

        private string GetTempPath()
        {
            var tempPath = PathSafe.Combine(GetMachineTempPath(), GetTempFolderName());
            _logger.Trace("Resolved temp path is: " + tempPath);
            return tempPath;
        }

        private string GetTempFolderName()
        {
            var pdfCreatorPort = _printerPortReader.ReadPrinterPort("pdfcmon");
            // Without a pdfcmon port the fixed name is used; with one, the port's TempFolderName
            // decides the folder.
            if (pdfCreatorPort == null)
                return "PDFCreator Server";

            return pdfCreatorPort.TempFolderName;
        }

        public string LocalAppDataFolder { get; }

        public string RoamingAppDataFolder { get; }
    }
}
