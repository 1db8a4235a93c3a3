/*
 * Builds a token replacer for a job from its metadata, its first source file, the local machine
 * name and the current time.
 */
using System;
using System.Linq;
using taldario.PDFCreator.Conversion.Jobs.JobInfo;
using taldario.PDFCreator.Conversion.Jobs.Jobs;

namespace taldario.PDFCreator.Core.Workflow
{
    using taldario.PDFCreator.Utilities.Tokens;

    /// <summary>
    /// The tokens a file name template or target folder of a queue may hold for a job.
    /// </summary>
    public static class TokenReplacerFactory
    {
        public static TokenReplacer BuildTokenReplacer(Job job)
        {
            // Only the first source file supplies the per-file tokens; with no source files, a new
            // SourceFileInfo supplies its default values.
            var sourceFile = job.JobInfo.SourceFiles.FirstOrDefault() ?? new SourceFileInfo();
            var metadata = job.JobInfo.Metadata;
            var tokenReplacer = new TokenReplacer();
            tokenReplacer.AddToken("Title", metadata.Title);
            tokenReplacer.AddToken("Author", metadata.Author);
            tokenReplacer.AddToken("Subject", metadata.Subject);
            tokenReplacer.AddToken("Keywords", metadata.Keywords);
            tokenReplacer.AddToken("PrintJobName", metadata.PrintJobName);
            tokenReplacer.AddToken("PrintJobAuthor", metadata.PrintJobAuthor);
            // Username comes from the source file's Author, not from the metadata Author.
            tokenReplacer.AddToken("Username", sourceFile.Author);
            tokenReplacer.AddToken("ClientComputer", sourceFile.ClientComputer);
            tokenReplacer.AddToken("PrinterName", sourceFile.PrinterName);
            tokenReplacer.AddToken("JobId", sourceFile.JobId.ToString());
            tokenReplacer.AddToken("Counter", sourceFile.JobCounter.ToString());
            // ComputerName is the converting machine, while ClientComputer is the one recorded for
            // the source file.
            tokenReplacer.AddToken("ComputerName", Environment.MachineName);
            // Local time to the second as 14 digits with no separators, year first, so names sort
            // by time.
            tokenReplacer.AddToken("DateTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
            return tokenReplacer;
        }
    }
}
