public partial class CMonsterAI : CppClass
{
	private const int _playerSide = 0;
	private const int _monsterSide = 1;

	/// <summary>
	/// Second-stage check delegates, filled once by the constructor; a check is picked by its
	/// position in this array.
	/// </summary>
	protected AIfunc[] afnSecondChk;

	protected CMonsterParam m_pMonsterParam;
	/// <summary>
	/// Record tables unpacked from the action definition file by Load; they are null after Clear
	/// until a Load succeeds, so the lookup methods below need a prior successful Load.
	/// </summary>
	protected ACTION_DATA[] m_pActionData;
	protected ACTION_TABLE[] m_pActionTable;
	protected ACTION_DAMAGE[] m_pDamageData;
	protected ACTION_EFFECT[] m_pActionEffectData;
	protected ACTION_SUBEFFECT[] m_pActionSubEffectData;
	protected ACTION_STATUS[] m_pActionStatusData;
	protected ACTION_SUBSTATUS[] m_pActionSubStatusData;
	protected bool m_ExecWholeAction;
	/// <summary>
	/// Entry counts copied from the file header; the id lookups loop up to these counts rather than
	/// to the array lengths, while the action table has no count field and is bounded by its
	/// Length.
	/// </summary>
	protected int m_cActionData;
	protected int m_cDamageData;
	protected int m_cActionEffectData;
	protected int m_cActionSubEffectData;
	protected int m_cActionStatusData;
	protected int m_cActionSubStatusData;
	protected FIRST_ATTACK m_firstAtk;
	protected int m_cRunaway;
	protected int m_tileLevel;
	/// <summary>
	/// Fixed pool of 32 list entries allocated once per instance; m_head and m_tail below are
	/// separate objects outside this pool.
	/// </summary>
	protected ACTION_CHAR_LIST[] m_aCharList = mg_memory.NEW_TABLE<ACTION_CHAR_LIST>(null, 32);
	protected ACTION_CHAR_LIST m_pCurrent;
	protected int m_cRound;
	protected ACTION_CHAR_LIST m_head = new ACTION_CHAR_LIST();
	protected ACTION_CHAR_LIST m_tail = new ACTION_CHAR_LIST();
	protected BTL_CHARA_INFO m_pOwn;
	/// <summary>
	/// Same size, 32, as m_aCharList, while the group counters, the 6 by 6 group matrix and the
	/// m_cChar counters further down all use 6 as their bound.
	/// </summary>
	protected int[] m_aActionCounter = new int[32];
	protected int[] m_aGroupActionCounter = new int[6];
	protected bool[,] m_aGroup = new bool[6, 6];
	protected int m_cCallMonsters;
	protected int m_cAllowCallMonsters;
	/// <summary>
	/// Two rows of four entries each, so only the side constants 0 and 1 above fit as a first
	/// index.
	/// </summary>
	protected int[,] m_ca_target_scene_id = new int[2, 4];
	protected int[,] m_ca_target_identification = new int[2, 4];
	protected int[] m_cChar = new int[6];
	protected int[] m_cCharExist = new int[6];
	protected int[] m_cCharAlive = new int[6];

