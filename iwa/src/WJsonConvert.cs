/*
 * Converts data-contract objects to and from JSON with DataContractJsonSerializer in simple
 * dictionary format. It also writes DateTime values as ISO 8601 UTC text and reads them back.
 * Blank or null input deserialises to null instead of failing.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;
using System.Data.SqlTypes;
using System.Globalization;

namespace iwa
{
    public class WJsonConvert
    {
        public static string ToJsonString<T>(T input) where T : class
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Simple dictionary format writes a dictionary as a JSON object keyed by entry
                // key, not as an array of key/value pairs.
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T), new DataContractJsonSerializerSettings{UseSimpleDictionaryFormat=true });
                
                ser.WriteObject(stream, input);
                // GetBuffer returns the whole internal buffer, which can be longer than the bytes
                // written, and its unused tail is zero. Cutting at the first 0 byte keeps only the
                // JSON: 20 bytes written into a 256-byte buffer decode as 20 bytes.
                byte[] bytes = stream.GetBuffer();
                int u8NullIndex = Array.IndexOf<byte>(bytes, 0);   // 0 is null character after encode to utf-8 string
                return Encoding.UTF8.GetString(bytes, 0, (u8NullIndex == -1 ? bytes.Length : u8NullIndex));
            }
        }

        public static T FromJsonString<T>(string input) where T : class
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return default(T);
            }
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(input)))
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(T), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
                // The "as" cast gives null instead of throwing when the object read is not a T.
                return ser.ReadObject(stream) as T;
            }
        }

        public static object FromJsonString(Type t, string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(input)))
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(t, new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
                return ser.ReadObject(stream);
            }
        }


        /// <summary>
        /// MinValue, MaxValue and the SqlDateTime limits give null just as a missing value does.
        /// Other values are converted to UTC with milliseconds padded to three digits, so 5 ms is
        /// written as ".005".
        /// </summary>
        public static string SerializeDateTime(DateTime? dt)
        {
            if (!dt.HasValue)
                return null;

            // MinValue, MaxValue and the SqlDateTime limits count as "no date" and give null.
            if (dt.Value == DateTime.MinValue || dt.Value == DateTime.MaxValue ||
                dt.Value == SqlDateTime.MinValue.Value || dt.Value == SqlDateTime.MaxValue.Value)
            {
                return null;
            }

            // A value whose Kind is Unspecified is treated as local time by ToUniversalTime.
            var univDateTime = dt.Value.ToUniversalTime();

            // This format yyyy-mm-ddThh:mm:ss:fffZ is an ISO 8601 UTC format (note Z is included).
            return string.Format("{0:0000}-{1:00}-{2:00}T{3:00}:{4:00}:{5:00}.{6:000}Z",
                univDateTime.Year, univDateTime.Month, univDateTime.Day, univDateTime.Hour,
                univDateTime.Minute, univDateTime.Second, univDateTime.Millisecond);
        }

        /// <summary>
        /// Parses with the invariant culture. Text without an offset is taken as UTC, and the
        /// result comes back as local time because AdjustToUniversal is not set. Unparsable or null
        /// input returns DateTime.MinValue with no error.
        /// </summary>
        public static DateTime DeserializeDateTime(string s)
        {
            DateTime dt;
            DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out dt);
            return dt;
        }
    }
}
