/*
 * Works out, once at construction, where the SQLite job history database lives: a fixed subfolder
 * of the machine-wide application data folder, with a fixed file name inside it.
 */
using taldario.PDFCreatorServer.Service.ServiceCore.Helper;
using System;
using System.IO;

namespace taldario.PDFCreatorServer.Service.ServiceCore.JobHistory
{
    public class DBPathProvider : IDBPathProvider
    {
        public string SqLiteDBFolder { get; }
        public string SqLiteDBPath { get; }

        public DBPathProvider()
        {
            SqLiteDBFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "taldario", "PDFCreator Server");
            SqLiteDBPath = Path.Combine(SqLiteDBFolder, "MonitoringSQLiteDb.sqlite");
        }
    }
}
