using UnityEngine;

// The record of one villager of the town: its ids, where it stands, how far its load has got,
// its collision and talk settings, its script and its head turn.
public class CVillage_load_stateinfo : CppClass
{
	// what the villager's talk last was
	public class VILLTALK_STAT
	{
		public int	v_unq;
		public int	prog;
		public int	chpt;
		public int	time;
		public int	kind;
		public int	snum;
		public int	s_id;
		public int	mv_f;
	}

	public int					vls_unique_id;
	public int					vls_chara_id;
	public sbyte				map_id;
	public int					chara_type;		// 1 : built on demand, 2 : keeps its unique id
	public int					npc_attrib;		// bit 1 : party NPC, bit 2 : keeps its unique id

	public Vector3				init_pos;
	public float				init_rot;
	public Vector3				m_pos;
	public float				m_rot;
	public float				width_ext;

	public VILLAGER_DATA_STR	model_info;
	public string				extmot_fname;
	public FileBytePtr			load_adr = FileBytePtr.Null;
	public FileBytePtr			load_adr_ext = FileBytePtr.Null;
	public VILLAGER_LOAD_ST		load_state;
	public bool					build_state;
	public sbyte				dist_now;		// 2 : out of range (deleted)
	public sbyte				dist_next;
	public int					counter;		// frames before dist_next is taken

	public int					colj_enable;	// 0 : off, 1 : set on build, 2 : on
	public int					colj_flagenable;
	public Vector3				colpos;
	public Vector3				colsiz;
	public int					talk_enable;
	public int					draw_bit = -1;	// bits the scene may draw it for

	public CCPoly				fpoly = new CCPoly();
	public CVillEvent			script = new CVillEvent();
	public int					spt_progno;
	public CTurnHead			turn_head = new CTurnHead();
	public VILLTALK_STAT		VillTalkStat;

	public CVillage_load_stateinfo()
	{
		Init();
	}

	public void Init()
	{
		vls_unique_id	= -1;
		vls_chara_id	= -1;
		map_id			= -1;
		chara_type		= 0;
		npc_attrib		= 0;
		spt_progno		= -1;
		script.Initialize();
		script.prog_no	= -1;
		VillTalkStat	= null;
		InitObjectChara(0);
	}

	// back to not loaded, with next_status as its range state
	public void InitObjectChara(int next_status)
	{
		load_adr		= FileBytePtr.Null;
		load_adr_ext	= FileBytePtr.Null;
		load_state		= VILLAGER_LOAD_ST.VILLAGER_LOAD_ST_NONE;
		build_state		= false;
		dist_now		= (sbyte)next_status;
		dist_next		= (sbyte)next_status;
		counter			= 0;
	}

	public int GetCharaID()						{ return vls_chara_id; }
	public VILLAGER_LOAD_ST GetLoadState()		{ return load_state; }
	public VILLAGER_DATA_STR GetBaseModelInfo()	{ return model_info; }
	public int IsCharaType()					{ return chara_type; }
	public int GetCharaAttrib()					{ return npc_attrib; }

	public void SetCharaAttrib(int bit, bool f)
	{
		if (f) {
			npc_attrib |= bit;
		} else {
			npc_attrib &= ~bit;
		}
	}

	public bool CheckDrawBit(int bit)
	{
		return (draw_bit & bit) != 0;
	}

	// party NPCs go on moving while the villagers' scripts are paused
	public bool IsPauseScript()
	{
		return (npc_attrib & 1) == 0;
	}

	public void RotHeadEntry()
	{
		turn_head.Initialize();
	}

	// the villager's script from the map's NPC script pack, started at its program
	public void SetupScriptPack(mgCStack stack, FileBytePtr adr, int mot_id)
	{
		script.Initialize();
		script.unique_id	= vls_unique_id;
		script.code			= mot_id;
		script.SetupScript(adr.bytes, 64, 8, App.mainEvent.mScriptData.mExtFunc);
		script.prog_no		= (spt_progno >= 0) ? spt_progno : vls_unique_id;
		script.RunScript(script.prog_no);
	}
}
