/*
 * Declares where the SQLite database file and its folder are located.
 */
namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    public interface IDBPathProvider
    {
        string SqLiteDBPath { get; }

        string SqLiteDBFolder { get; }
    }
}
