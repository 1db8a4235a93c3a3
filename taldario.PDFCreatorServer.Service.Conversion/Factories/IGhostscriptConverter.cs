using System.Collections.Generic;
using taldario.PDFCreator.Conversion.Settings.Enums;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Factories
{
    public interface IGhostscriptConverter
    {
        /// <summary>
        /// Converts the source files into one output file, or one file per page for images;
        /// returns the files written, none when Ghostscript failed.
        /// </summary>
        IList<string> Convert(IList<string> sourceFiles, OutputFormat format, string outputFile);
    }
}
