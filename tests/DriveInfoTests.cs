/*
 * Checks both forms of DriveInfo.GetInfo on the root folder and on a missing one. The
 * out-parameter form returns 1 with consistent figures or throws Win32Exception, while the struct
 * form yields a Total of 0 on failure.
 */
using System.ComponentModel;
using Xunit;

namespace BelvoDor.Tests
{
    public class DriveInfoTests
    {
        [Fact]
        public void GivesTheFiguresOfAFolder()
        {
            long available, total, free;
            Assert.Equal(1, DriveInfo.GetInfo("/", out available, out total, out free));
            Assert.True(total > 0 && free > 0 && free <= total && available <= free);

            DriveInfoStruct info = DriveInfo.GetInfo("/");
            Assert.Equal(total, info.Total);
        }

        [Fact]
        public void ThrowsWhenTheCallFails()
        {
            long available, total, free;
            Assert.Throws<Win32Exception>(() => DriveInfo.GetInfo("/no/such/folder", out available, out total, out free));
            Assert.Equal(0, DriveInfo.GetInfo("/no/such/folder").Total);
        }
    }
}
