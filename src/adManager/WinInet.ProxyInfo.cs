/*
 * Declares a WinInet InternetSetOption overload that takes a proxy-settings struct by reference,
 * plus that struct mirroring INTERNET_PROXY_INFO.
 */
using System.Runtime.InteropServices;

namespace adManager
{
    public partial class WinInet
    {
        [DllImport("Wininet.dll")]
        public static extern int InternetSetOption(uint hInternet,
            uint dwOption,
            ref INTERNET_PROXY_INFO lpProxyInfo,
            uint dwBufferLength);
    }
    public struct INTERNET_PROXY_INFO
    {
        public uint dwAccessType;
        public string lpszProxy;
        public string lpszProxyBypass;
    }

}
