/*
 * Exception that carries an Err code, and optionally an ITALicense, alongside the usual message
 * and inner exception.
 */
using System;
using System.Runtime.Serialization;
 
namespace ZalroTro
{
    [Serializable()]
    public class IxteRoException : Exception
    {
        public Err ErrorCode;
        public ITALicense License;
 
        /// <summary>
        /// Constructors without an Err leave ErrorCode at its enum default and License null.
        /// </summary>
        public IxteRoException()
            : base() { }
 
        public IxteRoException(string message)
            : base(message) { }
 
        public IxteRoException(string message, Exception ex)
            : base(message, ex) { }
 
        protected IxteRoException(SerializationInfo si, StreamingContext sc)
            : base(si, sc) { }

        /// <summary>
        /// With only a code given, the message comes from Errors.EnumToString, so the text matches
        /// the code.
        /// </summary>
        public IxteRoException(Err errorCode)
            : base(Errors.EnumToString(errorCode))
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Here the caller's message is used as given, not derived from the code.
        /// </summary>
        public IxteRoException(Err errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public IxteRoException(Err errorCode, ITALicense license)
             : base(Errors.EnumToString(errorCode))
        {
            ErrorCode = errorCode;
            License = license;
        }

        public IxteRoException(Err errorCode, string message, ITALicense license)
         : base(message)
        {
            ErrorCode = errorCode;
            License = license;
        }
    }
}
