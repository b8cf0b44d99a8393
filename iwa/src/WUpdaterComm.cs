/*
 * Sends a message of any class type to the update manager's local pipe and reports whether the
 * send succeeded.
 */
using lanvoRix;

namespace iwa
{
    public class WUpdaterComm
    {
        public static bool SendRequestMessage<T>(T data) where T: class
        {
            return WIPCLocalMachineClient<T>.Send(WConstants.AutoUpdate.PIPENAME_UPDATEMANAGER, data);
        }
    }
}
