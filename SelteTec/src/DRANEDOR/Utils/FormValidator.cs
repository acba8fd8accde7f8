/*
 * Static checks that return true when input fails: a null or too-short string, an email not
 * matching its regex, or a serial number not matching one of two patterns.
 */
using System.Text.RegularExpressions;

namespace SelteTec.DRANEDOR.Utils
{
    public class FormValidator
    {
        public const string EMAIL_REGEX = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
        public const string SERIAL_NUMBER_REGEX = @"GALLEZA-\S-\d{2}-\d{4}";
        public const string SERIAL_NUMBER_SHORT_REGEX = @"\S-\d{2}-\d{4}";

        /// <summary>
        /// Null counts as invalid, and with the default minimum of 1 the empty string is invalid
        /// too.
        /// </summary>
        public static bool InvalidString(string value, int minCharCount = 1)
        {
            if (value != null && value.Length >= minCharCount)
            {
                return false;
            }
            return true; // failed validation
        }

        public static bool InvalidEmail(string email)
        {
            // The length check runs first, so a null email never reaches Regex.IsMatch.
            if (InvalidString(email, 5) || !Regex.IsMatch(email, EMAIL_REGEX, RegexOptions.IgnoreCase)) return true; // failed email rejx
            return false; // passed validation
        }

        public static bool InvalidSerialNumber(string serialNumber)
        {
            // The pattern is unanchored, so it only has to appear somewhere in the text; \S
            // accepts any one non-space character.
            if (Regex.IsMatch(serialNumber, SERIAL_NUMBER_REGEX, RegexOptions.IgnoreCase))
            {
                return false;
            }
            return true;
        }

        public static bool InvalidShortSerialNumber(string serialNumber)
        {
            if (Regex.IsMatch(serialNumber, SERIAL_NUMBER_SHORT_REGEX, RegexOptions.IgnoreCase))
            {
                return false;
            }
            return true;
        }
    }
}
