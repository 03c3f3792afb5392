/*
 * Reports internet connectivity by calling the Windows InternetGetConnectedState function and
 * returning its result, discarding the connection flags it outputs.
 */
using System.Runtime.InteropServices;

namespace Ads
{
    public static class InternetUtils
    {
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int description, int reservedValue);

        public static bool IsConnectedToInternet()
        {
            int descVal;
            return InternetGetConnectedState(out descVal, 0);
        }
    }
}
