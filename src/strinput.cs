/*
 * Readers that convert the current SPI_STACK entry for tag callbacks. Floats parse in invariant
 * culture, and text that does not parse reads as 0. spiGetStackInt truncates a float such as 2.7
 * to 2, and spiGetStackBool is true for any nonzero integer. The vector and colour readers take
 * three consecutive entries from pos and move only their local copy of the stack. Colour alpha is
 * fixed at 128.
 */
using System.Globalization;
using UnityEngine;

public static class strinput
{
	public const int SPI_ARG_NUM = 96;

	public const int SPI_STACK_SIZE = 1024;

	public static bool spiGetStackBool(SPI_STACK st)
	{
		return spiGetStackInt(st) != 0;
	}

	public static int spiGetStackInt(SPI_STACK st)
	{
		int intValue;
		// An integer parse is tried before the float fallback, so '7' returns 7 directly and '7.9'
		// falls back and truncates to 7.
		if (int.TryParse(st.s, out intValue))
		{
			return intValue;
		}
		float floatValue;
		if (float.TryParse(st.s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out floatValue))
		{
			return (int)floatValue;
		}
		return 0;
	}

	public static float spiGetStackFloat(SPI_STACK st)
	{
		float value;
		if (float.TryParse(st.s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
		{
			return value;
		}
		return 0f;
	}

	public static string spiGetStackString(SPI_STACK st)
	{
		return st.s;
	}

	public static Vector3 spiGetStackVector(SPI_STACK st)
	{
		Vector3 vec;
		vec.x = spiGetStackFloat(st);
		st++;
		vec.y = spiGetStackFloat(st);
		st++;
		vec.z = spiGetStackFloat(st);
		st -= 2;
		return vec;
	}

	public static Color spiGetStackRGB(SPI_STACK st)
	{
		Color col;
		col.r = spiGetStackFloat(st);
		st++;
		col.g = spiGetStackFloat(st);
		st++;
		col.b = spiGetStackFloat(st);
		st -= 2;
		col.a = 128f;
		return col;
	}
}
