/*
 * Defines the data types behind menu parts. Save-flag records and four-entry action tables are
 * read field by field from a shared BytePtr. Primitive groups form a parent/brother/child tree,
 * and each group holds one typed primitive payload plus a palette and optional move info. The
 * palette and move info share a bit-flag base: SetNextPos arms bit 1 and MoveDirect consumes it. A
 * static class collects the menu key callback ids, the return codes and the over-status bits.
 */
using UnityEngine;

public class _NAVI_SAVEFLAG_INFO : CppClass
{
	public short flag_id;
	public short map_no;

	/// <summary>
	/// The two reads run in declaration order, flag_id first, so their order must match the layout
	/// of the record p points at.
	/// </summary>
	public _NAVI_SAVEFLAG_INFO(ref BytePtr p)
	{
		flag_id = p.GetInt16();
		map_no = p.GetInt16();
	}
}

public static class menu_ctrl
{
	public enum MKEY_CALLACT
	{
		MKEY_CALLACT_MOVE = 0,
		MKEY_CALLACT_OK = 1,
		MKEY_CALLACT_CANSEL = 2,
		MKEY_CALLACT_INIT = 3,
		MKEY_CALLACT_EXIT = 4,
		MKEY_CALLACT_ALWAYS = 5,
		MKEY_CALLACT_BTN = 6
	}

	/// <summary>
	/// The direction bits occupy the low nibble and the stop bits a separate high range, so both
	/// can be combined in one value. YOKO is LEFT|RIGHT (0x4|0x8 = 0xC) and TATE is UP|DOWN
	/// (0x1|0x2 = 0x3).
	/// </summary>
	public enum eMKEY_OVER_STATUS
	{
		MKEY_OVER_UP = 0x1,
		MKEY_OVER_DOWN = 0x2,
		MKEY_OVER_LEFT = 0x4,
		MKEY_OVER_RIGHT = 0x8,
		MKEY_OVER_STOP_UP = 0x1000,
		MKEY_OVER_STOP_DOWN = 0x2000,
		MKEY_OVER_STOP_LEFT = 0x4000,
		MKEY_OVER_STOP_RIGHT = 0x8000,
		MKEY_OVER_YOKO = 0xC,
		MKEY_OVER_TATE = 0x3
	}

	public enum eMKEY_SELDIF_MODE
	{
		MKEY_SELDIF_X,
		MKEY_SELDIF_Y
	}

	public const int MENU_CBIT_DISABLE_BTN = 0x1;

	public const int MENU_CBIT_DISABLE_FUNC = 0x2;

	public const int MENU_CBIT_RESET_FUNC = 0x4;

	/// <summary>
	/// Holds 65535, the largest ushort value; DEF_GRIDLIMIT_LOOP sits one below it.
	/// </summary>
	public const int SHRT_MAX = 65535;

	public const int DEF_GRIDLIMIT_LOOP = 65534;

	public const int MEKYFUNC_CALLINPUT_NONE = -1;

	public const int MEKYFUNC_CALLINPUT_START = 0;

	public const int MEKYFUNC_CALLINPUT_END = 999;

	/// <summary>
	/// Ids from 1000 up are special call inputs, above the ordinary 0–999 range bounded by
	/// MEKYFUNC_CALLINPUT_START and END; user-defined ids begin at 1100.
	/// </summary>
	public const int MKEYFUNC_CALLINPUT_ID_SP = 1000;

	public const int MKEYFUNC_CALLINPUT_ID_ALWAYS = 1001;

	public const int MKEYFUNC_CALLINPUT_ID_SELKEY = 1002;

	public const int MKEYFUNC_CALLINPUT_ID_INIT = 1003;

	public const int MKEYFUNC_CALLINPUT_ID_INIT_RESET = 1004;

	public const int MKEYFUNC_CALLINPUT_ID_LR_SP = 1005;

	public const int MKEYFUNC_CALLINPUT_ID_USER_BEGIN = 1100;

	public const int MEKYFUNC_RET_NORMAL = 0;

	public const int MEKYFUNC_RET_EXE_END = 1;

	public const int MEKYFUNC_RET_SPCODE_0 = 1000;

	/// <summary>
	/// Equals MEKYFUNC_RET_EXE_END, since both are 1.
	/// </summary>
	public const int MEKYFUNC_RET_DEFAULT = 1;
}

