namespace taldario.PDFCreator.Core.ServiceLocator
{
    /// <summary>
    /// Gives out the classes that views and windows may ask for without a constructor.
    /// </summary>
    public interface IWhitelistedServiceLocator
    {
        T GetInstance<T>() where T : class;
    }
}
