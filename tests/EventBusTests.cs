/*
 * Checks a bare Events bus: a listener added twice runs once per raise, a GameEvent listener
 * misses an OnLoadPlanet, and removal stops calls.
 */
using Xunit;

public class EventBusTests
{
	[Fact]
	public void RaiseReachesOnlyTheExactTypeAndStopsAfterRemoval()
	{
		Events bus = new Events();
		int loads = 0, bases = 0;
		Events.EventDelegate<OnLoadPlanet> onLoad = e => loads++;
		Events.EventDelegate<GameEvent> onBase = e => bases++;
		bus.AddListener(onLoad);
		bus.AddListener(onLoad);
		bus.AddListener(onBase);
		bus.Raise(new OnLoadPlanet());
		Assert.Equal(1, loads);
		Assert.Equal(0, bases);
		bus.RemoveListener(onLoad);
		bus.Raise(new OnLoadPlanet());
		Assert.Equal(1, loads);
	}
}
