/*
 * Holds shared UI colours and the HP-ratio thresholds that choose a font colour. Touch colours are
 * plain RGB values, and the HP colours are built by ConvertUnityColor, which unpacks a packed
 * 32-bit value and doubles each channel with a cap at 255. GetFontColorByHpRate maps a ratio onto
 * these colours by comparing it against the thresholds from the lowest up.
 */
using UnityEngine;

public static class NGUIGlobalSetting {

	/// <summary>
	/// TOUCH時にタッチしたオブジェクトを点滅させる色
	/// </summary>
	public static readonly Color	TOUCH_COLOR_WHITE	= new Color(1f, 1f, 1f);

	public static readonly Color	TOUCH_COLOR_RED 	= new Color(1f, 0f, 0f);
	public static readonly Color	TOUCH_COLOR_PINK	= new Color(1f, 124f/255, 128f/255);
	public static readonly Color	TOUCH_COLOR_YELLOW	= new Color(1f, 1f, 0f);
	public static readonly Color	TOUCH_COLOR_GREY	= new Color(127f/255, 127f/255, 127f/255);
	public static readonly Color	TOUCH_COLOR_GREEN	= new Color(0f, 1f, 0f);
	public static readonly Color	TOUCH_COLOR_ORANGE	= new Color(1f, 192f/255, 0f);
	public static readonly Color	TOUCH_COLOR_LIGHTBLUE = new Color(51f/255, 204f/255, 1f);

	/// <summary>
	/// Built during static initialization by ConvertUnityColor, so the stored colour has each
	/// packed channel doubled.
	/// </summary>
	public static readonly Color	COLOR_DEAD 			= ConvertUnityColor( 0x80333366 );
	public static readonly Color	COLOR_DANGER		= ConvertUnityColor( 0x80324B73 );
	public static readonly Color	COLOR_WARNING		= ConvertUnityColor( 0x80326480 );
	public static readonly Color	COLOR_DEFAULT		= TOUCH_COLOR_WHITE;

	/// <summary>
	/// Upper bounds checked in ascending order; each bound is inclusive.
	/// </summary>
	public static readonly float	HP_RATE_DEAD		= 0.0F;
	public static readonly float	HP_RATE_DANGER		= 0.08F;
	public static readonly float	HP_RATE_WARNING		= 0.25F;
	public static readonly float	HP_RATE_DEFAULT		= 1.0F;

    /// <summary>
    /// byteを乗算する（255で飽和）
    /// </summary>
    /// <param name="num">乗算するbyte</param>
    /// <param name="mul">乗算する数値</param>
    /// <returns>変換済みの数値</returns>
    private static byte MultipleByte(byte num , uint mul)
    {
        // Widens to uint first so the product cannot wrap inside a byte before the cap; for
        // example, 200 times 2 is 400 and is capped to 255.
        uint color = num;
        color = color * mul;
        if (color > 255)
        {
            color = 255;
        }
        return (byte)color;
    }

    /// <summary>
    /// C++のuint型の色をNGUIで利用できる色に変換する
    /// </summary>
    /// <param name="color">uint型の数値</param>
    /// <returns>Unityで利用できるColor型の数値</returns>
	public static Color ConvertUnityColor( uint color ) {
        RGBAQ_TYPE convert;
        convert = new RGBAQ_TYPE();

        // The lowest byte is red, then green, blue and alpha. For example, 0x40800010 gives r 16,
        // g 0, b 128 and a 64.
        convert.r = (byte)((color & 0x000000FF));
	    convert.g = (byte)((color & 0x0000FF00) >> 8 );
        convert.b = (byte)((color & 0x00FF0000) >> 16);
        convert.a = (byte)((color & 0xFF000000) >> 24);

        // Doubling the example gives r 32, g 0, b 255 (capped from 256) and a 128, so the result
        // is Color(32/255, 0, 1, 128/255).
        convert.r = MultipleByte(convert.r, 2);
        convert.g = MultipleByte(convert.g, 2);
        convert.b = MultipleByte(convert.b, 2);
        convert.a = MultipleByte(convert.a, 2);

		return new Color( convert.r / 255.0F, convert.g / 255.0F, convert.b / 255.0F, convert.a / 255.0F );
	}

	public static Color GetFontColorByHpRate( float rate ) {
		// Zero or negative ratios give the dead colour. A rate of 0.05 fails this test and passes
		// the next, giving the danger colour; exactly 0.25 is still the warning colour, and
		// anything above it gets the default.
		if( rate <= HP_RATE_DEAD ) {
			return COLOR_DEAD;
		}
		else if( rate <= HP_RATE_DANGER ) {
			return COLOR_DANGER;
		}
		else if( rate <= HP_RATE_WARNING ) {
			return COLOR_WARNING;
		}

		return COLOR_DEFAULT;
	}

	/// <summary>
	/// 使用可能対象を示すフォントの色
	/// </summary>
	public static readonly Color	COLOR_VALID_USE		= TOUCH_COLOR_WHITE;

	/// <summary>
	/// 使用不可対象を示すフォントの色
	/// </summary>
	public static readonly Color	COLOR_INVALID_USE	= TOUCH_COLOR_GREY;

	/// <summary>
	/// 装備シーン時対象を示すフォントの色
	/// </summary>
	public static readonly Color	COLOR_EQUIPMENT_TARGET	= TOUCH_COLOR_LIGHTBLUE;

	/// <summary>
	/// 装備シーンデフォルトのフォントの色
	/// </summary>
	public static readonly Color	COLOR_EQUIPMENT_DEFAULT	= TOUCH_COLOR_WHITE;
}
