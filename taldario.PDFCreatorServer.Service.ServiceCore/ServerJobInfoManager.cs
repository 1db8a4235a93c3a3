/*
 * Job info manager for the server that passes its title replacer provider to JobInfoManager
 * together with null as the second base argument.
 */
using taldario.PDFCreator.Conversion.Jobs;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;

namespace taldario.PDFCreatorServer.Service.ServiceCore
{
    public class ServerJobInfoManager : JobInfoManager
    {
        public ServerJobInfoManager(ITitleReplacerProvider titleReplacerProvider) : base(titleReplacerProvider, null)
        {
        }
    }
}
