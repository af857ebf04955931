/*
 * Gathers static helpers: an indented text dump of a BetsNode tree, month-name parsing,
 * hour-offset shifts and Unix-epoch conversions, MD5 hex digests, URL splitting through
 * PCRE.preg_match, Base64, code-page 1251 file reading and writing, and reflection that copies
 * Click and Popup handlers between menu items. Most helpers catch exceptions and return a fallback
 * such as an empty string or false instead of throwing. The only shared state is the lazily
 * created MD5 instance that getMd5 reuses.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;

namespace bets
{
    class BetsFunc
    {
        /// <summary>
        /// Created on the first getMd5 call and reused after that; getMd5 reads its Hash property,
        /// which holds the most recently computed digest.
        /// </summary>
        public static MD5 md;

        /// <summary>
        /// Indents s by three spaces per depth level and appends a newline, so depth 2 puts six
        /// spaces before s; a depth of zero or less adds no indent.
        /// </summary>
        public static string repeat(string s, int depth) {
            string r = "";
            int di = depth*3;
            for(int i=0; i<di; i++) r+=" ";
            return r+s+"\n";
        }

        /// <summary>
        /// Returns 1 to 12 when the lowercased name starts with a Russian or English month
        /// abbreviation, checking Russian first, and 0 otherwise; "September" matches "sep" and
        /// gives 9.
        /// </summary>
        public static int getMonthByName(string name) {
            String[] monthsRus = { "янв", "фев", "мар", "апр", "май", "июн","июл", "авг", "сен", "окт", "ноя", "дек" };
            String[] monthsEng = { "jan", "feb", "mar", "apr", "may", "jun","jul", "aug", "sep", "oct", "nov", "dec" };

            for(int i=0; i<monthsRus.Length; i++) {
                if(name.ToLower().IndexOf(monthsRus[i]) == 0) return i+1;
            }

            for(int i=0; i<monthsEng.Length; i++) {
                if(name.ToLower().IndexOf(monthsEng[i]) == 0) return i+1;
            }

            return 0;
        }

        /// <summary>
        /// Writes one "[name] =&gt; value" line per child and recurses one depth deeper into any
        /// child that has children of its own; a null node yields an empty string.
        /// </summary>
        public static string print_r(BetsNode node, int depth) {
            string result = "";

            if(node == null) return "";

            result += repeat("Array(", depth);
            for(int i=0; i < node.Count; i++) {
                result += repeat("   ["+node[i].getName()+"] => "+node[i].getValue(), depth);
                if(node[i].Count > 0) result += print_r(node[i], depth+1);
            }
            result += repeat(")", depth);

            return result;
        }

        /// <summary>
        /// Shifts the time by (to - from) hours, so converting from offset +3 to +1 adds -2 hours.
        /// </summary>
        public static DateTime timeConvertGmt(DateTime inTime, double from, double to) {
            if(from == to) return inTime;
            
            double fromTo = to - from;
            inTime = inTime.AddHours(fromTo);
            return inTime;
        }

        public static DateTime timeAddGmt(DateTime inTime, double add) {
            inTime = inTime.AddHours(add);
            return inTime;
        }

        /// <summary>
        /// Both branches subtract currGmt hours to reach offset zero: currGmt -5 adds 5 hours, and
        /// +3 subtracts 3.
        /// </summary>
        public static DateTime timeGetZeroGmt(DateTime inTime, double currGmt) {
            if(currGmt != 0) {
                if(currGmt < 0) 
                    inTime = inTime.AddHours(currGmt*-1);
                else
                    inTime = inTime.AddHours(-currGmt);
            }

            return inTime;
        }

        /// <summary>
        /// Seconds since the Unix epoch, computed from inTime exactly as given, with no time-zone
        /// adjustment.
        /// </summary>
        public static double timeToUnix(DateTime inTime) {
            return (inTime - new DateTime(1970,1,1,0,0,0)).TotalSeconds;
        }

        /// <summary>
        /// Inverse of timeToUnix, adding the seconds to the epoch; the result's Kind is
        /// Unspecified.
        /// </summary>
        public static DateTime timeFromUnix(double timestamp) {
            return new DateTime(1970,1,1,0,0,0).AddSeconds(timestamp);
        }

        /// <summary>
        /// Hashes the string's code-page 1251 bytes and returns the 32-character uppercase hex
        /// digest, with the dashes from BitConverter removed.
        /// </summary>
        public static string getMd5(string s) {
            if(md == null) md = new MD5CryptoServiceProvider();
            md.ComputeHash(System.Text.Encoding.GetEncoding(1251).GetBytes(s));

            string result = BitConverter.ToString(md.Hash);
            result = result.Replace("-", "");
            return result;
        }

        /// <summary>
        /// Starts a process with the URL as its file name; start failures are swallowed, so the
        /// return value is always true.
        /// </summary>
        public static bool exploreUrl(string url) {
            System.Diagnostics.Process Proc = new System.Diagnostics.Process();
            try {
                Proc.StartInfo.FileName = url;
                Proc.Start();
            }
            catch(Exception) {}
            return true;
        }

        public static int getRandomValue(int from, int to) {
            System.Security.Cryptography.RandomNumberGenerator rng = RandomNumberGenerator.Create();
            byte[] rnd = new byte[3];
            rng.GetBytes(rnd);
            
            string str_rand = "";
            // Joins the decimal forms of the three random bytes into one number: bytes 7, 200 and
            // 45 give 720045, and the largest possible value, 255255255, still fits in an int.
            for(int i=0; i<rnd.Length; i++) str_rand += Convert.ToInt32(rnd[i]);
    
            int intOut = Convert.ToInt32(str_rand);
            
            // Maps the value into from..to-1 by modulo, so 720045 with from 0 and to 10 gives 5;
            // when to equals from, the modulo throws DivideByZeroException.
            intOut = (intOut%(to-from))+from;
    
            return intOut;    
        }

        /// <summary>
        /// Tests bit number index of i, counting from the least significant bit; bitIsSet(5, 2) is
        /// true because 5 is binary 101.
        /// </summary>
        public static bool bitIsSet(int i, int index) {
            bool result = ((i >> index) & 1) != 0;

            return result;
        }

        /// <summary>
        /// Reads a non-public instance field by name through reflection and casts it to
        /// EventHandler; a missing field throws ArgumentException, and a field of another delegate
        /// type makes the cast throw.
        /// </summary>
        public static EventHandler GetSourceHandler(object handlerDeclaredObject, string handlerFieldName)
        {
            if (handlerDeclaredObject == null)
            {
                throw new ArgumentNullException("handlerDeclaredObject");
            }
            FieldInfo fi = handlerDeclaredObject.GetType().GetField(handlerFieldName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
            if (fi == null)
            {
                throw new ArgumentException(string.Format("Field {0} not found.", handlerFieldName), "handlerFieldName");
            }
            return (EventHandler)(fi.GetValue(handlerDeclaredObject));
        }

        /// <summary>
        /// Reads the Click and Popup delegates from MenuItem's private data object and subscribes
        /// them to destination, so both items then invoke the same handlers.
        /// </summary>
        public static void CopyHandlers(MenuItem source, MenuItem destination)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }
            // If this private field is not found, GetField returns null and the next line throws
            // NullReferenceException.
            FieldInfo menuItemDataField = typeof(MenuItem).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField);
            object data = menuItemDataField.GetValue(source);
            destination.Click += BetsFunc.GetSourceHandler(data, "onClick");
            destination.Popup += BetsFunc.GetSourceHandler(data, "onPopup");
        }

        public static BetsNode parseUrl(string url) {
            BetsNode match = PCRE.preg_match(@"^(http.?://)?(((?:www\.)?([^/]*))(.*))$", url);
            if(match == null) return null;
            
            BetsNode result = new BetsNode();
            result.addNode("Full", match[0].getValue().TrimEnd(new char[]{'/', '\\'}));
            result.addNode("Protocol", match[1].getValue());
            result.addNode("Short", match[2].getValue().TrimEnd(new char[]{'/', '\\'}));
            result.addNode("ShortNoWWW", match[4].getValue().TrimEnd(new char[]{'/', '\\'})+match[5].getValue().TrimEnd(new char[]{'/', '\\'}));
            result.addNode("Host", match[3].getValue().TrimEnd(new char[]{'/', '\\'}));
            result.addNode("HostNoWWW", match[4].getValue().TrimEnd(new char[]{'/', '\\'}));
            // Page falls back to "/" when nothing follows the host.
            result.addNode("Page", match[5].getValue().Length>0 ? match[5].getValue() : "/");

            return result;
        }

        /// <summary>
        /// Milliseconds from the epoch to the local clock time given by DateTime.Now, truncated to
        /// long.
        /// </summary>
        public static long getMilliseconds() {
            double d = (DateTime.Now - new DateTime(1970,1,1,0,0,0)).TotalMilliseconds;
            return (long)d;            
        }

        /// <summary>
        /// Encodes str's bytes in the given encoding; any exception, such as from a null str or
        /// enc, yields an empty string.
        /// </summary>
        public static string Base64Encode(string str, Encoding enc) {
            try {
                byte[] encbuff = enc.GetBytes(str);
                string encodedString = Convert.ToBase64String(encbuff);
                return encodedString;
            }
            catch(Exception) {};

            return string.Empty;
        }

        /// <summary>
        /// Invalid Base64 or a null argument also returns an empty string, so that result cannot
        /// tell a failure apart from empty input.
        /// </summary>
        public static string Base64Decode(string str, Encoding enc) {
            try {
                byte[] decbuff = Convert.FromBase64String(str);
                string decodedString = enc.GetString(decbuff);
                return decodedString;    
            }
            catch(Exception) {}

            return string.Empty;
        }

        /// <summary>
        /// Reads the whole file as code page 1251; a missing or unreadable file yields an empty
        /// string.
        /// </summary>
        public static string file_get_contents(string filename) {
            string result = string.Empty;

            StreamReader                fl = null;
            try {
                fl = new StreamReader(filename, Encoding.GetEncoding(1251));
                if(fl != null) {
                    result = fl.ReadToEnd();
                    fl.Close();
                }
            }
            catch(Exception) {
                if(fl != null) {
                    fl.Close();
                    fl = null;
                }
            }
            
            return result;
        }

        /// <summary>
        /// Writes text as code page 1251, appending or overwriting as append says; returns true
        /// once the write and close succeed, and false on any exception.
        /// </summary>
        public static bool file_write(string filename, bool append, string text) {
            StreamWriter                fl = null;
            try {
                fl = new StreamWriter(filename, append, Encoding.GetEncoding(1251));
                if(fl != null) {
                    fl.Write(text);
                    fl.Close();
                    fl = null;
                    return true;
                }
            }
            catch(Exception) {
                if(fl != null) {
                    fl.Close();
                    fl = null;
                }
            }

            return false;
        }
    }
}
