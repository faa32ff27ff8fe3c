/*
 * Validates single user-supplied strings and answers true or false. The two id checks rely on
 * numeric parsing and turn any parse exception into false. The remaining checks first reject null,
 * whitespace-only or over-long input against MaximimStringLength, then require a whole-string
 * regex match. Every method is static and independent and builds its Regex anew on each call.
 */
using System;
using System.Text.RegularExpressions;

namespace TabStripApp.Classes
{
    class SecurityCheck
    {
        /// <summary>
        /// Upper bound shared by the regex-based checks; input of 256 or more characters is
        /// rejected before any pattern runs.
        /// </summary>
        private const int MaximimStringLength = 255;

        /// <summary>
        /// check id number, id number can not be string for prevent sql injection
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool IsValidId(string id)
        {
            long idr = 0;
            try
            {
                // long.Parse throws on null, non-numeric text and values outside the long range,
                // all caught as false. It accepts surrounding whitespace and a leading sign, so "
                // -5" passes.
                idr = long.Parse(id);
                
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// check id number, id number can not be string for prevent sql injection
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool IsValidId32(string id)
        {
            long idr = 0;
            try
            {
                // Parsed as int, so "2147483648" passes IsValidId but fails here; the parsed value
                // is widened into a long and never used.
                idr = int.Parse(id);

                return true;
            }
            catch { return false; }
        }
        public static bool IsValidUserName(string username)
        {
            if (username == null) return false;
            // Trim is used only for the emptiness test; the length limit and the regex see the
            // untrimmed string, so a leading space fails the \w pattern.
            if (String.Compare(username.Trim(), "") == 0 || username.Length > MaximimStringLength) return false;
            // \w in .NET covers letters (non-ASCII too), digits and underscore. The {1,40} bound
            // makes 40 the effective maximum, tighter than the 255 check.
            Regex r = new Regex("^[\\w]{1,40}$");
            if (r.IsMatch(username))
            {
                return true;
            }
            return false;
        }
        public static bool IsValidName(string name)
        {
            if (name == null) return false;

            if (String.Compare(name.Trim(), "") == 0 || name.Length > MaximimStringLength) return false;
            // Same character class with no upper bound, so only the 255 check limits length; any
            // space, as in "a b", fails.
            Regex r = new Regex("^[\\w]{1,}$");
            if (r.IsMatch(name))
            {
                return true;
            }
            return false;
        }
        public static bool IsPassHighPolicy(string pass)
        {
            if (pass == null) return false;
            if (String.Compare(pass.Trim(), "") == 0 || pass.Length > MaximimStringLength) return false;
            //high password security policy that must meet all of the following requirements.
            //(?=.*[a-z])(?=.*[A-Z]) Password must contain at least one lower and upper case letter.
            //(?=.*\d) Password must contain at least one number.
            //(?=.{10,}) Password length 10 characters minimum
            //(?=.*[@#$%^&+=]) Password must contain at least one of @#$%^&+=
            Regex HighPolicy = new Regex(@"^.*(?=.{10,})(?=.*\d)(?=.*[a-z])(?=.*[A-Z])(?=.*[@#$%^&+=]).*$");
            // The lookaheads follow a greedy ^.* that backtracks to position 0, so each condition
            // is tested over the whole line. "Abcdefgh1@" (10 characters, upper, lower, digit, @)
            // matches; "abcdefgh1@" fails for lack of an upper-case letter.
            if (HighPolicy.IsMatch(pass))
            {
                return true;
            }
            return false;
        }
        public static bool IsPassMediumPolicy(string pass)
        {
            if (pass == null) return false;
            if (String.Compare(pass.Trim(), "") == 0 || pass.Length > MaximimStringLength) return false;
            //medium password security policy that must meet all of the following requirements.
            //Password contains only letters and digits, at least 8 characters.
            //Password may not consist of digits only or of letters only.
            Regex MediumPolicy = new Regex(@"(?!^[0-9]*$)(?!^[a-zA-Z]*$)^([a-zA-Z0-9]{8,})$");
            // Example: "abcdefg1" passes; "12345678" fails the all-digits lookahead, "abcdefgh"
            // the all-letters one, and "abc123" is under 8 characters. Any symbol or space fails
            // the character class.
            if (MediumPolicy.IsMatch(pass))
            {
                return true;
            }
            return false;
        }
        public static bool IsValidEmail(string email)
        {
            if (email == null) return false;
            if (String.Compare(email.Trim(), "") == 0 || email.Length > MaximimStringLength) return false;
            Regex r = new Regex("^\\w+([-+.']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*$");
            if (r.IsMatch(email))
            {
                return true;
            }
            return false;
        }
        public static bool IsValidUrl(string url)
        {
            if (url == null) return false;
            if (String.Compare(url.Trim(), "") == 0 || url.Length > MaximimStringLength) return false;
            Regex r = new Regex("^http(s)?://([\\w-]+\\.)+[\\w-]+(/[\\w- ./?%&=]*)?$");
            if (r.IsMatch(url))
            {
                return true;
            }
            return false;
        }

        public static bool IsValidTel(string tel)
        {
            if (tel == null) return false;
            if (String.Compare(tel.Trim(), "") == 0 || tel.Length > MaximimStringLength) return false;
            // Digits only, 7 to 14 of them, so dashes, spaces or a leading "+" are rejected.
            Regex r = new Regex(@"^\d{7,14}$");
            if (r.IsMatch(tel))
            {
                return true;
            }
            return false;
        }
        public static bool IsValidPostalCode(string postalcode)
        {
            if (postalcode == null) return false;
            if (String.Compare(postalcode.Trim(), "") == 0 || postalcode.Length > MaximimStringLength) return false;
            // Exactly 10 digits: "0123456789" passes, and 9 or 11 digits fail.
            Regex r = new Regex(@"^\d{10}$");
            if (r.IsMatch(postalcode))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same checks as the postal code but with exactly 11 digits; the parameter keeps the name
        /// postalcode.
        /// </summary>
        public static bool IsValidMobileNumber(string postalcode)
        {
            if (postalcode == null) return false;
            if (String.Compare(postalcode.Trim(), "") == 0 || postalcode.Length > MaximimStringLength) return false;
            Regex r = new Regex(@"^\d{11}$");
            if (r.IsMatch(postalcode))
            {
                return true;
            }
            return false;
        }


        public static bool IsOnlyAlphabetic(string str)
        {
            if (str == null) return false;
            if (String.Compare(str.Trim(), "") == 0 || str.Length > MaximimStringLength) return false;
            // ASCII letters only, so accented letters, spaces and digits fail.
            Regex r = new Regex(@"^[a-zA-Z]+$");
            if (r.IsMatch(str))
            {
                return true;
            }
            return false;
        }
        public static bool IsOnlyNumeric(string str)
        {
            if (str == null) return false;
            if (String.Compare(str.Trim(), "") == 0 || str.Length > MaximimStringLength) return false;
            Regex r = new Regex(@"^\d{1,}$");
            // Unlike the other checks, the regex sees the trimmed string, so " 123 " passes; \d
            // also matches non-ASCII decimal digits in .NET.
            if (r.IsMatch(str.Trim()))
            {
                return true;
            }
            return false;
        }




    }
}
