/*
 * Turns a tracker's collected values into JSON text and appends it, URL-encoded, to the tracking
 * endpoint as a query string. GenerateTrackingUrl wraps the inputs in a one-shot instance whose
 * Build picks the action code, and GetJsonString then nests the root elements, a "vt" object
 * holding visitor and session data, and the members specific to the tracking type. The static
 * Write, Pair, CreateObject and ConcatElements helpers build the text by plain string
 * concatenation, and ConcatElements discards empty pieces so optional sections vanish without
 * stray commas. Members appear in dictionary enumeration order, and no input collection is
 * modified.
 */
using ValdeFen.Analytics.Exceptions;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using System.Web;

namespace ValdeFen.Analytics.Common {
    /// <summary>
    /// Each instance lives for a single Build call; it holds references to the caller's collections
    /// and only reads them.
    /// </summary>
    internal class Writer {
        private readonly TrackingType _trackingType;
        /// <summary>
        /// Read during Build only for transactions, and Build refuses an empty list for that type.
        /// </summary>
        private readonly IList<TransactionItem> _transactionItems = new List<TransactionItem>();

        private readonly IDictionary<string, string> _visitorDimensions = new Dictionary<string, string>();
        private readonly IDictionary<string, float> _visitorMeasures = new Dictionary<string, float>();

        private readonly IDictionary<string, string> _sessionDimensions = new Dictionary<string, string>();
        private readonly IDictionary<string, float> _sessionMeasures = new Dictionary<string, float>();

        private readonly IDictionary<string, string> _dimensions = new Dictionary<string, string>();
        private readonly IDictionary<string, float> _measures = new Dictionary<string, float>();

        private readonly IDictionary<string, string> _trackingElements = new Dictionary<string, string>();
        private readonly IDictionary<string, float> _trackingFloatElements = new Dictionary<string, float>();

        private string _pageTrackerUrl;
        private IDictionary<string, string> _rootElements = new Dictionary<string, string>();
        private IDictionary<string, string> _visitorElements = new Dictionary<string, string>();
        private IDictionary<string, string> _sessionElements = new Dictionary<string, string>();

        /// <summary>
        /// Stores the given collections by reference, replacing the empty defaults from the field
        /// initializers; nothing is copied.
        /// </summary>
        private Writer(string pageTrackerUrl, 
            IDictionary<string, string> rootElements, 
            IDictionary<string, string> visitorElements, IDictionary<string, string> visitorDimensions, IDictionary<string, float> visitorMeasures, 
            IDictionary<string, string> sessionElements, IDictionary<string, string> sessionDimensions, IDictionary<string, float> sessionMeasures,
            IDictionary<string, string> trackingElements, IDictionary<string, float> trackingFloatElements, IList<TransactionItem> transactionItems, 
            IDictionary<string, string> dimensions, IDictionary<string, float> measures,
            TrackingType trackingType) {
            _pageTrackerUrl = pageTrackerUrl;
            _rootElements = rootElements;
            _visitorElements = visitorElements;
            _visitorDimensions = visitorDimensions;
            _visitorMeasures = visitorMeasures;
            _sessionElements = sessionElements;
            _sessionDimensions = sessionDimensions;
            _sessionMeasures = sessionMeasures;
            _trackingElements = trackingElements;
            _trackingFloatElements = trackingFloatElements;
            _transactionItems = transactionItems;
            _dimensions = dimensions;
            _measures = measures;
            _trackingType = trackingType;
        }

        /// <summary>
        /// Single entry point used by Tracker; a fresh instance per call means repeated calls
        /// rebuild the whole address from the current contents.
        /// </summary>
        internal static string GenerateTrackingUrl(string pageTrackerUrl,
            IDictionary<string, string> rootElements,
            IDictionary<string, string> visitorElements, IDictionary<string, string> visitorDimensions, IDictionary<string, float> visitorMeasures, 
            IDictionary<string, string> sessionElements, IDictionary<string, string> sessionDimensions, IDictionary<string, float> sessionMeasures, 
            IDictionary<string, string> trackingElements, IDictionary<string, float> trackingFloatElements, IList<TransactionItem> transactionItems, 
            IDictionary<string, string> dimensions, IDictionary<string, float> measures, TrackingType trackingType) {
            var writer = new Writer(pageTrackerUrl, rootElements, visitorElements, visitorDimensions, visitorMeasures, sessionElements, sessionDimensions, sessionMeasures, trackingElements, trackingFloatElements, transactionItems, dimensions, measures, trackingType);
            return writer.Build();
        }

