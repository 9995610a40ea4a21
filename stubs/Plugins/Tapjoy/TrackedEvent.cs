// One analytics event recorded by the Tapjoy stand-in (TapjoyUnity.Tapjoy.TrackEvent), read by tests
// through StandIn.AnalyticsHost.Events.
namespace StandIn
{
    public sealed class TrackedEvent
    {
        public TrackedEvent(string category, string name, string parameter1, string parameter2, long value)
        {
            Category = category;
            Name = name;
            Parameter1 = parameter1;
            Parameter2 = parameter2;
            Value = value;
        }

        public string Category { get; private set; }

        public string Name { get; private set; }

        public string Parameter1 { get; private set; }

        public string Parameter2 { get; private set; }

        public long Value { get; private set; }
    }
}
