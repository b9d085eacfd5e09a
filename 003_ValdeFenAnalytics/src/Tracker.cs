/*
 * Builds tracking addresses for analytics events from shared setup data plus values for each
 * event. Static Initialize validates the endpoint and the application, partner, visitor and
 * session identifiers, then stores them in static fields that every tracker reads; it must succeed
 * before CreateEventTracker, which otherwise throws NotInitializedException. Each tracker instance
 * then collects its own dimensions and measures, at most five per map, and GetTrackingUrl passes
 * the static and instance data together to Writer. Because the shared data is read when the
 * address is built, re-initializing changes the output of trackers created earlier.
 */
using System;
using System.Collections.Generic;
using ValdeFen.Analytics.Common;

namespace ValdeFen.Analytics {
    /// <summary>
    /// Use Tracker to create tracking pixels for page-tracking and event-tracking on page views, if needed.
    /// A tracking pixel is created by calling <see cref="GetTrackingUrl"/>
    /// </summary>
    /// <example>
    /// <code>
    /// // This creates an event-tracking pixel
    /// var TheEventTracker = Tracker.CreateEventTracker("category", "action");
    /// TheEventTracker.AddVisitorDimension("sex", "Male");  // this could happen more than once
    /// TheEventTracker.AddDimension("Scene Intro", "Trailer"); // this could happen more than once
    /// var trackingUrl = TheEventTracker.GetTrackingUrl();  // this is very good for creating a 1x1 tracking pixel
    /// </code>
    /// </example>
    public class Tracker {
        /// <summary>
        /// Set only through CreateEventTracker; if it stayed NotSpecified, Writer would throw in
        /// GetTrackingUrl.
        /// </summary>
        private TrackingType _trackingType;
        /// <summary>
        /// Static, like the root, visitor and session maps, so one Initialize serves every tracker
        /// in the process; it is null before the first call and empty after ClearInitialization.
        /// </summary>
        private static string _pageTrackerUrl;
        private readonly IList<TransactionItem> _transactionItems = new List<TransactionItem>();
        
        /// <summary>
        /// Each instance gets its own collections, filled through the Add methods and read on every
        /// GetTrackingUrl call.
        /// </summary>
        private readonly IDictionary<string, string> _visitorDimensions = new Dictionary<string, string>();
        private readonly IDictionary<string, float> _visitorMeasures = new Dictionary<string, float>();

        private readonly IDictionary<string, string> _sessionDimensions = new Dictionary<string, string>();
        private readonly IDictionary<string, float> _sessionMeasures = new Dictionary<string, float>();
                
        private readonly IDictionary<string, string> _dimensions = new Dictionary<string, string>();
        private readonly IDictionary<string, float> _measures = new Dictionary<string, float>();

        /// <summary>
        /// Fixed members of the tracking type, written before the custom "c" block; string and
        /// numeric values are kept apart because Writer quotes only the strings.
        /// </summary>
        private readonly IDictionary<string, string> _trackingElements = new Dictionary<string, string>();
        private readonly IDictionary<string, float> _trackingFloatElements = new Dictionary<string, float>();

        /// <summary>
        /// Creates a tracking destination for event-tracking.
        /// 
        /// Category generally identifies the type of action categorically.
        /// Action is an event that will be user on top of that category.
        /// 
        /// Both category and action are required.
        /// </summary>
        /// <param name="category">categorical event-group</param>
        /// <param name="action">event-group action</param>
        /// <exception cref="Analytics.Exceptions.NotInitializedException">
        /// Thrown if <see cref="Tracker.Initialize"/> has not been called/set.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <see cref="category">Category</see> and <see cref="action">>Action</see>
        /// </exception>
        /// <example>
        /// <code>
        /// var _eventTracker = Tracker.CreateEventTracker("category", "action");
        /// _eventTracker.AddVisitorDimension(_visitorKey, _visitorValue);
        /// _eventTracker.AddDimension(_key, _value);
        /// _eventTracker.AddMeasure(_key, _value);
        /// var myTrackingUrl = _eventTracker.GetTrackingUrl();
        /// </code>
        /// </example>
        public static Tracker CreateEventTracker(string category, string action) {
            // Initialization is checked before the arguments, so an uninitialized library reports
            // NotInitializedException even for a blank category or action.
            Validate.CurrentlyInitialized(_pageTrackerUrl);
            // Both must be non-blank, and whitespace-only text counts as blank.
            Validate.EventTracker(category, action);
            
            // The collection initializers call Add on the existing readonly dictionaries instead
            // of replacing them; "lb" as an empty string and "vl" as 0 are always sent, giving
            // "lb":"" and "vl":0 in the event object.
            var eventTracker = new Tracker {
                _trackingElements = { {"ect", category}, {"ac", action}, { "lb", string.Empty }},
                _trackingFloatElements = {{"vl", 0.0f}},
                _trackingType = TrackingType.Event
            };
            return eventTracker;
        }

