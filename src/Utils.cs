/*
 * Small string helpers.
 */
using System;
using System.Collections.Generic;

public static class Utils
{
    // "1,0,2" -> [1, 0, 2]; an empty string (a saved belt line with no asteroid) gives an empty list.
    public static List<int> ConvertToIntArray(string s, char separator)
    {
        List<int> values = new List<int>();
        foreach (string part in s.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries))
        {
            values.Add(int.Parse(part));
        }
        return values;
    }
}