	public CMonsterAI()
	{
		// Order is the lookup key: inserting or removing an entry shifts the index of every later
		// check. Slot 0 and slots 58 and 59 all hold _2ndchk_nocheck, and _2ndchk_not_select sits
		// in the last slot, index 117, of the 118 entries.
		AIfunc[] a = new AIfunc[]
		{
			_2ndchk_nocheck,
			_2ndchk_life_mikata_1_tanin_yuusen,
			_2ndchk_mahokantakei_1,
			_2ndchk_mahokantakei_group,
			_2ndchk_mahokantakei_zentai,
			_2ndchk_megante_forN,
			_2ndchk_megante_forK,
			_2ndchk_rariho_forN,
			_2ndchk_rariho_forK,
			_2ndchk_manusa_forNK,
			_2ndchk_mahoton_forN,
			_2ndchk_mahoton_forK,
			_2ndchk_medapani_forP_forN,
			_2ndchk_medapani_forP_forK,
			_2ndchk_medapani_forM_forN,
			_2ndchk_medapani_forM_forK,
			_2ndchk_mahotora_forN,
			_2ndchk_mahotora_forK,
			_2ndchk_mahokanta_forN,
			_2ndchk_mahokanta_forK,
			_2ndchk_rukani_forN,
			_2ndchk_rukani_forK,
			_2ndchk_rukanan_forN,
			_2ndchk_rukanan_forK,
			_2ndchk_sukara_forN,
			_2ndchk_sukara_forK,
			_2ndchk_jisukara_forNK,
			_2ndchk_tasukara_forN,
			_2ndchk_tasukara_forK,
			_2ndchk_sukuruto_forNK,
			_2ndchk_piorimu_forNK,
			_2ndchk_bomios_forN,
			_2ndchk_bomios_forK,
			_2ndchk_fubaha_forNK,
			_2ndchk_bikilt_forN,
			_2ndchk_bikilt_forK,
			_2ndchk_mosyasu_forN,
			_2ndchk_mosyasu_forK,
			_2ndchk_hoimi_forNK,
			_2ndchk_jihoimi_forNK,
			_2ndchk_tahoimi_forNK,
			_2ndchk_behomara_forNK,
			_2ndchk_zaoriku_forNK,
			_2ndchk_megazaru_forNK,
			_2ndchk_kiari_forNK,
			_2ndchk_kiariku_forNK,
			_2ndchk_parupunte_forN,
			_2ndchk_parupunte_forK,
			_2ndchk_attack_forK,
			_2ndchk_meisou_forNK,
			_2ndchk_magicbarrier_forN,
			_2ndchk_magicbarrier_forK,
			_2ndchk_hustledance_forNK,
			_2ndchk_odorifuuji_forNK,
			_2ndchk_dokunoiki_forNK,
			_2ndchk_yaketsukuiki_forNK,
			_2ndchk_sunakemuri_forNK,
			_2ndchk_itetsukuhadou_forNK,
			_2ndchk_nocheck,
			_2ndchk_nocheck,
			_2ndchk_slime_gattai_forK,
			_2ndchk_syoubakuhatu_forNK,
			_2ndchk_nigeru_forNK,
			_2ndchk_yobi_doushu_A_forNK,
			_2ndchk_yobi_ishu_A_forNK,
			_2ndchk_yobi_oogoe_A_forNK,
			_2ndchk_100sleep_forNK,
			_2ndchk_mpfull_forNK,
			_2ndchk_tame_A_forNK,
			_2ndchk_konran_forP,
			_2ndchk_konran_forM,
			_2ndchk_migawari_forN,
			_2ndchk_migawari_forK,
			_2ndchk_shukufuku_forNK,
			_2ndchk_iceshield_forNK,
			_2ndchk_fireshield_forNK,
			_2ndchk_miwaku_eye_forNK,
			_2ndchk_call_team_forNK,
			_2ndchk_extinct_team_forNK,
			_2ndchk_hiniku_warai_forNK,
			_2ndchk_miburui_forNK,
			_2ndchk_hitsuji_uta_forNK,
			_2ndchk_bukimi_hikari_forNK,
			_2ndchk_tensi_utagoe_forNK,
			_2ndchk_tp_sage_pose_forNK,
			_2ndchk_tp_sage_dance_forNK,
			_2ndchk_moeru_story_forNK,
			_2ndchk_kubiwa_forNK,
			_2ndchk_noroi_forNK,
			_2ndchk_ibara_sibari_forNK,
			_2ndchk_sp_param_henka_forNK,
			_2ndchk_zenmetsu_kyoku_forNK,
			_2ndchk_yobi_doushu_B_forNK,
			_2ndchk_yobi_ishu_B_forNK,
			_2ndchk_yobi_ishu_C_forNK,
			_2ndchk_yobi_ishu_D_forNK,
			_2ndchk_yobi_ishu_E_forNK,
			_2ndchk_param_henka_B_forNK,
			_2ndchk_param_henka_C_forNK,
			_2ndchk_param_henka_D_forNK,
			_2ndchk_tame_B_forNK,
			_2ndchk_zaoriku_forB,
			_2ndchk_parupunte_no_side,
			_2ndchk_parupunte_both_side,
			_2ndchk_parupunte_my_side,
			_2ndchk_parupunte_enemy_side,
			_2ndchk_nakama,
			_2ndchk_ta_yakusou_forNK,
			_2ndchk_yobi_doushu_C_forNK,
			_2ndchk_medapanima_forN,
			_2ndchk_medapanima_forK,
			_2ndchk_mahoageru_forNK,
			_2ndchk_pesukatore_forNK,
			_2ndchk_cold_smile_forNK,
			_2ndchk_dodesugaten_forNK,
			_2ndchk_devine_spell_forNK,
			_2ndchk_4tai_gattai_forNK,
			_2ndchk_not_select
		};
		afnSecondChk = a;
		// Clear runs last, so a new instance starts with no loaded tables and the same battle and
		// round setup that every later Clear gives.
		Clear();
	}

