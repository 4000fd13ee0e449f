/*
 * Holds controller state records and the battle status numbering. PAD_STATUS is a flat record
 * whose CopyTo fills another instance field by field. AUTOREPEAT_INFO and GAMEPAD_SETTING carry
 * fixed 32-entry arrays. ai_param groups constants into 64-bit BTL_STATUS masks, _STAT_ID indexes
 * that give each mask's bit position, and two sets of int flag bits for rounds and battles. Masks
 * and ids must stay paired: for DEAD through DARK_BARRIER, each mask equals 1L shifted left by its
 * id.
 */
using System;
using System.Collections.Generic;

public class PAD_STATUS : CppClass
{
	/// <summary>
	/// Sets the length of the profile array to 4 bytes.
	/// </summary>
	private const int       SCE_PAD2_BUTTON_PROFILE_SIZE =   4;    // アナログ変化割りあて情報ビット長
    public Int32           button;
    public Int32           l3v;
    public Int32           l3h;
    public Int32           r3v;
    public Int32           r3h;
    public Int32           phase;	     // 分配値
    public Int32           state;                 // コントローラの事実上の動作状態
    public Int32           exid;                  // 接続されている拡張機器の情報
    public Int32           term_id;               // 端子番号
    public Int32           rterm_id;              // 親機の端子番号
                                                  // 同じ外部IDに対して複数のPAD2が存在する場合用
    public byte[]  act_direct=new byte[6];	
    public byte[]  act_align=new byte[6];     // アクチュエータの現在の設定
    public byte[]  old_act_direct=new byte[6];
    public byte[]  old_act_align=new byte[6]; // 前回のアクチュエータの設定
    public int[]  act_cnt=new int[6];
    public byte[]  profile=new byte[ SCE_PAD2_BUTTON_PROFILE_SIZE ];           // ボタンアナログ割り当てプロフィール
   public Int32           profile_size;          // 割り当て情報


   /// <summary>
   /// Array fields are copied element by element into dest's own arrays, so the two instances never
   /// share buffers. Array.CopyTo throws if a dest array is shorter than the source, which holds
   /// while both keep their initializer sizes.
   /// </summary>
   public void CopyTo( PAD_STATUS dest ) {
        dest.button = button;
        dest.l3v = l3v;
        dest.l3h = l3h;
        dest.r3v = r3v;
        dest.r3h = r3h;
        dest.phase = phase;
        dest.state = state;
        dest.exid = exid;
        dest.term_id = term_id;
        dest.rterm_id = rterm_id;
        act_direct.CopyTo(dest.act_direct, 0);
        act_align.CopyTo(dest.act_align, 0);
        old_act_direct.CopyTo(dest.old_act_direct, 0);
        old_act_align.CopyTo(dest.old_act_align, 0);
        act_cnt.CopyTo(dest.act_cnt, 0);
        profile.CopyTo(dest.profile, 0);
        dest.profile_size = profile_size;
    }
};

/// <summary>
/// Its three arrays have 32 entries, the bit width of button and auto_repeat.
/// </summary>
public class AUTOREPEAT_INFO : CppClass {
	public UInt32 button;
	public UInt32 auto_repeat;
	
	public int[]  count=new int[32];
	public int[] start=new int[32];
	public int[] repeat=new int[32];

	public AUTOREPEAT_INFO() {
	}
};

/// <summary>
/// Its arrays match AUTOREPEAT_INFO's 32 entries; the constructor sets only autorep_button to 0.
/// </summary>
public class GAMEPAD_SETTING : CppClass {
	public Int32 autorep_button;
	public int[] autorep_start=new int[32];
	public int[] autorep_repeat=new int[32];
	
	public GAMEPAD_SETTING() {
		autorep_button=0;
	}
	
};

public static class ai_param
{
	public const int ACTION_COUNT_MAX =		3;
	