        /// <summary>
        /// Private, so instances come only from CreateEventTracker, which sets the type.
        /// </summary>
        private Tracker() {
            _trackingType = TrackingType.NotSpecified;
        }

        /// <summary>
        /// Filled by Initialize and read by every tracker: root keys go to the top level of the
        /// JSON, visitor keys under "vt"/"vtor" and session keys under "vt"/"sess".
        /// </summary>
        private static readonly IDictionary<string, string> RootElements = new Dictionary<string, string>();
        private static readonly IDictionary<string, string> VisitorElements = new Dictionary<string, string>();
        private static readonly IDictionary<string, string> SessionElements = new Dictionary<string, string>();

        /// <summary>
        /// Initialize the root keys for Web.ValdeFen Analytics. 
        /// </summary>
        /// <param name="pageTrackerUrl">The destination URL of the server endpoint tracker</param>
        /// <param name="applicationName">Name of the application</param>
        /// <param name="partnerId">Numerical identifier to sub-divide processing by application, per client account (numeric)</param>
        /// <param name="visitorId">Visitor Id</param>
        /// <param name="sessionId">Session Id must be a GUID, optionally enclosed in braces.</param>
        public static void Initialize(string pageTrackerUrl, string applicationName, string partnerId, string visitorId, string sessionId) {
            // Omitted optional values are passed on as string.Empty, which the full overload
            // skips, so their keys are absent from the JSON instead of being sent empty.
            Initialize(pageTrackerUrl, applicationName, partnerId, visitorId, sessionId, string.Empty);
        }
        
        /// <summary>
        /// Initialize the root keys for Web.ValdeFen Analytics.
        /// <see cref="Initialize(string,string,string,string,string)"/>
        /// </summary>
        /// <param name="pageTrackerUrl">The destination URL of the server endpoint tracker</param>
        /// <param name="applicationName">Name of the application</param>
        /// <param name="partnerId">Numerical identifier to sub-divide processing by game, per account (numeric)</param>
        /// <param name="visitorId">Visitor Id</param>
        /// <param name="sessionId">Session Id must be a GUID, optionally enclosed in braces.</param>
        /// <param name="applicationVersion">Host application version</param>
        public static void Initialize(string pageTrackerUrl, string applicationName, string partnerId, string visitorId, string sessionId, string applicationVersion) {
            // Passes an empty user id down the chain, which leaves "u" out of the root object.
            Initialize(pageTrackerUrl, applicationName, partnerId, visitorId, sessionId, applicationVersion, string.Empty);
        }

        /// <summary>
        /// Initialize the root keys for Web.ValdeFen Analytics.
        /// <see cref="Initialize(string,string,string,string,string)"/>
        /// </summary>
        /// <param name="pageTrackerUrl">The destination URL of the server endpoint tracker</param>
        /// <param name="applicationName">Name of the application</param>
        /// <param name="partnerId">Numerical identifier to sub-divide processing by game, per account (numeric)</param>
        /// <param name="visitorId">Visitor Id</param>
        /// <param name="sessionId">Session Id must be a GUID, optionally enclosed in braces.</param>
        /// <param name="applicationVersion">Host application version</param>
        /// <param name="userId">unique id per user, hash/anonymize if user email</param>
        public static void Initialize(string pageTrackerUrl, string applicationName, string partnerId, string visitorId, string sessionId, string applicationVersion, string userId) {
            // An empty screen resolution leaves "res" out of the session object.
            Initialize(pageTrackerUrl, applicationName, partnerId, visitorId, sessionId, applicationVersion, userId, string.Empty);
        }

        /// <summary>
        /// Initialize the root keys for Web.ValdeFen Analytics.
        /// <see cref="Initialize(string,string,string,string,string)"/>
        /// </summary>
        /// <param name="pageTrackerUrl">The destination URL of the server endpoint tracker</param>
        /// <param name="applicationName">Name of the application</param>
        /// <param name="partnerId">Numerical identifier to sub-divide processing by game, per account (numeric)</param>
        /// <param name="visitorId">Visitor Id</param>
        /// <param name="sessionId">Session Id must be a GUID, optionally enclosed in braces.</param>
        /// <param name="applicationVersion">Host application version</param>
        /// <param name="userId">unique id per user, hash/anonymize if user email</param>
        /// <param name="screenResolution">widthxheight in pixels (<see href="http://en.wikipedia.org/wiki/Display_resolution">See reference</see>)</param>
        public static void Initialize(string pageTrackerUrl, string applicationName, string partnerId, string visitorId, string sessionId, string applicationVersion, string userId, string screenResolution) {
            // An empty operating system leaves "os" out of the session object.
            Initialize(pageTrackerUrl, applicationName, partnerId, visitorId, sessionId, applicationVersion, userId, screenResolution, string.Empty);
        }

