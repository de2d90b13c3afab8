/*
 * Describes a server connection as plain settable strings, passed across application domains by
 * reference because the class derives from MarshalByRefObject.
 */
namespace Calvimex.FrameWork.Authentication
{
    internal class ServerCredentials : System.MarshalByRefObject
    {
        public string ServerName { get; set; }
        /// <summary>
        /// Held as text, so nothing here parses the port or checks its range.
        /// </summary>
        public string Port { get; set; }
        public string RepositoryName { get; set; }
        public string Mandator { get; set; }
        public string RootFolder { get; set; }
    }
}
