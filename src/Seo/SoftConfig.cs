#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using bets;

#endregion

namespace Seo
{
    /// <summary>
    /// Русская конфигурачка (Класс конфигурации)
    /// </summary>
    public class SoftConfig
    {

        /// <summary>
        /// Indexer over items by name. The setter replaces an existing entry, so a name is never
        /// stored twice.
        /// </summary>
        public string this[string name]
        {
            get 
            {
                return items[name].ToString();
            }
            set
            {
                items.add_by_replace(name, value);
             }
        }

        public BetsNode items = new BetsNode();
        public String fileConfig = "";
        public string new_line_seperator = "\r\n";

        public SoftConfig()
        {}


        /// <summary>
        /// Clears all items first, so a missing or unreadable file leaves the config empty and
        /// returns false. Lines without '=' are skipped, and a repeated name keeps its last value.
        /// </summary>
        public bool load(string file)
        {
            this.fileConfig = file;
            bool result = false;        
            this.clear();

            try
            {
                StreamReader r = new StreamReader(file);
                while (!(r.EndOfStream))
                {
                    // Only the outer whitespace of the whole line is trimmed; spaces around '='
                    // stay part of the name and value.
                    string s = r.ReadLine().Trim(new char[] { '\n', '\r', ' ', '\t' });
                    int x = s.IndexOf("=");
                    if (x != -1)
                    {
                        // Splits at the first '=', so "a=b=c" gives name "a" and value "b=c".
                        string name = s.Substring(0, x);
                        string value = s.Remove(0, x + 1);

                        this.items.add_by_replace(name, value);
                    }
                }
                r.Close();
                result=true;
            }
            catch (Exception )
            {   }
            return result;
        }

        /// <summary>
        /// Any value Convert.ToInt32 rejects, such as "abc" or one beyond int range, yields 0.
        /// </summary>
        public int getInt(string name)
        {
            string s = this[name];
            int val = 0;
            try
            {
                val = Convert.ToInt32(s);
            }
            catch (Exception)
            { }
            return val;
        }

        public void clear()
        {
            items.Clear();
        }



        /// <summary>
        /// A null file falls back to fileConfig, which load sets. Any write error is swallowed and
        /// reported as false.
        /// </summary>
        public bool save(string file)
        {
            if (file == null)
                file = this.fileConfig;

            bool result = false;
           try
            {
                StreamWriter w = new StreamWriter(file, false);
                w.NewLine = this.new_line_seperator;

                string s;
                foreach (BetsNode node in this.items)
                {
                    s = node.getName() + "=" + node.getValue();
                    w.WriteLine(s);
                }
                w.Close();
                result = true;
            }
            catch (Exception)
            {               
            }
            return result;
        }




    }

    

}
