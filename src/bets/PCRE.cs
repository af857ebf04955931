using System.Text.RegularExpressions;

namespace bets
{
    /// <summary>
    /// PHP-style regular expression helpers. Patterns are .NET patterns without PHP's delimiters.
    /// </summary>
    public class PCRE
    {
        public static bool is_match(string pattern, string text)
        {
            return Regex.IsMatch(text, pattern);
        }

        /// <summary>
        /// Replaces every match.
        /// </summary>
        public static string preg_replace(string pattern, string replacement, string text)
        {
            return Regex.Replace(text, pattern, replacement);
        }

        /// <summary>
        /// Null when nothing matches. Otherwise child 0 holds the whole match and child i the text
        /// of group i, empty for a group that took no part.
        /// </summary>
        public static BetsNode preg_match(string pattern, string text)
        {
            Match m = Regex.Match(text, pattern);
            if (!m.Success)
                return null;

            BetsNode result = new BetsNode();
            for (int i = 0; i < m.Groups.Count; i++)
                result.addNode(i.ToString(), m.Groups[i].Value);
            return result;
        }
    }
}
