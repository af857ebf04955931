/* Stand-in for Windows' Wininet.dll, built as libWininet.so beside adManager.exe where the build is
 * not for Windows. There is no WinInet to tell that the proxy settings changed, so
 * InternetSetOption only reports success (nonzero). It serves both overloads in WinInet. */
int InternetSetOption(unsigned int hInternet, unsigned int dwOption, void *lpBuffer, unsigned int dwBufferLength)
{
    return 1;
}
