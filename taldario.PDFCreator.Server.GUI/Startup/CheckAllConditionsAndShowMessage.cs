/*
 * Runs the injected startup conditions in enumeration order and stops at the first one that fails.
 * A failed condition can show an error message box through the interaction invoker. It is then
 * logged and becomes a StartupConditionFailedException that carries the condition's exit code and
 * message, so no later condition is checked. If every condition succeeds, or none are registered,
 * CheckAll returns without any effect.
 */
using System.Collections.Generic;
using NLog;
using taldario.Obsidian;
using taldario.PDFCreator.Core.StartupInterface;
using taldario.PDFCreator.UI.Interactions;
using taldario.PDFCreator.UI.Interactions.Enums;

namespace taldario.PDFCreator.Server.GUI.Startup
{
    public class CheckAllConditionsAndShowMessage : ICheckAllStartupConditions
    {
        private readonly IInteractionInvoker _interactionInvoker;
        private readonly IEnumerable<IStartupCondition> _startupConditions;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public CheckAllConditionsAndShowMessage(IEnumerable<IStartupCondition> startupConditions, IInteractionInvoker interactionInvoker)
        {
            _startupConditions = startupConditions;
            _interactionInvoker = interactionInvoker;
        }

        public void CheckAll()
        {
            foreach (var condition in _startupConditions)
            {
                var result = condition.Check();
                if (!result.IsSuccessful)
                {
                    // Show error message (only if ShowMessage is set)
                    if (result.ShowMessage)
                    {
                        // The box has a fixed caption and only an OK button, and Invoke happens
                        // before the failure is logged and thrown.
                        var message = new MessageInteraction(result.Message, "PDFCreator Server", MessageOptions.OK, MessageIcon.Error);
                        _interactionInvoker.Invoke(message);
                    }

                    //Log error if it happens
                    _logger.Error($"Startup condition {condition.GetType()} failed. {result.Message}");

                    // and then throw an exception for cleanup
                    throw new StartupConditionFailedException(result.ExitCode, result.Message);
                }
            }
        }
    }
}
