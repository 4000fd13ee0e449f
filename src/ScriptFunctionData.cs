/*
 * Holds the per-event state of the script system. This includes camera and object sequencers that
 * share one object-handle owner, event sprites, voice streams, local flags and counters, and a
 * world coordinate frame. EdEventInit binds the sound buffers and resets the sequencers and
 * defaults before an event. EdEventFinish resets them again afterwards and carries the active
 * camera into world coordinates. When the world frame is set, event-space positions are rotated by
 * world_rot and moved by world_pos, and the Gyaku methods map the other way.
 */
using UnityEngine;

public class ScriptFunctionData
{
	public ED_EVENT_INFO		mEvInfo;
	public ScriptFunction		mExtFunc;

	public CSceneCmrSeq			mCameraSeq;

	public CTalkMasIdManager	mTalkMesIdMan;

	public ScriptEventObjectHandleMother	mObjHandle;
	public CSceneObjSeq[]		mObjectSeq;
	public CEventSprite2[]		mEventSprite2;

	public Cspot				mSpot;
	public CBoneAnime			mBoneAnime;

	public CDramaMessageManager	mEventStreamMan;

	public CFindItemControl		mFindItemCtrl;

	public CEventBootCtrl		mEventBootCtrl;

	public CTurnHead[]			mEvCharaTurnHead;
	protected SEN_CMR_SEQ[]			mCmrSeqTbl;
	protected SEN_OBJ_SEQ[]			mObjSeqTbl;

	public CPartyTalkMesManager	mPartyTalkMgr;

	public CMapObjAnimeManager	mMapObjAnimMgr;

	public const int OBJ_SEQ_NUM = 32;
	public const int EVT_SPRITE_NUM = 4;

	public bool					mSetWorldCoordFlg;
	public int					mPakuAnimEohNo;
	public string				mPakuAnimName;
	public string				mPakuAnimName2;
	public int					mPakuMotionEohNo;
	public string				mPakuMotionName;
	public string				mPakuMotionName2;
	public int					mPakuMotionType;
	public int					mPakuMotionType2;
	public int					mPakuShikiiLevel;

	public int					mEventStreamStackID = -1;

	public const int EVENT_LOCAL_FLAG_NUM = 32;
	public const int EVENT_LOCAL_CNT_NUM = 32;
	public int[]			mEventLocalFlag;
	public int[]			mEventLocalCnt;

	public CScene			mEventScene;
	public int				mPrev_ch_id;

	/// <summary>
	/// Each size is one more than 2048 and 320. These are passed with the lock objects to the
	/// stacks in EdEventInit.
	/// </summary>
	public const int BUF_EVENT_SND_SIZE	= 2048+1;
	protected object mEventSndBuff = new object();
	public mgCStack mBuffEventSnd = new mgCStack();

	public const int BUF_EVENT_SND2_SIZE	= 320+1;
	protected object mEventSnd2Buff = new object();
	public mgCStack mBuffEventSnd2 = new mgCStack();

	public CTreasureManager mCTreasureManager = new CTreasureManager();

	// 本
	public CTreasureManager mBookManager = new CTreasureManager();
	public CTalkMasIdManager mBookMesManager = new CTalkMasIdManager();

	public ScriptFunctionData()
	{
		mCmrSeqTbl = new SEN_CMR_SEQ[OBJ_SEQ_NUM];
		for (int i=0; i<mCmrSeqTbl.Length; ++i)
		{
			mCmrSeqTbl[i] = new SEN_CMR_SEQ();
		}

		// The object sequence table holds 64 entries, while the camera table holds OBJ_SEQ_NUM
		// (32). EdEventInit hands the same 64-entry table to every CSceneObjSeq.
		mObjSeqTbl = new SEN_OBJ_SEQ[64];
		for (int i = 0; i < mObjSeqTbl.Length; ++i)
		{
			mObjSeqTbl[i] = new SEN_OBJ_SEQ();
		}

		mEvInfo = new ED_EVENT_INFO();
		mExtFunc = new ScriptFunction(new ScriptExtFunctionTable());
		mCameraSeq = new CSceneCmrSeq();
		mTalkMesIdMan = new CTalkMasIdManager();
		mObjHandle = new ScriptEventObjectHandleMother();

		mObjectSeq = new CSceneObjSeq[OBJ_SEQ_NUM];
		for (int i = 0; i < mObjectSeq.Length; ++i)
		{
			mObjectSeq[i] = new CSceneObjSeq();
		}

		// The literal 4 equals EVT_SPRITE_NUM.
		mEventSprite2 = new CEventSprite2[4];
		for (int i = 0; i < mEventSprite2.Length; ++i)
		{
			mEventSprite2[i] = new CEventSprite2();
		}

		mSpot = new Cspot();
		mBoneAnime = new CBoneAnime();
		mEventStreamMan = new CDramaMessageManager();
		mEventStreamMan.Initialize();

		mEventLocalFlag = new int[EVENT_LOCAL_FLAG_NUM];
		mEventLocalCnt = new int[EVENT_LOCAL_CNT_NUM];

		mFindItemCtrl = new CFindItemControl();

		mEventBootCtrl = new CEventBootCtrl();

		// Slots start null. StepEvChrTurnHead skips null slots, and EdEventFinish nulls every
		// slot.
		mEvCharaTurnHead = new CTurnHead[64];
		mPartyTalkMgr = new CPartyTalkMesManager();
		mMapObjAnimMgr = new CMapObjAnimeManager();
	}

