/*
 * Builds a performance test from a preset and general settings, and checks the setup.
 */
namespace taldario.PDFCreatorServer.PerformanceTest.Test
{
    public interface IPerformanceTestFactory
    {
        PerformanceTest BuildPerformanceTest(Preset preset, GeneralSettings settings);
        bool CheckSetup();
    }
}
