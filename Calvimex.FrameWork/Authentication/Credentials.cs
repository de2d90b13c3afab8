/*
 * Bundles server and user credentials, creating both empty at construction so neither starts out
 * null.
 */
namespace Calvimex.FrameWork.Authentication
{
    public partial class Credentials : System.MarshalByRefObject
    {
        public Credentials()
        {
            Server = new ServerCredentials();
            User = new UserCredentials();
        }
    }
}
