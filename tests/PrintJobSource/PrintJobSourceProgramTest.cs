/*
 * Runs the non-public static Main of the PrintJobSource program by reflection with an
 * /InfoDataFile argument, then checks where the job's files end up. A job whose files all exist is
 * moved into its own folder under Spool in the temp folder. A job with a source file that cannot
 * be found is left where it was written.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Utilities.IO;
using Xunit;

namespace PDFCreatorServer.Tests.PrintJobSource
{
    public class PrintJobSourceProgramTest
    {
        [Fact]
        public void JobIsMovedIntoItsOwnFolderInTheSpool()
        {
            TestEnvironment.Init();
            var inf = TestEnvironment.WriteJob(TestEnvironment.NewFolder(), "Printer A", "Moved");
            var name = Path.GetFileNameWithoutExtension(inf);

            var program = Assembly.Load("PrintJobSource").GetType("taldario.PDFCreator.Server.PrintJobSource.Program");
            program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "/InfoDataFile=" + inf } });

            // The moved job lies at Spool/name/name.inf, with the folder named after the .inf
            // file; reading it back shows the printer, and a source file that exists at its new
            // place.
            var spooled = Path.Combine(new TempPathWrapper().TempFolder, "Spool", name, name + ".inf");
            Assert.False(File.Exists(inf));
            var jobInfo = new JobInfo(spooled);
            Assert.Equal("Printer A", jobInfo.SourceFiles.Single().PrinterName);
            Assert.True(File.Exists(jobInfo.SourceFiles.Single().Filename));
            // Removes the spool folder so the job does not stay behind for later runs.
            Directory.Delete(Path.GetDirectoryName(spooled), true);
        }

        [Fact]
        public void JobWhoseFileCannotBeMovedStaysWhereTheDriverLeftIt()
        {
            TestEnvironment.Init();
            var folder = TestEnvironment.NewFolder();
            var inf = TestEnvironment.WriteJob(folder, "Printer A", "Half");
            // Adds a second source file entry whose file does not exist.
            File.AppendAllText(inf, "[1]\nFilename=missing.ps\nPrinterName=Printer A\nJobCounter=2\n");
            var name = Path.GetFileNameWithoutExtension(inf);

            var program = Assembly.Load("PrintJobSource").GetType("taldario.PDFCreator.Server.PrintJobSource.Program");
            program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new[] { "/InfoDataFile=" + inf } });

            // The first source file is still in the original folder and no spool folder was made,
            // so nothing was moved.
            Assert.True(File.Exists(Path.Combine(folder, name + ".ps")));
            Assert.False(Directory.Exists(Path.Combine(new TempPathWrapper().TempFolder, "Spool", name)));
        }
    }
}
