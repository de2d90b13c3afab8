/*
 * Declares an Exception subclass whose three constructors pass an optional message and inner
 * exception straight to the base class.
 */
using System;

namespace Calvimex.Terminology.Client.MSOffice.MSWord
{
    public class WordBookmarkException: Exception
    {
        public WordBookmarkException():base(){}
        public WordBookmarkException(string message): base (message){}
        public WordBookmarkException (string message,Exception innerException ): base (message,innerException){}
    }
}
