/*
 * Defines the exception type for licensing failures, with three constructors that pass the message
 * and inner exception on to Exception.
 */
using System;
namespace Calvimex.FrameWork.Licensing
{
    public class LicenseExpection : Exception
    {
        public LicenseExpection()
        {
        }

        public LicenseExpection(string message)
            : base(message)
        { }

        public LicenseExpection(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