	/// <summary>
	/// Each status is a single bit in a 64-bit mask, so statuses combine with | and are tested with
	/// &amp;. The constants are long because the higher bits do not fit in an int.
	/// </summary>
	public const  long BTL_STATUS_NONE						=	0;
	/// <summary>
	/// EXISTENCE equals NONE, so it adds no bit, and mask &amp; BTL_STATUS_EXISTENCE is zero for
	/// any mask.
	/// </summary>
	public const  long BTL_STATUS_EXISTENCE					=	BTL_STATUS_NONE;
	public const  long BTL_STATUS_DEAD						=	2;
	public const  long BTL_STATUS_ASTRON						=	4;
	public const  long BTL_STATUS_PARALYSIS					=	8;
	public const  long BTL_STATUS_SLEEP						=	16;
	public const  long BTL_STATUS_SPIRITUALS					=	32;
	public const  long BTL_STATUS_MANUSA						=	64;
	public const  long BTL_STATUS_CLOUD_DUST					=	128;
	public const  long BTL_STATUS_GLARE						=	256;
	public const  long BTL_STATUS_BIKILT						=	512;
	public const  long BTL_STATUS_FUBAHA						=	1024;
	public const  long BTL_STATUS_MAHOKANTA					=	2048;
	public const  long BTL_STATUS_ACCUMULATE					=	4096;
	public const  long BTL_STATUS_GUARD						=	8192;
	public const  long BTL_STATUS_ODORIFUUJI					=	16384;
	public const  long BTL_STATUS_MAHOTON						=	32768;
	public const  long BTL_STATUS_DRAGORAM					=	65536;
	public const  long BTL_STATUS_MOSYASU						=	131072;
	public const  long BTL_STATUS_CONFUSE						=	262144;
	public const  long BTL_STATUS_SKIPTURN					=	524288;
	public const  long BTL_STATUS_MAGICBARRIER				=	1048576;
	public const  long BTL_STATUS_POISON_HIGH					=	2097152;
	public const  long BTL_STATUS_POISON						=	4194304;
	public const  long BTL_STATUS_CHG_DEFENCE					=	8388608;
	public const  long BTL_STATUS_CHG_AGILITY					=	16777216;
	public const  long BTL_STATUS_CURSE						=	33554432;
	public const  long BTL_STATUS_FIRESHIELD					=	67108864;
	public const  long BTL_STATUS_ICESHIELD					=	134217728;
	public const  long BTL_STATUS_BUKIMI_HIKARI				=	268435456;
	public const  long BTL_STATUS_KOORITSUKI					=	536870912;
	public const  long BTL_STATUS_HANKILT						=	1073741824;
	/// <summary>
	/// MIGAWARI is 2^31, one past int.MaxValue, and is the first mask that fits only in a long.
	/// </summary>
	public const  long BTL_STATUS_MIGAWARI					=	2147483648;
	public const  long BTL_STATUS_TENCHI_KAMAE				=	4294967296;
	public const  long BTL_STATUS_CHG_FOOL					=	8589934592;
	public const  long BTL_STATUS_DODESUGATEN					=	17179869184;
	public const  long BTL_STATUS_PESUKATORE					=	34359738368;
	public const  long BTL_STATUS_DIVINE_SPELL				=	68719476736;
	public const  long BTL_STATUS_DARK_SONG					=	137438953472;
	public const  long BTL_STATUS_DARK_BARRIER				=	274877906944;
	/// <summary>
	/// FORCE_INT is int.MaxValue, 2^31 - 1, with bits 0 to 30 set. Those bits overlap every mask
	/// from DEAD through HANKILT.
	/// </summary>
	public const  long BTL_STATUS_FORCE_INT					=	2147483647;
	
