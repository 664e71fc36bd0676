/*
 * Defines error codes, each of which may carry a default message format in an attribute. It also
 * provides a fallback message built only from the code and its arguments, and a serializable
 * exception that keeps the code and arguments across binary serialization.
 */
using System;
using System.Runtime.Serialization;

namespace TrackIt.Framework.ErrorHandling
{
    public enum ErrorCode
    {
        /// <summary>
        /// {0} takes the first argument, e.g. "save" gives "The JSON action failed: save".
        /// </summary>
        [DefaultErrorMessage("The JSON action failed: {0}")]
        JsonActionFailed = 1
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DefaultErrorMessageAttribute : Attribute
    {
        public DefaultErrorMessageAttribute(string defaultErrorMessage)
        {
            DefaultErrorMessage = defaultErrorMessage;
        }

        public string DefaultErrorMessage { get; private set; }
    }

    public static class ErrorManager
    {
        /// <summary>
        /// Names the code and its arguments with nothing but core libraries.
        /// </summary>
        public static string GetErrorCodeNotFoundDefaultMessage(ErrorCode errorCode, object[] args)
        {
            // A value with no member name prints as its number, e.g. (ErrorCode)99 with "save", 2
            // gives "No message is defined for error code 99. Arguments: save, 2".
            string message = string.Format("No message is defined for error code {0}.", errorCode);
            if (args != null && args.Length > 0)
            {
                message += " Arguments: " + string.Join<object>(", ", args);
            }
            return message;
        }
    }

    /// <summary>
    /// An error carrying its code and the arguments of its message.
    /// </summary>
    [Serializable]
    public class BaseException : Exception
    {
        public BaseException(Exception innerException, ErrorCode code, params object[] parameters)
            : base(code.ToString(), innerException)
        {
            Code = code;
            Parameters = parameters;
        }

        public BaseException(ErrorCode code, params object[] parameters)
            : this(null, code, parameters)
        {
        }

        protected BaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The keys and types must match those written in GetObjectData below.
            Code = (ErrorCode)info.GetValue("Code", typeof(ErrorCode));
            Parameters = (object[])info.GetValue("Parameters", typeof(object[]));
        }

        public ErrorCode Code { get; private set; }

        public object[] Parameters { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Code", Code);
            info.AddValue("Parameters", Parameters);
        }
    }
}
