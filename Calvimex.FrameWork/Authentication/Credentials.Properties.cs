namespace Calvimex.FrameWork.Authentication
{
    public partial class Credentials
    {
        /// <summary>
        /// The server to log on to.
        /// </summary>
        internal ServerCredentials Server { get; set; }

        /// <summary>
        /// The user that logs on.
        /// </summary>
        public UserCredentials User { get; set; }
    }
}
