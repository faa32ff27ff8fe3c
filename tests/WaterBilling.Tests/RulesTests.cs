/*
 * Checks rules that need no database. These are the Persian date type's parsing, null handling and
 * weekday text, and the Dateadd, Datepart and DateDiff functions. It also covers SecurityCheck's
 * input rules, Security's MD5 and keyed encryption, and the DES helper. The cases sit on the
 * edges: the last day of a leap year and a common year, month ends, and a value one past the Int32
 * limit.
 */
using System;
using System.Security.Cryptography;
using TabStripApp.Classes;
using Xunit;
using PDate = PersianDate_DataType.PersianDate;
using PersianFunctions = PersianDate_DataType.UserDefinedFunctions;

namespace WaterBilling.Tests
{
    /// <summary>Rules that need no database: the Persian date type and functions, input checks, hashing and encryption.</summary>
    public class RulesTests
    {
        /// <summary>
        /// ToString drops leading zeros in the month and the day. 1399/12/30 parses, so 1399's last
        /// month has 30 days.
        /// </summary>
        [Theory]
        [InlineData("1400/01/05", "1400/1/5")]
        [InlineData("1399/12/30", "1399/12/30")]
        [InlineData("1400/6/31", "1400/6/31")]
        public void PersianDate_Parse_AcceptsValidDates(string text, string expected)
        {
            Assert.Equal(expected, PDate.Parse(text).ToString());
        }

        /// <summary>
        /// 1400/12/30 is refused because 1400's last month ends on the 29th, and 1400/7/31 because
        /// month 7 has no 31st. A month of 13, a missing day and text that isn't a number are
        /// refused too.
        /// </summary>
        [Theory]
        [InlineData("1400/12/30")]
        [InlineData("1400/7/31")]
        [InlineData("1400/13/1")]
        [InlineData("1400/1")]
        [InlineData("abc")]
        public void PersianDate_Parse_RefusesInvalidDates(string text)
        {
            Assert.ThrowsAny<Exception>(() => PDate.Parse(text));
        }

        [Fact]
        public void PersianDate_Null_IsNull()
        {
            // SqlString.Null parses to a null date instead of throwing.
            Assert.True(PDate.Parse(System.Data.SqlTypes.SqlString.Null).IsNull);
        }

        [Fact]
        public void PersianDate_ToWeekday_NamesTheDay()
        {
            // The text has exactly these spaces. 1400/1/1 is a Sunday.
            Assert.Equal(" یکشنبه  1  فروردین  1400", PDate.Parse("1400/1/1").ToWeekday().Value);
        }

        /// <summary>
        /// One month after 1399/6/31 clamps to 1399/7/30 because month 7 ends on the 30th. One year
        /// after 1399/12/30 clamps to 1400/12/29. A single day crosses the year end in either
        /// direction.
        /// </summary>
        [Theory]
        [InlineData("mm", 1, "1399/6/31", "1399/7/30")]
        [InlineData("dd", 1, "1399/12/30", "1400/1/1")]
        [InlineData("yy", 1, "1399/12/30", "1400/12/29")]
        [InlineData("dd", -1, "1400/1/1", "1399/12/30")]
        public void Dateadd_AddsAndClampsTheDay(string part, int number, string date, string expected)
        {
            Assert.Equal(expected, PersianFunctions.Dateadd(part, number, PDate.Parse(date)).ToString());
        }

        [Fact]
        public void Dateadd_OnNull_IsNull()
        {
            Assert.True(PersianFunctions.Dateadd("dd", 1, PDate.Null).IsNull);
        }

        [Fact]
        public void Datepart_TakesEachPart_AndRefusesAnUnknownOne()
        {
            PDate d = PDate.Parse("1403/7/23");
            Assert.Equal(1403, PersianFunctions.Datepart("yy", d));
            Assert.Equal(7, PersianFunctions.Datepart("mm", d));
            Assert.Equal(23, PersianFunctions.Datepart("dd", d));
            // Part names match case-sensitively, so yy works and Yy throws.
            Assert.ThrowsAny<Exception>(() => PersianFunctions.Datepart("Yy", d));
        }

        [Fact]
        public void DateDiff_CountsDaysAndBoundaries()
        {
            // The result is the second date minus the first, so going from 1400/1/10 to 1400/1/1
            // gives -9 days. Months and years count the boundaries crossed, so a single day across
            // the new year counts as one year.
            Assert.Equal(1, PersianFunctions.DateDiff("dd", PDate.Parse("1399/12/30"), PDate.Parse("1400/1/1")));
            Assert.Equal(-9, PersianFunctions.DateDiff("dd", PDate.Parse("1400/1/10"), PDate.Parse("1400/1/1")));
            Assert.Equal(0, PersianFunctions.DateDiff("mm", PDate.Parse("1400/1/11"), PDate.Parse("1400/1/12")));
            Assert.Equal(1, PersianFunctions.DateDiff("yy", PDate.Parse("1399/12/30"), PDate.Parse("1400/1/1")));
        }

