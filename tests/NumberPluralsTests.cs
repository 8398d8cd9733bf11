/*
 * Checks which plural category NumberPlurals picks for cardinal and ordinal numbers across
 * locales. The cases cover the order in which rules are tried, digits after the decimal point,
 * remainder bands, values past the int range, whole millions, and the locale lookup. A locale that
 * matches no code exactly falls back to Other.
 */
using CLDRPlurals;

public class NumberPluralsTests
{
    [Fact]
    public void CardinalCaseCountsOneAndOther()
    {
        Assert.Equal(PluralCase.One, NumberPlurals.GetCardinalPluralCase("en", 1));
        Assert.Equal(PluralCase.Other, NumberPlurals.GetCardinalPluralCase("en", 2));
    }

    [Fact]
    public void OrdinalCaseNamesFirstSecondThird()
    {
        // 21 and 2 end in one and two and take One and Two, while 11 takes Other, as the teens do.
        Assert.Equal(PluralCase.One, NumberPlurals.GetOrdinalPluralCase("en", 21));
        Assert.Equal(PluralCase.Two, NumberPlurals.GetOrdinalPluralCase("en", 2));
        Assert.Equal(PluralCase.Few, NumberPlurals.GetOrdinalPluralCase("en", 3));
        Assert.Equal(PluralCase.Other, NumberPlurals.GetOrdinalPluralCase("en", 11));
    }

    /// <summary>
    /// Each value here fits the locale's Zero rule and is expected to come out Zero, not One.
    /// </summary>
    [Theory]
    [InlineData("lv", 11, PluralCase.Zero)]
    [InlineData("lv", 21, PluralCase.One)]
    [InlineData("lag", 0, PluralCase.Zero)]
    [InlineData("lag", 0.5, PluralCase.One)]
    public void ZeroIsTestedBeforeOne(string locale, double value, PluralCase expected)
    {
        Assert.Equal(expected, NumberPlurals.GetCardinalPluralCase(locale, value));
    }

    /// <summary>
    /// The visible digits after the point, not only the integer part, pick the form. In cs, 1.5 is
    /// Many, which no whole number in these tests reaches.
    /// </summary>
    [Theory]
    [InlineData("en", 1.5, PluralCase.Other)]      // v is 1, so not One
    [InlineData("he", 0.5, PluralCase.One)]        // i 0 with visible digits
    [InlineData("da", 0.3, PluralCase.One)]        // f 3 is not zero
    [InlineData("fil", 0.4, PluralCase.Other)]     // f ends in 4
    [InlineData("lv", 1.21, PluralCase.One)]       // v 2, f 21
    [InlineData("is", 0.00001, PluralCase.One)]    // written 1E-05: f 00001 is 1
    [InlineData("cs", 1.5, PluralCase.Many)]
    public void FractionDigitsChangeTheForm(string locale, double value, PluralCase expected)
    {
        Assert.Equal(expected, NumberPlurals.GetCardinalPluralCase(locale, value));
    }

    /// <summary>
    /// Russian picks the form from the last digit and the last two digits: 22 is Few, 12 and 111
    /// are Many, and 101 is One. 3000000001 shows this still holds for a value beyond an int.
    /// </summary>
    [Theory]
    [InlineData(1, PluralCase.One)]
    [InlineData(22, PluralCase.Few)]
    [InlineData(12, PluralCase.Many)]
    [InlineData(25, PluralCase.Many)]
    [InlineData(111, PluralCase.Many)]
    [InlineData(101, PluralCase.One)]
    [InlineData(3000000001, PluralCase.One)]   // past the range of an int
    public void ModuloBandsPickOneFewMany(double value, PluralCase expected)
    {
        Assert.Equal(expected, NumberPlurals.GetCardinalPluralCase("ru", value));
    }

    /// <summary>
    /// Conditions that join several value lists with "and" must hold as a whole. For example, br 9
    /// is Few but br 13 is Other, and mk ordinal 8 is Many but 17 is Other.
    /// </summary>
    [Theory]
    [InlineData("fil", 2.4, false, PluralCase.Other)]
    [InlineData("fil", 2, false, PluralCase.One)]
    [InlineData("br", 13, false, PluralCase.Other)]
    [InlineData("br", 9, false, PluralCase.Few)]
    [InlineData("gv", 20.5, false, PluralCase.Many)]
    [InlineData("gv", 20, false, PluralCase.Few)]
    [InlineData("sv", 11, true, PluralCase.Other)]
    [InlineData("sv", 22, true, PluralCase.One)]
    [InlineData("be", 12, true, PluralCase.Other)]
    [InlineData("be", 22, true, PluralCase.Few)]
    [InlineData("mk", 17, true, PluralCase.Other)]
    [InlineData("mk", 8, true, PluralCase.Many)]
    public void ValueListsJoinedWithAndHoldTogether(string locale, double value, bool ordinal, PluralCase expected)
    {
        Assert.Equal(expected, ordinal ? NumberPlurals.GetOrdinalPluralCase(locale, value) : NumberPlurals.GetCardinalPluralCase(locale, value));
    }

    /// <summary>
    /// Many comes only for whole multiples of a million: 1000000 is Many, 1000000.5 is Other, and
    /// 3000000000 stays Many above the int range.
    /// </summary>
    [Theory]
    [InlineData("fr", 2, PluralCase.Other)]
    [InlineData("fr", 1000000, PluralCase.Many)]
    [InlineData("fr", 1000000.5, PluralCase.Other)]
    [InlineData("fr", 3000000000, PluralCase.Many)]
    [InlineData("pt", 2000000, PluralCase.Many)]
    [InlineData("pt", 5, PluralCase.Other)]
    [InlineData("pt_PT", 0, PluralCase.Other)]
    [InlineData("it", 3000000, PluralCase.Many)]
    [InlineData("es", 0, PluralCase.Other)]
    [InlineData("es", 1000000, PluralCase.Many)]
    public void ManyIsOnlyWholeMillions(string locale, double value, PluralCase expected)
    {
        Assert.Equal(expected, NumberPlurals.GetCardinalPluralCase(locale, value));
    }

    /// <summary>
    /// Codes are matched exactly: "EN" and "pt-PT" find nothing and yield Other, as do "xx" and
    /// null. pt and pt_PT have rules of their own, so pt gives One for 0 while pt_PT gives Other.
    /// </summary>
    [Fact]
    public void LookupMatchesExactCodesOnly()
    {
        Assert.Equal(PluralCase.Other, NumberPlurals.GetCardinalPluralCase("xx", 1));
        Assert.Equal(PluralCase.Other, NumberPlurals.GetCardinalPluralCase(null, 1));
        Assert.Equal(PluralCase.Other, NumberPlurals.GetCardinalPluralCase("EN", 1));
        Assert.Equal(PluralCase.Other, NumberPlurals.GetOrdinalPluralCase("xx", 1));
        Assert.Equal(PluralCase.One, NumberPlurals.GetCardinalPluralCase("pt", 0));
        Assert.Equal(PluralCase.One, NumberPlurals.GetCardinalPluralCase("pt_PT", 1));
        Assert.Equal(PluralCase.Other, NumberPlurals.GetCardinalPluralCase("pt-PT", 1));
    }
}
