/*
 * Checks how Version reads free text into numbered parts and an optional type word, then compares
 * and prints it. Each test builds versions from strings and asserts only on the results, with no
 * shared state.
 */
using System;
using Xunit;

namespace BelvoDor.Tests
{
    public class VersionTests
    {
        [Fact]
        public void ParsesComparesAndPrints()
        {
            var build = new Version("2.1.3 build 7");
            // The number after "build" fills the part after the last dotted one, so 2.1.3 build 7
            // puts 7 in Revision.
            Assert.Equal(new int?[] { 2, 1, 3, 7 }, new[] { build.Major, build.Minor, build.Build, build.Revision });
            Assert.Null(build.Type);
            var beta = new Version("1.0 - beta");
            Assert.Equal("beta", beta.Type);
            Assert.Equal("1.0-beta", beta.ToString());
            Assert.Equal("1.0", beta.ToString(false));

            Assert.True(build > beta);
            Assert.True(beta < build);
            Assert.True(build >= beta);
            Assert.True(beta <= build);
            // A leading v and a spaced hyphen don't affect equality, but the type does.
            Assert.True(beta.Equals(new Version("v1.0 beta")));
            Assert.False(beta.Equals(new Version("1.0")));
        }

        [Fact]
        public void OrEqualAgreeWithStrictComparisons()
        {
            var low = new Version("1.5");
            var high = new Version("2.0");
            Assert.True(high >= low);
            Assert.True(low <= high);
            Assert.False(low >= high);
            Assert.False(high <= low);
            Assert.True(low >= new Version("1.5") && low <= new Version("1.5"));
        }

        [Fact]
        public void PartsThatOneSideLacksAreSkipped()
        {
            var shorter = new Version("1.2");
            var longer = new Version("1.2.5");
            // Shorter has no Build, so only Major and Minor are compared: neither is greater, yet
            // Equals still tells them apart.
            Assert.False(shorter > longer || longer > shorter || shorter < longer);
            Assert.True(shorter >= longer && shorter <= longer);
            Assert.False(shorter.Equals(longer));
        }

        [Fact]
        public void BuildTakesTheNextPartAndBadTextThrows()
        {
            var version = new Version("3.4 Build 9");
            Assert.Equal(9, version.Build);
            Assert.Null(version.Revision);
            Assert.Null(new Version("1.0 -").Type);
            // Text with no number gives an index error, while an empty part between dots gives a
            // format error.
            Assert.Throws<IndexOutOfRangeException>(() => new Version("none"));
            Assert.Throws<FormatException>(() => new Version("1..2"));
        }
    }
}
