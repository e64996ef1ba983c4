using System.Text.RegularExpressions;

namespace Talvotec.App.Core.Helpers
{
    public static class HtmlHelper
    {
        /// <summary>
        /// Removes every opening, closing or self-closing tag of the given name, e.g. "img".
        /// </summary>
        public static string RemoveTagFromHtml(string html, string tag)
        {
            if (html == null)
                return null;
            return Regex.Replace(html, $@"<\s*/?\s*{Regex.Escape(tag)}\b[^>]*>", string.Empty, RegexOptions.IgnoreCase);
        }
    }
}
