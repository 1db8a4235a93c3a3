/*
 * Sends a NewJob message through the named pipe PDFCreator-Server and checks that
 * PipedPrintJobSource raises NewJob with the path that follows the bar.
 */
using System;
using System.Threading;
using taldario.Communication;
using taldario.PDFCreatorServer.Service.ServiceCore.PrintJobSource;
using taldario.PDFCreatorServer.Service.ServiceCore.Wrapper;
using Xunit;

namespace PDFCreatorServer.Tests.PrintJobSource
{
    public class PipedPrintJobSourceTest
    {
        [Fact]
        public void NewJobMessageOnThePipeRaisesNewJobWithTheInfPath()
        {
            var source = new PipedPrintJobSource(new PipeServerWrapper());
            string received = null;
            // The event is waited on with a ten-second limit, so a missing message fails the test
            // rather than hanging it.
            var done = new ManualResetEventSlim();
            source.NewJob += (s, e) => { received = e.InfFilePath; done.Set(); };
            source.Init();
            try
            {
                var deadline = DateTime.Now.AddSeconds(10);
                // Polls for up to ten seconds until the pipe server is listening before the
                // message is sent.
                while (!PipeServer.ServerInstanceRunning("PDFCreator-Server") && DateTime.Now < deadline)
                    Thread.Sleep(50);
                Assert.True(PipeClient.CreatePipeClient("PDFCreator-Server").SendMessage("NewJob|/spool/job/job.inf"));
                Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal("/spool/job/job.inf", received);
            }
            finally
            {
                // Shutdown runs in the finally block, so the pipe server is closed even when an
                // assertion fails.
                source.Shutdown();
            }
        }
    }
}
