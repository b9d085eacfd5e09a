/*
 * Thrown when tracking is used before setup or a tracker has no usable type; because it is an
 * ArgumentException, handlers for argument errors also catch it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace ValdeFen.Analytics.Exceptions {
    [SuppressMessage("Microsoft.Design"
        , "CA1064:ExceptionsShouldBePublic"
        , Justification = "Is Actually Public")]
    [Serializable]
    public class NotInitializedException : ArgumentException {
        public NotInitializedException() { }
        public NotInitializedException(string message) : base(message) { }
        protected NotInitializedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
