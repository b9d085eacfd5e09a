/*
 * Guard checks that run before the tracker stores or accepts data, each throwing on the first bad
 * argument. Initialize checks the required identifiers, the session GUID format and the endpoint,
 * and CustomVariable caps every custom map at five entries.
 */
using ValdeFen.Analytics.Exceptions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace ValdeFen.Analytics.Common {
    internal static class Validate {
        /// <summary>
        /// Accepts 32 hex digits grouped 8-4-4-4-12 with hyphens and optional braces, anchored at
        /// both ends.
        /// </summary>
        private const string SessionIdFormat = "^(\\{{0,1}([0-9a-fA-F]){8}-([0-9a-fA-F]){4}-([0-9a-fA-F]){4}-([0-9a-fA-F]){4}-([0-9a-fA-F]){12}\\}{0,1})$";
        private static readonly Regex SessionIdRegEx = new Regex(SessionIdFormat, RegexOptions.Compiled);
        /// <summary>
        /// Compared with the count before the new entry is added, so a map never holds more than
        /// five entries.
        /// </summary>
        private const int MaxSlots = 5;

        public static void Initialize(string pageTrackerUrl, string applicationName, string partnerId, string visitorId, string sessionId
            , string applicationVersion, string userId, string screenResolution, string operatingSystem) {
            Utility.ThrowArgumentExceptionIfIsNullOrWhiteSpace(pageTrackerUrl, "pageTrackerUrl");
            Utility.ThrowArgumentExceptionIfIsNullOrWhiteSpace(applicationName, "applicationName");
            Utility.ThrowArgumentExceptionIfIsNullOrWhiteSpace(partnerId, "partnerId");
            Utility.ThrowArgumentExceptionIfIsNullOrWhiteSpace(visitorId, "visitorId");
            // A blank id is rejected first with ArgumentException; a non-blank id that fails the
            // pattern gives FormatException instead.
            SessionId(sessionId);

            // Writer appends "?action=..." directly to this address, so an existing query string
            // would produce a second question mark.
            if (pageTrackerUrl.Contains("?")) {
                throw new ArgumentException("Cannot already have a query string.", "pageTrackerUrl");
            }
        }

        public static void CurrentlyInitialized(string pageTrackerUrl) {
            // Both the null held before any Initialize and the empty string left by
            // ClearInitialization count as not initialized.
            if (Utility.StringIsNullOrWhiteSpace(pageTrackerUrl)) {
                throw new NotInitializedException("Tracker must be Initialized.");
            }
        }

        public static void EventTracker(string category, string action) {
            Utility.ThrowArgumentExceptionIfIsNullOrWhiteSpace(category, "category");
            Utility.ThrowArgumentExceptionIfIsNullOrWhiteSpace(action, "action");
        }

        public static void CustomVariable(IDictionary<string, string> map, string key, string value) {
            // The value is checked before the key and the count, so a blank value is reported even
            // when the map is already full.
            Utility.ThrowArgumentExceptionIfIsNullOrWhiteSpace(value, "value");
            CustomVariable(map.Count, key);
        }

        public static void CustomVariable(IDictionary<string, float> map, string key) {
            CustomVariable(map.Count, key);
        }

        private static void CustomVariable(int mapCount, string key) {
            Utility.ThrowArgumentExceptionIfIsNullOrWhiteSpace(key, "key");
            // With five entries already present, a sixth add fails here because 5 >= 5.
            if (mapCount >= MaxSlots) {
                throw new ArgumentException("Exceeded number of items in the Custom Variable container.");
            }
        }

        private static void SessionId(string sessionId) {
            Utility.ThrowArgumentExceptionIfIsNullOrWhiteSpace(sessionId, "sessionId");
            ValidateSessionIdRegex(sessionId);
        }

        private static void ValidateSessionIdRegex(string sessionId) {
            if (!SessionIdRegEx.IsMatch(sessionId)) {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "The format for session id must match {0}", SessionIdFormat));
            }
        }
    }
}
