/*
 * Checks the event mediator on its own, without the application context. Handlers match the exact
 * event type, run in subscription order and stop after their helper is disposed. A cancelling
 * handler's veto stays on the event, and a throwing handler does not keep later handlers from
 * running.
 */
using System.Collections.Generic;
using Elvizo.IXNEDEX.ApplicationShell.Events;
using Elvizo.IXNEDEX.ApplicationShell.Events.Framework;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>The application event mediator that every part talks through.</summary>
    public class EventTests
    {
        private class PingEvent : AbstractEvent
        {
        }

        private class VetoableEvent : AbstractCancellableEvent
        {
        }

        [Fact]
        public void HandlersRunInOrderForTheExactTypeUntilUnsubscribed()
        {
            var mediator = new EventMediator();
            var calls = new List<string>();
            var first = new EventHelper(new IEventSubscription[] { new EventSubscription(typeof(PingEvent), e => calls.Add("first")) });
            var second = new EventHelper(new IEventSubscription[] { new EventSubscription(typeof(PingEvent), e => calls.Add("second")) });
            first.EventMediator = mediator;
            second.EventMediator = mediator;

            // Fired through first's helper, the PingEvent reaches both handlers in subscription
            // order. The VetoableEvent reaches neither. After first is disposed, only second's
            // handler runs, giving first, second, second.
            first.FireEvent(new PingEvent());
            mediator.FireEvent(new VetoableEvent());
            first.Dispose();
            second.FireEvent(new PingEvent());

            Assert.Equal(new[] { "first", "second", "second" }, calls);
        }

        [Fact]
        public void AHandlerVetoesACancellableEventAndAFailingHandlerStopsNoOther()
        {
            var mediator = new EventMediator();
            // The throwing handler is subscribed first, so Cancel being true shows that the second
            // handler still ran.
            mediator.Subscribe(typeof(VetoableEvent), e => { throw new System.InvalidOperationException(); });
            mediator.Subscribe(typeof(VetoableEvent), e => ((ICancellableEvent)e).Cancel = true);
            var fired = new VetoableEvent();

            mediator.FireEvent(fired);

            Assert.True(fired.Cancel);
        }
    }
}
