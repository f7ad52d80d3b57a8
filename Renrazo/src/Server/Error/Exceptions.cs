/*
 * Defines the exceptions for server calls. RemoteException carries an HTTP status code and a
 * reason. LoginException and DataException each sort a failure into their own Types value, and
 * each FromRemoteException method maps a RemoteException's status code into that value.
 */
using System;

namespace Renrazo.Server.Error
{
    /// <summary>
    /// A reply of the server that is no success: its status code and reason.
    /// </summary>
    public class RemoteException : Exception
    {
        public RemoteException(int statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    public class LoginException : Exception
    {
        public enum Types { generic, invalidData, authFailed, nointernet }

        /// <summary>
        /// Any call that passes an inner exception is classed as nointernet, whatever that inner
        /// exception is.
        /// </summary>
        public LoginException(string message, Exception innerException) : base(message, innerException)
        {
            Type = Types.nointernet;
        }

        public LoginException(Types type, string message) : base(message)
        {
            Type = type;
        }

        public Types Type { get; }

        /// <summary>
        /// Only status 401 maps to authFailed; 403 or 500, for example, both give generic. The
        /// RemoteException is not kept as the inner exception here.
        /// </summary>
        public static LoginException FromRemoteException(RemoteException e) =>
            new LoginException(e.StatusCode == 401 ? Types.authFailed : Types.generic, e.Message);
    }

    public class DataException : Exception
    {
        public enum Types { generic, nointernet, invalidData, timedOut, canceled, authFailed }

        /// <summary>
        /// The enum name becomes the message, so Types.timedOut gives the message "timedOut".
        /// </summary>
        public DataException(Types type) : this(type, type.ToString())
        {
        }

        public DataException(Types type, string message, Exception innerException = null) : base(message, innerException)
        {
            Type = type;
        }

        public DataException(string message, Exception innerException) : this(Types.nointernet, message, innerException)
        {
        }

        public Types Type { get; }

        /// <summary>
        /// Uses the same 401 rule as LoginException, but keeps the RemoteException as the inner
        /// exception.
        /// </summary>
        public static DataException FromRemoteException(RemoteException e) =>
            new DataException(e.StatusCode == 401 ? Types.authFailed : Types.generic, e.Message, e);
    }

    public class FtpException : Exception
    {
        public FtpException(string message) : base(message)
        {
        }
    }
}