/// <summary>
/// Every one of the four entries is created in the constructor, so Load can call into each without
/// null checks. Load reads them in index order 0 to 3 from the same pointer.
/// </summary>
public class ACTION_DISPLAY_LISTTABLE
{
	public P_ACTLIST_TABLE[] table = new P_ACTLIST_TABLE[4];

	public ACTION_DISPLAY_LISTTABLE()
	{
		for (int i = 0; i < 4; i++)
		{
			table[i] = new P_ACTLIST_TABLE();
		}
	}

	public void Load(ref BytePtr p)
	{
		for (int i = 0; i < 4; i++)
		{
			table[i].Load(ref p);
		}
	}
}

/// <summary>
/// A singly linked list node. body is owned by the node, while self is a separate reference left
/// for callers to set. GetGroup returns self, but IsName reads body.
/// </summary>
public class CMPartsPrimGroupList
{
	public eMPARTS_LAYER layer;

	public MPARTS_PRIM_GROUP self;

	public MPARTS_PRIM_GROUP body = new MPARTS_PRIM_GROUP();

	public CMPartsPrimGroupList next;

	public CMPartsPrimGroupList()
	{
		Initialize();
	}

	public MPARTS_PRIM_GROUP GetGroup()
	{
		return self;
	}

	public CMPartsPrimGroupList GetNext()
	{
		return next;
	}

	public eMPTS_UNIQUE_ID IsName()
	{
		return body.IsName();
	}

	public eMPARTS_LAYER GetLayer()
	{
		return layer;
	}

	/// <summary>
	/// Clears self and next but resets body in place, so the same body instance survives
	/// re-initialisation.
	/// </summary>
	public void Initialize()
	{
		self = null;
		next = null;
		body.Init();
	}
}

/// <summary>
/// SetNextPos stores a target and sets bit 1; MoveDirect copies the target out only while that bit
/// is set, then clears it. A second MoveDirect without a new SetNextPos therefore leaves x and y
/// unchanged.
/// </summary>
public class CMPARTS_MOVEINFO : CMPARTS_ANIMEBASE
{
	protected eMPTS_UNIQUE_ID m_after_parent;

	protected eMPTS_UNIQUE_ID m_refer_src;

	protected float[] next_xy = new float[2];

	protected short[] m_after_xy = new short[2];

	public CMPARTS_MOVEINFO()
	{
		Init();
	}

	public void SetNextPos(int nowx, int nowy, int next_x, int next_y, float sp_x, float sp_y, int style)
	{
		next_xy[0] = next_x;
		next_xy[1] = next_y;
		if (style == 1)
		{
			if (next_x < nowx && 0f < sp_x)
			{
				sp_x *= -1f;
			}
			if (next_y < nowy && 0f < sp_y)
			{
				sp_y *= -1f;
			}
		}
		SetBit(1, true);
	}

	/// <summary>
	/// Writes the target without setting bit 1, so MoveDirect ignores it until SetNextPos arms the
	/// bit.
	/// </summary>
	public void SetNextOnlyPos(int nowx, int nowy)
	{
		next_xy[0] = nowx;
		next_xy[1] = nowy;
	}

	public void SetMoveAfterParent(eMPTS_UNIQUE_ID id)
	{
		m_after_parent = id;
	}

	public eMPTS_UNIQUE_ID GetMoveAfterParent()
	{
		return m_after_parent;
	}

	public void SetReferID(eMPTS_UNIQUE_ID id)
	{
		m_refer_src = id;
	}

	public eMPTS_UNIQUE_ID GetReferID()
	{
		return m_refer_src;
	}

	/// <summary>
	/// Coordinates are narrowed to short, so callers must keep them within -32768..32767;
	/// GetMoveAfterPos widens them back to float.
	/// </summary>
	public void SetMoveAfterPos(int x, int y)
	{
		m_after_xy[0] = (short)x;
		m_after_xy[1] = (short)y;
	}

	public void GetMoveAfterPos(out float x, out float y)
	{
		x = m_after_xy[0];
		y = m_after_xy[1];
	}

	public void MoveDirect(ref float x, ref float y)
	{
		if (!CheckBit(1))
		{
			return;
		}
		x = next_xy[0];
		y = next_xy[1];
		SetBit(1, false);
	}