	/***/
	protected void EdEventInfoCommandInitialize()
	{
		mEvInfo.ret = 0;
		mEvInfo.event_mode = EVENTMODE.NORMAL_EVENT;
		mEvInfo.start_button = 0;
		mEvInfo.voice = false;
		mEvInfo.voice_file_mode = SCRIPTVOICEFILE.VOICE_FILE_NORMAL;
	}

	/***/
	protected Vector3 VectMatMul(Vector3 vec, Matrix4x4 mat)
	{
		// MultiplyVector uses only the rotation part of the matrix. Translation is added
		// separately by the callers.
		Vector3 ret2 = mat.MultiplyVector(vec);

		return ret2;
	}

	/***/
	public bool GetLocalFlag(int no)
	{
		if (no < 0) { return false; }
		// Flags are a bit array of 32 words, so numbers 0 to 1023 are valid and others read as
		// false. For example, no = 70 uses word 2, bit 1 << 6.
		int idx = no / 32;
		if (idx >= EVENT_LOCAL_FLAG_NUM) { return false; }
		int bit = 1 << (no % 32);
		return ((mEventLocalFlag[idx] & bit) != 0) ? true : false;
	}

	/***/
	public bool SetLocalFlag(int no, bool flag)
	{
		if (no < 0) { return false; }
		int idx = no / 32;
		if (idx >= EVENT_LOCAL_FLAG_NUM) { return false; }
		int bit = 1 << (no % 32);
		// The bit is cleared first and set again only when flag is true, so one call both sets and
		// clears. The return is the requested value, or false when no is out of range.
		mEventLocalFlag[idx] &= ~bit;
		if (flag)
		{
			mEventLocalFlag[idx] |= bit;
		}

		return flag;
	}

	/***/
	public void InitLocalFlag()
	{
		for (int i = 0; i < EVENT_LOCAL_FLAG_NUM; ++i)
		{
			mEventLocalFlag[i] = 0;
		}
	}

	/***/
	public int GetLocalCnt(int no)
	{
		// Indices outside 0..31 give -1, the same value a counter could hold.
		if ((no < 0) || (EVENT_LOCAL_CNT_NUM <= no)) { return -1; }
		return mEventLocalCnt[no];
	}

	/***/
	public bool SetLocalCnt(int no, int cnt)
	{
		if ((no < 0) || (EVENT_LOCAL_CNT_NUM <= no)) { return false; }
		mEventLocalCnt[no] = cnt;
		return true;
	}

	/***/
	public int GetLocalCnt2(int val)
	{
		// Reverse lookup that returns the first counter index holding val, or -1. After
		// InitLocalCnt, looking up 0 returns 0.
		for(int i=0; i<EVENT_LOCAL_CNT_NUM; ++i){
			if(mEventLocalCnt[i] == val){
				return i;
			}
		}

		return -1;
	}

	/***/
	public void InitLocalCnt()
	{
		for (int i = 0; i < EVENT_LOCAL_CNT_NUM; ++i)
		{
			mEventLocalCnt[i] = 0;
		}
	}

	/***/
	public void InitWorldCoord()
	{
		mEvInfo.world_pos = new Vector3(0f, 0f, 0f);
		mEvInfo.world_rot = new Vector3(0f, 0f, 0f);
		mSetWorldCoordFlg = false;
	}

	/***/
	public Vector3 CalcPosWorldCoord(Vector3 pos)
	{
		if (!mSetWorldCoordFlg) { return pos; }
		Matrix4x4 world_mat;
		// All three angles of world_rot build the rotation before world_pos is added.
		mg_calc.mgRotMatrixXYZ(out world_mat, mEvInfo.world_rot);
		Vector3 v_pos = VectMatMul(pos, world_mat);

		return mEvInfo.world_pos + v_pos;
	}

