/*
 * Takes an inf job file path from the command line, moves that job into a spool folder under the
 * temp folder, and announces it to a named pipe server. Main first reads the logging level from
 * the registry. When InfoDataFile is given, it calls EnsureJobFileIsInSpoolForService, which sets
 * the shared _spoolFolder field that MoveSpoolFile then reads, so MoveSpoolFile must run only
 * after that field is set. The job is sent only if a server instance is running. Failures are
 * logged, not thrown, so the process exits quietly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using NLog;
using taldario.Communication;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Settings.Enums;
using taldario.PDFCreator.Core.Services.Logging;
using taldario.PDFCreator.Utilities;
using taldario.PDFCreator.Utilities.IO;

namespace taldario.PDFCreator.Server.PrintJobSource
{
    internal class Program
    {
        private const string PipeName = "PDFCreator-Server";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set by EnsureJobFileIsInSpoolForService on each call, before MoveSpoolFile reads it.
        /// </summary>
        private static string _spoolFolder;

        /// <summary>
        /// Returns the result of SendMessage on a new client for the fixed pipe name; the caller
        /// logs a false result as a warning.
        /// </summary>
        private static bool TrySendPipeMessage(string message)
        {
            return PipeClient.CreatePipeClient(PipeName).SendMessage(message);
        }

        private static void SendNewPrintJob(string path)
        {
            // The message is "NewJob|" followed by the path, for example
            // "NewJob|C:\Temp\Spool\job\job.inf".
            if (TrySendPipeMessage("NewJob|" + path))
                Logger.Info("PrintJob {0} sent through Pipe.", path);
            else
                Logger.Warn("Print Job {0} could not be sent.", path);
        }

        private static void Main(string[] args)
        {
            var loggingLevel = ReadLogLevel();
            LoggingHelper.InitEventLogLogger("PDFCreatorPrintJobSource", "PDFCreator Server", loggingLevel);

            try
            {
                var commandLine = new CommandLineParser(args);

                if (commandLine.HasArgument("InfoDataFile"))
                {
                    var infoDataFile = commandLine.GetArgument("InfoDataFile");
                    Logger.Debug("PrintJobSource called with inf file: {0}", infoDataFile);

                    // If moving fails, the error is logged and the original inf path is still sent
                    // to the server below, so the job is announced from where the driver left it.
                    try
                    {
                        infoDataFile = EnsureJobFileIsInSpoolForService(infoDataFile);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Print job {0} could not be moved into the spool folder. {1}", infoDataFile, ex);
                    }

                    // If no server is listening, the job is only logged at debug level and stays
                    // wherever it ended up.
                    if (PipeServer.ServerInstanceRunning(PipeName))
                        SendNewPrintJob(infoDataFile);
                    else
                        Logger.Debug("Pipe server {0} not found", PipeName);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("An unexpected error occured. {0}", ex);
            }
        }

        /// <summary>
        /// Falls back to Info when the registry value is missing (calling ToString on the null
        /// result throws) or is not a LoggingLevel name; the empty catch swallows both cases.
        /// </summary>
        private static LoggingLevel ReadLogLevel()
        {
            var loggingLevel = LoggingLevel.Info;
            try
            {
                var loggingString =
                    Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\taldario\\PDFCreator Server\\Settings\\GeneralSettings",
                        "LoggingLevel", null).ToString();
                loggingLevel = (LoggingLevel)Enum.Parse(typeof(LoggingLevel), loggingString);
            }
            catch (Exception)
            {
            }
            return loggingLevel;
        }

        private static string EnsureJobFileIsInSpoolForService(string path)
        {
            _spoolFolder = GetSpoolFolderPath();

            // The prefix check ignores case, and a path already under the spool folder is returned
            // unchanged without moving anything.
            if (Path.GetFullPath(path).StartsWith(_spoolFolder, StringComparison.InvariantCultureIgnoreCase))
                return path;

            return MoveSpoolFile(path);
        }

        private static string GetSpoolFolderPath()
        {
            return Path.Combine(new TempPathWrapper().TempFolder, "Spool");
        }

        /// <summary>
        /// Moves each source file into a new per-job folder, rewrites the inf so it names them by
        /// file name only, saves the inf there, then deletes the original inf.
        /// </summary>
        private static string MoveSpoolFile(string infFile)
        {
            if (!Directory.Exists(_spoolFolder))
                Directory.CreateDirectory(_spoolFolder);

            var jobInfo = new JobInfo(infFile);

            var infFileName = Path.GetFileNameWithoutExtension(infFile);
            var folderPath = Path.Combine(_spoolFolder, infFileName);
            // MakeUniqueDirectory returns a path not yet in use, so a second job with the same inf
            // name gets its own folder.
            folderPath = new UniqueDirectory(folderPath).MakeUniqueDirectory();
            Directory.CreateDirectory(folderPath);

            var infPath = Path.Combine(folderPath, infFileName + ".inf");
            var movedFiles = new List<string>();
            try
            {
                foreach (var sourceFile in jobInfo.SourceFiles)
                {
                    var sourcePath = Path.Combine(folderPath, Path.GetFileName(sourceFile.Filename));
                    File.Move(sourceFile.Filename, sourcePath);
                    movedFiles.Add(sourceFile.Filename);
                    // Filename is cut down to the bare name after the move, so the saved inf
                    // refers to files relative to its own folder.
                    sourceFile.Filename = Path.GetFileName(sourceFile.Filename);
                }
                jobInfo.SaveInf(infPath);
                File.Delete(infFile);
            }
            catch (Exception)
            {
                // The files moved so far go back, so the driver's inf still names them all.
                foreach (var movedFile in movedFiles)
                    File.Move(Path.Combine(folderPath, Path.GetFileName(movedFile)), movedFile);
                // Removes the new folder and everything left in it, then rethrows so that Main
                // logs the error and sends the original path.
                Directory.Delete(folderPath, true);
                throw;
            }

            Logger.Info("File moved from {0} to {1}", infFile, infPath);

            return infPath;
        }
    }
}
