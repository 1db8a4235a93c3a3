/*
 * Runs each startup condition in enumeration order and stops at the first failure by throwing
 * StartupConditionFailedException, carrying that condition's exit code and a message naming its
 * type. Conditions after the failing one are not checked, and an empty list passes without error.
 */
using System.Collections.Generic;
using NLog;
using taldario.PDFCreator.Core.StartupInterface;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Startup
{
    public class CheckAllConditionsAndLog : ICheckAllStartupConditions
    {
        private readonly IEnumerable<IStartupCondition> _startupConditions;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public CheckAllConditionsAndLog(IEnumerable<IStartupCondition> startupConditions)
        {
            _startupConditions = startupConditions;
        }

        public void CheckAll()
        {
            foreach (var startupCondition in _startupConditions)
            {
                var startupConditionResult = startupCondition.Check();
                if (!startupConditionResult.IsSuccessful)
                    throw new StartupConditionFailedException(startupConditionResult.ExitCode, $"Startup condition {startupCondition.GetType()} failed. {startupConditionResult.Message}");
            }
        }
    }
}
