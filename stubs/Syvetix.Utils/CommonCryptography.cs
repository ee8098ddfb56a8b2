// Stand-in for the maker's shared cryptography library (Syvetix.Utils.CommonCryptography), which
// can't be had. It decrypts nothing: the message comes back as given. The service stand-ins run
// without transport security and ask for no password.
namespace Syvetix.Utils
{
    public static class CommonCryptography
    {
        public static string DecryptMessage(string message, string key)
        {
            return message;
        }
    }
}
