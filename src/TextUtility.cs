/*
 * Measures UILabel text in the label's local units. Each width or height is the font's printed
 * size for the string multiplied by the label transform's x or y scale. GetStringFitsInLineWidth
 * adds per-character widths to cut a string at lineWidth, and GetRelativeDispPos uses it to drop
 * whole lines and report where the text ends on its last line.
 */
using System;
using UnityEngine;

public static class TextUtility
{
    public static float GetTextWidth(UILabel label)
    {
        return GetTextWidth(label, label.text);
    }

    public static float GetTextWidth(UILabel label, char c)
    {
        return GetTextWidth(label, c.ToString());
    }

    public static float GetTextWidth(UILabel label, String str)
    {
        float renderScale = label.transform.localScale.x;
        float printScale = label.font.CalculatePrintedSize(str, label.supportEncoding, label.symbolStyle).x;
        return printScale * renderScale;
    }

    public static float GetTextHeight(UILabel label)
    {
        return GetTextHeight(label, label.text);
    }

    public static float GetTextHeight(UILabel label, char c)
    {
        return GetTextHeight(label, c.ToString());
    }

    public static float GetTextHeight(UILabel label, String str)
    {
        float renderScale = label.transform.localScale.y;
        float printScale = label.font.CalculatePrintedSize(str, label.supportEncoding, label.symbolStyle).y;
        return printScale * renderScale;
    }

    public static String GetStringFitsInLineWidth(UILabel label, String str)
    {
        float w = 0;
        for (int i = 0; i < str.Length; ++i)
        {
            w += GetTextWidth(label, str[i]);
            // Example: with lineWidth 100 and characters 30 wide, w reaches 120 at i = 3, so the
            // first three characters are returned and the one crossing the limit is left out.
            // Reaching exactly lineWidth also cuts. An empty string is returned as is.
            if (label.lineWidth <= w)
            {
                return str.Substring(0, i);
            }
        }
        return str;
    }

    public static Vector2 GetRelativeDispPos(UILabel label, String str)
    {
        float line = GetTextWidth(label, str);
        // count is the number of full lines, truncated. For example, a width of 250 with lineWidth
        // 100 gives 2, so the loop strips the fitting prefix twice.
        int count = (int)(line / label.lineWidth);

        for (int i = 0; i < count; ++i)
        {
            str = str.Substring(GetStringFitsInLineWidth(label, str).Length);
        }

        // x is the width left on the last line, and y is count times the height of that remainder.
        return new Vector2(
                GetTextWidth(label, str),
                count * GetTextHeight(label, str)
        );
    }
}
