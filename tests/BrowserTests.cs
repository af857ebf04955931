using System;
using System.IO;
using System.Management;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The tests share the process's ApplicationData (XDG_CONFIG_HOME) and registry.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace adManager.Tests
{
    public class BrowserTests
    {
        const string Prefs = "user_pref(\"network.proxy.http\", \"old\");\r\nuser_pref(\"network.proxy.type\", 0);\r\n";
        const string IeKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings";
        const string OperaIni = "[User Prefs]\r\nA=1\r\n[Proxy]\r\nhttp server=old:80\r\nUse HTTP=0\r\n\r\n[Other]\r\nB=2\r\n";

        // A fresh folder as ApplicationData, with a Firefox profile and an Opera profile when asked.
        static string AppData(bool browsers)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            if (browsers)
            {
                Directory.CreateDirectory(dir + "/Mozilla/Firefox/Profiles/abc.default");
                File.WriteAllText(dir + "/Mozilla/Firefox/Profiles/abc.default/prefs.js", Prefs);
                Directory.CreateDirectory(dir + "/Opera/Opera/profile");
                File.WriteAllText(dir + "/Opera/Opera/profile/opera6.ini", OperaIni);
                File.WriteAllText(dir + "/Opera/Opera/profile/search.ini", "[Search]\r\nX=1\r\n");
            }
            return dir;
        }

        // Creates the Internet Settings keys that Windows always has, of the current user and under
        // HKEY_USERS, and opens both anew.
        static RegistryKey[] IeKeys()
        {
            string sid = "";
            foreach (ManagementObject user in new ManagementObjectSearcher("SELECT * FROM Win32_UserAccount WHERE Name='" + Environment.UserName + "'").Get())
                sid = user.GetPropertyValue("SID").ToString();
            Registry.CurrentUser.CreateSubKey(IeKey).Close();
            Registry.Users.CreateSubKey(sid + "\\" + IeKey).Close();
            return new RegistryKey[] { Registry.CurrentUser.OpenSubKey(IeKey), Registry.Users.OpenSubKey(sid + "\\" + IeKey) };
        }

        [Fact]
        public void WindowSetsEveryBrowserFromItsFields()
        {
            string dir = AppData(true);
            IeKeys();
            using (Form1 form = new Form1(new string[] { "localhost", "3128" }))
            {
                form.Show();
                Assert.Equal("localhost", form.Controls["textHost"].Text);
                Assert.Equal("3128", form.Controls["textPort"].Text);

                ((Button)form.Controls["buttonSet"]).PerformClick();

                Assert.Equal("Internet Explorer: True\nFirefox: True\nOpera: True", form.Controls["labelResult"].Text);
                Assert.Contains("\"localhost\"", File.ReadAllText(dir + "/Mozilla/Firefox/Profiles/abc.default/prefs.js"));
                Assert.Contains("HTTP server=localhost:3128", File.ReadAllText(dir + "/Opera/Opera/profile/opera6.ini"));
            }
        }

        [Fact]
        public void InternetExplorerSetsBothKeysOrFails()
        {
            InetBrowser browser = new InetBrowser();
            IeKeys();

            Assert.True(browser.SetIeProxy("localhost", "3128"));
            RegistryKey[] keys = IeKeys();
            foreach (RegistryKey key in keys)
            {
                Assert.Equal(1, key.GetValue("ProxyEnable"));
                Assert.Equal("localhost:3128", key.GetValue("ProxyServer"));
            }
            Assert.Equal("<local>", keys[0].GetValue("ProxyOverride"));
            Assert.Equal("", keys[1].GetValue("ProxyOverride"));

            Assert.True(browser.SetIeProxy("", "3128"));
            keys = IeKeys();
            foreach (RegistryKey key in keys)
            {
                Assert.Equal(0, key.GetValue("ProxyEnable"));
                Assert.Equal("", key.GetValue("ProxyServer"));
            }

            Registry.CurrentUser.DeleteSubKeyTree(IeKey);
            Assert.False(browser.SetIeProxy("localhost", "3128"));
        }

        [Fact]
        public void FirefoxReplacesOrAppendsPrefsAndTurnsOff()
        {
            string prefs = AppData(true) + "/Mozilla/Firefox/Profiles/abc.default/prefs.js";
            InetBrowser browser = new InetBrowser();

            Assert.True(browser.SetFirefoxProxy("localhost", "3128"));
            Assert.Equal("user_pref(\"network.proxy.http\", \"localhost\");\r\nuser_pref(\"network.proxy.type\", 1);\r\n"
                + "user_pref(\"network.proxy.http_port\", 3128);\r\n", File.ReadAllText(prefs));

            Assert.True(browser.SetFirefoxProxy("localhost", "0"));
            Assert.Equal("user_pref(\"network.proxy.http\", \"\");\r\n\r\nuser_pref(\"network.proxy.http_port\", 0);\r\n", File.ReadAllText(prefs));

            // prefs.js is UTF-8, so a non-ASCII value must come back unchanged.
            File.WriteAllText(prefs, "user_pref(\"browser.download.dir\", \"/home/u/Загрузки\");\r\n");
            Assert.True(browser.SetFirefoxProxy("localhost", "3128"));
            Assert.StartsWith("user_pref(\"browser.download.dir\", \"/home/u/Загрузки\");\r\n", File.ReadAllText(prefs));

            AppData(false);
            Assert.False(browser.SetFirefoxProxy("localhost", "3128"));
        }

        [Fact]
        public void OperaRewritesProxySectionsAndTurnsOff()
        {
            string dir = AppData(true);
            string ini = dir + "/Opera/Opera/profile/opera6.ini";
            InetBrowser browser = new InetBrowser();

            Assert.True(browser.SetOperaProxy("localhost", "3128"));
            string text = File.ReadAllText(ini);
            Assert.StartsWith("[User Prefs]\r\nA=1\r\n[Proxy]\r\nHTTP server=localhost:3128\r\nUse HTTP=1\r\nUse HTTPS=0\r\n", text);
            Assert.EndsWith("\r\nNo Proxy Servers Check=0\r\n\r\n[Other]\r\nB=2\r\n", text);
            Assert.Equal(22, text.Split('\n').Length);
            Assert.Equal("[Search]\r\nX=1\r\n", File.ReadAllText(dir + "/Opera/Opera/profile/search.ini"));

            Assert.True(browser.SetOperaProxy("", "3128"));
            text = File.ReadAllText(ini);
            Assert.Contains("\r\nHTTP server=\r\nUse HTTP=0\r\n", text);
            Assert.Equal(22, text.Split('\n').Length);

            // A directory without a profile subfolder ends the walk with false.
            Directory.CreateDirectory(dir + "/Opera/Empty");
            Assert.False(browser.SetOperaProxy("localhost", "3128"));
        }
    }
}
