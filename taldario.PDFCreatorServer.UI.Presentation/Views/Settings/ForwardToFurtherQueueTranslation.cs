/*
 * Replaces the forward-to-profile action's texts with queue wording, so the shared forwarding UI
 * speaks of queues. Title and InfoText keep public setters, matching the base properties they
 * override.
 */
using taldario.PDFCreator.UI.Presentation.UserControls.Profiles.PreparationActions.ForwardToOtherProfile;

namespace taldario.PDFCreatorServer.UI.Presentation.Views.Settings
{
    public class ForwardToFurtherQueueTranslation : ForwardToFurtherProfileTranslation
    {
        public override string DisplayName { get; protected set; } = "Forward to Queue";
        public override string SelectProfile { get; protected set; } = "Select queue:";
        public override string Title { get; set; } = "Forward to Queue";

        public override string InfoText { get; set; } =
            "Trigger another conversion by forwarding the original source document to an other queue, e.g. to convert to another output format.";
    }
}
