/*
 * Settings-change tracker with no state: snapshots do nothing and changes are never reported.
 */
using taldario.PDFCreator.UI.Presentation.Helper;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.History
{
    public class DesignTimeSettingsChanged : ISettingsChanged
    {
        public void TakeSettingsSnapshot()
        {
        }

        public bool HaveChanged()
        {
            return false;
        }
    }
}
