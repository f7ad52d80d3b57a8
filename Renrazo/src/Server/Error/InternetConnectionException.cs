/*
 * Exception that adds no state of its own and passes a message and an optional inner cause to
 * Exception.
 */
using System;

namespace Renrazo.Server.Error {
    public class InternetConnectionException : Exception {
        /// <summary>
        /// Protected, so only subclasses can create one without a message.
        /// </summary>
        protected InternetConnectionException() {
        }

        public InternetConnectionException(string message) : base(message) {
        }

        public InternetConnectionException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
