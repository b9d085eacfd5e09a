/*
 * Chooses the action code and the JSON wrapper that Writer uses for a tracker.
 */
namespace ValdeFen.Analytics.Common {
    internal enum TrackingType {
        NotSpecified = 0,
        Event = 1,
        PageView = 2,
        Transaction = 3,
    }
}
