/*
 * Stand-in for kernel32's GetDiskFreeSpaceEx, which this machine (Linux, Mono) lacks.
 * It answers from statvfs. Build it as a shared library and load it with LD_PRELOAD:
 * Mono maps kernel32.dll to the running process, so the symbol must already be loaded.
 * On failure it returns 0 and leaves errno set, which Mono hands to Marshal.GetLastWin32Error.
 */
#include <sys/statvfs.h>

int GetDiskFreeSpaceExA(const char *path, unsigned long long *available,
                        unsigned long long *total, unsigned long long *free_bytes)
{
    struct statvfs st;

    if (statvfs(path, &st) != 0)
        return 0;
    *available = (unsigned long long)st.f_bavail * st.f_frsize;
    *total = (unsigned long long)st.f_blocks * st.f_frsize;
    *free_bytes = (unsigned long long)st.f_bfree * st.f_frsize;
    return 1;
}
