#region Using Directives

using Microsoft.Win32;
using System;
using System.Text;
using System.IO;
using bets;

#endregion

namespace adManager
{
    ///<summary>
    /// Класс для настройки прокси
    ///</summary>
    public class InetBrowser {
        /// <summary>
        /// An empty host, an empty port or port "0" turns the proxy off; anything else sets
        /// host:port. The values go to the current user's key and again under HKEY_USERS by SID. A
        /// missing SID or key returns false even after the first set of writes is already applied.
        /// </summary>
        public bool SetIeProxy(string host, string port)
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                if (rk == null)
                    return false;

                RegistryKey rk1 = rk.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", true);
                if (rk1 == null)
                    return false;

                bool active = true;
                if (host.Equals("") || port.Equals("") || port.Equals("0"))
                    active = false;

                if (active)
                {
                    rk1.SetValue("ProxyEnable", 1, RegistryValueKind.DWord);
                    rk1.SetValue("MigrateProxy", 1, RegistryValueKind.DWord);
                    rk1.SetValue("ProxyServer", host + ":" + port, RegistryValueKind.String);
                   
                    rk1.SetValue("ProxyHttp1.1", 1, RegistryValueKind.DWord);
                    // ProxyOverride is "<local>" here but empty in the per-SID write below.
                    rk1.SetValue("ProxyOverride", "<local>", RegistryValueKind.String);
                                    
                }
                else
                {
                    rk1.SetValue("ProxyEnable", 0, RegistryValueKind.DWord);
                    rk1.SetValue("MigrateProxy", 1, RegistryValueKind.DWord);
                    rk1.SetValue("ProxyServer", "", RegistryValueKind.String);
                    rk1.SetValue("ProxyOverride", "", RegistryValueKind.String);
                }

                rk1.Flush();
                rk1.Close();
                rk.Close();

                // Called after each set of registry writes: once here and once after the per-SID
                // writes.
                StringBuilder lpBuff = new StringBuilder("0");
                WinInet.InternetSetOption(0, 39, lpBuff, (uint)lpBuff.Length);

                // The name sits inside a single-quoted WQL string, so backslashes and quotes are
                // escaped; a'b becomes a\'b.
                string userName = System.Windows.Forms.SystemInformation.UserName.Replace("\\", "\\\\").Replace("'", "\\'");
                string query = "SELECT * FROM Win32_UserAccount WHERE Name='" + userName + "'";
                System.Management.ManagementObjectSearcher ms = new System.Management.ManagementObjectSearcher(query);

                string sid="";
                System.Management.ManagementObjectCollection mo = ms.Get();
                // If several accounts match, the last SID wins. If none match, sid stays empty and
                // the method returns false.
                foreach (System.Management.ManagementObject item in mo)
                {
                    sid=item.GetPropertyValue("SID").ToString();
                }

                if (sid.Equals(""))
                    return false;

                // Opens the same settings path through HKEY_USERS; it returns false if the key is
                // absent there.
                RegistryKey hk = Registry.Users.OpenSubKey(sid + "\\Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings", true);
                if (hk == null)
                    return false;

                if (active)
                {
                    hk.SetValue("ProxyEnable", 1, RegistryValueKind.DWord);
                    hk.SetValue("MigrateProxy", 1, RegistryValueKind.DWord);
                    hk.SetValue("ProxyServer", host + ":" + port, RegistryValueKind.String);
                    
                    hk.SetValue("ProxyHttp1.1", 1, RegistryValueKind.DWord);
                    hk.SetValue("ProxyOverride", "", RegistryValueKind.String);
                }
                else
                {
                    hk.SetValue("ProxyEnable", 0, RegistryValueKind.DWord);
                    hk.SetValue("MigrateProxy", 1, RegistryValueKind.DWord);
                    hk.SetValue("ProxyServer", "", RegistryValueKind.String);
                    hk.SetValue("ProxyOverride", "", RegistryValueKind.String);
                }

                hk.Flush();
                hk.Close();


