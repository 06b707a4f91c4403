/*
 * Formats integers for placeholders such as {0:A} or {0:a3} as characters from a 36-character
 * alphabet. The case of the letter picks upper or lower output, and an optional digit sets a
 * zero-padded minimum width. Other formats go to the argument's own IFormattable formatting. It
 * acts only when it is itself the provider, which GetFormat arranges when it is passed to
 * String.Format.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PeldeVex.Features.NodeAutoFormat
{
    internal class NodeAutoNumberMethodFormatting : IFormatProvider, ICustomFormatter
    {
        private const string ALPHABET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // A call through any other provider gets null.
            if (!Equals(formatProvider))
            {
                return null;
            }

            if (!IsSpecifiedCustomFormating(format))
            {
                return GetDefaultFormat(format, arg, formatProvider);
            }

            // Only the first character's case matters, so "a" lowers any letters in the result.
            bool isUpperCase = Char.IsUpper(Convert.ToChar(format.Substring(0, 1)));

            // Negative values produce an empty string.
            int value = Convert.ToInt32(arg);
            if (value < 0)
            {
                return "";
            }

            StringBuilder result = new StringBuilder();

            // Values at or above the alphabet length emit the last character and carry on with the
            // remainder. For example, 40 gives "9" and then 40-36=4, which is "E".
            while (value >= ALPHABET.Length)
            {
                result.Append(GetConsecutiveAlphanumericNumber(ALPHABET.Length - 1, isUpperCase));
                value = value - ALPHABET.Length;
            }
            if (value >= 0)
            {
                result.Append(GetConsecutiveAlphanumericNumber(value, isUpperCase));
            }

            string subResult = result.ToString();

            // Padding goes in front, e.g. format "A3" with value 4 gives "00E".
            return GetLeadingZeros(format, subResult.Length) + subResult;
        }

        private bool IsSpecifiedCustomFormating(string format)
        {
            // The pattern matches an "A" or "a" anywhere in the format, so any such format takes
            // the custom path.
            Regex customFormat = new Regex("[Aa]\\d?");
            return format != null && customFormat.IsMatch(format);
        }

        private string GetDefaultFormat(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is IFormattable)
            {
                return ((IFormattable)arg).ToString(format, formatProvider);
            }
            else if (arg != null)
            {
                return arg.ToString();
            }

            return null;
        }

        private char GetConsecutiveAlphanumericNumber(int number, bool isUpperCase)
        {
            // Skip with FirstOrDefault returns '\0' past the end, but Format only passes indices
            // below 36.
            char result = ALPHABET.ToCharArray().Skip(number).FirstOrDefault();
            return isUpperCase ? Char.ToUpper(result) : Char.ToLower(result);
        }

        private string GetLeadingZeros(string format, int characterCount)
        {
            if (format.Length <= 1)
            {
                return "";
            }

            int requiredCharactersCount;
            // Only the second character is read as the width. A non-digit there parses to 0 and
            // adds no padding.
            Int32.TryParse(format.Substring(1, 1), out requiredCharactersCount);

            if (requiredCharactersCount <= characterCount)
            {
                return "";
            }

            return new String('0', requiredCharactersCount - characterCount);
        }
    }

}
