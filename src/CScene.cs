/*
 * Holds the scene's slot tables for characters, cameras, maps and skies, and 14 memory stacks
 * chained from a root. InitObject creates the tables on its first call and resets every slot and
 * stack on each call. SetMainStackBuff gives the root stack its buffer and starts StackIDHistory
 * with it. GetChildStack hands the active stack's remaining memory to a free stack and makes that
 * stack active. ReleaseChildStack unwinds the history back to a given stack. GetData routes the
 * generic per-slot calls to the right table.
 */
using UnityEngine;

public partial class CScene : CppClass
{
	public const int LV_MAIN = 0;
	public const int LV_NPC = 1;
	public const int LV_LOWEST = 2;

	protected mgCStack[] Stack;
	protected int ActiveStackID;

	/// <summary>
	/// Holds a STACK_DEFINE value per stack ID: INACTIVE when free, or ROOT, FIX or DEFAULT.
	/// </summary>
	protected int[] StackStatus = new int[14];
	/// <summary>
	/// Lists stack IDs in the order they became active. The first HistoryNum entries are in use,
	/// and each one inherited memory from the entry before it.
	/// </summary>
	protected int[] StackIDHistory = new int[14];
	protected int HistoryNum;
	protected mgCMemory ReadStack;
	protected mgCMemory WorkStack;
	protected int CharaNum;
	protected CSceneCharacter[] Character;

	protected int SceneDrawAttr;

	protected float ShadowDropY;

	protected float SceneCharaStep;

	protected int CameraNum;
	protected CSceneCamera[] Camera;

	protected int MapNum;
	protected CSceneMap[] Map;

	protected int SkyNum;
	protected CSceneSky[] Sky;

	protected int ControlCharaID;
	protected CameraID ActiveCameraID;
	protected CameraID BeforeCameraID;
	/// <summary>
	/// Holds one light info per character slot, indexed by character ID, and is sized to match
	/// CharaNum.
	/// </summary>
	protected mgLightInfo[] CharaLighting = new mgLightInfo[192];
	protected int MainMapID;
	private CCHARA_WINDPARAM WindParam;
	
	
	
	/// <summary>
	/// This static scratch array is shared by every CScene instance and refilled before each
	/// lighting calculation.
	/// </summary>
	static DirLight[] lset = new DirLight[4];

	protected int GetEmptyStack()
	{
		// The search starts after ROOT, so the root stack is never handed out as a child.
		for (int i = (int)STACK_ID.ROOT + 1; i < 14; i++)
		{
			if (StackStatus[i] == ((int)STACK_DEFINE.INACTIVE))
			{
				return i;
			}
		}
		return -1;
	}
	protected CSceneCharacter GetSceneCharacter(int id)
	{
		if ((id < 0) || (id >= CharaNum))
		{
			return null;
		}
		return Character[id];
	}

	protected CSceneCamera GetSceneCamera(CameraID id)
	{
		if (((int)id < 0) || ((int)id >= CameraNum))
		{
			return null;
		}
		return Camera[(int)id];
	}

	protected CSceneData GetData(SCNID obj_id, int id)
	{
		// Sky slots cannot be reached here. GetData returns null for any SCNID other than CHARA,
		// MAP and CAMERA, so the generic status calls return their defaults for those.
		switch (obj_id)
		{
			case SCNID.CHARA:
				return GetSceneCharacter(id);
			case SCNID.MAP:
				return GetSceneMap(id);
			case SCNID.CAMERA:
				return GetSceneCamera((CameraID)id);
		}
		return null;
	}

	public void SetMainStackBuff(BytePtr buff, int size)
	{
		mgCStack stack = GetStack((int)STACK_ID.ROOT);
		if (!stack)
		{
			return;
		}
		
		// The root becomes both the first history entry and the active stack, which is what
		// GetChildStack and SetFixStack expect.
		StackStatus[(int)STACK_ID.ROOT] = (int)STACK_DEFINE.ROOT;
		StackIDHistory[0] = (int)STACK_ID.ROOT;
		HistoryNum = 1;
		stack.stSetBuffer(buff, size);
		stack.RegisterUser();
		ActiveStackID = (int)STACK_ID.ROOT;
	}




