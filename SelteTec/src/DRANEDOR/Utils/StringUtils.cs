/*
 * Text helpers for display: numbers with a fixed count of decimals, title case with word lists
 * whose case is kept or set, page ID trimming, zero-padded slash-separated parts, and serial
 * number dash handling. The two dash methods are called around each character typed or removed so
 * a serial number keeps the form L-NN-NNNN, nine characters long.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SelteTec.DRANEDOR.Utils
{
    public class StringUtils
    {
		public static string FormattedFloat(double floatValue, int decimalPlaces=0)
		{
			// With no decimals the int cast truncates toward zero instead of rounding, e.g. 7.9
			// gives "7" and -7.9 gives "-7".
			if (decimalPlaces==0)
			{
				return ((int)floatValue).ToString();	
			}
			else
			{
				// Builds a mask such as "0.00" for two places, which rounds and pads with zeros in
				// the current culture, e.g. 3.14159 gives "3.14" and 3 gives "3.00".
				string decimalMask = "0.";
				for (int i = 0; i < decimalPlaces; i ++)
				{
					decimalMask += "0";
				}

				return floatValue.ToString(decimalMask);
			}

		}

        public static string FormattedFloat(float floatValue, int decimalPlaces = 0)
        {
            return FormattedFloat((double)floatValue, decimalPlaces);
        }

        public static string ExtractInternalPageIDFromString(string pageID)
        {

            // Keeps the first two underscore-separated parts, e.g. "as_111_2" gives "as_111";
            // fewer than two parts returns a fixed error text instead of throwing.
            string[] splitID = pageID.Split('_');

            if (splitID.Length < 2)
            {
                return "Invalid Page ID";
            }

            return splitID[0] + "_" + splitID[1];
        }

        public static string ToTitleCase(string str)
        {

            // Splitting on single spaces keeps empty entries for doubled spaces, and rejoining
            // them with spaces preserves the original spacing.
            string[] words = str.Split(' ');
            string title = "";

            bool firstWord = true;

            foreach (string word in words)
            {

                if (!firstWord)
                {
                    title += " ";
                }
                else
                {
                    firstWord = false;
                }

                // Kept-case words are checked before custom spellings; any other word gets an
                // upper first letter and lower rest, e.g. "BOILER temp" gives "Boiler Temp" while
                // "usb" stays "usb".
                if (KeepCurrentCaseForWord(word))
                {
                    title += word;
                }
                else if (CustomCapitalizationForWord(word) != null)
                {
                    title += CustomCapitalizationForWord(word);
                }
                else
                {
                    string lower = word.ToLower();
                    if (lower.Length > 0)
                    {
                        title += lower.Substring(0, 1).ToUpper() + lower.Substring(1, lower.Length - 1);
                    }
                }

            }

            return title;
        }

        public static bool KeepCurrentCaseForWord(string word)
        {
            if (word == null)
            {
                return true;
            }

            List<string> keepCaseWords = new List<string> {
                "GALLEZA",
                "IP",
                "BST",
                "SH",
                "DHW",
                "BAS",
                "USB",
                "O2",
                "BLR",
                "V.S.",
                "RPM",
                "PID",
                "EZ",
                "BST/DHW",
            };

            foreach (string w in keepCaseWords)
            {
                if (w.ToLower() == word.ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        public static string CustomCapitalizationForWord(string word)
        {
            if (word == null)
            {
                return null;
            }

            // Matching ignores case but returns the spelling listed here, e.g. "smartplate"
            // becomes "SmartPlate".
            List<string> capitalizedWords = new List<string> {
                "onAER",
                "AERtrim",
                "SmartPlate",
                "O₂",
            };

            foreach (string w in capitalizedWords)
            {
                if (w.ToLower() == word.ToLower())
                {
                    return w;
                }
            }

            return null;

        }

        public static int SERIAL_NUMBER_CHARACTER_MAX { get; private set; } = 9;

        public static string AddSerialNumberDashIfNeeded(string sn)
        {
            // Appends a dash once the text holds one or four characters, e.g. "G" becomes "G-" and
            // "G-12" becomes "G-12-".
            if (sn.Length == 1 || sn.Length == 4)
            {
                sn += "-";
            }

            return sn;
        }

        public static string RemoveSerialNumberDashIfNeeded(string sn, int offset=0)
        {
            // Drops the last character when the length is just past a dash position, e.g. "G-"
            // becomes "G" and "G-12-" becomes "G-12"; offset shifts both positions.
            if (sn.Length == 2+offset || sn.Length == 5+offset)
            {
                sn = sn.Substring(0, sn.Length - 1);
            }

            return sn;
        }

        public static string RemoveCharacterFromString(string fullString, string character)
        {
            // The second argument is treated as a regex pattern, so "." would remove every
            // character.
            string output = Regex.Replace(fullString, character, "");

            return output;
        }

        public static string RemoveStringFromString(string fullString, string character)
        {
            string output = RemoveCharacterFromString(fullString, character);

            return output;
        }

        public static string PadDateStringWithZeros(string dateString)
        {
            string[] subStrings = dateString.Split('/');

            string outputString = "";

            // firstOne is false only for the first part, so slashes go between parts and never
            // before the first; one-character parts get a leading zero and empty parts stay empty.
            bool firstOne = false;
            foreach (string substring in subStrings)
            {
                if (firstOne)
                {
                    outputString += "/";
                }

                if (substring.Length == 1)
                {
                    outputString += "0" + substring;
                }
                else
                {
                    outputString += substring;
                }

                firstOne = true;
            }
            return outputString;
        }
    }
}
