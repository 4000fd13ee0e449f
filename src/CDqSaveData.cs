// One save record: the party, the story, the suspend point, the play time, where it was saved and
// the short flags and the campaign codes received. Load and Save go through SaveDataAccessor to a
// save slot.
using System;

[Serializable]
public class CDqSaveData : CppClass
{
	public const int SHORTFLAG_MAX = 256;
	public const int BITFLAG_MAX = 2048;

	private bool			m_empty;								// 空データ（削除済み）
	private int				m_fileAttr;								// 1:クリア後のデータ（★）
	private ulong			m_playTimeSec;							// プレイ時間（秒）
	private float			m_envTime;								// ゲーム内の時刻
	private int				m_saveMapNo;							// セーブしたマップ
	private CUserData		m_userData = new CUserData();
	private CScenario		m_scenario = new CScenario();
	private CSuspendData	m_suspendData = new CSuspendData();
	private short[]			m_shortFlag = new short[SHORTFLAG_MAX];
	private System.Collections.Generic.List<int>	m_visitMap = new System.Collections.Generic.List<int>();	// 訪れたマップ
	private CUsedPresentCode	m_usedPresentCode = new CUsedPresentCode();	// 受け取り済みのキャンペーンコード
	private MAP_FLAG_INFO	m_mapFlag = new MAP_FLAG_INFO();
	private CUiOption		m_uiOption = new CUiOption();
	private byte[]			m_bitFlag = new byte[BITFLAG_MAX / 8];	// セーブビット (save_def.SVBIT_*)
	private CSaveBattleData	m_battleData = new CSaveBattleData();	// 戦闘の記録
	[NonSerialized]
	private CMonsterTeamData	m_monsterTeam = new CMonsterTeamData();	// モンスターチーム (its names are not written to the save yet)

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

	public CUiOption UiOption
	{
		get { return m_uiOption; }
	}

	public CSaveBattleData BattleData
	{
		get { return m_battleData; }
	}

	public CMonsterTeamData MonsterTeam
	{
		get { return m_monsterTeam; }
	}

	public void SetShortFlag(int no, short value)
	{
		m_shortFlag[no] = value;
	}

	public short GetShortFlag(int no)
	{
		return m_shortFlag[no];
	}

	public void AddShortFlag(int no, int add)
	{
		m_shortFlag[no] = (short)(m_shortFlag[no] + add);
	}

	public bool GetBitFlag(int no)
	{
		return (m_bitFlag[no >> 3] & (1 << (no & 7))) != 0;
	}

	public void SetBitFlag(int no, bool on)
	{
		if (on) {
			m_bitFlag[no >> 3] |= (byte)(1 << (no & 7));
		} else {
			m_bitFlag[no >> 3] &= (byte)~(1 << (no & 7));
		}
	}

	// on/off flags of the NPCs and map parts
	public bool GetMapFlagOnOff(int no)
	{
		return (m_mapFlag.PartsOnOffFlag[no >> 5] & (1u << (no & 31))) != 0;
	}

	public void SetMapFlagOnOff(int no, bool on)
	{
		if (on) {
			m_mapFlag.PartsOnOffFlag[no >> 5] |= 1u << (no & 31);
		} else {
			m_mapFlag.PartsOnOffFlag[no >> 5] &= ~(1u << (no & 31));
		}
	}

	// marks a map visited (or not)
	public void VisitMap(int map_no, bool flag)
	{
		m_visitMap.Remove(map_no);
		if (flag) m_visitMap.Add(map_no);
	}

	public bool GetVisitMap(int map_no)
	{
		return m_visitMap.Contains(map_no);
	}

	//-------------------------------------------------
	// 錬金・カジノ・合成屋・小さなメダル
	private CRenkinData			m_renkinData = new CRenkinData();
	private CASINO_SAVE_DATA	m_casinoData = new CASINO_SAVE_DATA();
	private CFUSION_ITEM_SELL	m_fusionShopData = new CFUSION_ITEM_SELL();
	private int					m_smallMedal;

	public CRenkinData RenkinData			{ get { return m_renkinData; } }
	public CASINO_SAVE_DATA CasinoData		{ get { return m_casinoData; } }
	public CFUSION_ITEM_SELL FusionShopData	{ get { return m_fusionShopData; } }

	public int GetSmallMedal()
	{
		return m_smallMedal;
	}

	public void AddSmallMedal(int add)
	{
		m_smallMedal += add;
	}

	// a new game's record: everything empty
	public void Initialize()
	{
		m_empty = false;
		m_fileAttr = 0;
		m_playTimeSec = 0;
		m_envTime = 0f;
		m_saveMapNo = 0;
		m_userData = new CUserData();
		m_scenario = new CScenario();
		m_suspendData = new CSuspendData();
		m_shortFlag = new short[SHORTFLAG_MAX];
		m_bitFlag = new byte[BITFLAG_MAX / 8];
		m_battleData = new CSaveBattleData();
		m_visitMap.Clear();
		m_usedPresentCode = new CUsedPresentCode();
		m_mapFlag = new MAP_FLAG_INFO();
		m_uiOption = new CUiOption();
		m_monsterTeam = new CMonsterTeamData();
		m_renkinData = new CRenkinData();
		m_casinoData = new CASINO_SAVE_DATA();
		m_fusionShopData = new CFUSION_ITEM_SELL();
		m_smallMedal = 0;
	}

	public void CopyTo(CDqSaveData other)
	{
		StorageAccessor.CopyFields(this, other);
	}

	//-------------------------------------------------
	public bool Save(eSaveCommonProcess slot, CDqSaveData backup)
	{
		return SaveDataAccessor.ForNormal.save(slot, this, backup);
	}

	public bool Load(eSaveCommonProcess slot)
	{
		CDqSaveData backup = null;
		return Load(slot, ref backup);
	}

	public bool Load(eSaveCommonProcess slot, CDqSaveData backup)
	{
		return Load(slot, ref backup);
	}

	public bool Load(eSaveCommonProcess slot, ref CDqSaveData backup)
	{
		return SaveDataAccessor.ForNormal.load(slot, this, ref backup);
	}
}
