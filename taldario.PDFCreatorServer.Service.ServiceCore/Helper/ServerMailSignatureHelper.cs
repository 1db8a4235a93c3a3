/*
 * Supplies a fixed e-mail signature: an underscore rule, a line saying the mail was created
 * automatically, and a final site line, each preceded by the platform newline.
 */
using taldario.PDFCreator.Conversion.Jobs;

namespace taldario.PDFCreatorServer.Service.ServiceCore.Helper
{
    using System;

    public class ServerMailSignatureHelper : IMailSignatureHelper
    {
        public string ComposeMailSignature()
        {
            return Environment.NewLine + "______________________________" + Environment.NewLine +
                   "E-mail automatically created by PDFCreator Server" + Environment.NewLine + "www.vendor.example";
        }
    }
}
