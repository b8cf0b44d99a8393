using System;
using System.Collections.Generic;

namespace iwa
{
    /// <summary>
    /// The name and value pairs of an iwa link's query; names are matched in any case.
    /// </summary>
    public class IWAQuery
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Reads a query such as "?a=b&amp;c=d", URL-decoding names and values (%xx and +); a
        /// name given more than once keeps its last value.
        /// </summary>
        public void Parse(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                return;
            }
            foreach (string pair in query.TrimStart(new char[] { '?' }).Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int separator = pair.IndexOf('=');
                string name = separator < 0 ? pair : pair.Substring(0, separator);
                string value = separator < 0 ? string.Empty : pair.Substring(separator + 1);
                values[Decode(name)] = Decode(value);
            }
        }

        /// <summary>
        /// The value of the name, or null when the query does not hold it.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                return values.TryGetValue(name, out value) ? value : null;
            }
        }

        private static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }
}
