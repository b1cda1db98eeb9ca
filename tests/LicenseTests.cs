/*
 * Tests the license key helpers in Validate and License: what a key string resolves to, the key
 * syntax check, the base-24 code writer and the rotary check digit. All data is inline.
 */
using gamepad_map.Licensing;
using Xunit;

namespace gamepad_map.Tests
{
    public class LicenseTests
    {
        /// <summary>
        /// Five groups of five, separated by hyphens, drawn from the 24 symbols the key uses.
        /// </summary>
        const string WellFormedKey = "BCDFG-HJKMP-QRTVW-XY234-6789B";

        /// <summary>
        /// Each row, including the well-formed key, is expected to resolve to Trial. A short last
        /// group, a misplaced hyphen, a symbol outside the set, lowercase and null also resolve to
        /// Trial.
        /// </summary>
        [Theory]
        [InlineData("BCDFG-HJKMP-QRTVW-XY234-6789")]
        [InlineData("BCDFGH-JKMP-QRTVW-XY234-6789B")]
        [InlineData("BCDFG-HJKMP-QRTVW-XY234-6789A")]
        [InlineData(WellFormedKey)]
        [InlineData("bcdfg-hjkmp-qrtvw-xy234-6789b")]
        [InlineData(null)]
        public void KeysThatFailBothChecksGiveTrial(string key)
        {
            Assert.Equal(LicenseMode.Trial, Validate.ValidateCode(key));
        }

        /// <summary>
        /// The false rows each break one rule: lowercase letters, an underscore separator, the
        /// digit 5 (which is not in the symbol set), and a missing hyphen.
        /// </summary>
        [Theory]
        [InlineData(WellFormedKey, true)]
        [InlineData("bcdfg-hjkmp-qrtvw-xy234-6789b", false)]
        [InlineData("BCDFG-HJKMP-QRTVW-XY234_6789B", false)]
        [InlineData("BCDFG-HJKMP-QRTVW-XY234-67895", false)]
        [InlineData("BCDFGHJKMP-QRTVW-XY234-6789B", false)]
        public void IsValidSyntaxTakesFiveGroupsOfFiveSymbols(string key, bool expected)
        {
            Assert.Equal(expected, License.IsValidSyntax(key));
        }

        /// <summary>
        /// B is digit zero and C is digit one, so 25 = 1·24 + 1 gives "…CC". 24^10 − 1 gives all
        /// 9s, and 24^10 itself does not fit in ten digits, so the result is null.
        /// </summary>
        [Theory]
        [InlineData(25UL, "BBBBBBBBCC")]
        [InlineData(63403380965375UL, "9999999999")]
        [InlineData(63403380965376UL, null)]
        public void GetCodeWritesTenDigitsBelowTwentyFourToTheTenth(ulong value, string expected)
        {
            Assert.Equal(expected, License.GetCode(value));
        }

        [Theory]
        [InlineData("9HD", 'D', '6')]
        [InlineData("9HD", 'A', 'B')]
        public void RotarySumFindsTheDigitWhoseRotationReachesTheTarget(string code, char target, char expected)
        {
            Assert.Equal(expected, License.RotarySum(code, target));
        }
    }
}
