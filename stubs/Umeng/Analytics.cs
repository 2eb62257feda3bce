// Stand-in for the Umeng analytics service: an event is recorded here instead of being sent.
using System.Collections.Generic;

namespace Umeng
{
    public static class Analytics
    {
        public static readonly List<string> events = new List<string>();

        public static void Event(string eventId)
        {
            events.Add(eventId);
        }
    }
}
