/*
 * Copies items into a new observable collection in enumeration order; later changes to the source
 * do not reach it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace taldario.PDFCreator.UI.Presentation.Helper
{
    public static class CollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }
    }
}
