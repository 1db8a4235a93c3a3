using System.IO;
using taldario.PDFCreator.UI.Presentation.Help;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Assistant
{
    /// <summary>
    /// Opens the server's user guide (a compiled help file) at the page of a topic.
    /// </summary>
    public class ServerUserGuideLauncher : taldario.PDFCreator.Utilities.UserGuide.IUserGuideLauncher
    {
        private string _userGuidePath;

        public void SetUserGuide(string userGuidePath)
        {
            _userGuidePath = userGuidePath;
        }

        public void ShowHelp(HelpTopic topic)
        {
            if (File.Exists(_userGuidePath))
                System.Diagnostics.Process.Start("hh.exe", "\"" + _userGuidePath + "::/" + topic + ".html\"");
        }
    }
}
