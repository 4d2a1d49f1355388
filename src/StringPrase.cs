/*
 * Static helpers that convert between strings and bools, integers and Chinese labels.
 */
using UnityEngine;

public class StringPrase : MonoBehaviour
{
    public static bool strToBool(string str)
    {
        // The match is case-sensitive, so "True" or "TRUE" gives false, as does null.
        return str == "true";
    }

    public static string bolToString(bool bol)
    {
        if (bol)
            return "true";
        return "false";
    }

    /// <summary>
    /// Parses an "A:B" pair such as "3:1" into {3, 1}. Any parts after a second colon are ignored,
    /// and a string without a colon throws.
    /// </summary>
    public static int[] SplitAvsB(string AvsB)
    {
        int[] result = new int[2];
        string[] parts = AvsB.Split(':');
        result[0] = int.Parse(parts[0]);
        result[1] = int.Parse(parts[1]);
        return result;
    }

    public static string bolToChar(bool bol)
    {
        if (bol)
            return "赢";
        return "输";
    }

    /// <summary>
    /// Only rounds 1 to 5 have a label; any other value returns null.
    /// </summary>
    public static string IntToChar(int round)
    {
        switch (round)
        {
            case 1:
                return "一";
            case 2:
                return "二";
            case 3:
                return "三";
            case 4:
                return "四";
            case 5:
                return "五";
            default:
                return null;
        }
    }
}
