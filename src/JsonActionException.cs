/*
 * Exception for JSON actions that carries an ErrorCode and its format arguments, optionally
 * wrapping an inner exception, and passes all of them to BaseException.
 */
using System;
using System.Runtime.Serialization;
using TrackIt.Framework.ErrorHandling;

namespace TrackIt.Application.Web.Framework.Common
{
    [Serializable]
    public class JsonActionException : BaseException
    {
        public JsonActionException(Exception wrappedException, ErrorCode code, params object[] parameters)
            : base(wrappedException, code, parameters)
        {
        }

        public JsonActionException(ErrorCode code, params object[] parameters)
            : base(code, parameters)
        {
        }

        /// <summary>
        /// Deserialization constructor, needed so the [Serializable] exception can be rebuilt.
        /// </summary>
        protected JsonActionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