        [Fact]
        public void DateDiff_CountsPersianYearAndMonthBoundaries()
        {
            Assert.Equal(1, PersianFunctions.DateDiff("yy", PDate.Parse("1402/12/29"), PDate.Parse("1403/1/1")));
            Assert.Equal(1, PersianFunctions.DateDiff("mm", PDate.Parse("1402/12/29"), PDate.Parse("1403/1/1")));
            Assert.Equal(1, PersianFunctions.DateDiff("mm", PDate.Parse("1400/1/31"), PDate.Parse("1400/2/1")));
            Assert.Equal(0, PersianFunctions.DateDiff("yy", PDate.Parse("1399/10/11"), PDate.Parse("1399/10/12")));
            // The month count uses the year and month numbers only: (1402 − 1403) × 12 + (1 − 2) =
            // −13. The days are ignored.
            Assert.Equal(-13, PersianFunctions.DateDiff("mm", PDate.Parse("1403/2/1"), PDate.Parse("1402/1/31")));
        }

        [Fact]
        public void SecurityCheck_UserNamesAndPasswords()
        {
            // Persian letters pass as a user name. A space fails, and so does a length of 41.
            Assert.True(SecurityCheck.IsValidUserName("علی"));
            Assert.False(SecurityCheck.IsValidUserName("a b"));
            Assert.False(SecurityCheck.IsValidUserName(new string('a', 41)));
            // The high policy accepts @ as the special character here but refuses !. For the
            // medium policy, digits alone fail.
            Assert.True(SecurityCheck.IsPassHighPolicy("Abcdefgh1@"));
            Assert.False(SecurityCheck.IsPassHighPolicy("Abcdefgh1!"));
            Assert.True(SecurityCheck.IsPassMediumPolicy("abcd1234"));
            Assert.False(SecurityCheck.IsPassMediumPolicy("12345678"));
        }

        [Fact]
        public void SecurityCheck_ContactFieldsAndIds()
        {
            Assert.True(SecurityCheck.IsValidEmail("a.b@c.d.e"));
            Assert.False(SecurityCheck.IsValidEmail("a@b"));
            Assert.True(SecurityCheck.IsValidUrl("https://a.b.com/x?y=1&z=2"));
            Assert.False(SecurityCheck.IsValidUrl("ftp://a.com"));
            Assert.True(SecurityCheck.IsValidMobileNumber("09123456789"));
            Assert.False(SecurityCheck.IsValidTel("123456"));
            Assert.True(SecurityCheck.IsValidPostalCode("0912345678"));
            // IsOnlyAlphabetic refuses Persian letters.
            Assert.False(SecurityCheck.IsOnlyAlphabetic("علی"));
            // 2147483648 is one past Int32.MaxValue, so it is a valid id but not a valid 32-bit
            // id. An empty string is refused.
            Assert.True(SecurityCheck.IsValidId("2147483648"));
            Assert.False(SecurityCheck.IsValidId32("2147483648"));
            Assert.False(SecurityCheck.IsValidId(""));
        }

        [Fact]
        public void Security_Md5AndAesRoundTrip()
        {
            // GetMD5 returns lowercase hex.
            Assert.Equal("21232f297a57a5a743894a0e4a801fc3", Security.GetMD5("admin"));
            string secret = "کد فعال‌سازی 1234567890 abcdefghijklmnop";
            string sealed1 = Security.EncryptString(secret, "a-test-key");
            // Two encryptions of the same text with the same key differ, yet both decrypt. A wrong
            // key throws CryptographicException.
            Assert.NotEqual(sealed1, Security.EncryptString(secret, "a-test-key"));
            Assert.Equal(secret, Security.DecryptString(sealed1, "a-test-key"));
            Assert.ThrowsAny<CryptographicException>(() => Security.DecryptString(sealed1, "another-key"));
        }

        [Fact]
        public void DesCryptography_RoundTrip()
        {
            string crypted = myDESCryptography.Encrypt("دهیاری 12");
            // Unlike Security.EncryptString, DES gives the same output for the same input every
            // time. An empty input throws ArgumentNullException.
            Assert.Equal(crypted, myDESCryptography.Encrypt("دهیاری 12"));
            Assert.Equal("دهیاری 12", myDESCryptography.Decrypt(crypted));
            Assert.Throws<ArgumentNullException>(() => myDESCryptography.Encrypt(""));
        }
    }
}