	/// <summary>
	/// base.Init clears use_bit first, which cancels any pending move before the ids are reset to
	/// MUID_NONE and the after-position to (0,0).
	/// </summary>
	public override void Init()
	{
		base.Init();
		m_after_parent = eMPTS_UNIQUE_ID.MUID_NONE;
		SetMoveAfterPos(0, 0);
		SetReferID(eMPTS_UNIQUE_ID.MUID_NONE);
	}
}

public class MPARTS_PRIM_GROUP
{
	public eMPTS_UNIQUE_ID name_id;

	public eMPTS_UNIQUE_ID parent_name_id;

	public float x;

	public float y;

	public int m_g_attr;

	public CMPARTS_PALLET m_pallet = new CMPARTS_PALLET();

	public eMPRIMTYPE_ m_prim_type;

	/// <summary>
	/// Holds an array, or for CURSOR_1 a single object, whose type must match m_prim_type. Each
	/// getter below returns it only when the type matches and null otherwise, so a mismatched
	/// request yields null instead of a cast exception.
	/// </summary>
	public object prim_address;

	public CMPARTS_MOVEINFO m_pMoveInfo;

	public MPARTS_PRIM_GROUP lpParentGroup;

	public MPARTS_PRIM_GROUP lpBrotherGroup;

	public MPARTS_PRIM_GROUP lpChildGroup;

	public MPARTS_PRIM_GROUP GetParentGrp()
	{
		return lpParentGroup;
	}

	public MPARTS_PRIM_GROUP GetChildGrp()
	{
		return lpChildGroup;
	}

	public void InitFamily()
	{
		lpParentGroup = null;
		lpBrotherGroup = null;
		lpChildGroup = null;
	}

	public MPARTS_PRIM[] GetMPartsPrim()
	{
		if (CheckPrimType(eMPRIMTYPE_.NORMAL))
		{
			return (MPARTS_PRIM[])prim_address;
		}
		return null;
	}

	public MPARTS_PRIM_COL[] GetMPartsPrimCol()
	{
		if (CheckPrimType(eMPRIMTYPE_.COLNORMAL))
		{
			return (MPARTS_PRIM_COL[])prim_address;
		}
		return null;
	}

	public MPARTS_FONT_PRIM[] GetMPartsFontPrim()
	{
		if (CheckPrimType(eMPRIMTYPE_.FONT))
		{
			return (MPARTS_FONT_PRIM[])prim_address;
		}
		return null;
	}

	public MPARTS_MESS_PRIM[] GetMPartsMessPrim()
	{
		if (CheckPrimType(eMPRIMTYPE_.MESS))
		{
			return (MPARTS_MESS_PRIM[])prim_address;
		}
		return null;
	}

	public MPARTS_MESS2_PRIM[] GetMPartsMess2Prim()
	{
		if (CheckPrimType(eMPRIMTYPE_.MESS2))
		{
			return (MPARTS_MESS2_PRIM[])prim_address;
		}
		return null;
	}

	public MPARTS_ITEM_PRIM[] GetMPartsItemPrim()
	{
		if (CheckPrimType(eMPRIMTYPE_.ITEM))
		{
			return (MPARTS_ITEM_PRIM[])prim_address;
		}
		return null;
	}

	public MPARTS_CURSOR_PRIM GetMPartsCursorPrim()
	{
		if (CheckPrimType(eMPRIMTYPE_.CURSOR_1))
		{
			return (MPARTS_CURSOR_PRIM)prim_address;
		}
		return null;
	}

	public bool CheckPrimType(eMPRIMTYPE_ type)
	{
		return type == m_prim_type;
	}

	/// <summary>
	/// Bit 0 of m_g_attr hides a group, and the check recurses through parents. A hidden ancestor
	/// therefore hides every descendant: a child with attr 0 under a parent with attr 1 returns the
	/// parent's false. A root with attr 0 returns true.
	/// </summary>
	public bool IsDraw()
	{
		if ((m_g_attr & 1) != 0)
		{
			return false;
		}
		MPARTS_PRIM_GROUP parentGrp = GetParentGrp();
		if (parentGrp == null)
		{
			return true;
		}
		return parentGrp.IsDraw();
	}

	public bool IsMove()
	{
		return m_pMoveInfo != null;
	}

	/// <summary>
	/// Resets the move info through Init before dropping the reference, so its pending-move bit is
	/// also cleared for anyone else holding the same object.
	/// </summary>
	public void ReleaseMoveInfo()
	{
		if (m_pMoveInfo != null)
		{
			m_pMoveInfo.Init();
		}
		m_pMoveInfo = null;
	}

