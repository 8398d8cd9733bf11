using System;
using System.Globalization;
using CLDRPlurals;

// Prints the counting and ordering plural form of each number for one locale:
// dotnet run --project CLDRPlurals/example -- en 1 2 3.5
if (args.Length < 2)
{
    Console.Error.WriteLine("usage: CLDRPlurals.Example <locale> <number> [number ...]");
    return 1;
}

foreach (string text in args[1..])
{
    double value = double.Parse(text, CultureInfo.InvariantCulture);
    Console.WriteLine($"{text}: cardinal {NumberPlurals.GetCardinalPluralCase(args[0], value)}, ordinal {NumberPlurals.GetOrdinalPluralCase(args[0], value)}");
}
return 0;
