using System;
using System.Collections.Generic;
using System.Linq;
using taldario.PDFCreator.Conversion.Settings;

namespace taldario.PDFCreator.Conversion.ActionsInterface
{
    /// <summary>
    /// Keeps in each queue's action order only the known actions, each once, in the given order.
    /// </summary>
    public class ActionOrderHelper : IActionOrderHelper
    {
        private readonly IList<string> _actionTypesInOrder;

        public ActionOrderHelper(IList<string> actionTypesInOrder)
        {
            _actionTypesInOrder = actionTypesInOrder;
        }

        public void CleanUpAndEnsureValidOrder(IList<ConversionProfile> profiles)
        {
            foreach (var profile in profiles)
            {
                var order = _actionTypesInOrder.Where(profile.ActionOrder.Contains).ToList();
                profile.ActionOrder.Clear();
                foreach (var action in order)
                    profile.ActionOrder.Add(action);
            }
        }
    }
}
