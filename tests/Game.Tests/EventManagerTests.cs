/*
 * One listener, registered twice on a base event type, counts hits: it fires once per raise of
 * exactly that type, never for a derived type, and a single removal leaves no lookup entry.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>The event bus every panel and the board talk through.</summary>
    public class EventManagerTests
    {
        class BaseEvent : GameEvent { }
        class DerivedEvent : BaseEvent { }

        [Fact]
        public void DispatchesByExactTypeAndStopsAfterRemoval()
        {
            var bus = new EventManager();
            int baseHits = 0;
            EventManager.EventDelegate<BaseEvent> onBase = e => baseHits++;
            bus.AddListener(onBase);
            // The duplicate add is absorbed: one BaseEvent raise gives baseHits 1, not 2.
            bus.AddListener(onBase);

            bus.Raise(new BaseEvent());
            // Dispatch is keyed by the exact runtime type, so DerivedEvent does not reach
            // BaseEvent listeners.
            bus.Raise(new DerivedEvent());
            Assert.Equal(1, baseHits);

            bus.RemoveListener(onBase);
            bus.Raise(new BaseEvent());
            Assert.Equal(1, baseHits);
            // One removal drops the whole entry even though the delegate was added twice.
            Assert.Equal(0, bus.DelegateLookupCount);
        }
    }
}
