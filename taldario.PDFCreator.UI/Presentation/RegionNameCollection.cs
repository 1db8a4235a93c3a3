using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace taldario.PDFCreator.UI.Presentation
{
    /// <summary>
    /// The names of a set of regions: the values of its constants.
    /// </summary>
    public abstract class RegionNameCollection
    {
        public IEnumerable<string> GetRegionNames()
        {
            return GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Where(f => f.IsLiteral && f.FieldType == typeof(string))
                .Select(f => (string)f.GetValue(null));
        }
    }
}