        private string Build() {
            string typeString;
            // Maps the tracking type to the action code in the query string; NotSpecified or any
            // other value throws before any JSON is built.
            switch (_trackingType) {
                case TrackingType.PageView:
                    typeString = "pv";
                    break;
                case TrackingType.Event:
                    typeString = "ev";
                    break;
                case TrackingType.Transaction:
                    // Checked here so that a transaction with no items fails with
                    // NotInitializedException instead of being sent without an "i" member.
                    if (!_transactionItems.Any()) {
                        throw new NotInitializedException("Transaction requires at least 1 TransactionItem be added.");
                    }
                    typeString = "tr";
                    break;
                default:
                    throw new NotInitializedException("Tracking Object incorrectly initialized");
            }

            if (Utility.StringIsNullOrWhiteSpace(typeString)) {
                throw new NotInitializedException("Tracking Object incorrectly initialized");
            }

            // The JSON is URL-encoded as one value, so braces, quotes and commas become percent
            // escapes and spaces become '+'. The result is the base address, then ?action=, the
            // code, &data= and the encoded JSON.
            return _pageTrackerUrl + "?action=" + typeString + "&data=" + HttpUtility.UrlEncode(GetJsonString());
        }

        /// <summary>
        /// Root members come first, then the visit object, then the type-specific members; an event
        /// gives, for example,
        /// {"app":"A","pa":"1","vt":{"vtor":{"id":"V"},"sess":{"id":"S"}},"evt":{"ect":"c","ac":"a","lb":"","vl":0}}.
        /// </summary>
        private string GetJsonString() {
            return CreateObject(ConcatElements(
                Write(_rootElements)
                , WriteVisit()
                , WriteTrackingElements())
            );
        }

        /// <summary>
        /// Visitor and session data are nested together under "vt", with the visitor first.
        /// </summary>
        private string WriteVisit() {
            return Pair(Write("vt"), CreateObject(ConcatElements(
                WriteVisitor()
                , WriteSession())
            ));
        }

        private string WriteVisitor() {
            // Fixed elements such as "id" come before the optional "c" block of custom dimensions
            // and measures.
            return Pair(Write("vtor"), CreateObject(ConcatElements(
                Write(_visitorElements)
                , Write(_visitorDimensions, _visitorMeasures))));
        }

        private string WriteSession() {
            return Pair(Write("sess"), CreateObject(ConcatElements(
                Write(_sessionElements)
                , Write(_sessionDimensions, _sessionMeasures))));
        }

        private string WriteTrackingElements() {
            switch (_trackingType) {
                // Page-view members go straight into the root object, while events and
                // transactions get their own "evt" or "tr" wrapper.
                case TrackingType.PageView:
                    return ConcatElements(
                        Write(_trackingElements)
                        , Write(_trackingFloatElements)
                        , Write(_dimensions, _measures));
                case TrackingType.Event:
                    return Pair(Write("evt"), CreateObject(ConcatElements(
                        Write(_trackingElements)
                        , Write(_trackingFloatElements)
                        , Write(_dimensions, _measures)))
                        );
                case TrackingType.Transaction:
                    // Transaction items sit between the fixed elements and the custom "c" block.
                    return Pair(Write("tr"), CreateObject(ConcatElements(
                        Write(_trackingElements)
                        , Write(_trackingFloatElements)
                        , WriteTransactionItems()
                        , Write(_dimensions, _measures)))
                        );
                default:
                    throw new NotInitializedException("Tracking Object incorrectly initialized");
            }
        }

        private string WriteTransactionItems() {
            if (!_transactionItems.Any()) {
                // Returns empty text so ConcatElements drops the member instead of writing an
                // empty "i" object.
                return string.Empty;
            }
            return Pair(Write("i"), CreateObject(Write(_transactionItems)));
        }

        internal static string Write(IList<TransactionItem> items) {
            var transactionItems = "";

            // Items are joined by commas with none after the final one, so three items give a,b,c;
            // the last item is found by its position.
            for (var i = 0; i < items.Count; i++) {
                transactionItems += Write(items[i]);
                if (i < items.Count - 1) {
                    transactionItems += Separator();
                }
            }

            return transactionItems;
        }

        /// <summary>
        /// Wraps the text in double quotes and escapes the quote, the backslash and the five listed
        /// control characters as JSON escapes; every other character is copied as it is. An empty
        /// string still yields two quote characters, so ConcatElements keeps it.
        /// </summary>
        internal static string Write(string element) {
            var newElement = "\"";
            foreach (var c in element.ToCharArray()) {
                switch (c) {
                    case '"':
                        newElement += "\\\"";
                        break;
                    case '\\':
                        newElement += "\\\\";
                        break;
                    case '\b':
                        newElement += "\\b";
                        break;
                    case '\f':
                        newElement += "\\f";
                        break;
                    case '\n':
                        newElement += "\\n";
                        break;
                    case '\r':
                        newElement += "\\r";
                        break;
                    case '\t':
                        newElement += "\\t";
                        break;
                    default:
                        newElement += c;
                        break;
                }
            }
            newElement += '"';
            return newElement;
        }

