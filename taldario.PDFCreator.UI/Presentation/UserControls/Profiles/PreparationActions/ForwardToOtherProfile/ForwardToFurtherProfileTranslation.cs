/*
 * Default English texts for the forward-to-profile action. The members are virtual, so subclasses
 * can override them. Title and InfoText have public setters; the other two have only protected
 * ones.
 */
using Translatable;

namespace taldario.PDFCreator.UI.Presentation.UserControls.Profiles.PreparationActions.ForwardToOtherProfile
{
    public class ForwardToFurtherProfileTranslation : ITranslatable
    {
        public virtual string DisplayName { get; protected set; } = "Forward to profile";
        public virtual string SelectProfile { get; protected set; } = "Select profile:";
        public virtual string Title { get; set; } = "Forward to profile";
        public virtual string InfoText { get; set; } = "Convert the document again with another profile.";
    }
}
