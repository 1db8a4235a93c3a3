namespace taldario.PDFCreator.Conversion.Settings.GroupPolicies
{
    /// <summary>
    /// Settings that an administrator fixes by group policy; none are set here.
    /// </summary>
    public interface IGpoSettings
    {
    }
}