        internal static string Write(int element) {
            return (element.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Numbers are written unquoted in the invariant culture, so 1234.5f gives 1234.5 and never
        /// uses a comma as the decimal mark.
        /// </summary>
        internal static string Write(float element) {
            return (element.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Produces "SKU":{"inm":...,"ict":...,"ip":...,"iq":...,"icur":...}, with the numbers
        /// unquoted and the strings quoted.
        /// </summary>
        internal static string Write(TransactionItem item) {
            return Pair(Write(item.Sku), CreateObject(ConcatElements(
                Pair(Write("inm"), Write(item.Name))
                , Pair(Write("ict"), Write(item.Category))
                , Pair(Write("ip"), Write(item.Price))
                , Pair(Write("iq"), Write(item.Quantity))
                , Pair(Write("icur"), Write(item.CurrencyCode)))));
        }

        /// <summary>
        /// Keys and values are both quoted, and members follow the dictionary's enumeration order.
        /// </summary>
        internal static string Write(IDictionary<string, string> map) {
            var elements = new string[map.Count];
            var x = 0;
            foreach (var element in map) {
                elements[x++] = Pair(Write(element.Key), Write(element.Value));
            }
            return ConcatElements(elements);
        }

        /// <summary>
        /// Values stay unquoted numbers, so an entry vl = 0 is written as "vl":0.
        /// </summary>
        internal static string Write(IDictionary<string, float> map) {
            var elements = new string[map.Count];
            var x = 0;
            foreach (var element in map) {
                elements[x++] = Pair(Write(element.Key), Write(element.Value));
            }
            return ConcatElements(elements);
        }

        /// <summary>
        /// Replaces user keys with numbered slots, counted from 1 in enumeration order:
        /// {"sex":"Male","lvl":"3"} becomes
        /// "dim":{"1":{"k":"sex","v":"Male"},"2":{"k":"lvl","v":"3"}}.
        /// </summary>
        internal static string WriteCustomVariableSlots(IDictionary<string, string> map) {
            // An empty map yields empty text, so the "dim" member is left out.
            if (!map.Any()) {
                return string.Empty;
            }
            var x = 1;
            var customVars = new string[map.Count];
            foreach (var element in map) {
                customVars[(x - 1)] = Pair(Write(x.ToString(CultureInfo.InvariantCulture)), CreateObject(ConcatElements(
                    Pair(Write("k"), Write(element.Key))
                    , Pair(Write("v"), Write(element.Value)))));
                x++;
            }
            return Pair(Write("dim"), CreateObject(ConcatElements(customVars)));
        }

        /// <summary>
        /// Uses the same slot layout as dimensions, under "mea" and with unquoted numeric values.
        /// </summary>
        internal static string WriteCustomVariableSlots(IDictionary<string, float> map) {
            if (!map.Any()) {
                return string.Empty;
            }
            var x = 1;
            var customMeasures = new string[map.Count];
            foreach (var element in map) {
                customMeasures[(x - 1)] = Pair(Write(x.ToString(CultureInfo.InvariantCulture)), CreateObject(ConcatElements(
                    Pair(Write("k"), Write(element.Key))
                    , Pair(Write("v"), Write(element.Value)))));
                x++;
            }
            return Pair(Write("mea"), CreateObject(ConcatElements(customMeasures)));
        }

        internal static string Write(IDictionary<string, string> dimensions, IDictionary<string, float> measures) {
            // Writes a "c" object only when some custom value exists; with both maps empty the
            // whole member disappears.
            if (dimensions.Any() || measures.Any()) {
                return Pair(Write("c"), CreateObject(ConcatElements(
                    WriteCustomVariableSlots(dimensions)
                    , WriteCustomVariableSlots(measures))));
            }
            return string.Empty;
        }

        /// <summary>
        /// Adds no braces or separators; callers compose these with CreateObject and
        /// ConcatElements.
        /// </summary>
        internal static string Pair(string key, string value) {
            return key + ":" + value;
        }

        private static string OpenObject() {
            return "{";
        }

        private static string CloseObject() {
            return "}";
        }

        private static string CreateObject(string element) {
            return OpenObject() + element + CloseObject();
        }

        /// <summary>
        /// Zero-length parts are dropped before joining, so optional sections that returned empty
        /// text never leave doubled or trailing commas.
        /// </summary>
        private static string ConcatElements(params string[] elements) {
            return string.Join(Separator(), elements.Where(s => (s.Length > 0)).ToArray());
        }

        private static string Separator() {
            return ",";
        }
    }
}
