/*
 * Supplies the paths of the local and roaming application data folders.
 */
namespace taldario.PDFCreator.Conversion.Jobs.FolderProvider
{
    public interface IAppDataProvider
    {
        string LocalAppDataFolder { get; }
        string RoamingAppDataFolder { get; }
    }
}
