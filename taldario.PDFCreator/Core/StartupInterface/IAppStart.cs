/*
 * Contract for a program start: check conditions and run to an exit code.
 */
using System.Threading.Tasks;

namespace taldario.PDFCreator.Core.StartupInterface
{
    public interface IAppStart
    {
        Task<ExitCode> Run();
        void CheckApplicationConditions();
    }
}
