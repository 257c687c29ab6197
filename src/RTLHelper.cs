/*
 * Detects right-to-left text by a code point range from U+05D0 to U+06FF and reverses such strings
 * char by char. Only the first character decides, so a string starting in range is reversed whole,
 * including any left-to-right parts, and one starting outside it is left unchanged.
 */
using System;
using System.Linq;

public static class RTLHelper
{
    private const int FIRST_RTL_CHARACTER_NUMBER = 0x5D0; // 1488
    private const int LAST_RTL_CHARACTER_NUMBER = 0x6FF; // 1791

    public static bool IsRTLChar(char c)
    {
        return c >= FIRST_RTL_CHARACTER_NUMBER && c <= LAST_RTL_CHARACTER_NUMBER;
    }

    public static string ReverseIfRTL(string input)
    {
        if (string.IsNullOrEmpty(input) || !IsRTLChar(input[0])) 
        {
            return input;
        }

        return new string(input.Reverse().ToArray());
    }
}
