/*
 * Deletes the entries directly inside the provider's temp folder whose last write time is older
 * than the given age; a folder is deleted together with everything it holds.
 */
using System;
using System.IO;
using System.Linq;
using NLog;

namespace taldario.PDFCreator.Core.Services
{
    public class PdfCreatorFolderCleanUp : IPdfCreatorFolderCleanUp
    {
        private readonly Conversion.Jobs.FolderProvider.ITempFolderProvider _tempFolderProvider;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public PdfCreatorFolderCleanUp(Conversion.Jobs.FolderProvider.ITempFolderProvider tempFolderProvider)
        {
            _tempFolderProvider = tempFolderProvider;
        }

        public void CleanTempFolder(TimeSpan minAge)
        {
            var folder = new DirectoryInfo(_tempFolderProvider.TempFolder);
            // A missing temp folder means there is nothing to clean.
            if (!folder.Exists)
                return;
            // With a minAge of one hour at 12:00 the limit is 11:00; an entry last written at
            // 10:59 is deleted, while one written exactly at 11:00 stays.
            var limit = DateTime.Now - minAge;
            foreach (var entry in folder.GetFileSystemInfos().Where(e => e.LastWriteTime < limit))
            {
                // A failed delete is only logged as a warning, so the remaining entries are still
                // tried.
                try
                {
                    if (entry is DirectoryInfo directory)
                        directory.Delete(true);
                    else
                        entry.Delete();
                }
                catch (Exception ex)
                {
                    _logger.Warn("Could not delete {0}: {1}", entry.FullName, ex.Message);
                }
            }
        }
    }
}
