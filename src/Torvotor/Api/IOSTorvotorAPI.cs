/*
 * Exposes two native iOS checks on an app protocol as static C# methods. "__Internal" binds them
 * to functions linked into the app itself.
 */
using System.Runtime.InteropServices;

namespace Torvotor.Api
{
    public class IOSTorvotorAPI
    {
        [DllImport("__Internal")]
        private static extern bool _IsAppWhiteListed(string appProtocol);

        [DllImport("__Internal")]
        private static extern bool _IsAppInstalled(string appProtocol);

        public static bool IsAppWhiteListed(string appProtocol)
        {
            return _IsAppWhiteListed(appProtocol);
        }

        public static bool IsAppInstalled(string appProtocol)
        {
            return _IsAppInstalled(appProtocol);
        }
    }
}
