namespace taldario.PDFCreator.Core.SettingsManagement.Helper
{
    public static class PathHelper
    {
        /// <summary>
        /// The 8.3 form of a path exists on Windows only; elsewhere the path stays as it is.
        /// </summary>
        public static string GetShortPathName(string path)
        {
            return path;
        }
    }
}
