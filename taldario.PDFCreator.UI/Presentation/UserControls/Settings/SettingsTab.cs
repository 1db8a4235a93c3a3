using System;
using System.Collections.Generic;
using taldario.PDFCreator.UI.Presentation.Help;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Settings
{
    /// <summary>
    /// One tab of the application settings: its view model as header, its help topic and its views,
    /// made when they are first shown.
    /// </summary>
    public class SettingsTab
    {
        private IList<object> _views;

        public string Name { get; set; }
        public object Header { get; set; }
        public HelpTopic HelpTopic { get; set; }
        public Func<IList<object>> CreateViews { get; set; }
        public IList<object> Views => _views ?? (_views = CreateViews());
    }
}
