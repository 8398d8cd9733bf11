using System;
using System.Globalization;

namespace CLDRPlurals
{
    /// <summary>
    /// The operands the rules in NumberPlurals test: n is AbsoluteValue, i is IntegerValue, v is
    /// VisibleFractionalDigits and f is FractionalValue. v and f are read from the number as it is
    /// written in its shortest invariant form, so 0.3 has v 1 and f 3, 1.25 has v 2 and f 25, and
    /// 4 has v 0 and f 0.
    /// </summary>
    static class NumberHelpers
    {
        public static double AbsoluteValue(double number)
        {
            return Math.Abs(number);
        }

        /// <summary>
        /// The integer part. Past the range of an int only its last nine digits are kept, above
        /// 1000000000, so the rules' tests of small values and of the last digits still hold.
        /// </summary>
        public static int IntegerValue(double number)
        {
            double integer = Math.Truncate(Math.Abs(number));
            return (int)(integer > int.MaxValue ? 1000000000 + integer % 1000000000 : integer);
        }

        /// <summary>
        /// The fraction digits as a whole number. The rules only test it against 0, 1 and its last
        /// one or two digits, so of a longer run of digits only the last nine are kept, which fit
        /// in an int.
        /// </summary>
        public static int FractionalValue(double number)
        {
            string digits = FractionDigits(number, true);
            if (digits.Length == 0)
                return 0;
            return int.Parse(digits.Length > 9 ? digits.Substring(digits.Length - 9) : digits, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// How many fraction digits the number shows. With shortestForm it is read from the
        /// shortest form that gives the same double back ("R"), so 0.1 + 0.2 shows 17 digits;
        /// without it, from the general 15-digit form ("G15"), where the same sum shows 1.
        /// </summary>
        public static int VisibleFractionalDigits(double number, bool shortestForm)
        {
            return FractionDigits(number, shortestForm).Length;
        }

        /// <summary>
        /// The digits after the decimal point, with an exponent such as 1.5E-05 written out.
        /// </summary>
        static string FractionDigits(double number, bool shortestForm)
        {
            string text = Math.Abs(number).ToString(shortestForm ? "R" : "G15", CultureInfo.InvariantCulture);
            int exponentAt = text.IndexOf('E');
            int exponent = exponentAt < 0 ? 0 : int.Parse(text.Substring(exponentAt + 1), CultureInfo.InvariantCulture);
            string mantissa = exponentAt < 0 ? text : text.Substring(0, exponentAt);
            int pointAt = mantissa.IndexOf('.');
            string digits = mantissa.Replace(".", "");
            int integerDigits = (pointAt < 0 ? mantissa.Length : pointAt) + exponent;
            if (integerDigits >= digits.Length)
                return "";
            if (integerDigits <= 0)
                return new string('0', -integerDigits) + digits;
            return digits.Substring(integerDigits);
        }
    }
}
