/// <summary>
/// Keeps one motion controller per model part in a singly linked list of CList nodes, each tagged
/// with a part id and a delete key. Controllers are created on demand by NewMotionCtrl or
/// CreateMotionData. They are reached by part id through SearchMotionCtrlList, where -1 means the
/// head of the list. Per-part setters and queries do nothing or return a default when the id is
/// absent, while the All, Delete, Step and Reset methods walk every node. GetStart, Get and GetEnd
/// share a single cursor field, so only one such walk can be active at a time.
/// </summary>
public class CMotionManager : CppClass
{
	protected int ID;

	/// <summary>
	/// Head of the part list. Null means no controllers exist, which is what IsEnableData reports.
	/// </summary>
	protected CList<CMotionControl> PartsMotion;

	/// <summary>
	/// Cursor for GetStart/Get/GetEnd. Because it is a field, any nested walk moves it too.
	/// </summary>
	protected CList<CMotionControl> m_pGetNow;

	public CMotionManager()
	{
		this.InitMotionManager();
	}

	/// <summary>
	/// The first list passed in becomes the head; later ones are appended behind it with AddLast.
	/// </summary>
	protected void AddList(CList<CMotionControl> add_)
	{
		if (PartsMotion == null)
		{
			PartsMotion = add_;
		}
		else
		{
			PartsMotion.AddLast(add_);
		}
	}

	protected void RemoveList(CList<CMotionControl> list)
	{
		if (this.PartsMotion == null)
		{
			return;
		}
		// The head is replaced with whatever Remove returns on the given node.
		this.PartsMotion = list.Remove();
	}

