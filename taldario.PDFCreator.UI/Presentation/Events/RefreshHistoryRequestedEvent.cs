/*
 * Requests that the history be refreshed; it carries no payload.
 */
using Prism.Events;

namespace taldario.PDFCreator.UI.Presentation.Events
{
    public class RefreshHistoryRequestedEvent : PubSubEvent
    {
    }
}
