/*
 * Contract that hands out every startup action to run.
 */
using System.Collections.Generic;

namespace taldario.PDFCreator.Core.Controller.Routing
{
    public interface IStartupRoutine
    {
        IEnumerable<IStartupAction> GetAllActions();
    }
}
