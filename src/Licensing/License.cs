/*
 * Checks license codes written in a 24-symbol alphabet. License holds the digit table, the
 * per-character lookups, the checksum, RotarySum and the syntax check, and Validate builds on
 * them. Validate.ValidateCode uppercases a code and checks its syntax, then splits it around the
 * middle character into a left and a right ten-digit string, each with one check character pulled
 * out, and compares each check character to RotarySum of its string. It then reads both strings as
 * base-24 numbers and requires them plus the middle digit to total exactly 24^10. Most methods
 * catch their own exceptions and return a fallback value instead of throwing.
 */
using System;

namespace gamepad_map.Licensing
{
    public class License
    {
        /// <summary>
        /// A character's index in this array is its digit value, from 0 to 23. The loops below run
        /// over exactly 24 entries, so the array must keep that length.
        /// </summary>
        public static char[] DigitCodes = { 'B', 'C', 'D', 'F', 'G', 'H', 'J', 'K', 'M', 'P', 'Q', 'R', 'T', 'V', 'W', 'X', 'Y', '2',
            '3', '4', '6', '7', '8', '9' };

        /// <summary>
        /// Uses a linear search. Any character outside the table, including lowercase letters,
        /// returns 0, the same as 'B', so callers cannot tell the two apart.
        /// </summary>
        public static int GetCharacterValue(char c)
        {
            try
            {
                for (int i = 0; i < 24; i++)
                {
                    if (DigitCodes[i] == c)
                        return i;
                }
            }
            catch (Exception) { }
            return 0;
        }