	public bool CheckMyID(eMPTS_UNIQUE_ID id)
	{
		return name_id == id;
	}

	public eMPTS_UNIQUE_ID IsName()
	{
		return name_id;
	}

	/// <summary>
	/// Replaces m_pallet with a fresh instance, whose constructor runs its own Init. It also breaks
	/// all three tree links, so a re-initialised group is detached from its parent, siblings and
	/// children.
	/// </summary>
	public void Init()
	{
		name_id = eMPTS_UNIQUE_ID.MUID_NONE;
		parent_name_id = eMPTS_UNIQUE_ID.MUID_NONE;
		x = 0f;
		y = 0f;
		m_g_attr = 0;
		m_prim_type = eMPRIMTYPE_.NONE;
		prim_address = null;
		m_pallet = new CMPARTS_PALLET();
		m_pMoveInfo = null;
		lpParentGroup = null;
		lpBrotherGroup = null;
		lpChildGroup = null;
		m_pallet.Init();
		m_pMoveInfo = null;
	}
}

/// <summary>
/// use_bit is a bit set: IsUsed is true when any bit is set, and SetBit sets or clears the given
/// mask. For example, use_bit 0b11 followed by SetBit(1, false) leaves 0b10.
/// </summary>
public class CMPARTS_ANIMEBASE
{
	protected int use_bit;

	public CMPARTS_ANIMEBASE()
	{
		Init();
	}

	public bool IsUsed()
	{
		return use_bit != 0;
	}

	public bool CheckBit(int bit)
	{
		if ((use_bit & bit) != 0)
		{
			return true;
		}
		return false;
	}

	public void SetBit(int bit, bool flag)
	{
		if (flag)
		{
			use_bit |= bit;
		}
		else
		{
			use_bit &= ~bit;
		}
	}

	/// <summary>
	/// The base constructor calls this virtual method, so a subclass override runs while the base
	/// part is still being constructed.
	/// </summary>
	public virtual void Init()
	{
		use_bit = 0;
	}
}

public class MPARTS_FONT_PRIM
{
	public short x;

	public short y;

	public MPARTS_FONT_PRIM(short x, short y)
	{
		this.x = x;
		this.y = y;
	}
}

public class MPARTS_MESS_PRIM
{
	public short x;

	public short y;

	public CDQMes m_mes;

	public MPARTS_MESS_PRIM(short x, short y, CDQMes mes, ushort mes_attr, ushort attr)
	{
		this.x = x;
		this.y = y;
		m_mes = mes;
	}
}

public class MPARTS_MESS2_PRIM
{
	public short x;

	public short y;

	public CDQMes m_mes;

	public MPARTS_MESS2_PRIM(short x, short y, CDQMes mes, ushort mes_attr, ushort attr, short scissor_l, short scissor_t, short scissor_r, short scissor_b)
	{
		this.x = x;
		this.y = y;
		m_mes = mes;
	}
}

/// <summary>
/// Four float channels, all initialised to 1 by Init, which then resets the animation type.
/// </summary>
public class CMPARTS_PALLET : CMPARTS_ANIMEBASE
{
	public enum ePALET_GETMODE
	{
		PALET_GET_PURE,
		PALET_GET_MUL
	}

	public enum ePALLET_ARRAY_ID
	{
		PALET_ID_NEXT = 0,
		PALET_ID_CHNG
	}

	protected CPROG_ANIME m_anime_info;

	protected float[] m_pallet = new float[4];

	public CMPARTS_PALLET()
	{
		Init();
	}

	public void SetAlpha(float a)
	{
		m_pallet[3] = a;
	}

	public float GetAlpha()
	{
		return m_pallet[3];
	}

	/// <summary>
	/// Any id outside 0..3 is ignored without an error, which keeps the write inside the
	/// four-element array.
	/// </summary>
	public void SetPallet(eMENU_COLOR_ID color_id, float v)
	{
		if (color_id < 0 || 4 <= (int)color_id)
		{
			return;
		}
		m_pallet[(int)color_id] = v;
	}

