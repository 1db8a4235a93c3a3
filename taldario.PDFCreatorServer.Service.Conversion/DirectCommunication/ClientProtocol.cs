namespace taldario.PDFCreatorServer.Service.ServiceCore.DirectCommunication
{
    /// <summary>
    /// The lines that pass between the service and the admin GUIs over named pipes: the name of
    /// the request, then its arguments, separated by '|'; a job is its JSON, always last.
    /// </summary>
    public static class ClientProtocol
    {
        public const string ServerPipeName = "PDFCreator-Server-Clients";
        public const string Login = "Login";
        public const string Logout = "Logout";
        public const string RequestReloadSettings = "RequestReloadSettings";
        public const string LoginData = "LoginData";
        public const string InformJobStarted = "InformJobStarted";
        public const string InformJobEnd = "InformJobEnd";
        public const string InformJobFailed = "InformJobFailed";
        public const string Disconnect = "Disconnect";

        public static string Compose(params string[] parts)
        {
            return string.Join("|", parts);
        }

        public static string[] Split(string line, int count)
        {
            return line.Split(new[] { '|' }, count);
        }
    }
}