	/// <summary>
	/// Drops every loaded table and zeroes their counts, so a Load is needed again before any
	/// lookup that indexes a table.
	/// </summary>
	public void Clear()
	{
		m_pActionData = null;
		m_pActionTable = null;
		m_pDamageData = null;
		m_pActionEffectData = null;
		m_pActionSubEffectData = null;
		m_pActionStatusData = null;
		m_pActionSubStatusData = null;
		m_cActionData = 0;
		m_cDamageData = 0;
		m_cActionEffectData = 0;
		m_cActionSubEffectData = 0;
		m_cActionStatusData = 0;
		m_cActionSubStatusData = 0;
		beginBattle(FIRST_ATTACK.NG, 0);
		_beginRound();
	}

	/// <summary>
	/// Stores the monster parameters, then reads the bundled definition file into read_buff and
	/// unpacks seven tables from it. Each table is reached by seeking to the buffer's start
	/// position plus that section's header offset, so sections may sit in any order in the file and
	/// no read depends on where the previous one stopped. Each table gets exactly the header's
	/// entry count of records.
	/// </summary>
	public void Load(BytePtr read_buff, CMonsterParam pMonster)
	{
		m_pMonsterParam = pMonster;
		int read_size;
		if (!@file.LoadFileLocal("btl_action_def_18.bin", ref read_buff, out read_size))
		{
			return;
		}
		var bytePtr = read_buff;
		// Section offsets in the header are relative to this position, where the header itself
		// starts.
		var pos = bytePtr.pos;
		ACTION_DATA_HEADER header = new ACTION_DATA_HEADER();
		header.Load(ref bytePtr);
		m_cActionData = header.action_num;
		m_cDamageData = header.damage_num;
		m_cActionEffectData = header.effect_num;
		m_cActionSubEffectData = header.subeffect_num;
		m_cActionStatusData = header.status_num;
		m_cActionSubStatusData = header.substatus_num;
		bytePtr.pos = pos + header.action_offset;
		m_pActionData = mg_memory.NEW_TABLE<ACTION_DATA>(null, header.action_num);
		for (int i = 0; i < m_pActionData.Length; i++)
		{
			m_pActionData[i].Load(ref bytePtr);
		}
		bytePtr.pos = pos + header.table_offset;
		// The table count from the header is not kept in a field; getActionTablePtr bounds lookups
		// by the array length instead.
		m_pActionTable = mg_memory.NEW_TABLE<ACTION_TABLE>(null, header.table_num);
		for (int j = 0; j < m_pActionTable.Length; j++)
		{
			m_pActionTable[j].Load(ref bytePtr);
		}
		bytePtr.pos = pos + header.damage_offset;
		m_pDamageData = mg_memory.NEW_TABLE<ACTION_DAMAGE>(null, header.damage_num);
		for (int k = 0; k < m_pDamageData.Length; k++)
		{
			m_pDamageData[k].Load(ref bytePtr);
		}
		bytePtr.pos = pos + header.effect_offset;
		m_pActionEffectData = mg_memory.NEW_TABLE<ACTION_EFFECT>(null, header.effect_num);
		for (int l = 0; l < m_pActionEffectData.Length; l++)
		{
			m_pActionEffectData[l].Load(ref bytePtr);
		}
		bytePtr.pos = pos + header.subeffect_offset;
		m_pActionSubEffectData = mg_memory.NEW_TABLE<ACTION_SUBEFFECT>(null, header.subeffect_num);
		for (int m = 0; m < m_pActionSubEffectData.Length; m++)
		{
			m_pActionSubEffectData[m].Load(ref bytePtr);
		}
		bytePtr.pos = pos + header.status_offset;
		m_pActionStatusData = mg_memory.NEW_TABLE<ACTION_STATUS>(null, header.status_num);
		for (int n = 0; n < m_pActionStatusData.Length; n++)
		{
			m_pActionStatusData[n].Load(ref bytePtr);
		}
		bytePtr.pos = pos + header.substatus_offset;
		m_pActionSubStatusData = mg_memory.NEW_TABLE<ACTION_SUBSTATUS>(null, header.substatus_num);
		for (int num = 0; num < m_pActionSubStatusData.Length; num++)
		{
			m_pActionSubStatusData[num].Load(ref bytePtr);
		}
	}