        /// <summary>
        /// Writes value as exactly ten base-24 digits, most significant first. For example, 1 gives
        /// "BBBBBBBBBC" and 25 (1*24+1) gives "BBBBBBBBCC". A value of 24^10 or more makes the
        /// first quotient index past the table, and the catch then returns null.
        /// </summary>
        public static string GetCode(ulong value)
        {
            try
            {
                string s = "";
                ulong v = value;

                for (int i = 0; i < 10; i++)
                {
                    ulong p = (ulong)Math.Pow(24, 9 - i);
                    ulong rem = v % p;
                    ulong div = v / p;
                    s += DigitCodes[div];
                    v = rem;
                }

                while (s.Length != 10)
                    s = DigitCodes[0] + s;

                return s;
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Adds up the digit values, so "BCD" gives 0+1+2 = 3. A null code ends in the catch and
        /// gives 0.
        /// </summary>
        public static int GetChecksum(string code)
        {
            try
            {
                int c = 0;

                for (int i = 0; i < code.Length; i++)
                {
                    c += GetCharacterValue(code[i]);
                }
                return c;
            }
            catch (Exception) { }
            return 0;
        }

        /// <summary>
        /// Finds the digit d where (checksum + index of d) % 24 equals the index of target. For
        /// example, with a checksum of 30 and target 'D' (index 2), i = 20, so the result is '6'.
        /// If target is not in DigitCodes, the result is 'B'.
        /// </summary>
        public static char RotarySum(string code, char target)
        {
            try
            {
                char r = DigitCodes[0];
                int c = GetChecksum(code);

                // Each i gives a different rotary value, so at most one i can match, and r keeps
                // 'B' when none does.
                for (int i = 0; i < 24; i++)
                {
                    int rotary = (c + i) % 24;
                    if (DigitCodes[rotary] == target)
                        r = DigitCodes[i];
                }

                return r;
            }
            catch (Exception) { }

            return DigitCodes[0];
        }

        public static bool IsValidCharacter(char c)
        {
            try
            {
                for (int i = 0; i < 24; i++)
                {
                    if (c == DigitCodes[i])
                        return true;
                }
            }
            catch (Exception) { }

            return false;
        }

        /// <summary>
        /// Requires 29 characters: five groups of five table characters, with dashes at positions
        /// 5, 11, 17 and 23. The check is case-sensitive, which is why ValidateCode uppercases the
        /// code before calling it.
        /// </summary>
        public static bool IsValidSyntax(string code)
        {
            try
            {
                bool result = true;

                if (code.Length != 29)
                    result = false;
                else
                {
                    for (int i = 0; i < 29; i++)
                    {
                        switch (i)
                        {
                            case 5:
                            case 11:
                            case 17:
                            case 23:
                                if (code[i] != '-')
                                    result = false;
                                break;
                            default:
                                if (!IsValidCharacter(code[i]))
                                    result = false;
                                break;
                        }
                    }
                }

                return result;
            }
            catch (Exception) { }

            return false;
        }
    }

    /// <summary>
    /// Decides whether a code is accepted under a given pair of check targets, and maps the results
    /// for two target pairs to a LicenseMode.
    /// </summary>
    public class Validate
    {
        private static char lVar = '5';
        private static char rVar = 'X';
        private static char lVarVlk = '1';
        private static char rVarVlk = 'G';

        /// <summary>
        /// Tests the code against both target pairs. A match on the Vlk pair wins even when the
        /// standard pair also matches, and any failure yields Trial.
        /// </summary>
        public static LicenseMode ValidateCode(string code)
        {
            Validate v = new Validate();
            bool result = v.ValidateCode(code, lVar, rVar);
            bool resultVlk = v.ValidateCode(code, lVarVlk, rVarVlk);

            if (resultVlk)
                return LicenseMode.Vlk;

            if (result)
                return LicenseMode.Standard;
            else
                return LicenseMode.Trial;
        }

        /// <summary>
        /// Reads the string as a base-24 number, first character most significant. A ten-character
        /// string reaches at most 24^10 - 1.
        /// </summary>
        private UInt64 GetCodeValue(string code)
        {
            try
            {
                UInt64 val = 0;

                for (int i = 0; i < code.Length; i++)
                {
                    int n = code.Length - 1 - i;
                    UInt64 power = (UInt64)Math.Pow(24, n);

                    UInt64 digit = (UInt64)License.GetCharacterValue(code[i]);

                    val += digit * power;
                }

                return val;
            }
            catch (Exception) { }
            return 0;
        }

        public bool ValidateCode(string code, char lVar, char rVar)
        {
            try
            {
                // Convert code to all upper case letters
                code = code.ToUpper();

                if (License.IsValidSyntax(code))
                {
                    // Character 14 is the middle of the code and is added as a plain digit in the
                    // final sum. The values of characters 13 and 15, modulo 5, choose which of the
                    // first five characters on each side is the check character.
                    int cs1 = License.GetCharacterValue(code[14]);
                    int lVarPos = License.GetCharacterValue(code[13]) % 5;
                    int rVarPos = License.GetCharacterValue(code[15]) % 5;

                    // left digits
                    string c1 = "";
                    char cv1 = '0';

                    // Walks indices 0 to 12 and skips the dashes at 5 and 11 and the check
                    // position. Because lVarPos is always 0 to 4, c1 always ends up with ten
                    // digits in code order.
                    for (int i = 0; i < 13; i++)
                    {
                        if (lVarPos == i)
                            cv1 = code[i];
                        else
                        {
                            switch (i)
                            {
                                case 5:
                                case 11:
                                    break;
                                default:
                                    c1 += code[i];
                                    break;
                            }
                        }
                    }

                    // right digits
                    string c2 = "";
                    char cv2 = '0';
                    // Mirrors the left pass from the end of the code: j runs from 28 down to 16
                    // and the dashes fall at 23 and 17, so c2 collects ten digits in reverse code
                    // order.
                    for (int i = 0; i < 13; i++)
                    {
                        int j = 28 - i;
                        if (rVarPos == i)
                            cv2 = code[j];
                        else
                        {
                            switch (i)
                            {
                                case 5:
                                case 11:
                                    break;
                                default:
                                    c2 += code[j];
                                    break;
                            }
                        }
                    }

                    // Both check characters must match before the sum test runs.
                    if (cv1 == License.RotarySum(c1, lVar) && cv2 == License.RotarySum(c2, rVar))
                    {
                        // 24^10 is one more than the largest ten-digit value, so p1, cs1 and p2
                        // must add up to exactly this total. The sum stays well within UInt64.
                        UInt64 max = (UInt64)Math.Pow(24, 10);

                        UInt64 p1 = GetCodeValue(c1);
                        UInt64 p2 = GetCodeValue(c2);

                        if (max == p1 + (UInt64)cs1 + p2)
                            return true;
                    }
                }
            }
            catch (Exception) { }

            return false;
        }
    }
}
