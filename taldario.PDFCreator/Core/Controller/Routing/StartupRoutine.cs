/*
 * Holds a fixed list of startup actions and returns it in the given order.
 */
using System.Collections.Generic;
using System.Linq;

namespace taldario.PDFCreator.Core.Controller.Routing
{
    public class StartupRoutine : IStartupRoutine
    {
        private readonly List<IStartupAction> _actions;

        public StartupRoutine(IEnumerable<IStartupAction> actions)
        {
            // ToList enumerates the source once, so later calls return this snapshot.
            _actions = actions.ToList();
        }

        public IEnumerable<IStartupAction> GetAllActions() => _actions;
    }
}
