// One save record: the party, the story, the suspend point, the play time, where it was saved and
// the short flags and the campaign codes received. Load and Save go through SaveDataAccessor to a
// save slot.
using System;

[Serializable]
public class CDqSaveData : CppClass
{
	public const int SHORTFLAG_MAX = 256;
	/// <summary>
	/// Bit flags are packed 32 to a uint, so 2048 flags take 2048 / 32 = 64 words.
	/// </summary>
	public const int BITFLAG_MAX = 2048;
	/// <summary>
	/// The visited-map bits use the same packing: 1024 / 32 = 32 words.
	/// </summary>
	public const int VISITMAP_MAX = 1024;

	private bool			m_empty;								// 空データ（削除済み）
	private int				m_fileAttr;								// 1:クリア後のデータ（★）
	private ulong			m_playTimeSec;							// プレイ時間（秒）
	private float			m_envTime;								// ゲーム内の時刻
	private int				m_saveMapNo;							// セーブしたマップ
	private CUserData		m_userData = new CUserData();
	private CScenario		m_scenario = new CScenario();
	private CSuspendData	m_suspendData = new CSuspendData();
	private short[]			m_shortFlag = new short[SHORTFLAG_MAX];
	private CUsedPresentCode	m_usedPresentCode = new CUsedPresentCode();	// 受け取り済みのキャンペーンコード
	private CASINO_SAVE_DATA	m_casinoData = new CASINO_SAVE_DATA();		// カジノのコイン
	private CMonsterTeamData	m_monsterTeam = new CMonsterTeamData();		// モンスターチーム
	private CSaveBattleData		m_battleData = new CSaveBattleData();		// 戦いの記録
	private CRenkinData			m_renkinData = new CRenkinData();			// 錬金のレシピ
	private CFUSION_ITEM_SELL	m_fusionShopData = new CFUSION_ITEM_SELL();	// 合成アイテム消費
	private CUiOption			m_uiOption = new CUiOption();				// 操作パネルの設定
	private MAP_FLAG_INFO		m_mapFlag = new MAP_FLAG_INFO();			// NPC＆マップパーツオンオフフラグ
	private uint[]				m_bitFlag = new uint[BITFLAG_MAX / 32];
	private uint[]				m_visitMap = new uint[VISITMAP_MAX / 32];	// 訪れたマップ
	private int					m_smallMedal;							// ちいさなメダル

	public bool Empty
	{
		get { return m_empty; }
		set { m_empty = value; }
	}

	public int FileAttr
	{
		get { return m_fileAttr; }
		set { m_fileAttr = value; }
	}

	public ulong PlayTimeSec
	{
		get { return m_playTimeSec; }
		set { m_playTimeSec = value; }
	}

	public float EnvTime
	{
		get { return m_envTime; }
		set { m_envTime = value; }
	}

	public int SaveMapNo
	{
		get { return m_saveMapNo; }
		set { m_saveMapNo = value; }
	}

	public CUserData UserData
	{
		get { return m_userData; }
	}

	public CScenario Scenario
	{
		get { return m_scenario; }
	}

	public CSuspendData SuspendData
	{
		get { return m_suspendData; }
	}

	public CUsedPresentCode UsedPresentCode
	{
		get { return m_usedPresentCode; }
	}

	public CASINO_SAVE_DATA CasinoData
	{
		get { return m_casinoData; }
	}

	public CMonsterTeamData MonsterTeam
	{
		get { return m_monsterTeam; }
	}

	public CSaveBattleData BattleData
	{
		get { return m_battleData; }
	}

	public CRenkinData RenkinData
	{
		get { return m_renkinData; }
	}

	public CFUSION_ITEM_SELL FusionShopData
	{
		get { return m_fusionShopData; }
	}

	public CUiOption UiOption
	{
		get { return m_uiOption; }
	}

	// 新しい冒険の始めの状態に戻す
	public void Initialize()
	{
		// Builds a new record and copies its fields onto this one, so the starting values are the
		// field initializers above.
		new CDqSaveData().CopyTo(this);
	}

	public void SetShortFlag(int no, short value)
	{
		// There is no range check: any no outside 0..255 throws IndexOutOfRangeException.
		m_shortFlag[no] = value;
	}

	public short GetShortFlag(int no)
	{
		return m_shortFlag[no];
	}

	public void AddShortFlag(int no, int add)
	{
		// The sum is an int narrowed to short. In an unchecked context it wraps, so 32767 plus 1
		// stores -32768.
		m_shortFlag[no] = (short)(m_shortFlag[no] + add);
	}

	public void SetBitFlag(int no, bool on)
	{
		SetBit(m_bitFlag, no, on);
	}

	public bool GetBitFlag(int no)
	{
		return GetBit(m_bitFlag, no);
	}

	public void SetMapFlagOnOff(int no, bool on)
	{
		// This uses the same packed-bit layout as the bit flags, but on the map flag info's
		// PartsOnOffFlag array.
		SetBit(m_mapFlag.PartsOnOffFlag, no, on);
	}

	public bool GetMapFlagOnOff(int no)
	{
		return GetBit(m_mapFlag.PartsOnOffFlag, no);
	}

	public void VisitMap(int map_no, bool on)
	{
		SetBit(m_visitMap, map_no, on);
	}

	public bool GetVisitMap(int map_no)
	{
		return GetBit(m_visitMap, map_no);
	}

	public void AddSmallMedal(int add)
	{
		// Adds with no cap and no floor, so a negative add lowers the count.
		m_smallMedal += add;
	}

	public int GetSmallMedal()
	{
		return m_smallMedal;
	}

	static void SetBit(uint[] bits, int no, bool on)
	{
		if (on) {
			// no >> 5 picks the word and no & 31 the bit. For no = 37 that is word 1, mask 1u << 5
			// = 0x20.
			bits[no >> 5] |= 1u << (no & 31);
		} else {
			// ANDs with the complement of the mask, so only that one bit is cleared.
			bits[no >> 5] &= ~(1u << (no & 31));
		}
	}

	static bool GetBit(uint[] bits, int no)
	{
		return (bits[no >> 5] & (1u << (no & 31))) != 0;
	}

	public void CopyTo(CDqSaveData other)
	{
		StorageAccessor.CopyFields(this, other);
	}

	//-------------------------------------------------
	public bool Save(eSaveCommonProcess slot, CDqSaveData backup)
	{
		// The whole record and the backup are handed to the normal save accessor, which decides
		// the result.
		return SaveDataAccessor.ForNormal.save(slot, this, backup);
	}

	public bool Load(eSaveCommonProcess slot)
	{
		CDqSaveData backup = null;
		// Starts with a null backup, so the accessor gets nothing to fall back on unless it
		// assigns one.
		return Load(slot, ref backup);
	}

	public bool Load(eSaveCommonProcess slot, CDqSaveData backup)
	{
		// The ref points at this method's own parameter, so a backup the accessor assigns never
		// reaches the caller.
		return Load(slot, ref backup);
	}

	public bool Load(eSaveCommonProcess slot, ref CDqSaveData backup)
	{
		// Fills this record from the slot and may replace the caller's backup through ref.
		return SaveDataAccessor.ForNormal.load(slot, this, ref backup);
	}
}
