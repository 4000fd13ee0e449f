/*
 * Holds scene limits and helpers for drawing characters: dimming four directional lights and
 * rescaling ambient light, filtering characters by alpha pass, and telling whether a party
 * character is on a town, castle or SINDEN map.
 */
using UnityEngine;
public static class xscene
{		
	public const int SCN_CHARA_NUM		= 192;
	public const int SCN_MAP_NUM			= 28;
	public const int SCN_CAMERA_NUM		= 8;
	public const int SCN_STACK_NUM		= 14;

	public const int SCN_STACK_ID_MAIN	= 0;
	public const int SCN_STACK_EMPTY		= 0;
	public const int SCN_STACK_FIX		= -1;
	public const int SCN_STACK_USED		= 1;

	public const int SCN_SKY_NUM			= 3;

	public const int SCN_DRAWCHARA_AT_NEAROFF = 1;

    static readonly float[] min_vol = { 64, 108 };
    /// <summary>
    /// light must hold at least four entries; limit 0 selects an ambient floor of 64 and limit 1
    /// selects 108, and any other value falls back to 64.
    /// </summary>
    public static void GetCharaLightingDq( ref DirLight[] light, ref Color amb, int limit )
    {
        light[ 0 ].ColorScale( 0.3f );
        light[ 1 ].ColorScale( 0.3f );
        light[ 2 ].ColorScale( 0.3f );
        light[ 3 ].ColorScale( 0.3f );
        
        float a = amb.a;
        amb *= 1.8f;
        amb.a = a;

        // Example: ambient 20,40,60 becomes 36,72,108; with a floor of 64, the minimum of 36 is
        // raised by 28 to give 64,100,136, and then blue is capped at 128.
        float min = mg_calc.mg_min3( amb.r, amb.g, amb.b );
        int v = limit;
        if( v < 0 || v > 1 ) v = 0;

        if( min < min_vol[ v ] )
        {
            float diff = min_vol[ v ] - min;
            amb.r += diff;
            amb.g += diff;
            amb.b += diff;
        }

        if( amb.r > 128f ) amb.r = 128f;
        if( amb.g > 128f ) amb.g = 128f;
        if( amb.b > 128f ) amb.b = 128f;
    }

	public static bool CheckDrawAlphaScene( CCharacter2 chara, SCN_ST scn_state, int alpha_check )
	{
		if ( !chara ) return true;

		float _alpha = chara.GetCharaAlpha();
		if( chara.GetFadeFlag() )					_alpha *= chara.GetFadeAlpha();

		// alpha_check 1 returns true only for translucent characters and 2 only for opaque ones;
		// with any other value, a character that passes the first check returns false.
		if( alpha_check == 1 && _alpha < 1 )		return true;//半透明のみ
		if( alpha_check == 2 && _alpha >= 1 )		return true;//不透明のみ

		return false;
	}

    public static bool check_mainchara_light_limmit( int chara_id )
    {
        if( 0 <= chara_id && chara_id < 4 )
        {
            switch( dq_mapinfo.GetMapSelType( dq_mapjump.GetNowMapNo() ) )
            {
            case DQ_MT.TOWN:
            case DQ_MT.CASTLE:
            case DQ_MT.SINDEN:
                return true;
            }
        }
        return false;
    }
}