	public void SetPallet(float r, float g, float b, float a)
	{
		SetPallet(eMENU_COLOR_ID.MENU_COLID_BGN, r);
		SetPallet(eMENU_COLOR_ID.MENU_COLID_GRE, g);
		SetPallet(eMENU_COLOR_ID.MENU_COLID_BLU, b);
		SetPallet(eMENU_COLOR_ID.MENU_COLID_ALP, a);
	}

	/// <summary>
	/// tbl needs at least four elements. PURE overwrites tbl with the channels. MUL scales what tbl
	/// already holds, so the caller must prefill it: tbl[0] = 0.8 with channel 0 at 0.5 gives 0.4.
	/// </summary>
	public void GetPallet(float[] tbl, ePALET_GETMODE get_mode = ePALET_GETMODE.PALET_GET_PURE)
	{
		switch (get_mode)
		{
		case ePALET_GETMODE.PALET_GET_PURE:
		{
			for (int j = 0; j < 4; j++)
			{
				tbl[j] = m_pallet[j];
			}
			break;
		}
		case ePALET_GETMODE.PALET_GET_MUL:
		{
			for (int i = 0; i < 4; i++)
			{
				tbl[i] *= m_pallet[i];
			}
			break;
		}
		}
	}

	public void InitAnime()
	{
		m_anime_info.m_type = eMPARTS_PALANIME.PALANIME_NONE;
	}

	/// <summary>
	/// Stores the type and zeroes m_param_c before the switch, so an unlisted type keeps a counter
	/// of 0. The blink types start the counter at 15, and ALPSIN_0_50 also sets alpha to 0.5. For
	/// HEAL_RECOVERY_STS the counter is 5 × animecnt, so for a nonzero animecnt the sine argument
	/// is π·5c/(20c) = π/4. Red becomes 1 − 0.2·0.7071 ≈ 0.859, and green and blue become 1 +
	/// 0.3·0.7071 ≈ 1.212.
	/// </summary>
	public void SetAnimeInfo(int id, eMPARTS_PALANIME _type)
	{
		m_anime_info.m_type = _type;
		m_anime_info.m_param_c = 0;
		switch (m_anime_info.m_type)
		{
		case eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_HP_DYING:
		case eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_HP_PINCHI:
		case eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_0_100:
			m_anime_info.m_param_c = 15;
			break;
		case eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_0_50:
			m_anime_info.m_param_c = 15;
			SetAlpha(0.5f);
			break;
		case eMPARTS_PALANIME.PALANIME_HEAL_RECOVERY_STS:
		{
			m_anime_info.m_param_c = (short)(5 * menu_draw_info.menu_draw_info_move_def_animecnt);
			float num = m_anime_info.m_param_c;
			float pallet = 1f - 0.2f * Conversion.sinf(3.1415927f / (20f * menu_draw_info.menu_draw_info_move_def_animecnt) * num);
			float num2 = 1f + 0.3f * Conversion.sinf(3.1415927f / (20f * menu_draw_info.menu_draw_info_move_def_animecnt) * num);
			SetPallet(eMENU_COLOR_ID.MENU_COLID_BGN, pallet);
			SetPallet(eMENU_COLOR_ID.MENU_COLID_GRE, num2);
			SetPallet(eMENU_COLOR_ID.MENU_COLID_BLU, num2);
			break;
		}
		default:
			return;
		}
	}

	public override void Init()
	{
		base.Init();
		for (int i = 0; i < 4; i++)
		{
			m_pallet[i] = 1f;
		}
		InitAnime();
	}
}

/// <summary>
/// A value type: indexing into the array from GetMPartsPrim (arr[i].x = …) modifies the stored
/// element, whereas copying an element into a local does not.
/// </summary>
public struct MPARTS_PRIM
{
	public short x;

	public short y;

	public MPARTS_PRIM(short x, short y, short w, short h, short u, short v, short tw, short th, float repx, float repy, short repw, short reph, ushort attr)
	{
		this.x = x;
		this.y = y;
	}
}

public class MPARTS_PRIM_COL
{
	public short x;

	public short y;

	public MPARTS_PRIM_COL(short x, short y, short w, short h, short u, short v, short tw, short th, float repx, float repy, short repw, short reph, byte[] base_col, ushort attr)
	{
		this.x = x;
		this.y = y;
	}
}

public class MPARTS_CURSOR_PRIM
{
	public short x;

	public short y;

	public MPARTS_CURSOR_PRIM(short x, short y, short w, short h, short type, ushort attr)
	{
		this.x = x;
		this.y = y;
	}
}

