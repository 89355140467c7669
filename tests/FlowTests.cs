/*
 * Checks two flow building blocks. First, each access mode's Allows passes only when every
 * requested permission bit is granted. Second, a FlowEventHelper forwards the events it fires
 * through its assigned mediator to matching subscriptions, and only until it is disposed.
 */
using System.Collections.Generic;
using Elvizo.IXNEDEX.Flows.FlowAccess;
using Elvizo.IXNEDEX.Flows.FlowEvents.Framework;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>The flows' access modes and their own event mediator.</summary>
    public class FlowTests
    {
        /// <summary>
        /// An empty event type, so the subscription in the second test can only match events that
        /// the test itself fires.
        /// </summary>
        private class StepEvent : IFlowEvent
        {
        }

        [Fact]
        public void AccessModesAllowOnlyAllTheirPermissions()
        {
            Assert.True(new FullAccess().Allows(FlowPermissions.Write | FlowPermissions.Expose));
            Assert.True(new ModifyAccess().Allows(FlowPermissions.Modify));
            // Modify alone passes but Modify|Write fails, so a combined request needs all of its
            // flags, not just one.
            Assert.False(new ModifyAccess().Allows(FlowPermissions.Modify | FlowPermissions.Write));
            Assert.False(new ViewAccess().Allows(FlowPermissions.Write));
            // A request with no flags at all is refused, even by full access.
            Assert.False(new FullAccess().Allows(0));
        }

        [Fact]
        public void FlowEventsReachTheirHandlersUntilTheHelperIsDisposed()
        {
            var mediator = new FlowEventMediator();
            var seen = new List<IFlowEvent>();
            var helper = new FlowEventHelper(new IFlowEventSubscription[] { new FlowEventSubscription(typeof(StepEvent), seen.Add) });
            helper.FlowEventMediator = mediator;
            var step = new StepEvent();

            helper.FireEvent(step);
            // Disposing unhooks the subscription, so the event fired straight on the mediator
            // afterwards must not reach seen.
            helper.Dispose();
            mediator.FireEvent(new StepEvent());

            Assert.Equal(new IFlowEvent[] { step }, seen);
        }
    }
}
