/*
 * Supplies system facts as strings: the Windows version, the machine and user names, the executing
 * assembly's version, the 64-bit flag, the date and time, the session id, a GUID and the temp
 * path. Each property returns the value set on it when there is one, and otherwise computes a
 * fresh value on every read. Computed values are never stored, so setting a property to null
 * brings the computed value back.
 */
using taldario.PDFCreator.Utilities;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace taldario.PDFCreatorServer.UI.Presentation.Helper
{
    public class SystemHelper
    {
        private string _currentVersion;
        private string _dateAndTime;
        private string _is64Bit;
        private string _machineName;
        private string _newGuid;
        private string _sessionId;
        private string _tempPath;
        private string _userName;
        private string _windowsVersion;
        private readonly IOsHelper _osHelper;

        public SystemHelper(IOsHelper osHelper)
        {
            _osHelper = osHelper;
        }

        public string WindowsVersion { get => _windowsVersion ?? GetWindowsVersion(); set => _windowsVersion = value; }

        public string MachineName { get => _machineName ?? GetMachineName(); set => _machineName = value; }

        public string CurrentVersion { get => _currentVersion ?? GetCurrentVersion(); set => _currentVersion = value; }

        public string Is64Bit { get => _is64Bit ?? Is64BitOperatingSystem(); set => _is64Bit = value; }

        /// <summary>
        /// Without a set value, each read gives the time of that read.
        /// </summary>
        public string DateAndTime { get => _dateAndTime ?? GetDateTime(); set => _dateAndTime = value; }

        public string UserName { get => _userName ?? GetUserName(); set => _userName = value; }

        public string SessionId { get => _sessionId ?? GetSessionId(); set => _sessionId = value; }

        /// <summary>
        /// Without a set value, each read returns a different GUID.
        /// </summary>
        public string NewGuid { get => _newGuid ?? GetNewGuid(); set => _newGuid = value; }

        public string TempPath { get => _tempPath ?? GetTempPath(); set => _tempPath = value; }

        private static string GetWindowsVersion()
        {
            // The plain OSVersion string is the fallback when the registry cannot be read.
            var version = Environment.OSVersion.ToString();
            try
            {
                using var productKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    @"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
                // With the key present, the result reads "<ProductName> (<OSVersion string>)".
                if (productKey != null)
                    version = (string)productKey.GetValue("ProductName") + @" (" + version + @")";
            }
            catch (Exception)
            {
            }

            return version;
        }

        private static string GetMachineName()
        {
            return Environment.MachineName;
        }

        private static string GetCurrentVersion()
        {
            var v = Assembly.GetExecutingAssembly().GetName().Version;

            return $@"v{v.Major}.{v.Minor}.{v.Build}";
        }

        private string Is64BitOperatingSystem()
        {
            // bool.ToString gives "True" or "False".
            return _osHelper.Is64BitOperatingSystem.ToString();
        }

        private static string GetDateTime()
        {
            // DateTime.Now is read twice and both formats follow the current culture, so the date
            // and time parts come from two separate readings.
            return DateTime.Now.ToShortDateString() + @" " + DateTime.Now.ToLongTimeString();
        }

        private static string GetUserName()
        {
            return Environment.UserName;
        }

        private static string GetSessionId()
        {
            // This is the Windows session id of the running process, formatted as a decimal
            // string.
            return Process.GetCurrentProcess().SessionId.ToString();
        }

        private static string GetNewGuid()
        {
            return Guid.NewGuid().ToString();
        }
        private static string GetTempPath()
        {
            return Path.GetTempPath();
        }
    }
}