public class MPARTS_ITEM_PRIM
{
	public short x;

	public short y;

	public MPARTS_ITEM_PRIM(short x, short y, short w, short h, short gx, short gy, mgCTexture tex, short item_no, short equip, short num, ushort attr)
	{
		this.x = x;
		this.y = y;
	}
}

public class BIRD_AIR_EFFECT : CppClass
{
	public Vector3 pos;

	public float alpha;

	public float drawCnt;

	public byte type;

	public bool bDrawFlag;
}

/// <summary>
/// All eight message slots start null until a caller fills them.
/// </summary>
public class DQ_FUNCINIT_ARG
{
	public CDQMes[] mes = new CDQMes[8];
}

public static class menu_parts_id
{
	public static readonly byte[] DEF_COLOR_CMDICON = new byte[4] { 66, 45, 25, 128 };

	public static readonly byte[] DEF_COLOR_WHITE_CMDICON = new byte[4] { 217, 216, 214, 128 };

	public static readonly byte[] DEF_COLOR_BLUE_CMDICON = new byte[4] { 113, 113, 183, 128 };

	public static readonly byte[] DEF_COLOR_YELLOW_CMDICON = new byte[4] { 217, 216, 100, 128 };

	public static readonly byte[] DEF_COLOR_EQ_GREEN_ICON = new byte[4] { 46, 105, 25, 128 };

	public static readonly byte[] DEF_COLOR_EQ_RED_ICON = new byte[4] { 136, 35, 25, 128 };

	/// <summary>
	/// Refers to the same array instance as DEF_COLOR_WHITE_CMDICON, so changing an element through
	/// either name changes both; readonly only fixes the reference.
	/// </summary>
	public static readonly byte[] DEF_COLOR_EQUIPMENT = DEF_COLOR_WHITE_CMDICON;

	public static readonly byte[] DEF_COLOR_WHITE_CMDICON_2 = new byte[4] { 247, 246, 244, 128 };

	public static readonly byte[] DEF_COLOR_EQ_GREEN_ICON_2 = new byte[4] { 26, 185, 15, 128 };

	public static readonly byte[] DEF_COLOR_EQ_RED_ICON_2 = new byte[4] { 176, 65, 15, 128 };

	public static readonly byte[] DEF_COLOR_SHADOW_ICON = new byte[4] { 10, 10, 10, 128 };
}

public struct RENKIN_ITEM_LIST
{
	public int index;

	public int item_id;

	public int item_num;

	public int sel_num;

	public int use_license;

	/// <summary>
	/// Every field is 0.
	/// </summary>
	public static readonly RENKIN_ITEM_LIST Zero = default(RENKIN_ITEM_LIST);
}

public class BP_CTRL_INFO
{
	public int unit_id;

	public bool field_mode;

	public bool info_mesmake;

	public short[] add_vol = new short[5];

	public int[] base_vol = new int[5];

	public int[] skill_limmit = new int[5];

	public CDQMes mes_ctrl;

	public CDQMes mes_info;

	public CDQMes mes_yesno;

	public CDQMes mes_info2;

	public CDQMes mes_warning;

	public int get_add_point(int index)
	{
		return 0;
	}

	public void add_addpoint(int index, int addvol)
	{
	}

	/// <summary>
	/// Clears all five add_vol slots; base_vol and skill_limmit are left as they are.
	/// </summary>
	public void init_add_point()
	{
		for (int i = 0; i < 5; i++)
		{
			add_vol[i] = 0;
		}
	}

	public void make_info_mes(int mesmake)
	{
	}

	public int get_add_point_total()
	{
		return 0;
	}

	public int chk_limmit_add_point()
	{
		return 0;
	}
}

public class MKEY_CTRL
{
	/// <summary>
	/// Has no initializer and stays null until assigned, unlike env.
	/// </summary>
	public MKEY_CTRL_DEF def;

	public MKEY_CTRL_ENV env = new MKEY_CTRL_ENV();
}

/// <summary>
/// Pairs a call-input id, from the ranges declared in menu_ctrl, with the callback run for it.
/// </summary>
public class MENU_FUNC_TABLE
{
	public int call_input;

	public MKEY_FUNC func;

	public MENU_FUNC_TABLE(int call_input, MKEY_FUNC func)
	{
		this.call_input = call_input;
		this.func = func;
	}
}
