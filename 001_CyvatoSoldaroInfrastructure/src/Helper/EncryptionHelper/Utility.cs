namespace Cyvato.Soldaro.Infrastructure.Helper.EncryptionHelper
{
    public static class Utility
    {
        /// <summary>
        /// Writes each digit as a letter (0 as a ... 9 as j), the form in which order codes travel
        /// in the links sent to customers.
        /// </summary>
        public static string Encrypt(string text)
            => new string(text.Select(c => char.IsAsciiDigit(c) ? (char)('a' + (c - '0')) : c).ToArray());

        /// <summary>
        /// No URL shortener is configured, so the link is sent whole.
        /// </summary>
        public static string ShortUrl(string url) => url;
    }
}
