using System;

namespace taldario.PDFCreator.UI.Presentation.DesignTime.Helper
{
    /// <summary>
    /// For the designer: new default settings.
    /// </summary>
    public class DesignTimeCurrentSettings<T> : ICurrentSettings<T>
    {
        public T Settings { get; } = Activator.CreateInstance<T>();
    }
}
