using System;

namespace taldario.PDFCreator.Core.Services
{
    public interface IPdfCreatorFolderCleanUp
    {
        /// <summary>
        /// Deletes the files and folders of the temp folder that are older than the given age.
        /// </summary>
        void CleanTempFolder(TimeSpan minAge);
    }
}
