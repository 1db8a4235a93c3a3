/*
 * Builds conversion profiles that save automatically, append an index instead of overwriting an
 * existing file, and keep the viewer disabled. Each call returns a new profile. The second builder
 * starts from the same settings and also sets a fixed literal target directory, so its
 * TargetDirectory is never empty.
 */
using taldario.PDFCreator.Conversion.Settings;
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Factories
{
    public static class ConversionProfileFactory
    {
        public static ConversionProfile BuildConversionProfile()
        {
            return new ConversionProfile
            {
                AutoSave = {Enabled = true, ExistingFileBehaviour = AutoSaveExistingFileBehaviour.AppendIndex},
                OpenViewer = {Enabled = false}
            };
        }

        public static ConversionProfile BuildConversionProfileWithDummyTargetLocation()
        {
            var conversionProfile = BuildConversionProfile();
            conversionProfile.TargetDirectory = "someDir";
            return conversionProfile;
        }
    }
}