                lpBuff = new StringBuilder("0");
                WinInet.InternetSetOption(0, 39, lpBuff, (uint)lpBuff.Length);
                return true;
            }
            catch (System.Exception)
            { }

            return false;
        }

        /// <summary>
        /// Edits prefs.js in the first directory under Profiles only; other profiles are left
        /// unchanged. The on/off rule is the same as in SetIeProxy.
        /// </summary>
        public bool SetFirefoxProxy(string host, string port)
        {
            try
            {
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                if (folder.Equals(""))
                {
                    return false;
                }

                string profilesFolder = folder + "\\Mozilla\\Firefox\\Profiles";

                if (!Directory.Exists(profilesFolder))
                {
                    return false;
                }

                string[] d = Directory.GetDirectories(profilesFolder);

                if (d == null || d.Length == 0)
                {
                    return false;
                }

                string path = d[0];

                string file = path + "\\prefs.js";

                if (!File.Exists(file))
                {
                    return false;
                }

                StreamReader r = new StreamReader(file);
                if (r == null)
                {
                    return false;
                }

                string text = r.ReadToEnd();
                r.Close();

                bool active = true;

                if (host.Equals("") || port.Equals("") || port.Equals("0"))
                {
                    active = false;
                }

                if (active)
                {
                    // Each \s matches exactly one whitespace character after the comma. An entry
                    // with other spacing does not match, so a new line is appended instead.
                    string regHttp = "user_pref\\(\"network\\.proxy\\.http\",\\s\"[^\"]*\"\\);";
                    string regPort = "user_pref\\(\"network\\.proxy\\.http_port\",\\s[0-9]*\\);";
                    string regType = "user_pref\\(\"network\\.proxy\\.type\",\\s[0-9]*\\);";

                    // Each pref is replaced in place when present, otherwise appended with CRLF.
                    if (bets.PCRE.is_match(regHttp, text))
                         text = bets.PCRE.preg_replace(regHttp, "user_pref(\"network.proxy.http\", \"" + host + "\");", text);
                    else
                        text = text + "user_pref(\"network.proxy.http\", \"" + host + "\");\r\n";

                    if (bets.PCRE.is_match(regPort, text))
                        text = bets.PCRE.preg_replace(regPort, "user_pref(\"network.proxy.http_port\", " + port + ");", text);
                    else
                        text = text + "user_pref(\"network.proxy.http_port\", " + port + ");\r\n";
                    
                    if (bets.PCRE.is_match(regType, text))
                        text = bets.PCRE.preg_replace(regType, "user_pref(\"network.proxy.type\", 1);", text);
                    else
                        text = text + "user_pref(\"network.proxy.type\", 1);\r\n";
                }
                else
                {
                    // Turning off blanks the host, sets the port to 0 and deletes the type line
                    // rather than writing a value. A pref that is missing is not added.
                    text = bets.PCRE.preg_replace("user_pref\\(\"network\\.proxy\\.http\",\\s\"[^\"]*\"\\);", "user_pref(\"network.proxy.http\", \"\");", text);
                    text = bets.PCRE.preg_replace("user_pref\\(\"network\\.proxy\\.http_port\",\\s[0-9]*\\);", "user_pref(\"network.proxy.http_port\", 0);", text);
                    text = bets.PCRE.preg_replace("user_pref\\(\"network\\.proxy\\.type\",\\s[0-9]*\\);", "", text);
                }

                // The whole file is rewritten in UTF-8 without a byte order mark, as Firefox reads it.
                StreamWriter w = new StreamWriter(file, false, new UTF8Encoding(false));
                w.Write(text);
                w.Close();
                return true;
            }
            catch (System.Exception)
            { }

            return false;
        }

        /// <summary>
        /// Walks every directory under Opera and rewrites each .ini in its profile subfolder whose
        /// text contains [Proxy]. Returns true even when no file matched. A directory without a
        /// profile subfolder makes GetFiles throw, which ends the walk with false after earlier
        /// files were already written.
        /// </summary>
        public bool SetOperaProxy(string host, string port)
        {
            try
            {
                bool active = true;
                if (host.Equals("") || port.Equals("") || port.Equals("0"))
                    active = false;

                string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                if (folder.Equals(""))
                    return false;

                string operaFolder = folder + "\\Opera";
                if (!Directory.Exists(operaFolder))
                   return false;

                string[] dirs = Directory.GetDirectories(operaFolder);
               

                if (dirs.Length == 0)
                    return false;

                foreach (string d in dirs)
                {
                    string path = d+"\\profile";

                    string[] files = Directory.GetFiles(path, "*.ini");
                    
                    foreach (string file in files)
                    {
                        StreamReader r = new StreamReader(file);
                        string text = r.ReadToEnd();
                        r.Close();

                        // The test runs on the raw text, so [Proxy] anywhere in the file counts,
                        // not only as a section header.
                        if (bets.PCRE.is_match("\\[Proxy\\]", text))
                        {
                            // Only HTTP is enabled; both branches switch off the other protocols
                            // and automatic configuration.
                            if (active)
                            {
                                Ini.IniFile ini = new Ini.IniFile(file);
                                ini.IniWriteValue("Proxy", "Use HTTPS", "0");
                                ini.IniWriteValue("Proxy", "Use FTP", "0");
                                ini.IniWriteValue("Proxy", "Use GOPHER", "0");
                                ini.IniWriteValue("Proxy", "Use WAIS", "0");
                                ini.IniWriteValue("Proxy", "Use Automatic Proxy Configuration", "0");
                                ini.IniWriteValue("Proxy", "HTTP server", host + ":" + port);
                                ini.IniWriteValue("Proxy", "HTTPS server", "");
                                ini.IniWriteValue("Proxy", "FTP server", "");
                                ini.IniWriteValue("Proxy", "Gopher server", "");
                                ini.IniWriteValue("Proxy", "WAIS server", "");
                                ini.IniWriteValue("Proxy", "Automatic Proxy Configuration URL", "");
                                ini.IniWriteValue("Proxy", "Enable HTTP 1.1 for proxy", "1");
                                ini.IniWriteValue("Proxy", "No Proxy Servers", "");
                                ini.IniWriteValue("Proxy", "No Proxy Servers Check", "0");
                                ini.IniWriteValue("Proxy", "Use HTTP", "1");
                           
                                
                            }
                            else
                            {
                                // Clears the HTTP server and sets Use HTTP and HTTP 1.1 to 0; the
                                // other keys get the same values as in the on branch.
                                Ini.IniFile ini = new Ini.IniFile(file);
                                ini.IniWriteValue("Proxy", "Use HTTPS", "0");
                                ini.IniWriteValue("Proxy", "Use FTP", "0");
                                ini.IniWriteValue("Proxy", "Use GOPHER", "0");
                                ini.IniWriteValue("Proxy", "Use WAIS", "0");
                                ini.IniWriteValue("Proxy", "Use Automatic Proxy Configuration", "0");
                                ini.IniWriteValue("Proxy", "HTTP server", "");
                                ini.IniWriteValue("Proxy", "HTTPS server", "");
                                ini.IniWriteValue("Proxy", "FTP server", "");
                                ini.IniWriteValue("Proxy", "Gopher server", "");
                                ini.IniWriteValue("Proxy", "WAIS server", "");
                                ini.IniWriteValue("Proxy", "Automatic Proxy Configuration URL", "");
                                ini.IniWriteValue("Proxy", "Enable HTTP 1.1 for proxy", "0");
                                ini.IniWriteValue("Proxy", "No Proxy Servers", "");
                                ini.IniWriteValue("Proxy", "No Proxy Servers Check", "0");
                                ini.IniWriteValue("Proxy", "Use HTTP", "0");
                            }
                        }
                    }
                }
                return true;
            }
            catch (System.Exception)
            { }

            return false;
        }
      
    }
}
