/*
 * Makes a folder with a unique name in the spool folder, has the test page creator write the page
 * there, and prints it with the given profile. It then opens the profile's target directory if
 * asked and if it exists, and finally hands the folder to CleanUp. Derived classes supply the
 * spool folder, the printing and the cleanup.
 */
using System;
using System.IO;
using SystemInterface.Diagnostics;
using SystemInterface.IO;
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Core.Controller;

namespace taldario.PDFCreator.UI.Presentation.Helper.TestPage
{
    /// <summary>
    /// Writes the test page into a new folder of the spool folder, prints it with the queue and
    /// cleans up; the output folder is opened when asked.
    /// </summary>
    public abstract class TestPageHelperBase : ITestPageHelper
    {
        private readonly ITestPageCreator _testPageCreator;
        private readonly IDirectory _directory;
        private readonly IProcess _process;

        protected TestPageHelperBase(ITestPageCreator testPageCreator, IDirectory directory, IProcess process)
        {
            _testPageCreator = testPageCreator;
            _directory = directory;
            _process = process;
        }

        public void CreateAndPrintTestPage(ConversionProfile profile, bool openOutputFolder)
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets a new folder.
            var folder = Path.Combine(GetSpoolFolder(), Guid.NewGuid().ToString("N"));
            _directory.CreateDirectory(folder);
            var infFile = _testPageCreator.CreateTestPage(folder, "PDFCreator Server");
            PrintTestPage(infFile, profile);
            // The folder opens only when requested and when the target directory exists.
            if (openOutputFolder && _directory.Exists(profile.TargetDirectory))
                _process.Start(profile.TargetDirectory);
            // Cleanup runs last, after printing and after the folder is opened.
            CleanUp(folder);
        }

        protected abstract string GetSpoolFolder();
        protected abstract void PrintTestPage(string infFilePath, ConversionProfile queue = null);
        protected abstract void CleanUp(string tempFolderPath);
    }
}
