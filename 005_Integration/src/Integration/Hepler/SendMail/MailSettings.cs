namespace Integration.Hepler.SendMail
{
    /// <summary>
    /// The MailSettings section: the SMTP server and the account mail is sent from.
    /// </summary>
    public class MailSettings
    {
        public string Mail { get; set; }
        public string DisplayName { get; set; }
        public string Password { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
    }
}
