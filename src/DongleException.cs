/*
 * Exception type that Dongle passes to VerifyFailed handlers to carry a failure message; the
 * protected constructor lets serialization restore it.
 */
using System;
using System.Runtime.Serialization;

namespace Dongle
{
    [Serializable]
    public class DongleException : Exception
    {
        public DongleException() { }
       
        public DongleException(string message) : base(message) { }
        
        public DongleException(string message, Exception inner) : base(message, inner) { }
        
        protected DongleException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
