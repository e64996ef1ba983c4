using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Talvotec.Helper.Extensions
{
    public static class StringExtensions
    {
        // Slugify's "Cyrillic" code page exists in .NET only once the code-page provider is registered.
        static StringExtensions() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        /// <summary>
        /// Indicates whether a specified string is null or an System.String.Empty
        /// string.
        /// </summary>
        public static bool IsNullOrEmpty(this string source)
        {
            return string.IsNullOrEmpty(source);
        }

        /// <summary>
        /// Returns the index-number of the nth occurence of a substring in a given string.
        /// </summary>
        /// <remarks>https://stackoverflow.com/questions/478405/c-sharp-finding-the-index-of-the-nth-x-in-a-string</remarks>
        public static int NthIndexOf(this string source, string find, int occurrence, bool ignoreCase = false)
        {
            int foundIndex = -1;

            // The find text is escaped, so characters such as "." or "(" match themselves.
            MatchCollection matches = ignoreCase ? Regex.Matches(source, Regex.Escape(find), RegexOptions.IgnoreCase) : Regex.Matches(source, Regex.Escape(find), RegexOptions.None);

            // An occurrence of zero or less is not guarded and fails on the index lookup. An
            // occurrence beyond the match count yields -1.
            if (matches.Count >= occurrence)
                foundIndex = matches[occurrence - 1].Index;

            return foundIndex;
        }

        public static string Slugify(this string phrase, bool urlPurpose = true)
        {
            // http://stackoverflow.com/questions/128618/c-sharp-filter-ill-formed-url-parameter-value
            byte[] bytes = Encoding.GetEncoding("Cyrillic").GetBytes(phrase);
            // Characters with no ASCII equivalent become "?", which the filters below remove.
            phrase = Encoding.ASCII.GetString(bytes);

            string str = phrase.ToLower();
            if (urlPurpose)
            {
                // invalid chars           
                str = Regex.Replace(str, @"[^a-z0-9\s-]", "");
            }
            else
            {
                // Inside the brackets, "\s-_" forms a range rather than three literal characters.
                str = Regex.Replace(str, @"[^a-z0-9\s-_:.]", "");
            }
            // convert multiple spaces into one space   
            str = Regex.Replace(str, @"\s+", " ").Trim();
            // Each remaining whitespace character, already collapsed and trimmed, becomes a single
            // hyphen.
            str = Regex.Replace(str, @"\s", "-"); // hyphens   

            return str;
        }

        public static string ToHtmlId(this string source)
        {
            // The prefix guarantees the id starts with a letter, e.g. "3d view" becomes
            // "p-3d-view".
            if (source.IsNullOrEmpty() || !char.IsLetter(source[0]))
            {
                source = "p-" + source;
            }

            return source.Slugify(false);
        }

        public static string[] Split(this string source, string seperator, int occurrence, bool ignoreCase = false)
        {
            // Both parts are empty strings when the separator is not found at that occurrence.
            string[] result = new string[2];

            int indexOf = source.NthIndexOf(seperator, occurrence, ignoreCase);

            if (indexOf >= 0)
            {
                result[0] = source.Substring(0, indexOf);
                // The second part skips the separator by its length.
                result[1] = source.Substring(indexOf + seperator.Length);
            }
            else
            {
                result[0] = string.Empty;
                result[1] = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Ensures the string ends with a forward slash.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The modified value.</returns>
        /// <exception cref="System.ArgumentNullException">value</exception>
        public static string EnsureTrailingSlash(this String value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value", "value cannot be null.");
            }

            if (!value.EndsWith("/", StringComparison.Ordinal))
            {
                return value + "/";
            }

            return value;
        }
    }
}
