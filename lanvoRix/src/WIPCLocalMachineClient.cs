namespace lanvoRix
{
    using System;
    using System.IO.Pipes;
    using System.Text;
    using iwa;

    /// <summary>
    /// Sends one message of type T as JSON to a named pipe server on this machine.
    /// </summary>
    public static class WIPCLocalMachineClient<T> where T : class
    {
        /// <summary>
        /// How long to wait for the server to accept the connection.
        /// </summary>
        private const int CONNECT_TIMEOUT_MS = 3000;

        /// <returns>true if the message was written; false if no server answered or writing failed.</returns>
        public static bool Send(string pipeName, T data)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    client.Connect(CONNECT_TIMEOUT_MS);
                    byte[] bytes = Encoding.UTF8.GetBytes(WJsonConvert.ToJsonString(data));
                    client.Write(bytes, 0, bytes.Length);
                    client.Flush();
                }
                Log.Info(string.Format("sent {0} to pipe '{1}'", typeof(T).Name, pipeName));
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("cannot send {0} to pipe '{1}'", typeof(T).Name, pipeName), ex);
                return false;
            }
        }
    }
}
