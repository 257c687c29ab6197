/*
 * String helpers for splitting capitalised words, English ordinal suffixes and a null-or-empty
 * extension.
 */
using System;
using System.Text;

public static class StringUtil
{
    private static readonly string UPPERCASE_CHARACTER_SET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    public static string InsertCharacterBeforeCaps(string itemName, string separator)
    {
        StringBuilder sb = new StringBuilder();
        int lastSplit = 0;
        // Starts at index 1 so a leading capital gets no separator, and only ASCII A to Z count:
        // "FireSword" with " " gives "Fire Sword", "ABC" with "-" gives "A-B-C", and an empty name
        // returns empty.
        for (int i = 1; i < itemName.Length; i++)
        {
            if (UPPERCASE_CHARACTER_SET.Contains(itemName[i]))
            {
                sb.Append(itemName.Substring(lastSplit, i - lastSplit));
                sb.Append(separator);

                lastSplit = i;
            }
        }

        sb.Append(itemName.Substring(lastSplit, itemName.Length - lastSplit));

        return sb.ToString();
    }
    
    public static string AddOrdinalToNumber(int num)
    {
        if (num <= 0) return num.ToString();

        // 11, 12 and 13 take "th" before the last-digit rule applies: 112 gives "112th", 101 gives
        // "101st", 23 gives "23rd".
        switch (num % 100)
        {
            case 11:
            case 12:
            case 13:
                return num + "th";
        }

        switch (num % 10)
        {
            case 1:
                return num + "st";
            case 2:
                return num + "nd";
            case 3:
                return num + "rd";
            default:
                return num + "th";
        }
    }
    
    public static bool IsNullOrEmpty(this string text)
    {
        return string.IsNullOrEmpty(text);
    }
}
