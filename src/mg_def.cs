/// <summary>
/// Shared integer constants for screen coordinates, texture filtering, blending, depth and alpha
/// tests, primitive types, VU program selection and DMA tag words.
/// </summary>
public static class mg_def
{
    /// <summary>
    /// The drawing space is 4096 by 4096, and its centre CX, CY is half of each, 2048.
    /// </summary>
    public const int MG_GS_SCREEN_W = 4096;
    public const int MG_GS_SCREEN_H = 4096;
    public const int MG_GS_SCREEN_CX = 2048;
    public const int MG_GS_SCREEN_CY = 2048;

    public const int MG_COORD_SCREEN = 0;
    public const int MG_COORD_PRIM = 1;
    public const int MG_COORD_SCREEN_C = 2;
    public const int MG_COORD_SCREEN_U = 3;
    public const int MG_COORD_SCREEN_GL = 4;

    public const int MG_TEX_NEAREST = 0;
    public const int MG_TEX_LINEAR = 1;
    public const int MG_TEX_TRILINEAR = 2;

    /// <summary>
    /// This value is negative, so it never equals any buffer index from 0 upward.
    /// </summary>
    public const int MG_TEXB_REFRACTION = -10;
    public const int MG_TEXB_USE_NUM = 10;

    public const int MG_STQ = 0;
    public const int MG_UV = 1;

    public const int MG_FLAT = 0;
    public const int MG_SMOOTH = 1;

    public const int MG_ALPHA_OFF = 0;
    public const int MG_ALPHA_BLEND = 1;
    public const int MG_ALPHA_ADD = 2;
    public const int MG_ALPHA_SUB = 3;
    public const int MG_ALPHA_FIX100 = 4;
    public const int MG_ALPHA_ONLY = 5;
    public const int MG_ALPHA_CELL_SHADE = 6;
    public const int MG_ALPHA_SHADOW = 7;
    public const int MG_ALPHA_MOD = 8;
    public const int MG_ALPHA_ADD100 = 9;
    public const int MG_ALPHA_SUB100 = 10;
    /// <summary>
    /// MG_ALPHA_NUM counts modes 0 through 10; MG_ALPHA_DIRECT, 128, lies outside that range and is
    /// bit 7 alone.
    /// </summary>
    public const int MG_ALPHA_NUM = 11;
    public const int MG_ALPHA_DIRECT = 128;

    public const int MG_ZTEST_OFF = 0;
    public const int MG_ZTEST_ALWAYS = 1;
    public const int MG_ZTEST_ON = 2;
    public const int MG_ZTEST_ON_G = 3;

    public const int MG_ZMASK_OFF = 0;
    public const int MG_ZMASK_ON = 1;

    /// <summary>
    /// The default mask value is -1, below the explicit modes 0 to 4.
    /// </summary>
    public const int MG_FBMASK_DEF = -1;
    public const int MG_FBMASK_OFF = 0;
    public const int MG_FBMASK_ALPHA = 1;
    public const int MG_FBMASK_RGB = 2;
    public const int MG_FBMASK_GtoA = 3;
    public const int MG_FBMASK_RGBA = 4;

    /// <summary>
    /// Alpha test comparisons 0 to 7 fit in three bits.
    /// </summary>
    public const int MG_ATEST_NEVER = 0;
    public const int MG_ATEST_ALWAYS = 1;
    public const int MG_ATEST_LESS = 2;
    public const int MG_ATEST_LEQUAL = 3;
    public const int MG_ATEST_EQUAL = 4;
    public const int MG_ATEST_GEQUAL = 5;
    public const int MG_ATEST_GREATER = 6;
    public const int MG_ATEST_NOTEQUAL = 7;

    public const int MG_DATEST_OFF = 0;
    public const int MG_DATEST_0 = 1;
    public const int MG_DATEST_1 = 2;

    /// <summary>
    /// The default test, alpha, filter and texture-alpha values are all zero.
    /// </summary>
    public const int MG_GS_DEF_TEST = 0;
    public const int MG_GS_DEF_ALPHA = 0;
    public const int MG_GS_DEF_TEX1 = 0;
    public const int MG_GS_DEF_TEXA = 0;

    public const int MG_POINT = 0;
    public const int MG_LINE = 1;
    public const int MG_LINE_STRIP = 2;
    public const int MG_TRIANGLE = 3;
    public const int MG_TRIANGLE_STRIP = 4;
    public const int MG_TRIANGLE_FAN = 5;
    public const int MG_SPRITE = 6;

    public const int MG_DIRLIGHT_NUM = 4;

    public const int MG_VU_PROG_NORMAL = 0;
    public const int MG_VU_PROG_PLANE_SCISSOR = 1;
    public const int MG_VU_PROG_SCATTER = 2;
    public const int MG_VU_PROG_SHADOW_MAP = 3;
    /// <summary>
    /// MG_VU_PROG_NUM is the count of the four program ids 0 to 3.
    /// </summary>
    public const int MG_VU_PROG_NUM = 4;

    /// <summary>
    /// Each tag id is shifted into bits 28 to 30 of a 32-bit word: CNT is 1 &lt;&lt; 28 and END is
    /// 7 &lt;&lt; 28.
    /// </summary>
    public const int PS2_DMA_CNT = 0x10000000;
    public const int PS2_DMA_NEXT = 0x20000000;
    public const int PS2_DMA_REF = 0x30000000;
    public const int PS2_DMA_CALL = 0x50000000;
    public const int PS2_DMA_RET = 0x60000000;
    public const int PS2_DMA_END = 0x70000000;

    public static void VU0_START()
    {
    }

    public static void VU0_END(object _d)
    {
    }

    public static void VU0_START_V()
    {
    }

    public static void VU0_END_V()
    {
    }
}