	/***
		スタック取得

		@param	id スタックID
		@retval	スタック
	***/
	public mgCStack GetStack(int id)
	{
		if ((id < 0) || (id >= 14))
		{
			return null;
		}
		return Stack[id];
	}

	public scnRetCode SetFixStack(int stack_id, int size)
	{
		mgCStack stack = GetStack(stack_id);
		mgCStack root_stack = GetStack((int)STACK_ID.ROOT);
		// This is allowed only while the root is the active stack. The buffer is carved from the
		// root, and sizes are in 16-byte units, so a size of 4 takes 64 bytes.
		if (ActiveStackID != ((int)STACK_ID.ROOT))
		{
			return scnRetCode.ERROR;
		}
		if ((!stack) || (!root_stack))
		{
			return scnRetCode.ERROR;
		}
		BytePtr buff = root_stack.Alloc(size);
		if (!buff)
		{
			return scnRetCode.ERROR;
		}
		StackStatus[stack_id] = (int)STACK_DEFINE.FIX;
		stack.stSetBuffer(buff, size);
		return scnRetCode.SUCCESS;
	}

	public int GetChildStack(string name = null)
	{
		int id = GetEmptyStack();
		if (id < 0)
		{
			return id;
		}
		
		mgCStack active_stack = GetStack(ActiveStackID);
		mgCStack child_stack = GetStack(id);
		if ((!active_stack) || (!child_stack))
		{
			return -1;
		}

		//スタック情報の設定
		child_stack.InheritMemory(active_stack, -1);
		if (name != null)
		{
			child_stack.SetName(name);
		}
		
		//スタック情報管理の設定
		StackStatus[id] = (int)STACK_DEFINE.DEFAULT;
		StackIDHistory[HistoryNum++] = id;
		ActiveStackID = id;
		return id;
	}

	public scnRetCode ClearStack(int stack_id)
	{
		mgCStack stack = GetStack(stack_id);
		if (!stack)
		{
			return scnRetCode.ERROR;
		}
		// Children are released first, and then the stack's own allocations are cleared.
		ReleaseChildStack(stack_id);
		stack.stClear();
		return scnRetCode.SUCCESS;
	}

	public scnRetCode ClearStack()
	{
		return ClearStack((int)STACK_ID.ROOT);
	}

	public scnRetCode ReleaseStack(int stack_id)
	{
		int i;		
		int before_id = -1;
		mgCStack stack = GetStack(stack_id);
		if (!stack)
		{
			return scnRetCode.ERROR;
		}
		for (i = 0; i < HistoryNum; i++)
		{
			if (StackIDHistory[i] == stack_id)
			{
				// Releasing a stack releases everything above its predecessor in the history, so
				// the stack itself goes too. The root sits at position 0, has no predecessor, and
				// gives ERROR.
				before_id = i - 1;
				break;
			}
		}
		if (before_id < 0)
		{
			return scnRetCode.ERROR;
		}
		return ReleaseChildStack(StackIDHistory[before_id]);
	}

	public scnRetCode ReleaseChildStack(int stack_id)
	{
		int i;
		int child_id = -1;
		mgCStack stack = GetStack(stack_id);
		if (!stack)
		{
			return scnRetCode.ERROR;
		}
		for (i = 0; i < HistoryNum; i++)
		{
			if (StackIDHistory[i] == stack_id)
			{
				child_id = i + 1;
				break;
			}
		}
		if (child_id < 0)
		{
			return scnRetCode.ERROR;
		}
		
		stack.InheritClear();
		stack.DeleteChild();
		if (child_id >= HistoryNum)
		{
			return scnRetCode.SUCCESS;
		}

		// Walks the history from the newest entry down to child_id, marking each stack INACTIVE.
		// For example, history [0,1,2,3] released at stack 1 has a child_id of 2, so it resets 3,
		// then 2, and leaves HistoryNum at 2.
		for (i = (HistoryNum-1); i >= child_id; i--)
		{
			int del_id = StackIDHistory[i];
			mgCStack del_stack = GetStack(del_id);
			if (del_stack)
			{
				del_stack.Init();
				StackStatus[del_id] = (int)STACK_DEFINE.INACTIVE;
				HistoryNum--;
			}
		}
		// The stack whose children were released becomes the active stack again.
		ActiveStackID = stack_id;

		return scnRetCode.SUCCESS;
	}

