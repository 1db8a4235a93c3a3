namespace taldario.PDFCreatorServer.Service.ServiceCore.Factories
{
    public static class ErrorCodes
    {
        public const int ConversionFailed = 2001;
        public const int FurtherQueueMissing = 2002;
    }
}
