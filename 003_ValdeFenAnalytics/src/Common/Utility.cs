/*
 * Small string checks shared by validation and initialization.
 */
using System.Collections.Generic;

namespace ValdeFen.Analytics.Common {
    internal static class Utility {
        public static bool StringIsNullOrWhiteSpace(string str) {
            // Trim makes whitespace-only input, such as three spaces, count as empty.
            return (string.IsNullOrEmpty(str)) || (str.Trim() == string.Empty);
        }

        public static void ThrowArgumentExceptionIfIsNullOrWhiteSpace(string param, string paramName) {
            if (StringIsNullOrWhiteSpace(param)) {
                throw new System.ArgumentException("The parameter is invalid.", paramName);
            }
        }

        public static void AddIfNotNullOrWhiteSpace(IDictionary<string, string> map, string addKey, string param) {
            // Blank values are skipped, so an optional field leaves no key at all; Dictionary.Add
            // still throws on a duplicate key.
            if (!StringIsNullOrWhiteSpace(param)) {
                map.Add(addKey, param);
            }
        }
    }
}
