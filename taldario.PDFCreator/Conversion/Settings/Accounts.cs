/*
 * Settings section that holds the list of time server accounts, which is empty by default.
 */
using System.Collections.ObjectModel;

namespace taldario.PDFCreator.Conversion.Settings
{
    public class Accounts : SettingsBase
    {
        public ObservableCollection<TimeServerAccount> TimeServerAccounts { get; set; } = new ObservableCollection<TimeServerAccount>();
    }
}
