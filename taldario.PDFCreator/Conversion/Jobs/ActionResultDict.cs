using System.Collections.Generic;
using System.Linq;

namespace taldario.PDFCreator.Conversion.Jobs
{
    /// <summary>
    /// The results of the checks of several parts, by name; true when every part is.
    /// </summary>
    public class ActionResultDict : Dictionary<string, ActionResult>
    {
        public static implicit operator bool(ActionResultDict result) => result != null && result.Values.All(r => r);
    }
}