        /// <summary>
        /// Initialize the root keys for Web.ValdeFen Analytics.
        /// <see cref="Initialize(string,string,string,string,string)"/>
        /// </summary>
        /// <param name="pageTrackerUrl">The destination URL of the server endpoint tracker</param>
        /// <param name="applicationName">Name of the application</param>
        /// <param name="partnerId">Numerical identifier to sub-divide processing by game, per account (numeric)</param>
        /// <param name="visitorId">Visitor Id</param>
        /// <param name="sessionId">Session Id must be a GUID, optionally enclosed in braces.</param>
        /// <param name="applicationVersion">Host application version</param>
        /// <param name="userId">unique id per user, hash/anonymize if user email</param>
        /// <param name="screenResolution">widthxheight in pixels (<see href="http://en.wikipedia.org/wiki/Display_resolution">See reference</see>)</param>
        /// <param name="operatingSystem">Operating System the host application is capable of creating this pixel</param>
        public static void Initialize(string pageTrackerUrl, string applicationName, string partnerId, string visitorId, string sessionId, string applicationVersion, string userId, string screenResolution, string operatingSystem) {
            // Validation runs before clearing, so a rejected call throws and leaves the previous
            // initialization in place.
            Validate.Initialize(pageTrackerUrl, applicationName, partnerId, visitorId, sessionId, applicationVersion, userId, screenResolution, operatingSystem);
            // Needed when initializing again, because Dictionary.Add throws on keys already
            // present, such as "app" from an earlier call.
            ClearInitialization();
            // Existing trackers read these statics when they build, so their next address carries
            // the new identifiers.
            _pageTrackerUrl = pageTrackerUrl;
            RootElements.Add("app", applicationName);
            RootElements.Add("pa", partnerId);
            // Version and user id are optional and become "v" and "u" only when they are not
            // blank.
            Utility.AddIfNotNullOrWhiteSpace(RootElements, "v", applicationVersion);
            Utility.AddIfNotNullOrWhiteSpace(RootElements, "u", userId);
            // Visitor and session ids share the key "id" but sit in separate maps, so they end up
            // in different nested objects.
            VisitorElements.Add("id", visitorId);
            SessionElements.Add("id", sessionId);
            Utility.AddIfNotNullOrWhiteSpace(SessionElements, "res", screenResolution);
            Utility.AddIfNotNullOrWhiteSpace(SessionElements, "os", operatingSystem);
        }

        /// <summary>
        /// Afterwards CreateEventTracker throws NotInitializedException until Initialize succeeds
        /// again; the readonly maps are emptied in place, not replaced.
        /// </summary>
        public static void ClearInitialization() {
            _pageTrackerUrl = string.Empty;
            RootElements.Clear();
            VisitorElements.Clear();
            SessionElements.Clear();
        }

        /// <summary>
        /// Add a visitor-scoped custom-dimension; this will be grouped in the visitor namespace.
        /// </summary>
        /// <param name="key">Must be unique</param>
        /// <param name="value">Setting key's value</param>
        /// <exception cref="ArgumentException">Any validation exception.</exception>
        public void AddVisitorDimension(string key, string value) {
            // Validation runs first, so a sixth key fails on the count check; a repeated key such
            // as "sex" passes validation, but Dictionary.Add then throws ArgumentException.
            Validate.CustomVariable(_visitorDimensions, key, value);
            _visitorDimensions.Add(key, value);
        }

        /// <summary>
        /// Add a custom-dimension; this will be grouped by tracking type.
        /// </summary>
        /// <param name="key">Must be unique</param>
        /// <param name="value">Setting key's value</param>
        /// <exception cref="ArgumentException">Any validation exception.</exception>
        public void AddDimension(string key, string value) {
            // Slots are counted per map, so five dimensions here are allowed on top of five
            // visitor dimensions.
            Validate.CustomVariable(_dimensions, key, value);
            _dimensions.Add(key, value);
        }

        /// <summary>
        /// Add a measure; this will be grouped by tracking type.
        /// </summary>
        /// <param name="key">Must be unique</param>
        /// <param name="value">Setting key's value</param>
        /// <exception cref="ArgumentException">Any validation exception.</exception>
        public void AddMeasure(string key, float value) {
            // Only the key and the five-entry limit are checked; any float value is accepted as it
            // is.
            Validate.CustomVariable(_measures, key);
            _measures.Add(key, value);
        }

        /// <summary>
        /// This method will return the queried url destination to analytics for the tracker to report on.
        /// </summary>
        /// <exception cref="System.ArgumentException">For any of the exceptions thrown in creating the tracking url</exception>
        /// <returns></returns>
        public string GetTrackingUrl() {
            // Passes live references to the static and per-tracker data; Writer only reads them,
            // so a tracker can keep collecting values and call this again to get an updated
            // address.
            return Writer.GenerateTrackingUrl(_pageTrackerUrl, 
                RootElements, 
                VisitorElements, _visitorDimensions, _visitorMeasures, 
                SessionElements, _sessionDimensions, _sessionMeasures,
                _trackingElements, _trackingFloatElements, _transactionItems, _dimensions, _measures, _trackingType);
        }
    }
}
