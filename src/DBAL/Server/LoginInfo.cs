namespace DBAL
{
    /// <summary>
    /// Anmeldung am Server
    /// </summary>
    public class LoginInfo
    {
        public readonly string Password;

        public LoginInfo(string Password)
        {
            this.Password = Password;
        }
    }
}
