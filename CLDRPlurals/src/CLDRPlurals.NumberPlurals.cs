/*
 * Maps a locale code and a number to a plural category, for cardinal counts or for ordinal
 * positions. Each of the two public methods compares the code against fixed groups of string
 * literals and passes the value to one private rule method for that group. A code that matches no
 * group gets Other. Each rule reads operands through NumberHelpers (absolute value n, integer part
 * i, visible fraction digit count v, fraction digits f), tests them in a fixed order and returns
 * the first category that matches. Rules that test the double n use exact equality, % and closed
 * ranges, so a value with a fraction fails the equality and modulo tests but can still fall inside
 * a range. No state is kept, so calls are independent.
 */
namespace CLDRPlurals
{
    public static class NumberPlurals
    {
        /// <summary>
        /// Returns Other without reading the number, so NaN, negatives and fractions all give the
        /// same single category for every locale sent here.
        /// </summary>
        static PluralCase GetCardinalPluralCase_0(double number)
        {
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Gives One when the integer part is 0 or n is exactly 1. With i = 0, 0.5 is One. With n =
        /// 1.5 and i = 1 neither test holds, so it is Other, and so is 2.
        /// </summary>
        static PluralCase GetCardinalPluralCase_1(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (NumberHelpers.IntegerValue(number) == 0 || n == 1)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Only the integer part matters. With i = 1, both 1 and 1.5 are One, while i = 2 gives
        /// Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_2(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            if (i == 0 || i == 1)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One needs integer part 1 and a visible fraction digit count of 0. With i = 1 and v = 1
        /// the result is Other, and so is 0.
        /// </summary>
        static PluralCase GetCardinalPluralCase_3(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (i == 1 && v == 0)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the last clause reads as (i == 0 &amp;&amp; f ==
        /// 1). Exact 0 and 1 are One through the n tests whatever i and f are. With i = 0 and f = 1
        /// the result is One, and with f = 2 it is Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_4(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            int i = NumberHelpers.IntegerValue(number);
            int f = NumberHelpers.FractionalValue(number);
            if (n == 0 || n == 1 || i == 0 && f == 1)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// The test is a closed range, not an equality, so every n from 0 through 1 gives One,
        /// including fractions such as 0.5. Both 1.5 and 2 give Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_5(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n >= 0 && n <= 1)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Two closed ranges on the double n: 0–1 and 11–99. So 0.5, 11, 42.5 and 99 give One,
        /// while 10, 10.5 and 100 give Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_6(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n >= 0 && n <= 1 || n >= 11 && n <= 99)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Exact equality on the absolute value: 1 gives One, while 1.5, 0 and 2 give Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_7(double number)
        {
            if (NumberHelpers.AbsoluteValue(number) == 1)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Evaluated as n == 1, or (t != 0 &amp;&amp; i == 0), or i == 1. Any value whose integer
        /// part is 1 is One, with or without a fraction. 0.5 is One when t is nonzero. 0 with t = 0
        /// is Other, and so are 2 and 2.5.
        /// </summary>
        static PluralCase GetCardinalPluralCase_8(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            int i = NumberHelpers.IntegerValue(number);
            int t = NumberHelpers.FractionalValue(number);
            if (n == 1 || t != 0 && i == 0 || i == 1)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// The integer clause needs f == 0 and an i ending in 1 but not 11, so 21 is One and 11 is
        /// Other. The fraction clause stands alone under ||, so f = 1 or f = 21 gives One whatever
        /// i is, while f = 11 does not.
        /// </summary>
        static PluralCase GetCardinalPluralCase_9(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int f = NumberHelpers.FractionalValue(number);
            if (f == 0 && i % 10 == 1 && i % 100 != 11 || f % 10 == 1 && f % 100 != 11)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Same shape as rule 9, but the integer clause is gated by v == 0 instead of f == 0. With
        /// v = 0, 1, 21 and 101 are One, and 11 and 111 are Other. The f clause is not gated by v,
        /// so any f ending in 1 but not 11 gives One.
        /// </summary>
        static PluralCase GetCardinalPluralCase_10(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            int f = NumberHelpers.FractionalValue(number);
            if (v == 0 && i % 10 == 1 && i % 100 != 11 || f % 10 == 1 && f % 100 != 11)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Integer parts 1, 2 and 3 with no fraction digits give One, and so do integers not ending
        /// in 4, 6 or 9 and fractions whose digits don't end in 4, 6 or 9. For example, 5 is One,
        /// and 14 and 2.4 are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_11(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            int f = NumberHelpers.FractionalValue(number);
            // Each of the three || clauses carries its own v test. With v = 0 only the last digit
            // of i decides, so 10 and 23 are One while 24 and 109 are Other. With v != 0 only the
            // last digit of f decides.
            if (v == 0 && (i == 1 || i == 2 || i == 3) || v == 0 && i % 10 != 4 && i % 10 != 6 && i % 10 != 9 || v != 0 && f % 10 != 4 && f % 10 != 6 && f % 10 != 9)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Zero is tested before One, so its bands win: 10, 20, 11–19 and 111–119 are Zero, while
        /// 1, 21 and 101 are One and 2 and 22 are Other. On a fraction such as 0.1, n % 10 keeps
        /// the fraction, so the n clauses miss and v and f decide. With v = 1 and f = 1 the v != 2
        /// clause gives One.
        /// </summary>
        static PluralCase GetCardinalPluralCase_12(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            int f = NumberHelpers.FractionalValue(number);
            if (n % 10 == 0 || n % 100 >= 11 && n % 100 <= 19 || v == 2 && f % 100 >= 11 && f % 100 <= 19)
            return PluralCase.Zero;
            if (n % 10 == 1 && n % 100 != 11 || v == 2 && f % 10 == 1 && f % 100 != 11 || v != 2 && f % 10 == 1)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Zero is only an exact n of 0, and it returns first, so the One clause only sees nonzero
        /// n. So 0.5 (i = 0) and 1.5 (i = 1) are One, and 2 is Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_13(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            int i = NumberHelpers.IntegerValue(number);
            if (n == 0)
            return PluralCase.Zero;
            if (i == 0 || i == 1 && n != 0)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Three exact tests: 0 is Zero, 1 is One, and 0.5, 2 and every other value are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_14(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 0)
            return PluralCase.Zero;
            if (n == 1)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One covers i = 1 with no visible fraction digits, and also i = 0 with some fraction
        /// digits. 1.5 is Other because v != 0. Two is only i = 2 with v = 0, so 2.5 and 3 are
        /// Other, and so is 0 with v = 0.
        /// </summary>
        static PluralCase GetCardinalPluralCase_15(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (i == 1 && v == 0 || i == 0 && v != 0)
            return PluralCase.One;
            if (i == 2 && v == 0)
            return PluralCase.Two;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Only exact 1 and 2 are singled out. 0, 1.5 and 3 give Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_16(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1)
            return PluralCase.One;
            if (n == 2)
            return PluralCase.Two;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One when i = 0 or n = 1, so 0, 0.5 and 1 are One. Few is a closed range on n from 2 to
        /// 10, so 2.5 and 10 are Few and 11 is Other. 1.5 with i = 1 fails both tests and is Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_17(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (NumberHelpers.IntegerValue(number) == 0 || n == 1)
            return PluralCase.One;
            if (n >= 2 && n <= 10)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One is i = 1 with v = 0. Few takes any value with visible fraction digits (1.5 lands
        /// here), exact 0, and n whose last two digits are 1–19, such as 2, 19, 101 and 119. 20 and
        /// 120 are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_18(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (i == 1 && v == 0)
            return PluralCase.One;
            if (v != 0 || n == 0 || n != 1 && n % 100 >= 1 && n % 100 <= 19)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One works as in rule 10: 21 is One and 11 is not. Few with v = 0 is an i ending in 2–4
        /// outside 12–14, so 2, 22 and 104 are Few, while 12 and 25 are Other. The f clauses are
        /// not gated by v, so f = 22 gives Few and f = 12 does not.
        /// </summary>
        static PluralCase GetCardinalPluralCase_19(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            int f = NumberHelpers.FractionalValue(number);
            if (v == 0 && i % 10 == 1 && i % 100 != 11 || f % 10 == 1 && f % 100 != 11)
            return PluralCase.One;
            if (v == 0 && i % 10 >= 2 && i % 10 <= 4 && (i % 100 < 12 || i % 100 > 14) || f % 10 >= 2 && f % 10 <= 4 && (f % 100 < 12 || f % 100 > 14))
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Integer parts 0 and 1 give One. Many is a nonzero whole multiple of 1000000 with no
        /// fraction digits, so 1000000 is Many, and 2 and 1000000.5 are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_20(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (i == 0 || i == 1)
            return PluralCase.One;
            // i is an int, so only whole millions of the integer part qualify: i = 3000000 with v
            // = 0 is Many, and i = 3000001 is Other.
            if (i != 0 && i % 1000000 == 0 && v == 0)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Same split as rule 20, written as a range. Integer parts 0 and 1 give One, and Many is
        /// the same as in rule 20.
        /// </summary>
        static PluralCase GetCardinalPluralCase_21(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (i >= 0 && i <= 1)
            return PluralCase.One;
            // Same Many test as rules 20, 22 and 23: i = 2000000 gives Many with v = 0 but Other
            // with v = 1.
            if (i != 0 && i % 1000000 == 0 && v == 0)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One needs i = 1 and v = 0, so 0 and 1.5 are Other here, unlike in rule 20. Many works as
        /// in rule 20, and i != 0 keeps 0 out of it.
        /// </summary>
        static PluralCase GetCardinalPluralCase_22(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (i == 1 && v == 0)
            return PluralCase.One;
            if (i != 0 && i % 1000000 == 0 && v == 0)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One is an exact n of 1, so 1.5 and 0 are Other. Many uses i and v as in rule 20.
        /// </summary>
        static PluralCase GetCardinalPluralCase_23(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (NumberHelpers.AbsoluteValue(number) == 1)
            return PluralCase.One;
            if (i != 0 && i % 1000000 == 0 && v == 0)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Exact pairs: 1 and 11 give One, 2 and 12 give Two. Few is the closed ranges 3–10 and
        /// 13–19, so 3.5 and 19 are Few. 20, 21 and 1.5 are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_24(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1 || n == 11)
            return PluralCase.One;
            if (n == 2 || n == 12)
            return PluralCase.Two;
            if (n >= 3 && n <= 10 || n >= 13 && n <= 19)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// With v = 0 only i % 100 counts: 1 and 101 are One, 2 and 102 are Two, 3, 4 and 103 are
        /// Few, and 5, 11 and 111 are Other. Any v != 0 is Few whatever i is.
        /// </summary>
        static PluralCase GetCardinalPluralCase_25(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (v == 0 && i % 100 == 1)
            return PluralCase.One;
            if (v == 0 && i % 100 == 2)
            return PluralCase.Two;
            if (v == 0 && i % 100 >= 3 && i % 100 <= 4 || v != 0)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Each test pairs an integer clause gated by v == 0 with an f clause that is not gated by
        /// v. With v = 0, 101 is One, 2 is Two, 204 is Few, and 5 and 111 are Other. With fraction
        /// digits, an f ending in 01, 02, or 03–04 picks One, Two or Few.
        /// </summary>
        static PluralCase GetCardinalPluralCase_26(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            int f = NumberHelpers.FractionalValue(number);
            if (v == 0 && i % 100 == 1 || f % 100 == 1)
            return PluralCase.One;
            if (v == 0 && i % 100 == 2 || f % 100 == 2)
            return PluralCase.Two;
            if (v == 0 && i % 100 >= 3 && i % 100 <= 4 || f % 100 >= 3 && f % 100 <= 4)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Tests run in order: i = 1 with v = 0 is One, i 2–4 with v = 0 is Few, and any visible
        /// fraction digits give Many. What is left is whole 0 and whole values of 5 or more, which
        /// are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_27(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (i == 1 && v == 0)
            return PluralCase.One;
            if (i >= 2 && i <= 4 && v == 0)
            return PluralCase.Few;
            if (v != 0)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One is only an i of exactly 1, so 21 falls through to Many through the clause for an i %
        /// 10 of 0–1. 22 and 104 are Few. 12, 13 and 14 skip Few and land in Many, as do 0, 5 and
        /// 10. Every clause needs v == 0, so any value with visible fraction digits is Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_28(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (i == 1 && v == 0)
            return PluralCase.One;
            if (v == 0 && i % 10 >= 2 && i % 10 <= 4 && (i % 100 < 12 || i % 100 > 14))
            return PluralCase.Few;
            if (v == 0 && i != 1 && i % 10 >= 0 && i % 10 <= 1 || v == 0 && i % 10 >= 5 && i % 10 <= 9 || v == 0 && i % 100 >= 12 && i % 100 <= 14)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Works on the double n, whose % keeps the fraction. 1 and 21 are One. 11 fails One and
        /// Few and is Many because n % 100 falls in 11–14. 2–4 are Few except 12–14, and 0 and 5–9
        /// are Many. 2.5 gives n % 10 = 2.5, inside 2–4, so it is Few. 1.5 fails every test and is
        /// Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_29(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n % 10 == 1 && n % 100 != 11)
            return PluralCase.One;
            if (n % 10 >= 2 && n % 10 <= 4 && (n % 100 < 12 || n % 100 > 14))
            return PluralCase.Few;
            if (n % 10 == 0 || n % 10 >= 5 && n % 10 <= 9 || n % 100 >= 11 && n % 100 <= 14)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One is a last digit of 1 outside 11–19, so 1, 21 and 101 are One and 11 is not. Few is n
        /// % 10 in the closed range 2–9 outside the teens, so 2.5 is Few. Because these run first,
        /// Many only catches fractions they missed, such as 1.5 or 11.5 when f is nonzero. Whole
        /// 10, 11–19 and 20 are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_30(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            int f = NumberHelpers.FractionalValue(number);
            if (n % 10 == 1 && (n % 100 < 11 || n % 100 > 19))
            return PluralCase.One;
            if (n % 10 >= 2 && n % 10 <= 9 && (n % 100 < 11 || n % 100 > 19))
            return PluralCase.Few;
            if (f != 0)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Every clause needs v == 0, so every value with visible fraction digits is Other. 1 and
        /// 21 are One, 2 and 22 are Few, and 0, 5, 11, 12 and 25 are Many.
        /// </summary>
        static PluralCase GetCardinalPluralCase_31(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            if (v == 0 && i % 10 == 1 && i % 100 != 11)
            return PluralCase.One;
            if (v == 0 && i % 10 >= 2 && i % 10 <= 4 && (i % 100 < 12 || i % 100 > 14))
            return PluralCase.Few;
            if (v == 0 && i % 10 == 0 || v == 0 && i % 10 >= 5 && i % 10 <= 9 || v == 0 && i % 100 >= 11 && i % 100 <= 14)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One is a last digit of 1 except 11, 71 and 91, so 1, 21 and 81 are One. Two follows the
        /// same pattern with 2. Few is a last digit of 3, 4 or 9 outside 10–19, 70–79 and 90–99, so
        /// 3, 9 and 23 are Few while 13, 73 and 99 are not. The range form also lets 3.5 be Few.
        /// Many is a nonzero whole multiple of 1000000. 0, 5 and 11 are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_32(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n % 10 == 1 && n % 100 != 11 && n % 100 != 71 && n % 100 != 91)
            return PluralCase.One;
            if (n % 10 == 2 && n % 100 != 12 && n % 100 != 72 && n % 100 != 92)
            return PluralCase.Two;
            if ((n % 10 >= 3 && n % 10 <= 4 || n % 10 == 9) && (n % 100 < 10 || n % 100 > 19) && (n % 100 < 70 || n % 100 > 79) && (n % 100 < 90 || n % 100 > 99))
            return PluralCase.Few;
            if (n != 0 && n % 1000000 == 0)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Exact 1 and 2 come first. Then 0 joins Few with n % 100 in 3–10, such as 3, 10 and 103.
        /// A remainder of 11–19 is Many, such as 11 and 119. 20, 100 and 102 are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_33(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1)
            return PluralCase.One;
            if (n == 2)
            return PluralCase.Two;
            if (n == 0 || n % 100 >= 3 && n % 100 <= 10)
            return PluralCase.Few;
            if (n % 100 >= 11 && n % 100 <= 19)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Exact 1 and 2, then closed ranges: 3–6 is Few and 7–10 is Many. So 3.5 is Few and 10 is
        /// Many, while 0, 1.5 and 11 are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_34(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1)
            return PluralCase.One;
            if (n == 2)
            return PluralCase.Two;
            if (n >= 3 && n <= 6)
            return PluralCase.Few;
            if (n >= 7 && n <= 10)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Few needs no fraction digits and an integer part ending in 00, 20, 40, 60 or 80, so 20
        /// is Few and 20.5 is Many. Many is left for every value with fraction digits.
        /// </summary>
        static PluralCase GetCardinalPluralCase_35(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            int v = NumberHelpers.VisibleFractionalDigits(number, true);
            // One and Two look only at the last digit of i, so 1, 11 and 21 are One and 2 and 12
            // are Two. 0 reaches Few through i % 100 == 0, and 3 and 25 are Other.
            if (v == 0 && i % 10 == 1)
            return PluralCase.One;
            if (v == 0 && i % 10 == 2)
            return PluralCase.Two;
            if (v == 0 && (i % 100 == 0 || i % 100 == 20 || i % 100 == 40 || i % 100 == 60 || i % 100 == 80))
            return PluralCase.Few;
            if (v != 0)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Zero and One are exact tests. Two covers endings 02, 22, 42, 62 and 82; whole thousands
        /// whose value mod 100000 lies in 1000–20000, such as 1000 and 20000; mod 100000 equal to
        /// 40000, 60000 or 80000; and mod 1000000 equal to 100000. Few covers endings 03, 23, 43,
        /// 63 and 83. Many covers endings 01, 21, 41, 61 and 81 except n = 1, so 101 is Many. 4, 11
        /// and 21000 are Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_36(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 0)
            return PluralCase.Zero;
            if (n == 1)
            return PluralCase.One;
            if (n % 100 == 2 || n % 100 == 22 || n % 100 == 42 || n % 100 == 62 || n % 100 == 82 || n % 1000 == 0 && n % 100000 >= 1000 && n % 100000 <= 20000 || n % 100000 == 40000 || n % 100000 == 60000 || n % 100000 == 80000 || n != 0 && n % 1000000 == 100000)
            return PluralCase.Two;
            if (n % 100 == 3 || n % 100 == 23 || n % 100 == 43 || n % 100 == 63 || n % 100 == 83)
            return PluralCase.Few;
            if (n != 1 && n % 100 == 1 || n % 100 == 21 || n % 100 == 41 || n % 100 == 61 || n % 100 == 81)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Exact 0, 1 and 2 are handled before the modulo bands, so 102 is Other (102 % 100 = 2 is
        /// not in 3–10) while 103 is Few and 111 is Many.
        /// </summary>
        static PluralCase GetCardinalPluralCase_37(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 0)
            return PluralCase.Zero;
            if (n == 1)
            return PluralCase.One;
            if (n == 2)
            return PluralCase.Two;
            if (n % 100 >= 3 && n % 100 <= 10)
            return PluralCase.Few;
            // Many covers 11–99 mod 100, so 11, 99 and 199 are Many, while 100 and 200 (remainder
            // 0) are Other. The bands are ranges on the double n, so 3.5 is Few.
            if (n % 100 >= 11 && n % 100 <= 99)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Six exact tests. Any other value, including 4, 5, 7 and every fraction, is Other.
        /// </summary>
        static PluralCase GetCardinalPluralCase_38(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 0)
            return PluralCase.Zero;
            if (n == 1)
            return PluralCase.One;
            if (n == 2)
            return PluralCase.Two;
            if (n == 3)
            return PluralCase.Few;
            if (n == 6)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Ordinal counterpart of rule 0: it returns Other and never reads the number.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_39(double number)
        {
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Positions ending in 1 or 2 give One, for example 1, 2, 21 and 22. 11 and 12 are excluded
        /// by the n % 100 guard.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_40(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            // The guard uses n % 100, so 111 and 112 are Other while 101 and 102 are One. On a
            // fraction n % 10 keeps the fraction, so 1.5 is Other.
            if ((n % 10 == 1 || n % 10 == 2) && n % 100 != 11 && n % 100 != 12)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Only an absolute value of exactly 1 gives One. 0, 2 and 1.5 are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_41(double number)
        {
            if (NumberHelpers.AbsoluteValue(number) == 1)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Exact 1 or 5 only, so 15 and 51 are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_42(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1 || n == 5)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Closed range 1–4, so 2.5 is One, while 0 and 5 are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_43(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n >= 1 && n <= 4)
            return PluralCase.One;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Ending in 2 or 3 gives Few, for example 2, 3 and 22. The guard excludes 12 and 13.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_44(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            // So 23 and 102 are Few, 112 and 113 hit the guard and are Other, and 4 is Other.
            if ((n % 10 == 2 || n % 10 == 3) && n % 100 != 12 && n % 100 != 13)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// 3, 23 and 103 are Few; 13 and 113 are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_45(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n % 10 == 3 && n % 100 != 13)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Last digit 6 or 9, or exactly 10. So 16 and 29 are Few, while 20 and 110 are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_46(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n % 10 == 6 || n % 10 == 9 || n == 10)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so only the last-digit-0 clause carries the n != 0
        /// guard. 10, 20 and 100 are Many while 0 stays Other, and 6 and 19 are Many.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_47(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n % 10 == 6 || n % 10 == 9 || n % 10 == 0 && n != 0)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Four exact values give Many. 81, 88 and 8.5 are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_48(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 11 || n == 8 || n == 80 || n == 800)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Like rule 48, but 80–89 and 800–899 are closed ranges, so 85, 850 and 80.5 are Many,
        /// while 90 and 900 are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_49(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 11 || n == 8 || n >= 80 && n <= 89 || n >= 800 && n <= 899)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Uses the integer part, so i = 1 gives One for 1 and for 1.5. Many is 0, i % 100 in 2–20,
        /// or 40, 60 or 80, so 2, 20, 102 and 140 are Many. 101 fails i == 1, and its remainder 1
        /// is outside 2–20, so it is Other, like 21 and 30.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_50(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            if (i == 1)
            return PluralCase.One;
            if (i == 0 || i % 100 >= 2 && i % 100 <= 20 || i % 100 == 40 || i % 100 == 60 || i % 100 == 80)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// 1 is One. Many is a last digit of 4 except 14, so 4, 24 and 104 are Many, while 11, 14
        /// and 114 are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_51(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1)
            return PluralCase.One;
            if (n % 10 == 4 && n % 100 != 14)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// One if n is 1–4, or if n % 100 falls in 1–4, 21–24, 41–44, 61–64 or 81–84, so 23, 101
        /// and 2.5 are One while 11 and 35 are Other. Many is exact 5 or an ending of 05, so 105 is
        /// Many and 25 is Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_52(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n >= 1 && n <= 4 || n % 100 >= 1 && n % 100 <= 4 || n % 100 >= 21 && n % 100 <= 24 || n % 100 >= 41 && n % 100 <= 44 || n % 100 >= 61 && n % 100 <= 64 || n % 100 >= 81 && n % 100 <= 84)
            return PluralCase.One;
            if (n == 5 || n % 100 == 5)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Each category pairs a last digit with its own teen exclusion. 1, 21 and 101 are One, 2
        /// and 22 are Two, 3 and 23 are Few, and 4, 11, 12, 13 and 111 are Other. n % 10 keeps a
        /// fraction, so 1.5 is Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_53(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n % 10 == 1 && n % 100 != 11)
            return PluralCase.One;
            if (n % 10 == 2 && n % 100 != 12)
            return PluralCase.Two;
            if (n % 10 == 3 && n % 100 != 13)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Exact values: 1 is One, 2 and 3 are Two, 4 is Few, and everything else is Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_54(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1)
            return PluralCase.One;
            if (n == 2 || n == 3)
            return PluralCase.Two;
            if (n == 4)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// 1 and 11 are One, 2 and 12 are Two, 3 and 13 are Few. 4 and 21 are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_55(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1 || n == 11)
            return PluralCase.One;
            if (n == 2 || n == 12)
            return PluralCase.Two;
            if (n == 3 || n == 13)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// 1 and 3 are One, 2 is Two, 4 is Few. 5 and 1.5 are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_56(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1 || n == 3)
            return PluralCase.One;
            if (n == 2)
            return PluralCase.Two;
            if (n == 4)
            return PluralCase.Few;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Works on the integer part, so 21.7 is treated as 21 and gives One. 7, 8 and 27 give
        /// Many, and 17 and 18 give Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_57(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            if (i % 10 == 1 && i % 100 != 11)
            return PluralCase.One;
            if (i % 10 == 2 && i % 100 != 12)
            return PluralCase.Two;
            // One and Two are tested first with their own teen guards, so 112 (i % 100 = 12) and
            // 117 are Other, while 107 and 128 are Many.
            if ((i % 10 == 7 || i % 10 == 8) && i % 100 != 17 && i % 100 != 18)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Works on the integer part, so 1.5 is One through i = 1. 1, 2, 5, 7, 8, 20 and 50 are
        /// One. 3, 4, 100, 900 and 1100 (i % 1000 = 100) are Few. 0, 6, 40, 60 and 90 are Many. 10
        /// and 30 match nothing and are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_58(double number)
        {
            int i = NumberHelpers.IntegerValue(number);
            if (i % 10 == 1 || i % 10 == 2 || i % 10 == 5 || i % 10 == 7 || i % 10 == 8 || i % 100 == 20 || i % 100 == 50 || i % 100 == 70 || i % 100 == 80)
            return PluralCase.One;
            if (i % 10 == 3 || i % 10 == 4 || i % 1000 == 100 || i % 1000 == 200 || i % 1000 == 300 || i % 1000 == 400 || i % 1000 == 500 || i % 1000 == 600 || i % 1000 == 700 || i % 1000 == 800 || i % 1000 == 900)
            return PluralCase.Few;
            if (i == 0 || i % 10 == 6 || i % 100 == 40 || i % 100 == 60 || i % 100 == 90)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Exact 1 is One, 2 and 3 are Two, 4 is Few, 6 is Many. 5, 7 and fractions are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_59(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1)
            return PluralCase.One;
            if (n == 2 || n == 3)
            return PluralCase.Two;
            if (n == 4)
            return PluralCase.Few;
            if (n == 6)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Exact tests: 1, 5, 7, 8, 9 and 10 are One, 2 and 3 are Two, 4 is Few, 6 is Many. 11 and
        /// above are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_60(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1 || n == 5 || n == 7 || n == 8 || n == 9 || n == 10)
            return PluralCase.One;
            if (n == 2 || n == 3)
            return PluralCase.Two;
            if (n == 4)
            return PluralCase.Few;
            if (n == 6)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Like rule 60, but One uses the closed range 7–9 and leaves out 10, so 10 is Other and
        /// 7.5 is One.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_61(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 1 || n == 5 || n >= 7 && n <= 9)
            return PluralCase.One;
            if (n == 2 || n == 3)
            return PluralCase.Two;
            if (n == 4)
            return PluralCase.Few;
            if (n == 6)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Zero collects 0, 7, 8 and 9. Then exact 1 is One, 2 is Two, 3 and 4 are Few, 5 and 6 are
        /// Many. 10 and above, and fractions such as 3.5, are Other.
        /// </summary>
        static PluralCase GetOrdinalPluralCase_62(double number)
        {
            double n = NumberHelpers.AbsoluteValue(number);
            if (n == 0 || n == 7 || n == 8 || n == 9)
            return PluralCase.Zero;
            if (n == 1)
            return PluralCase.One;
            if (n == 2)
            return PluralCase.Two;
            if (n == 3 || n == 4)
            return PluralCase.Few;
            if (n == 5 || n == 6)
            return PluralCase.Many;
            return PluralCase.Other;
        
        }
        /// <summary>
        /// Compares localeCode with C# string ==, which is exact and case-sensitive, so "EN" or
        /// "en-US" match no group. A null code is unequal to every literal and does not throw.
        /// Groups are tried from top to bottom and the first match returns. A code in no group
        /// reaches the final Other.
        /// </summary>
        public static PluralCase GetCardinalPluralCase(string localeCode, double value)
        {
            // Every code here, "root" included, is only a literal match and gets rule 0's constant
            // Other.
            if (localeCode == "bm" || localeCode == "bo" || localeCode == "dz" || localeCode == "hnj" || localeCode == "id" || localeCode == "ig" || localeCode == "ii" || localeCode == "in" || localeCode == "ja" || localeCode == "jbo" || localeCode == "jv" || localeCode == "jw" || localeCode == "kde" || localeCode == "kea" || localeCode == "km" || localeCode == "ko" || localeCode == "lkt" || localeCode == "lo" || localeCode == "ms" || localeCode == "my" || localeCode == "nqo" || localeCode == "osa" || localeCode == "root" || localeCode == "sah" || localeCode == "ses" || localeCode == "sg" || localeCode == "su" || localeCode == "th" || localeCode == "to" || localeCode == "tpi" || localeCode == "vi" || localeCode == "wo" || localeCode == "yo" || localeCode == "yue" || localeCode == "zh")
            {
                return GetCardinalPluralCase_0(value);
            }

            if (localeCode == "am" || localeCode == "as" || localeCode == "bn" || localeCode == "doi" || localeCode == "fa" || localeCode == "gu" || localeCode == "hi" || localeCode == "kn" || localeCode == "pcm" || localeCode == "zu")
            {
                return GetCardinalPluralCase_1(value);
            }

            if (localeCode == "ff" || localeCode == "hy" || localeCode == "kab")
            {
                return GetCardinalPluralCase_2(value);
            }

            if (localeCode == "ast" || localeCode == "de" || localeCode == "en" || localeCode == "et" || localeCode == "fi" || localeCode == "fy" || localeCode == "gl" || localeCode == "ia" || localeCode == "io" || localeCode == "ji" || localeCode == "lij" || localeCode == "nl" || localeCode == "sc" || localeCode == "scn" || localeCode == "sv" || localeCode == "sw" || localeCode == "ur" || localeCode == "yi")
            {
                return GetCardinalPluralCase_3(value);
            }

            if (localeCode == "si")
            {
                return GetCardinalPluralCase_4(value);
            }

            if (localeCode == "ak" || localeCode == "bho" || localeCode == "guw" || localeCode == "ln" || localeCode == "mg" || localeCode == "nso" || localeCode == "pa" || localeCode == "ti" || localeCode == "wa")
            {
                return GetCardinalPluralCase_5(value);
            }

            if (localeCode == "tzm")
            {
                return GetCardinalPluralCase_6(value);
            }

            if (localeCode == "af" || localeCode == "an" || localeCode == "asa" || localeCode == "az" || localeCode == "bal" || localeCode == "bem" || localeCode == "bez" || localeCode == "bg" || localeCode == "brx" || localeCode == "ce" || localeCode == "cgg" || localeCode == "chr" || localeCode == "ckb" || localeCode == "dv" || localeCode == "ee" || localeCode == "el" || localeCode == "eo" || localeCode == "eu" || localeCode == "fo" || localeCode == "fur" || localeCode == "gsw" || localeCode == "ha" || localeCode == "haw" || localeCode == "hu" || localeCode == "jgo" || localeCode == "jmc" || localeCode == "ka" || localeCode == "kaj" || localeCode == "kcg" || localeCode == "kk" || localeCode == "kkj" || localeCode == "kl" || localeCode == "ks" || localeCode == "ksb" || localeCode == "ku" || localeCode == "ky" || localeCode == "lb" || localeCode == "lg" || localeCode == "mas" || localeCode == "mgo" || localeCode == "ml" || localeCode == "mn" || localeCode == "mr" || localeCode == "nah" || localeCode == "nb" || localeCode == "nd" || localeCode == "ne" || localeCode == "nn" || localeCode == "nnh" || localeCode == "no" || localeCode == "nr" || localeCode == "ny" || localeCode == "nyn" || localeCode == "om" || localeCode == "or" || localeCode == "os" || localeCode == "pap" || localeCode == "ps" || localeCode == "rm" || localeCode == "rof" || localeCode == "rwk" || localeCode == "saq" || localeCode == "sd" || localeCode == "sdh" || localeCode == "seh" || localeCode == "sn" || localeCode == "so" || localeCode == "sq" || localeCode == "ss" || localeCode == "ssy" || localeCode == "st" || localeCode == "syr" || localeCode == "ta" || localeCode == "te" || localeCode == "teo" || localeCode == "tig" || localeCode == "tk" || localeCode == "tn" || localeCode == "tr" || localeCode == "ts" || localeCode == "ug" || localeCode == "uz" || localeCode == "ve" || localeCode == "vo" || localeCode == "vun" || localeCode == "wae" || localeCode == "xh" || localeCode == "xog")
            {
                return GetCardinalPluralCase_7(value);
            }

            if (localeCode == "da")
            {
                return GetCardinalPluralCase_8(value);
            }

            if (localeCode == "is")
            {
                return GetCardinalPluralCase_9(value);
            }

            if (localeCode == "mk")
            {
                return GetCardinalPluralCase_10(value);
            }

            if (localeCode == "ceb" || localeCode == "fil" || localeCode == "tl")
            {
                return GetCardinalPluralCase_11(value);
            }

            if (localeCode == "lv" || localeCode == "prg")
            {
                return GetCardinalPluralCase_12(value);
            }

            if (localeCode == "lag")
            {
                return GetCardinalPluralCase_13(value);
            }

            if (localeCode == "ksh")
            {
                return GetCardinalPluralCase_14(value);
            }

            if (localeCode == "he" || localeCode == "iw")
            {
                return GetCardinalPluralCase_15(value);
            }

            if (localeCode == "iu" || localeCode == "naq" || localeCode == "sat" || localeCode == "se" || localeCode == "sma" || localeCode == "smi" || localeCode == "smj" || localeCode == "smn" || localeCode == "sms")
            {
                return GetCardinalPluralCase_16(value);
            }

            if (localeCode == "shi")
            {
                return GetCardinalPluralCase_17(value);
            }

            if (localeCode == "mo" || localeCode == "ro")
            {
                return GetCardinalPluralCase_18(value);
            }

            if (localeCode == "bs" || localeCode == "hr" || localeCode == "sh" || localeCode == "sr")
            {
                return GetCardinalPluralCase_19(value);
            }

            if (localeCode == "fr")
            {
                return GetCardinalPluralCase_20(value);
            }

            if (localeCode == "pt")
            {
                return GetCardinalPluralCase_21(value);
            }

            // "pt_PT" is matched here, while plain "pt" went to rule 21 above. "pt-PT" with a
            // hyphen matches neither and falls through to Other.
            if (localeCode == "ca" || localeCode == "it" || localeCode == "pt_PT" || localeCode == "vec")
            {
                return GetCardinalPluralCase_22(value);
            }

            if (localeCode == "es")
            {
                return GetCardinalPluralCase_23(value);
            }

            if (localeCode == "gd")
            {
                return GetCardinalPluralCase_24(value);
            }

            if (localeCode == "sl")
            {
                return GetCardinalPluralCase_25(value);
            }

            if (localeCode == "dsb" || localeCode == "hsb")
            {
                return GetCardinalPluralCase_26(value);
            }

            if (localeCode == "cs" || localeCode == "sk")
            {
                return GetCardinalPluralCase_27(value);
            }

            if (localeCode == "pl")
            {
                return GetCardinalPluralCase_28(value);
            }

            if (localeCode == "be")
            {
                return GetCardinalPluralCase_29(value);
            }

            if (localeCode == "lt")
            {
                return GetCardinalPluralCase_30(value);
            }

            if (localeCode == "ru" || localeCode == "uk")
            {
                return GetCardinalPluralCase_31(value);
            }

            if (localeCode == "br")
            {
                return GetCardinalPluralCase_32(value);
            }

            if (localeCode == "mt")
            {
                return GetCardinalPluralCase_33(value);
            }

            if (localeCode == "ga")
            {
                return GetCardinalPluralCase_34(value);
            }

            if (localeCode == "gv")
            {
                return GetCardinalPluralCase_35(value);
            }

            if (localeCode == "kw")
            {
                return GetCardinalPluralCase_36(value);
            }

            if (localeCode == "ar" || localeCode == "ars")
            {
                return GetCardinalPluralCase_37(value);
            }

            if (localeCode == "cy")
            {
                return GetCardinalPluralCase_38(value);
            }

            // Unlisted or null codes end here with Other, the same value rule 0 returns.
            return PluralCase.Other;
        }

        /// <summary>
        /// Uses the same exact, case-sensitive matching as the cardinal method, but with its own
        /// groups. For example, "en" reaches rule 53 here and rule 3 there, and "kw" reaches rule
        /// 52 here and rule 36 there.
        /// </summary>
        public static PluralCase GetOrdinalPluralCase(string localeCode, double value)
        {
            // These codes get Other from rule 39, the same value the fall-through at the end
            // returns for an unlisted code.
            if (localeCode == "af" || localeCode == "am" || localeCode == "an" || localeCode == "ar" || localeCode == "ast" || localeCode == "bg" || localeCode == "bs" || localeCode == "ce" || localeCode == "cs" || localeCode == "da" || localeCode == "de" || localeCode == "dsb" || localeCode == "el" || localeCode == "es" || localeCode == "et" || localeCode == "eu" || localeCode == "fa" || localeCode == "fi" || localeCode == "fy" || localeCode == "gl" || localeCode == "gsw" || localeCode == "he" || localeCode == "hr" || localeCode == "hsb" || localeCode == "ia" || localeCode == "id" || localeCode == "in" || localeCode == "is" || localeCode == "iw" || localeCode == "ja" || localeCode == "km" || localeCode == "kn" || localeCode == "ko" || localeCode == "ky" || localeCode == "lt" || localeCode == "lv" || localeCode == "ml" || localeCode == "mn" || localeCode == "my" || localeCode == "nb" || localeCode == "nl" || localeCode == "no" || localeCode == "pa" || localeCode == "pl" || localeCode == "prg" || localeCode == "ps" || localeCode == "pt" || localeCode == "root" || localeCode == "ru" || localeCode == "sd" || localeCode == "sh" || localeCode == "si" || localeCode == "sk" || localeCode == "sl" || localeCode == "sr" || localeCode == "sw" || localeCode == "ta" || localeCode == "te" || localeCode == "th" || localeCode == "tpi" || localeCode == "tr" || localeCode == "ur" || localeCode == "uz" || localeCode == "yue" || localeCode == "zh" || localeCode == "zu")
            {
                return GetOrdinalPluralCase_39(value);
            }

            if (localeCode == "sv")
            {
                return GetOrdinalPluralCase_40(value);
            }

            if (localeCode == "bal" || localeCode == "fil" || localeCode == "fr" || localeCode == "ga" || localeCode == "hy" || localeCode == "lo" || localeCode == "mo" || localeCode == "ms" || localeCode == "ro" || localeCode == "tl" || localeCode == "vi")
            {
                return GetOrdinalPluralCase_41(value);
            }

            if (localeCode == "hu")
            {
                return GetOrdinalPluralCase_42(value);
            }

            if (localeCode == "ne")
            {
                return GetOrdinalPluralCase_43(value);
            }

            if (localeCode == "be")
            {
                return GetOrdinalPluralCase_44(value);
            }

            if (localeCode == "uk")
            {
                return GetOrdinalPluralCase_45(value);
            }

            if (localeCode == "tk")
            {
                return GetOrdinalPluralCase_46(value);
            }

            if (localeCode == "kk")
            {
                return GetOrdinalPluralCase_47(value);
            }

            if (localeCode == "it" || localeCode == "sc" || localeCode == "scn" || localeCode == "vec")
            {
                return GetOrdinalPluralCase_48(value);
            }

            if (localeCode == "lij")
            {
                return GetOrdinalPluralCase_49(value);
            }

            if (localeCode == "ka")
            {
                return GetOrdinalPluralCase_50(value);
            }

            if (localeCode == "sq")
            {
                return GetOrdinalPluralCase_51(value);
            }

            if (localeCode == "kw")
            {
                return GetOrdinalPluralCase_52(value);
            }

            if (localeCode == "en")
            {
                return GetOrdinalPluralCase_53(value);
            }

            if (localeCode == "mr")
            {
                return GetOrdinalPluralCase_54(value);
            }

            if (localeCode == "gd")
            {
                return GetOrdinalPluralCase_55(value);
            }

            if (localeCode == "ca")
            {
                return GetOrdinalPluralCase_56(value);
            }

            if (localeCode == "mk")
            {
                return GetOrdinalPluralCase_57(value);
            }

            if (localeCode == "az")
            {
                return GetOrdinalPluralCase_58(value);
            }

            if (localeCode == "gu" || localeCode == "hi")
            {
                return GetOrdinalPluralCase_59(value);
            }

            if (localeCode == "as" || localeCode == "bn")
            {
                return GetOrdinalPluralCase_60(value);
            }

            if (localeCode == "or")
            {
                return GetOrdinalPluralCase_61(value);
            }

            if (localeCode == "cy")
            {
                return GetOrdinalPluralCase_62(value);
            }

            // Unlisted or null codes end here with Other.
            return PluralCase.Other;
        }
    }
}
