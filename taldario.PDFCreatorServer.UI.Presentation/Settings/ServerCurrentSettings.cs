using System;
using System.Linq.Expressions;
using taldario.PDFCreator.UI.Presentation;
using taldario.PDFCreatorServer.Service.Settings;

namespace taldario.PDFCreatorServer.UI.Presentation.Settings
{
    /// <summary>
    /// One part of the settings the GUI edits, e.g. the queues, taken from the current settings
    /// each time, so it follows when they are replaced.
    /// </summary>
    public class ServerCurrentSettings<T> : ICurrentSettings<T>
    {
        private readonly Func<ServerSettings, T> _select;
        private readonly ServerCurrentSettingsProvider _provider;

        public ServerCurrentSettings(Expression<Func<ServerSettings, T>> select, ServerCurrentSettingsProvider provider)
        {
            _select = select.Compile();
            _provider = provider;
        }

        public T Settings => _select(_provider.Settings);
    }
}
