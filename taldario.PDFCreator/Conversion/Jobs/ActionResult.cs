using System.Collections.Generic;

namespace taldario.PDFCreator.Conversion.Jobs
{
    /// <summary>
    /// The error codes of a step; true when there are none.
    /// </summary>
    public class ActionResult : List<int>
    {
        public ActionResult()
        {
        }

        public ActionResult(int errorCode)
        {
            Add(errorCode);
        }

        public static implicit operator bool(ActionResult result) => result != null && result.Count == 0;
    }
}
