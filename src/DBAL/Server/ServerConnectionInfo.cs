/*
 * Immutable pair of server host and login, built by ServerConnection.Info from the connection
 * string.
 */
namespace DBAL
{
    /// <summary>
    /// Server und Anmeldung einer ServerConnection
    /// </summary>
    public class ServerConnectionInfo
    {
        public readonly string Server;
        public readonly LoginInfo LoginInfo;

        public ServerConnectionInfo(string Server, LoginInfo LoginInfo)
        {
            this.Server = Server;
            this.LoginInfo = LoginInfo;
        }
    }
}