	/***/
	public Vector3 CalcPosWorldCoordGyaku(Vector3 pos)
	{
		if (!mSetWorldCoordFlg) { return pos; }
		Matrix4x4 world_mat;
		Vector3 v_pos;

		// The reverse mapping removes world_pos first, then rotates by the negated y angle only; x
		// and z rotation are not applied.
		Vector3 rot = new Vector3(0, -mEvInfo.world_rot.y, 0);
		mg_calc.mgRotMatrixXYZ(out world_mat, rot);

		v_pos = pos - mEvInfo.world_pos;

		return VectMatMul(v_pos, world_mat);
	}

	/***/
	public void SetCamWorldCoord(CCameraControl camera)
	{
		// Both the camera position and its reference point are converted, so the view direction
		// turns with the frame.
		if (!mSetWorldCoordFlg || camera == null) { return; }
		Vector3 pos = camera.GetPos();
		Vector3 br = camera.GetRef();

		pos = CalcPosWorldCoord(pos);
		br = CalcPosWorldCoord(br);

		camera.SetPos(pos);
		camera.SetRef(br);
	}

	/***/
	public void SetCamWorldCoordGyaku(CCameraControl camera)
	{
		if (!mSetWorldCoordFlg || camera == null) { return; }
		Vector3 pos = camera.GetPos();
		Vector3 br = camera.GetRef();

		pos = CalcPosWorldCoordGyaku(pos);
		br = CalcPosWorldCoordGyaku(br);

		camera.SetPos(pos);
		camera.SetRef(br);
	}

	/***/
	public void StepEvChrTurnHead()
	{
		for (int i = 0; i < mEvCharaTurnHead.Length; ++i)
		{
			if (mEvCharaTurnHead[i] != null)
			{
				mEvCharaTurnHead[i].Step(mEventScene);
			}
		}
	}

	/***/
	public void EdEventInit()
	{
		// Each stack is bound to its buffer and cleared at every event start.
		mBuffEventSnd.SetBuffer(mEventSndBuff, BUF_EVENT_SND_SIZE);
		mBuffEventSnd.SetName("Event Snd Buffer");
		mBuffEventSnd.Clear();

		mBuffEventSnd2.SetBuffer(mEventSnd2Buff, BUF_EVENT_SND2_SIZE);
		mBuffEventSnd2.SetName("Event Snd2 Buffer");
		mBuffEventSnd2.Clear();

		InitWorldCoord();

		mPakuAnimEohNo = -1;
		mPakuAnimName = string.Empty;
		mPakuAnimName2 = string.Empty;
		mPakuMotionEohNo = -1;
		mPakuMotionName = string.Empty;
		mPakuMotionName2 = string.Empty;
		mPakuMotionType = 0;
		mPakuMotionType2 = 0;
		mPakuShikiiLevel = 0;

		EdEventInfoCommandInitialize();

		mObjHandle.Init();

		// The camera and all object sequencers are given the same handle owner, so they work from
		// one object table.
		mCameraSeq.Initialize(mCmrSeqTbl, mCmrSeqTbl.Length);
		mCameraSeq.SetEventObjectHandleMother(mObjHandle);

		for (int i = 0; i < mObjectSeq.Length; ++i)
		{
			mObjectSeq[i].Initialize(mObjSeqTbl, mObjSeqTbl.Length);
			mObjectSeq[i].SetEventObjectHandleMother(mObjHandle);
		}

		for (int i = 0; i < mEventSprite2.Length; ++i)
		{
			mEventSprite2[i].Initialize();
		}

		dq_main.GetMainMesWindowMan().InitClipInfo();

		// MAINCHARACTER_FADEフラグ
		// 初期値true
		mEvInfo.main_chara_fade_diet_flag = true;

		mEvInfo.cancel_evend_resetda = false;

		mSpot.Initialize();
		mBoneAnime.Initialize();
	}

