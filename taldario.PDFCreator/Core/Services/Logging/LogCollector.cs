/*
 * Gathers log lines per managed thread in a concurrent dictionary and, on request, writes one
 * thread's lines as a single debug entry and then drops them.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using NLog;

namespace taldario.PDFCreator.Core.Services.Logging
{
    public class LogCollector : ILogCollector
    {
        private readonly ConcurrentDictionary<int, StringBuilder> _logs = new ConcurrentDictionary<int, StringBuilder>();
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public void AddLog(string message)
        {
            // Lines are keyed by the calling thread's ManagedThreadId, so WriteAndClearLogs must
            // be given that same thread to find them.
            _logs.GetOrAdd(Thread.CurrentThread.ManagedThreadId, _ => new StringBuilder()).AppendLine(message);
        }

        public void WriteAndClearLogs(Thread thread)
        {
            if (_logs.TryRemove(thread.ManagedThreadId, out var log) && log.Length > 0)
                _logger.Debug("Log of thread {0}:{1}{2}", thread.Name, Environment.NewLine, log);
        }
    }
}
