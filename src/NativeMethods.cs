using System.Runtime.InteropServices;

namespace BelvoDor
{
    internal static class NativeMethods
    {
        /// <summary>
        /// Returns 1 on success; on failure 0, with the error for Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int GetDiskFreeSpaceEx(string lpDirectoryName, out long lpFreeBytesAvailable, out long lpTotalNumberOfBytes, out long lpTotalNumberOfFreeBytes);
    }
}