	/***/
	public int EdEventFinish()
	{
		mCameraSeq.Initialize(mCmrSeqTbl, mCmrSeqTbl.Length);
		mCameraSeq.SetEventObjectHandleMother(mObjHandle);

		for (int i = 0; i < mObjectSeq.Length; ++i)
		{
			mObjectSeq[i].Initialize(mObjSeqTbl, mObjSeqTbl.Length);
			mObjectSeq[i].SetEventObjectHandleMother(mObjHandle);
		}
		for (int i = 0; i < mEventSprite2.Length; ++i)
		{
			mEventSprite2[i].Initialize();
		}

		//WorldCoord補正
		CCameraControl camera = mEventScene.GetActiveCamera();
		// mEventScene must be non-null here. The return is 1 when the scene has an active camera
		// and 0 otherwise.
		int ret = (camera == null) ? 0 : 1;

		// The camera is converted while mSetWorldCoordFlg is still true. Once the flag is cleared
		// just below, SetCamWorldCoord would do nothing.
		if (mSetWorldCoordFlg && camera != null)
		{
			SetCamWorldCoord(camera);
		}

		mSetWorldCoordFlg = false;
		mPakuAnimEohNo = -1;
		mPakuAnimName = string.Empty;
		mPakuAnimName2 = string.Empty;
		mPakuMotionEohNo = -1;
		mPakuMotionName = string.Empty;
		mPakuMotionName2 = string.Empty;
		mPakuMotionType = 0;
		mPakuMotionType2 = 0;
		mPakuShikiiLevel = 0;

		InitWorldCoord();

		for (int i = 0; i < mEvCharaTurnHead.Length; ++i)
		{
			mEvCharaTurnHead[i] = null;
		}

		// Ports SP and EVENT are reset unless clear_evsnd_cancel is set. The request lasts for one
		// finish only.
		if (!mEvInfo.clear_evsnd_cancel)
		{
			snd_mngr.sndInitPort(SND_PORT.SP);
			snd_mngr.sndInitPort(SND_PORT.EVENT);
		}
		mEvInfo.clear_evsnd_cancel = false;

		mBoneAnime.Initialize();

		return ret;
	}

	/***/
	public void CreateEventStream(int create_num)
	{
		dqCScene pcScn = mloop.GetMainScene();
		// The "ev_voice" child stack is obtained once and reused until ReleaseEventStream puts the
		// id back to -1.
		if (mEventStreamStackID < 0)
		{
			mEventStreamStackID = pcScn.GetChildStack("ev_voice");
		}
		mgCStack pcStk = pcScn.GetStack(mEventStreamStackID);

		if (pcStk == null)
		{
			throw new ScriptAssertException("CreateEventStream:mgstack is null");
		}
		mEventStreamMan.CreateStream(pcStk, create_num);

		float fVol = dq_sound.GetSoundVolumeVoice();
		mEventStreamMan.SetStrmMasterVol(0, fVol);
		mEventStreamMan.SetStrmMasterVol(1, fVol);
		mEventStreamMan.SetStrmMasterVol(2, fVol);
	}

	/***/
	public void ReleaseEventStream()
	{
		dqCScene pcScn = mloop.GetMainScene();
		// The stream and stack are released only if a stack id was obtained. A second call then
		// only resets the id again.
		if (0 <= mEventStreamStackID)
		{
			mEventStreamMan.DeleteStream();

			pcScn.ReleaseStack(mEventStreamStackID);
		}

		mEventStreamStackID = -1;
	}

	/***/
	public CSceneObjSeq GetObjSeq(int id)
	{
		// Valid ids are 0 to OBJ_SEQ_NUM - 1; anything else gives null.
		if ((id < 0) || (id >= mObjectSeq.Length)) { return null; }
		return mObjectSeq[id];
	}

	/***/
	public CPartyTalkMesManager GetPartyTalkMesMan()
	{
		return mPartyTalkMgr;
	}

	/***/
	public CMapObjAnimeManager GetMapObjAnimeManager()
	{
		return mMapObjAnimMgr;
	}

	/***/
	public CMessage GetEventMessage(int id)
	{
		if (mEventScene == null) { return null; }
		// mEventScene is cast to dqCScene, so it must hold that type.
		return ((dqCScene)mEventScene).GetMessage(id);
	}

	/***/
	public CameraID GetActiveCameraID()
	{
		// Without a scene, the event camera id is reported.
		if (mEventScene == null) { return CameraID.EVENT; }
		return mEventScene.GetActiveCameraID();
	}

	/***/
	public mgCCamera GetCamera(CameraID cameraID)
	{
		if (mEventScene == null) { return null; }
		return mEventScene.GetCamera(cameraID);
	}

	/***/
	public CCameraControl GetActiveCamera()
	{
		if (mEventScene == null) { return null; }
		return mEventScene.GetActiveCamera();
	}

	/***/
	public CCharacter2 GetCharacter(int id)
	{
		if (mEventScene == null) { return null; }
		return ((dqCScene)mEventScene).GetCharacter(id);
	}
}
