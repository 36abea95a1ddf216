/*
 * Queries disk space for a drive through a native call. It either returns the raw result and three
 * byte counts through out parameters, or packs them into an immutable value struct. The
 * out-parameter overload turns any result other than 1 into a Win32Exception, while the struct
 * overload stores the result without checking it.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace BelvoDor
{
    public sealed class DriveInfo
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, so it is used only
        /// through its static methods.
        /// </summary>
        private DriveInfo() { }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public static long GetInfo(string drive, out long available, out long total, out long free)
        {
            var result = NativeMethods.GetDiskFreeSpaceEx(drive, out available, out total, out free);
            // Only a result of exactly 1 counts as success, so whenever this method returns, its
            // return value is 1.
            if (result != 1L)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            return result;
        }

        public static DriveInfoStruct GetInfo(string drive)
        {
            long free;
            long available;
            long total;
            // Unlike the overload above, a failing call does not throw here, and the struct is
            // built from whatever the out values hold.
            long result = NativeMethods.GetDiskFreeSpaceEx(drive, out available, out total, out free);
            return new DriveInfoStruct(drive, result, available, total, free);
        }
    }


    public struct DriveInfoStruct
    {
        private readonly string _drive;
        private readonly long _result;
        private readonly long _available;
        private readonly long _total;
        private readonly long _free;

        public string Drive
        {
            get { return _drive; }
        }

        /// <summary>
        /// The long byte counts widen implicitly to double, so counts above 2^53 can lose
        /// precision.
        /// </summary>
        public double Free
        {
            get { return _free; }
        }

        public double Available
        {
            get { return _available; }
        }

        public double Total
        {
            get { return _total; }
        }

        public DriveInfoStruct(string drive, long result, long available, long total, long free)
        {
            _drive = drive;
            _result = result;
            _available = available;
            _total = total;
            _free = free;
        }
    }

}
