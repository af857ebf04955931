using System;
using System.Collections.Generic;
using System.IO;

namespace Ini
{
    /// <summary>
    /// Writes keys of an ini file the way WritePrivateProfileString does, in managed code.
    /// </summary>
    public class IniFile
    {
        public string path;

        public IniFile(string iniPath)
        {
            path = iniPath;
        }

        /// <summary>
        /// An existing key of the section (names compared without regard to case) gets the new
        /// value, else the key is added after the section's last line, else the section is appended
        /// with it. All other lines stay.
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = new List<string>();
            if (File.Exists(path))
                lines.AddRange(File.ReadAllLines(path));

            int insert = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string s = lines[i].Trim();
                if (s.StartsWith("["))
                {
                    if (insert != -1)
                        break;
                    if (String.Compare(s.TrimEnd(']').Substring(1).Trim(), section, true) == 0)
                        insert = i + 1;
                }
                else if (insert != -1 && s.Length > 0)
                {
                    int x = s.IndexOf("=");
                    if (x != -1 && String.Compare(s.Substring(0, x).Trim(), key, true) == 0)
                    {
                        lines.RemoveAt(i);
                        insert = i;
                        break;
                    }
                    insert = i + 1;
                }
            }

            if (insert == -1)
            {
                lines.Add("[" + section + "]");
                insert = lines.Count;
            }
            lines.Insert(insert, key + "=" + value);

            File.WriteAllText(path, String.Join("\r\n", lines.ToArray()) + "\r\n");
        }
    }
}