	protected CMotionControl NewMotionCtrl(int parts_id, mgCStack stack, DELETE_KEY del_key)
	{
		// An existing controller for the same part id is returned as is. A part therefore never
		// gets a second node, and stack and del_key are ignored in that case.
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl != null)
		{
			return cMotionControl;
		}
		// The node is allocated from stack and holds the controller itself, reached through
		// pGetData. A failed allocation yields null and nothing is added.
		CList<CMotionControl> cList = mg_memory.mgNEW<CList<CMotionControl>>(stack);
		if (cList == null)
		{
			return null;
		}
		cMotionControl = cList.pGetData();
		// The delete key and id written here are what SearchMotionCtrlList matches and what Copy
		// reproduces.
		cList.SetDeleteKey((uint)del_key);
		cList.SetID(parts_id);
		cMotionControl.InitMotionControl();
		this.AddList(cList);
		return cMotionControl;
	}

	public CList<CMotionControl> GetList()
	{
		return this.PartsMotion;
	}

	public bool IsEnableData()
	{
		return this.PartsMotion != null;
	}

	/// <summary>
	/// This and the other per-part setters do nothing when parts_id has no controller.
	/// </summary>
	public void SetPartsMotion(int parts_id, int data_id, string name, MTN type = MTN.PLAY)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return;
		}
		cMotionControl.SetMotion(data_id, name, type);
	}

	public void SetPartsMotion(int parts_id, int data_id, int motion_id, MTN type = MTN.PLAY)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return;
		}
		cMotionControl.SetMotion(data_id, motion_id, type);
	}

	public void SetPartsMotion(int parts_id, string name, MTN type = MTN.PLAY)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return;
		}
		cMotionControl.SetMotion(name, type);
	}

	public void SetAllMotion(int data_id, string name, MTN type = MTN.PLAY)
	{
		// Nodes holding null data are skipped, as in the other whole-list loops below.
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				cMotionControl.SetMotion(data_id, name, type);
			}
		}
	}

	public void SetAllMotion(string name, MTN type = MTN.PLAY)
	{
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				cMotionControl.SetMotion(name, type);
			}
		}
	}

	public void SetAllMotion(int data_id, int motion_id, MTN type = MTN.PLAY)
	{
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				cMotionControl.SetMotion(data_id, motion_id, type);
			}
		}
	}

	public void SetAllMotionID(int motion_id, MTN type = MTN.PLAY)
	{
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				cMotionControl.SetMotionID(motion_id, type);
			}
		}
	}

	public void SetPartsMotionRate(int parts_id, float rate)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return;
		}
		cMotionControl.SetMotionRate(rate);
	}

	public float GetPartsMotionRate(int parts_id)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return 0f;
		}
		return cMotionControl.GetMotionRate();
	}

	public void SetAllMotionRate(float rate)
	{
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				cMotionControl.SetMotionRate(rate);
			}
		}
	}

	public float GetAllMotionRate()
	{
		// Only the head node's rate is read; an empty list gives 0.
		CList<CMotionControl> cList = this.PartsMotion;
		if (cList == null)
		{
			return 0f;
		}
		CMotionControl cMotionControl = cList.pGetData();
		return cMotionControl.GetMotionRate();
	}

	/// <summary>
	/// Makes sure the part has a controller, then asks it for motion data data_id using the same
	/// stack and delete key. Returns null if the controller could not be allocated.
	/// </summary>
	public CMotionData CreateMotionData(int parts_id, int data_id, mgCStack stack, DELETE_KEY del_key)
	{
		CMotionControl cMotionControl = this.NewMotionCtrl(parts_id, stack, del_key);
		if (cMotionControl == null)
		{
			return null;
		}
		return cMotionControl.NewMotion(data_id, stack, del_key);
	}

	public CMotionControl SearchMotionCtrl(int parts_id)
	{
		CList<CMotionControl> cList = this.SearchMotionCtrlList(parts_id);
		if (cList != null)
		{
			return cList.pGetData();
		}
		return null;
	}

	/// <summary>
	/// With parts_id -1 the head node is returned, or null for an empty list. Otherwise the list is
	/// scanned from the head and the first node with a matching id wins. For ids 0 then 2, asking
	/// for 2 returns the second node and asking for 5 returns null.
	/// </summary>
	protected CList<CMotionControl> SearchMotionCtrlList(int parts_id)
	{
		CList<CMotionControl> cList = this.PartsMotion;
		if (parts_id == -1)
		{
			cList = this.PartsMotion;
			if (cList != null)
			{
				return cList;
			}
		}
		else
		{
			while (cList != null)
			{
				if (cList.GetID() == parts_id)
				{
					return cList;
				}
				cList = cList.GetNext();
			}
		}
		return null;
	}

	public CMotionData SearchMotionData(int parts_id, int data_id)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return null;
		}
		return cMotionControl.SearchMotion(data_id);
	}

	public void GetStart()
	{
		this.m_pGetNow = this.PartsMotion;
	}

	public void GetEnd()
	{
		this.m_pGetNow = null;
	}

	/// <summary>
	/// Returns the controller under the cursor along with its part id, then advances. Past the end
	/// it returns null with parts_id 0. GetStart must come first, or the cursor is null or left
	/// over from an earlier walk.
	/// </summary>
	public CMotionControl Get(out int parts_id)
	{
		parts_id = 0;
		if (this.m_pGetNow == null)
		{
			return null;
		}
		CList<CMotionControl> mPGetNow = this.m_pGetNow;
		CMotionControl cMotionControl = mPGetNow.pGetData();
		parts_id = this.m_pGetNow.GetID();
		this.m_pGetNow = this.m_pGetNow.GetNext();
		return cMotionControl;
	}

	public bool GetNowMotion(int parts_id, out CMotionControl.MotionKeyInfo info)
	{
		CList<CMotionControl> cList = this.SearchMotionCtrlList(parts_id);
		info = null;
		// When the part is missing, info stays null and the result is false; otherwise the
		// controller fills both.
		return cList != null && cList.pGetData().GetNowMotion(out info);
	}

	public void GetNowMotionInfo(int parts_id, out CMotionControl.MotionInfo info)
	{
		CList<CMotionControl> cList = this.SearchMotionCtrlList(parts_id);
		info = null;
		if (cList == null)
		{
			return;
		}
		cList.pGetData().GetNowMotionInfo(out info);
	}

	public MOTION_KEY SearchMotionKeyInfo(string name, out int parts_id, out int data_id)
	{
		// Drives the shared cursor and clears it at the end. Calling this inside a caller's
		// GetStart/Get loop therefore ends that loop.
		this.GetStart();
		MOTION_KEY motionKey = null;
		data_id = 0;
		CMotionControl cMotionControl;
		while ((cMotionControl = this.Get(out parts_id)) != null)
		{
			// A nonnegative result is an index into the key table of the data whose id was written
			// to data_id. The first part yielding a non-null key wins.
			int num = cMotionControl.SearchMotionName(name, out data_id);
			if (num >= 0)
			{
				CMotionData cMotionData = cMotionControl.SearchMotion(data_id);
				if (cMotionData != null)
				{
					motionKey = cMotionData.GetMotionKey(num);
				}
				if (motionKey != null)
				{
					break;
				}
			}
		}
		// If nothing matches, the result is null and parts_id is 0 from the final Get. data_id
		// holds whatever the last SearchMotionName wrote, or 0 for an empty list.
		this.GetEnd();
		return motionKey;
	}

	public void SetChangeStep(int parts_id, float s)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return;
		}
		cMotionControl.SetChangeStep(s);
	}

	public float GetChangeStep(int parts_id)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return 0f;
		}
		return cMotionControl.GetChangeStep();
	}

	public void ExchgStep(int parts_id, float s, int exchg = 1)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl != null)
		{
			cMotionControl.ExchgStep(s, exchg);
		}
	}

	public float GetStepRate(int parts_id)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl != null)
		{
			return cMotionControl.GetStepRate();
		}
		return 0f;
	}

	/// <summary>
	/// The default -1 targets the head part; an unknown part gives false.
	/// </summary>
	public bool CheckMotionEnd(int parts_id = -1)
	{
		CMotionControl cMotionControl;
		if ((cMotionControl = this.SearchMotionCtrl(parts_id)) == null)
		{
			return false;
		}
		return cMotionControl.CheckMotionEnd();
	}

	public bool CheckMotionNot(int parts_id = -1)
	{
		CMotionControl cMotionControl;
		if ((cMotionControl = this.SearchMotionCtrl(parts_id)) == null)
		{
			return false;
		}
		return cMotionControl.CheckMotionNot();
	}

	public MTN_ST GetNowMotionStatus(int parts_id = -1)
	{
		CMotionControl cMotionControl;
		if ((cMotionControl = this.SearchMotionCtrl(parts_id)) == null)
		{
			return MTN_ST.MTN_ST_NOT;
		}
		return cMotionControl.GetNowMotionStatus();
	}

	public string GetMotionName(int motion_id)
	{
		// Both GetMotionName overloads always ask the head part's controller.
		CMotionControl cMotionControl = this.SearchMotionCtrl(-1);
		if (cMotionControl == null)
		{
			return null;
		}
		return cMotionControl.GetMotionName(motion_id);
	}

	public string GetMotionName(int data_id, int motion_id)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(-1);
		if (cMotionControl != null)
		{
			return cMotionControl.GetMotionName(data_id, motion_id);
		}
		return null;
	}

	public int DeleteMotion(DELETE_KEY del_key)
	{
		// Each Delete method sums the counts returned by the controllers it reaches; a missing
		// part contributes 0.
		int num = 0;
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				num += cMotionControl.DeleteMotion(del_key);
			}
		}
		return num;
	}

	public int DeleteMotionDataID(int data_id)
	{
		int num = 0;
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				num += cMotionControl.DeleteMotionAtDataID(data_id);
			}
		}
		return num;
	}

	public bool DeleteUnityAnimationClip(int data_id, UnityCharacter uchr)
	{
		// Only the Unity side is touched. For every part holding data data_id, each key name in
		// that data is removed from uchr when uchr tests true, and the controllers keep their
		// data. The result is always true.
		Debug.Assert(this.PartsMotion != null);
		CList<CMotionControl> cList = this.PartsMotion;
		bool result = true;
		while (cList != null)
		{
			CMotionControl cMotionControl = cList.pGetData();
			if (cMotionControl != null)
			{
				CMotionData cMotionData = cMotionControl.SearchMotion(data_id);
				if (cMotionData != null)
				{
					int num;
					MOTION_KEY[] motionKeyTable = cMotionData.GetMotionKeyTable(out num);
					for (int i = 0; i < num; i++)
					{
						MOTION_KEY motionKey = motionKeyTable[i];
						if (uchr)
						{
							uchr.RemoveMotion(data_id, motionKey.name);
						}
					}
				}
			}
			cList = cList.GetNext();
		}
		return result;
	}

	public int DeletePartsMotion(int parts_id, DELETE_KEY del_key)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return 0;
		}
		return cMotionControl.DeleteMotion(del_key);
	}

	public int DeletePartsMotionAtDataID(int parts_id, int data_id)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return 0;
		}
		return cMotionControl.DeleteMotionAtDataID(data_id);
	}

	public int DeleteAllMotion()
	{
		int num = 0;
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				num += cMotionControl.DeleteAllMotion();
			}
		}
		return num;
	}

	public int DeleteAllMotion(int parts_id)
	{
		CMotionControl cMotionControl = this.SearchMotionCtrl(parts_id);
		if (cMotionControl == null)
		{
			return 0;
		}
		return cMotionControl.DeleteAllMotion();
	}

	public void StepMotion(float step = 1f)
	{
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				cMotionControl.StepMotion(step);
			}
		}
	}

	public void ResetMotion()
	{
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				cMotionControl.ResetMotion();
			}
		}
	}

	public bool DriveCameraMotion(int camera_id, mgCCamera camera)
	{
		for (CList<CMotionControl> next = this.GetList(); next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				cMotionControl.GetNowMotionInfo(out CMotionControl.MotionInfo motionInfo);
				// Parts in the middle of a motion change are skipped. The rest pass their current
				// motion and key to motion.DriveCameraMotion. The result is always true.
				if (!motionInfo.change_motion)
				{
					motion.DriveCameraMotion(camera_id, camera, motionInfo.now_motion, motionInfo.now_key);
				}
			}
		}
		return true;
	}

	public void Copy(ref CMotionManager mman, mgCStack stack = null)
	{
		// Without a stack, mman is replaced by a shallow MemberwiseClone, so both managers share
		// the same list nodes.
		if (stack == null)
		{
			mman = (CMotionManager)base.MemberwiseClone();
			return;
		}
		// With a stack, mman is emptied and rebuilt node by node with the same part ids and delete
		// keys, and each controller then copies its motion data. An allocation failure stops the
		// loop, leaving only the parts copied so far. mman must not be null on this path.
		mman.InitMotionManager();
		for (CList<CMotionControl> next = this.PartsMotion; next != null; next = next.GetNext())
		{
			CMotionControl cMotionControl = next.pGetData();
			if (cMotionControl != null)
			{
				CMotionControl cMotionControl2 = mman.NewMotionCtrl(next.GetID(), stack, (DELETE_KEY)next.GetDeleteKey());
				if (cMotionControl2 == null)
				{
					break;
				}
				cMotionControl2.InitMotionControl();
				cMotionControl.CopyMotionData(cMotionControl2, stack);
			}
		}
	}

	/// <summary>
	/// Run by the constructor. It only drops the head reference; nothing in the old list is deleted
	/// here.
	/// </summary>
	public void InitMotionManager()
	{
		this.ID = -1;
		this.PartsMotion = null;
	}
}
