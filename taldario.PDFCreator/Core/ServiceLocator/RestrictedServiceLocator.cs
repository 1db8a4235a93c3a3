/*
 * Static slot for the one whitelisted locator; it is null until set.
 */
namespace taldario.PDFCreator.Core.ServiceLocator
{
    public static class RestrictedServiceLocator
    {
        public static IWhitelistedServiceLocator Current { get; set; }
    }
}