	public int getSpellDefence(BTL_CHARA_INFO pCharInfo, SPELL_DEFENCE index)
	{
		return pCharInfo.GetSpellDefence(index);
	}

	/// <summary>
	/// m_pMonsterParam is set in Load before the file is read, so these monster queries work after
	/// any Load call, even one whose file read failed.
	/// </summary>
	public BTL_MONSTER_PARAM getMonsterDataPtr(int idx = 0)
	{
		return m_pMonsterParam.GetMonsterParam(idx);
	}

	public int getMonsterDataCount()
	{
		return m_pMonsterParam.GetMonsterNum();
	}

	/// <summary>
	/// Indexes the action records directly by the enum value; values below 0 or at 701 and above
	/// fall back to the ACTION_LIST_E.NULL entry, so an index of 701 returns that entry rather than
	/// throwing.
	/// </summary>
	public ACTION_DATA getActionDataPtr(ACTION_LIST_E idx = ACTION_LIST_E.NULL)
	{
		if ((int)idx < 0 || (int)idx >= 701)
		{
			idx = ACTION_LIST_E.NULL;
		}
		return m_pActionData[(int)idx];
	}

	public int getActionDataCount()
	{
		return m_cActionData;
	}

	/// <summary>
	/// Same fallback as getActionDataPtr but bounded by the loaded damage count: with m_cDamageData
	/// at 10, an index of 10 or -1 returns the ACTION_DAMAGE_E.NONE entry.
	/// </summary>
	public ACTION_DAMAGE getDamageDataPtr(ACTION_DAMAGE_E idx = ACTION_DAMAGE_E.NONE)
	{
		if ((int)idx < 0 || (int)idx >= m_cDamageData)
		{
			idx = ACTION_DAMAGE_E.NONE;
		}
		return m_pDamageData[(int)idx];
	}

	public int getDamageDataCount()
	{
		return m_cDamageData;
	}

	/// <summary>
	/// Linear search by id over the first m_cActionEffectData records, not by position; the first
	/// matching record wins if ids repeat, and null comes back when none match or nothing is
	/// loaded.
	/// </summary>
	public ACTION_EFFECT getActionEffectDataPtr(ACTION_EFFECT_E action_effect_id = ACTION_EFFECT_E.NULL)
	{
		for (int i = 0; i < m_cActionEffectData; i++)
		{
			if (m_pActionEffectData[i].action_effect_id == action_effect_id)
			{
				return m_pActionEffectData[i];
			}
		}
		return null;
	}