	public void SetReadMemory(mgCStack read_stack)
	{
		ReadStack = read_stack;
	}

	public void SetWorkMemory(mgCMemory work_stack)
	{
		WorkStack = work_stack;
	}

	public mgCStack GetReadMemory()
	{
		return (mgCStack)ReadStack;
	}

	public mgCMemory GetWorkMemory()
	{
		return WorkStack;
	}




	/******************************************************
	初期化処理
	*******************************************************/
	public virtual void InitScene()
	{
		InitObject();
	}

	/******************************************************
	多重定義回避用
	*******************************************************/
	public virtual void InitObject()
	{
		int i;
		if (Stack == null)
		{
			// The tables are created only on the first call: 14 stacks, 192 character slots,
			// CameraID.Max cameras, 28 maps and the sky slot count.
			Stack = mg_memory.NEW_TABLE<mgCStack>(null, 14);
			Character = mg_memory.NEW_TABLE<CSceneCharacter>(null, 192);
			Camera = mg_memory.NEW_TABLE<CSceneCamera>(null, (int)CameraID.Max);
			Map = mg_memory.NEW_TABLE<CSceneMap>(null, 28);
			Sky = mg_memory.NEW_TABLE<CSceneSky>(null, (int)Defines.SLOT_NUM.SKY);
			WindParam = new CCHARA_WINDPARAM();
		}

		for (i = 0; i < 14; i++)
		{
			StackStatus[i] = (int)STACK_DEFINE.INACTIVE;
			StackIDHistory[i] = (int)STACK_DEFINE.NULL;
			Stack[i].Init();
		}
		ActiveStackID = -1;
		HistoryNum = 0;
		ReadStack = null;
		WorkStack = null;

		// CharaNum matches the 192-entry CharaLighting array, so the loop below clears every light
		// info.
		CharaNum = 192;
		for (i = 0; i < CharaNum; i++)
		{
			Character[i].InitSceneData();
		}
		
		for (int l = 0; l < CharaNum; l++)
		{
			CharaLighting[l] = null;
		}

		CameraNum = (int)CameraID.Max;
		for (i = 0; i < CameraNum; i++)
		{
			Camera[i].InitSceneData();
		}

		MapNum = 28;
		for (i = 0; i < MapNum; i++)
		{
			Map[i].InitSceneData();
		}

		SkyNum = (int)Defines.SLOT_NUM.SKY;
		for (i = 0; i < SkyNum; i++)
		{
			Sky[i].InitSceneData();
		}

		WindParam.DefaultParam();

		ControlCharaID = -1;
		ActiveCameraID = CameraID.None;
		BeforeCameraID = CameraID.None;
		MainMapID = -1;
		SceneDrawAttr = 0;

		DefaultShadowY();
	}



	/**************************************************
						音
	***************************************************/
	public BGM_INFO GetActiveBGMInfo()
	{
		return null;
	}
	public virtual CStrmObj GetActiveBGMStream()
	{
		return null;
	}

	public virtual int GetChildStackDQ(string name, int over_size = -1)
	{
		return -1;
	}
	public virtual int GetNowTimeBand()
	{
		return (int)TIME_BAND.MORNING;
	}
	public virtual int GetBgmNo()
	{
		return (int)BGM_NO.BGM_NO_NULL;
	}
	public virtual void PresetSoundBgmNoID(int bgmno)
	{
	}
	public virtual void PresetSoundSetID(int sndid)
	{
	}

	// the event script holds the scene as a CScene: these reach dqCScene's own
	public CVillagerManager VillagerMan { get { return ((dqCScene)this).VillagerMan; } }
	/// <summary>
	/// Each of these casts throws InvalidCastException when the scene object is not a dqCScene.
	/// </summary>
	public void BgmPlayCancel() { ((dqCScene)this).BgmPlayCancel(); }
	public void BgmPlayEnable() { ((dqCScene)this).BgmPlayEnable(); }
	public bool FadeCheck() { return ((dqCScene)this).FadeCheck(); }
	public void SetCameraCtrlMode(CAM_MODE f) { ((dqCScene)this).SetCameraCtrlMode(f); }
	public CAM_MODE GetCameraCtrlMode() { return ((dqCScene)this).GetCameraCtrlMode(); }

}