	/// <summary>
	/// Each _STAT_ID is the bit position of the matching BTL_STATUS mask. Example: DEAD is 1, and
	/// 1L &lt;&lt; 1 = 2; DARK_BARRIER is 38, and 1L &lt;&lt; 38 = 274877906944. null and EXISTENCE
	/// both map to 0.
	/// </summary>
	public const int _STAT_ID_null					=	0;
	public const int _STAT_ID_EXISTENCE				=	0;
	public const int _STAT_ID_DEAD					=	1;
	public const int _STAT_ID_ASTRON					=	2;
	public const int _STAT_ID_PARALYSIS				=	3;
	public const int _STAT_ID_SLEEP					=	4;
	public const int _STAT_ID_SPIRITUALS				=	5;
	public const int _STAT_ID_MANUSA					=	6;
	public const int _STAT_ID_CLOUD_DUST				=	7;
	public const int _STAT_ID_GLARE					=	8;
	public const int _STAT_ID_BIKILT					=	9;
	public const int _STAT_ID_FUBAHA					=	10;
	public const int _STAT_ID_MAHOKANTA				=	11;
	public const int _STAT_ID_ACCUMULATE				=	12;
	public const int _STAT_ID_GUARD					=	13;
	public const int _STAT_ID_ODORIFUUJI				=	14;
	public const int _STAT_ID_MAHOTON					=	15;
	public const int _STAT_ID_DRAGORAM				=	16;
	public const int _STAT_ID_MOSYASU					=	17;
	public const int _STAT_ID_CONFUSE					=	18;
	public const int _STAT_ID_SKIPTURN				=	19;
	public const int _STAT_ID_MAGICBARRIER			=	20;
	public const int _STAT_ID_POISON_HIGH				=	21;
	public const int _STAT_ID_POISON					=	22;
	public const int _STAT_ID_CHG_DEFENCE				=	23;
	public const int _STAT_ID_CHG_AGILITY				=	24;
	public const int _STAT_ID_CURSE					=	25;
	public const int _STAT_ID_FIRESHIELD				=	26;
	public const int _STAT_ID_ICESHIELD				=	27;
	public const int _STAT_ID_BUKIMI_HIKARI			=	28;
	public const int _STAT_ID_KOORITSUKI				=	29;
	public const int _STAT_ID_HANKILT					=	30;
	public const int _STAT_ID_MIGAWARI				=	31;
	public const int _STAT_ID_TENCHI_KAMAE			=	32;
	public const int _STAT_ID_CHG_FOOL				=	33;
	public const int _STAT_ID_DODESUGATEN				=	34;
	public const int _STAT_ID_PESUKATORE				=	35;
	public const int _STAT_ID_DIVINE_SPELL			=	36;
	public const int _STAT_ID_DARK_SONG				=	37;
	public const int _STAT_ID_DARK_BARRIER			=	38;
	/// <summary>
	/// NUM is 39, one past the highest id of 38, so it can size an array indexed by these ids.
	/// </summary>
	public const int _STAT_ID_NUM						=	39;
	
	/// <summary>
	/// The ten round flags are distinct int bits from 1 to 512, so they combine with | without
	/// overlap.
	/// </summary>
	public const int ROUND_FLAGS_CONFUSE					=	1;
	public const int ROUND_FLAGS_SLEEP						=	2;
	public const int ROUND_FLAGS_PARALYSIS				=	4;
	public const int ROUND_FLAGS_ASTRON					=	8;
	public const int ROUND_FLAGS_MOSYASU					=	16;
	public const int ROUND_FLAGS_DRAGORAM					=	32;
	public const int ROUND_FLAGS_DEAD						=	64;
	public const int ROUND_FLAGS_SKIPTURN					=	128;
	public const int ROUND_FLAGS_DAMAGE_WITH_RECOVERY		=	256;
	public const int ROUND_FLAGS_TURN_END					=	512;
	
	/// <summary>
	/// Battle flags also use one distinct bit each, from 1 to 512, but are declared out of bit
	/// order: the NG_ flags below take 8 to 64, between GOT_SPELL (4) and GOT_FIRE_BREATH (128).
	/// </summary>
	public const int BATTLE_FLAGS_GOT_FUBAHA						=	1;
	public const int BATTLE_FLAGS_GOT_ODORIFUUJI				=	2;
	public const int BATTLE_FLAGS_GOT_SPELL						=	4;
	public const int BATTLE_FLAGS_GOT_FIRE_BREATH					=	128;
	public const int BATTLE_FLAGS_GOT_ICE_BREATH					=	256;
	public const int BATTLE_FLAGS_EXCE_CALL_TEAM					=	512;
	public const int BATTLE_FLAGS_NG_MAHOTON						=	8;
	public const int BATTLE_FLAGS_NG_FIZZLEZONE					=	16;
	public const int BATTLE_FLAGS_NG_ODORIFUUJI					=	32;
	public const int BATTLE_FLAGS_NG_MP							=	64;
	
}
