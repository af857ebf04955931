/*
 * Adds a second InternetSetOption overload to the same partial class, passing the option buffer as
 * a StringBuilder.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace adManager
{
 public partial class WinInet
 {
     [DllImport("Wininet.dll")]
    public static extern int InternetSetOption(uint hInternet, uint dwOption, StringBuilder lpBuffer, uint dwBufferLength);
   }
}