	public int getActionEffectDataCount()
	{
		return m_cActionEffectData;
	}

	/// <summary>
	/// Same first-match linear search as the effect lookup, over the sub-effect records; null when
	/// no id matches.
	/// </summary>
	public ACTION_SUBEFFECT getActionSubEffectDataPtr(ACTION_SUBEFFECT_E action_subeffect_id = ACTION_SUBEFFECT_E.NONE)
	{
		for (int i = 0; i < m_cActionSubEffectData; i++)
		{
			if (m_pActionSubEffectData[i].action_subeffect_id == action_subeffect_id)
			{
				return m_pActionSubEffectData[i];
			}
		}
		return null;
	}

	public int getActionSubEffectDataCount()
	{
		return m_cActionSubEffectData;
	}

	/// <summary>
	/// Same first-match search over the status records, bounded by m_cActionStatusData; null when
	/// no id matches.
	/// </summary>
	public ACTION_STATUS getActionStatusDataPtr(ACTION_STATUS_E status_id = ACTION_STATUS_E.NONE)
	{
		for (int i = 0; i < m_cActionStatusData; i++)
		{
			if (m_pActionStatusData[i].action_status_id == status_id)
			{
				return m_pActionStatusData[i];
			}
		}
		return null;
	}

	public int getActionStatusDataCount()
	{
		return m_cActionStatusData;
	}

	/// <summary>
	/// Same first-match search over the sub-status records; null when no id matches.
	/// </summary>
	public ACTION_SUBSTATUS getActionSubStatusDataPtr(ACTION_SUBSTATUS_E substatus_id = ACTION_SUBSTATUS_E.NONE)
	{
		for (int i = 0; i < m_cActionSubStatusData; i++)
		{
			if (m_pActionSubStatusData[i].action_substatus_id == substatus_id)
			{
				return m_pActionSubStatusData[i];
			}
		}
		return null;
	}

	public int getActionSubStatusDataCount()
	{
		return m_cActionSubStatusData;
	}

	/// <summary>
	/// Comes from the monster parameters, not from the file read in Load.
	/// </summary>
	public BATTLE_TABLE getBattleTablePtr()
	{
		return m_pMonsterParam.GetMonsterActionTable();
	}

	/// <summary>
	/// Returns the array itself, so writes through the result change this instance's table; it is
	/// null until a Load succeeds.
	/// </summary>
	public ACTION_TABLE[] getActionTablePtr()
	{
		return m_pActionTable;
	}

	/// <summary>
	/// Unlike the action and damage lookups, an out-of-range index returns null rather than a
	/// fallback entry, so callers must check the result.
	/// </summary>
	public ACTION_TABLE getActionTablePtr(int idx)
	{
		if (idx < 0 || idx >= m_pActionTable.Length)
		{
			return null;
		}
		return m_pActionTable[idx];
	}

	/// <summary>
	/// Static, so one count is shared by every CMonsterAI instance and is not reset by Clear.
	/// </summary>
	private static int team_tech_count = 0;

	/// <summary>
	/// Seventeen pairs, each a single-bit mask with that bit's position, for example 64 is bit 6
	/// and 34359738368 is bit 35; masks above bit 31 need the long literals. Entries are not in bit
	/// order, so a scan of the table meets them in the listed order, with bit 17 before bit 14.
	/// </summary>
	private static ai_prm_pair_for_checkStatusRecovery_forTurnEnd[] ai_prm_pair_tbl = new ai_prm_pair_for_checkStatusRecovery_forTurnEnd[17]
	{
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(64L, 6),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(128L, 7),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(512L, 9),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(1024L, 10),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(2048L, 11),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(131072L, 17),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(16384L, 14),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(34359738368L, 35),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(32768L, 15),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(65536L, 16),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(1048576L, 20),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(268435456L, 28),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(68719476736L, 36),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(8388608L, 23),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(16777216L, 24),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(67108864L, 26),
		new ai_prm_pair_for_checkStatusRecovery_forTurnEnd(134217728L, 27)
	};
}
