// Stand-in for System.Management's WMI, compiled where the build is not for Windows. It answers the
// one query that InetBrowser makes, SELECT * FROM Win32_UserAccount WHERE Name='...', from this
// machine's accounts in /etc/passwd: one object whose SID is made from the account's uid, none for a
// name that is not there.
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match m = Regex.Match(query, @"^SELECT \* FROM Win32_UserAccount WHERE Name='((?:[^'\\]|\\.)*)'$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new NotSupportedException(query);

            // The name comes escaped as in a WQL string: a\'b stands for a'b.
            string name = Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1");
            ManagementObjectCollection result = new ManagementObjectCollection();
            foreach (string line in File.ReadAllLines("/etc/passwd"))
            {
                string[] fields = line.Split(':');
                if (fields.Length > 2 && fields[0] == name)
                    result.items.Add(new ManagementObject("S-1-5-21-0-0-0-" + fields[2]));
            }
            return result;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        internal ArrayList items = new ArrayList();

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private string sid;

        internal ManagementObject(string sid)
        {
            this.sid = sid;
        }

        public object GetPropertyValue(string propertyName)
        {
            return propertyName == "SID" ? sid : null;
        }
    }
}
