/*
 * Holds login name, full name and password as plain settable strings, passed across application
 * domains by reference.
 */
namespace Calvimex.FrameWork.Authentication
{
    public class UserCredentials : System.MarshalByRefObject
    {
        public string LoginName { get; set; }
        public string LoginFullName { get; set; }
        public string Password { get; set; }
    }
}
