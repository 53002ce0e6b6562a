namespace DBAL
{
    /// <summary>
    /// Anmeldung am Server mit Benutzername und Passwort
    /// </summary>
    public class UserInfo : LoginInfo
    {
        public readonly string LoginName;

        public UserInfo(string LoginName, string Password) : base(Password)
        {
            this.LoginName = LoginName;
        }
    }
}
