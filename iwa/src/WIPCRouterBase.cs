/*
 * Base for route handlers. The public Execute normalises the path and query into shared properties
 * and then calls the subclass's parameterless Execute, which reads them. Helpers turn query
 * strings into enum values and send messages to local pipes.
 */
using System;
using System.Runtime.Serialization.Json;
using lanvoRix;
using System.IO;



namespace iwa
{
    public abstract class WIPCRouterBase
    {
        protected IWAQuery Query { get; set; }
        protected string Path { get; set; }
        public virtual long Execute(string path, IWAQuery query)
        {
            // Slashes are trimmed, and a null query becomes an empty one, so subclasses never see
            // null.
            Path = path.Trim(new char[] { '/' });
            Query = query ?? new IWAQuery();
            return Execute();
        }
        protected abstract long Execute();

        /// <summary>
        /// Matches an enum member name case-insensitively, so "UPDATE" matches a member named
        /// Update. An unknown name returns default(T), the zero value; only null or empty input
        /// throws.
        /// </summary>
        protected T String2Enum<T>(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            foreach (T item in Enum.GetValues(typeof(T)))
            {
                if (string.Compare(item.ToString(), value, true) == 0)
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Sends the message to a pipe of this machine as its own class; returns 0 when it was
        /// sent, -1 when not.
        /// </summary>
        protected long Send<T>(string pipeName, T message) where T : class
        {
            return WIPCLocalMachineClient<T>.Send(pipeName, message) ? 0 : -1;
        }

    }
}
